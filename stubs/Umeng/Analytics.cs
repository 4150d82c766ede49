// Stands in for the Umeng analytics SDK's Unity API: it logs what it is given instead of reporting it.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng start: appKey " + appKey + ", channel " + channelId);
        }

        public static void Event(string eventId)
        {
            Debug.Log("Umeng event: " + eventId);
        }
    }
}
