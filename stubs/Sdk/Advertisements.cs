// Stand-in for the Rollic Games ad SDK (RollicGames.Advertisements): rewarded videos answer with nextResult, shown ads are counted.
using System;

namespace RollicGames.Advertisements
{
    public enum RLRewardedAdResult
    {
        Finished,
        Skipped,
        Failed
    }

    public enum RLBannerPosition
    {
        TOP,
        BOTTOM
    }

    public class RLAdvertisementManager
    {
        public static RLAdvertisementManager Instance = new RLAdvertisementManager();

        public Action<RLRewardedAdResult> rewardedAdResultCallback;

        // How the viewer answers the next rewarded videos; null: no video available.
        public RLRewardedAdResult? nextResult = RLRewardedAdResult.Finished;

        public int rewardedShown;
        public int interstitialShown;
        public RLBannerPosition? banner;

        public void init(string[] rewardedAdUnits, string[] bannerAdUnits, string[] interstitialAdUnits)
        {
        }

        public bool isRewardedVideoAvailable()
        {
            return nextResult != null;
        }

        public void showRewardedVideo()
        {
            if (nextResult == null)
            {
                return;
            }

            rewardedShown++;
            if (rewardedAdResultCallback != null)
            {
                // The result callback fires synchronously inside showRewardedVideo; with the real
                // ad SDK it arrives later, once the viewer closes the video.
                rewardedAdResultCallback(nextResult.Value);
            }
        }

        public bool isInterstitialReady()
        {
            return true;
        }

        public void showInterstitial()
        {
            interstitialShown++;
        }

        public void loadBanner(RLBannerPosition position)
        {
            banner = position;
        }
    }
}
