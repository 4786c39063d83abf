// Stand-in for the Unity Ads service (UnityEngine.Advertisements). Ads are a service, not rebuilt:
// a placement is ready from the frame after Initialize, and a shown ad is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static int readyFrame = int.MaxValue;

        public static void Initialize(string gameId) => readyFrame = Math.Min(readyFrame, Time.frameCount + 1);

        public static bool IsReady(string placementId) => Time.frameCount >= readyFrame;

        /// <summary>Reports Finished; the next ad is ready a frame later.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: " + placementId + " shown");
            readyFrame = Time.frameCount + 1;
            options.resultCallback(ShowResult.Finished);
        }
    }
}
