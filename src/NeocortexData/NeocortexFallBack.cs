/*
 * Keeps fallback state for each ad type: one order index and one failed flag each for banner,
 * full-screen, more-apps and video. These are read and written only through get/set pairs that do
 * no checks. The channel and type enums declared here are what the event handler passes to
 * HandleAdSuccess and HandleAdFailedFallBack. The video accessors also log every read and write.
 */
using UnityEngine;
using ChartboostSDK;
using NeocortexData;
namespace NeocortexData
{
    public class NeocortexFallBack
    {
        /// <summary>
        /// Values count up from AdChannelAdMob = 0 in declaration order, so AdChannelUnityads is 9;
        /// inserting a member shifts every later value.
        /// </summary>
        public enum AdChannelEnum
        {
            AdChannelAdMob = 0,
            AdChannelFlurry,
            AdChannelAppLovin,
            AdChannelChartboost,
            AdChannelCustomPopup,
            AdChannelVungle,
            AdChannelAdcolony,
            AdChannelFb,
            AdChannelDorvilio,
            AdChannelUnityads,



        }

        /// <summary>
        /// AdTypeNone is 0, the enum's default value, and AdTypeVideo is 4.
        /// </summary>
        public enum AdTypeEnum
        {
            AdTypeNone,
            AdTypeBanner,
            AdTypeFull,
            AdTypeMore,
            AdTypeVideo,
        }

        /// <summary>
        /// Each order index starts at -1 and keeps that value until its setter runs; each failed
        /// flag starts false.
        /// </summary>
        private int lastBannerFallBackOrder = -1;
        private bool isBannerFallBackFailed;
        private int lastFullFallBackOrder = -1;
        private bool isFullFallBackFailed;
        private int lastMoreFallBackOrder = -1;
        private bool isMoreFallBackFailed;

///NCv4-feature
        private bool isVideoFallBackFailed;
        private int lastVideoFallBackOrder = -1;






        public bool getIsBannerFallBackFailed()
        {
            return isBannerFallBackFailed;
        }

        /// <summary>
        /// Stores the value as given; nothing in this class clears a flag or an order index on its
        /// own, so callers must reset them.
        /// </summary>
        public void setIsBannerFallBackFailed(bool val)
        {
            isBannerFallBackFailed = val;
        }

        public int getLastBannerFallBackOrder()
        {
            return lastBannerFallBackOrder;
        }

        public void setLastBannerFallBackOrder(int val)
        {
            lastBannerFallBackOrder = val;
        }

        public bool getIsFullFallBackFailed()
        {
            return isFullFallBackFailed;
        }

        public void setIsFullFallBackFailed(bool val)
        {
            isFullFallBackFailed = val;
        }

        public int getLastFullFallBackOrder()
        {
            return lastFullFallBackOrder;
        }

        public void setLastFullFallBackOrder(int val)
        {
            lastFullFallBackOrder = val;
        }

        public bool getIsMoreFallBackFailed()
        {
            return isMoreFallBackFailed;
        }

        public void setIsMoreFallBackFailed(bool val)
        {
            isMoreFallBackFailed = val;
        }

        public int getLastMoreFallBackOrder()
        {
            return lastMoreFallBackOrder;
        }

        public void setLastMoreFallBackOrder(int val)
        {
            lastMoreFallBackOrder = val;
        }
        ///NC v4-feature
        public bool getIsVideoFallBackFailed()
        {
            // Logs on every call, unlike the banner, full and more getters.
            Debug.Log("NCV4 Video Fallback  getIsVideoFallBackFailed : " + isVideoFallBackFailed);
            return isVideoFallBackFailed;
        }


        public void setIsVideoFallBackFailed(bool val)
        {
            Debug.Log("NCV4 Video Fallback  setIsVideoFallBackFailed : " + val);
            isVideoFallBackFailed = val;
        }

        public int getLastVideoFallBackOrder()
        {
            Debug.Log("NCV4 Video Fallback  getLastVideoFallBackOrder : " + lastVideoFallBackOrder);
            return lastVideoFallBackOrder;
        }

        public void setLastVideoFallBackOrder(int val)
        {
            Debug.Log("NCV4 Video Fallback  setLastVideoFallBackOrder : " + val);
            lastVideoFallBackOrder = val;
        }

    }
}
