// Stand-in for the analytics service: each event is printed instead of sent.
using UnityEngine;

public class AndroidInterFace
{
    public static readonly AndroidInterFace instance = new AndroidInterFace();

    public void SendGoogleAnalytics(string eventName)
    {
        Host.Out.WriteLine("analytics: " + eventName);
    }
}
