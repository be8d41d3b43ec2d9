// Stand-in for Photon Voice classic (the voice product is not available here): the recorder's Transmit switch, the
// speaker's playing flag and the audio reader interfaces the game implements. No audio is captured or sent.
using UnityEngine;

public class PhotonVoiceRecorder : Photon.MonoBehaviour
{
    public bool Transmit { get; set; }

    /// <summary>Transmit is on, the recorder is enabled on an active object, and we are in an online room.</summary>
    public bool IsTransmitting
    {
        get { return Transmit && enabled && gameObject.activeInHierarchy && PhotonNetwork.inRoom && !PhotonNetwork.offlineMode; }
    }
}

public class PhotonVoiceSpeaker : Photon.MonoBehaviour
{
    /// <summary>No remote voice arrives here; the host (tests) sets this to say a remote player is talking.</summary>
    public bool IsPlaying { get; set; }
}

namespace ExitGames.Client.Photon.Voice
{
    public interface IDataReader<T> : System.IDisposable
    {
        bool Read(T[] buffer);
    }

    public interface IAudioDesc
    {
        int SamplingRate { get; }
        int Channels { get; }
    }

    public interface IAudioReader<T> : IDataReader<T>, IAudioDesc
    {
    }
}
