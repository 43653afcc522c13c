// Stand-in for the Tapdaq ad SDK: no ad service is reached. A rewarded video is always ready, and
// showing one raises AdWillDisplay, RewardVideoValidated and AdClosed, in that order, as a video
// watched to its end would.
using System;

namespace Tapdaq
{
    public class TDAdEvent
    {
        public string tag;
    }

    public class TDVideoReward
    {
        public string tag;
    }

    public static class TDCallbacks
    {
        public static event Action<TDAdEvent> AdWillDisplay;
        public static event Action<TDVideoReward> RewardVideoValidated;
        public static event Action<TDAdEvent> AdClosed;

        internal static void Watched(string tag)
        {
            AdWillDisplay?.Invoke(new TDAdEvent { tag = tag });
            RewardVideoValidated?.Invoke(new TDVideoReward { tag = tag });
            AdClosed?.Invoke(new TDAdEvent { tag = tag });
        }
    }

    public static class AdManager
    {
        public static bool IsRewardedVideoReady(string tag) => true;

        public static void ShowRewardVideo(string tag) => TDCallbacks.Watched(tag);
    }
}
