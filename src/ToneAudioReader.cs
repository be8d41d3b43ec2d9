/*
 * Generates a 440 Hz stereo sine tone at 24 kHz for Photon Voice, paced by Unity's DSP clock.
 */
using System;
using ExitGames.Client.Photon.Voice;
using UnityEngine;

/// @cond NO_DOC
/// <summary>
/// This class is used internally by Photon Voice.
/// </summary>
class ToneAudioReader : IAudioReader<float>
{
    public int Channels { get { return 2; } }
    public int SamplingRate { get { return 24000; } }

    double k;
    long timeSamples;

    public ToneAudioReader()
    {
        k = 440 * 2 * Math.PI / this.SamplingRate;
    }

    public void Dispose() { }

    public bool Read(float[] buf)
    {
        // len counts frames, one per set of two channel samples; for example, a 960-float buffer
        // gives 480 frames.
        int len = buf.Length / this.Channels;
        long timeSamples = (long)(AudioSettings.dspTime * SamplingRate);
        long timeDiff = timeSamples - this.timeSamples;
        // If the stored position drifts more than a quarter second (6000 samples) from the DSP
        // clock, it resyncs to exactly one buffer behind, so this call produces output.
        if (Math.Abs(timeDiff) > this.SamplingRate / 4)
        {
            Debug.LogWarningFormat("ToneAudioReader sample time is out: {0} / {1}", this.timeSamples, timeSamples);
            timeDiff = len;
            this.timeSamples = timeSamples - len;
        }
        // Returns false without writing until a full buffer of DSP time has passed since the last
        // generated sample.
        if (timeDiff < len)
        {
            return false;
        }

        const float toneAmp = 0.2f;

        int n = 0;
        for (int i = 0; i < len; i++)
        {
            // Each frame's sample is copied to every channel, and timeSamples advances once per
            // frame, which keeps the phase continuous across calls.
            float t = (float)Math.Sin(this.timeSamples++ * k) * toneAmp;
            for (int c = 0; c < this.Channels; c++)
            {
                buf[n++] = t;
            }
        }

        return true;
    }
}
/// @endcond
