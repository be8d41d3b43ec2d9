// Stand-in for the DetectHeadset and iPhoneSpeaker native device plugins (not available here): whether headphones
// are plugged in is a host setting (default: not connected); routing audio to the loudspeaker has nothing to do.
public static class DetectHeadset
{
    /// <summary>Stand-in helper: what Detect() answers.</summary>
    public static bool HostHeadsetConnected { get; set; }

    public static bool Detect()
    {
        return HostHeadsetConnected;
    }

    static void HostReset()
    {
        HostHeadsetConnected = false;
    }
}

public class iPhoneSpeaker
{
    public static void ForceToSpeaker()
    {
    }
}
