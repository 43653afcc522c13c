// Stand-in for the Tapdaq ad SDK: no ad service is reached. A rewarded video is always ready, and
// showing one raises AdWillDisplay, RewardVideoValidated and AdClosed, in that order, as a video
// watched to its end would.
using System;

namespace Tapdaq
{
    public class TDAdEvent { }

    public class TDVideoReward { }

    public static class TDCallbacks
    {
        public static event Action<TDAdEvent> AdWillDisplay;
        public static event Action<TDVideoReward> RewardVideoValidated;
        public static event Action<TDAdEvent> AdClosed;

        internal static void Watched()
        {
            AdWillDisplay?.Invoke(new TDAdEvent());
            RewardVideoValidated?.Invoke(new TDVideoReward());
            AdClosed?.Invoke(new TDAdEvent());
        }
    }

    public static class AdManager
    {
        public static bool IsRewardedVideoReady(string tag) => true;

        public static void ShowRewardVideo(string tag) => TDCallbacks.Watched();
    }
}
