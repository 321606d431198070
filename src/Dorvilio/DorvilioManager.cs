/*
 * Static facade that turns each SDK call into a command name plus a string payload for
 * DorvilioNativeExtension.NotifyNative, serializing config objects with the Parser extension
 * methods or building small JSONObject payloads for banners. It also owns one persistent
 * dispatcher GameObject, held in a static field and created lazily by CheckAndInitDispatcher on
 * first access to Dispatcher or on InitDorvilio. Commands without data pass string.Empty, and
 * boolean switches pass the text "true" or "false". Of the native calls, only
 * GetDorvilioSDKVersion and GetRewardedAdVc return a value.
 */
using System;
using UnityEngine;

namespace Dorvilio
{
	public class DorvilioManager
	{
		/// <summary>
		/// The host object is looked up by this name, so any active scene object already carrying
		/// it is reused as the dispatcher host.
		/// </summary>
		const string DispatcherName = "dorvilioDispatcher";
		/// <summary>
		/// Shared by every caller and stays null until CheckAndInitDispatcher runs.
		/// </summary>
		static GameObject _dorvilioDispatcher = null;

		public DorvilioManager()
		{
			
		}

		/// <summary>
		/// Finds or creates the host object, then adds a DorvilioDispatcher only when none is
		/// attached, so repeated calls do not stack components.
		/// </summary>
		private static void CheckAndInitDispatcher ()
		{
			// GameObject.Find returns only active objects, so an inactive object with this name is
			// not found and a second host is created.
			_dorvilioDispatcher = GameObject.Find(DispatcherName);
			if (_dorvilioDispatcher == null)
			{
				_dorvilioDispatcher = new GameObject(DispatcherName);
				// Keeps the new host alive across scene loads; a host found by name keeps whatever
				// lifetime it already had.
				GameObject.DontDestroyOnLoad(_dorvilioDispatcher);
			}

			if (_dorvilioDispatcher.GetComponent<DorvilioDispatcher>() == null)
				_dorvilioDispatcher.AddComponent<DorvilioDispatcher>();
		}

		/// <summary>
		/// Every read repeats the find-or-create step, so a destroyed host is rebuilt on the next
		/// access instead of returning a dead reference.
		/// </summary>
		public static DorvilioDispatcher Dispatcher
		{
			get
			{
				CheckAndInitDispatcher();
				return _dorvilioDispatcher.GetComponent<DorvilioDispatcher>();
			}
		}

		/// <summary>
		/// Returns null until Dispatcher or InitDorvilio has run, since only CheckAndInitDispatcher
		/// assigns the field.
		/// </summary>
		public static GameObject DispatcherGO ()
		{
			return _dorvilioDispatcher;
		}
		
		public static void SetDebug(bool value)
		{
			// The flag reaches the native side as the plain text true or false, not as a JSON
			// object.
			DorvilioNativeExtension.NotifyNative("setDebug", value?"true":"false");
		}

		public static void ExportLog()
		{
			DorvilioNativeExtension.NotifyNative("exportLog", string.Empty);
		}

		public static void ExportLogToCloud()
		{
			DorvilioNativeExtension.NotifyNative("exportLogToCloud", string.Empty);
		}

		public static void ShowToast(string message)
		{
			DorvilioNativeExtension.NotifyNative("showToast", message);
		}

		public static void ShowLog(string message)
		{
			DorvilioNativeExtension.NotifyNative("showLog", message);
		}



		#region Core
		/// <summary>
		/// Creates the dispatcher before sending initDorvilio. UpdateDorvilioConfig does not create
		/// it.
		/// </summary>
		public static void InitDorvilio(DorvilioConfig config)
		{
			CheckAndInitDispatcher();
			DorvilioNativeExtension.NotifyNative("initDorvilio", config.ToDorvilioConfigJsonString ());
		}

		public static void UpdateDorvilioConfig(DorvilioConfig config)
		{
			// Sends the full serialized config, not just the changed fields, and unlike
			// InitDorvilio it does not create the dispatcher.
			DorvilioNativeExtension.NotifyNative("updateDorvilioConfig", config.ToDorvilioConfigJsonString ());
		}

		public static string GetDorvilioSDKVersion()
		{
			return DorvilioNativeExtension.GetSdkVersion ();
		}

		public static void StartSession()
		{
			DorvilioNativeExtension.NotifyNative("startSession", string.Empty);
		}

		public static void EndSession()
		{
			DorvilioNativeExtension.NotifyNative("endSession", string.Empty);
		}

		public static void NotifyAppInstall()
		{
			DorvilioNativeExtension.NotifyNative("notifyAppInstall", string.Empty);
		}

		public static void TrackIAP(InAppPurchaseDetails details)
		{
			DorvilioNativeExtension.NotifyNative("trackIAP", details.ToIAPDetailsJsonString());
		}

		public static void GetCoins(DorvilioConfig config)
		{
			// GetCoins, GetPendingCoins and CheckOfferWallCampaign each send the whole config,
			// security key included, as their payload.
			DorvilioNativeExtension.NotifyNative("getCoins", config.ToDorvilioConfigJsonString ());
		}

		public static void GetPendingCoins(DorvilioConfig config)
		{
			DorvilioNativeExtension.NotifyNative("getPendingCoins", config.ToDorvilioConfigJsonString ());
		}

		public static void CheckOfferWallCampaign(DorvilioConfig config)
		{
			DorvilioNativeExtension.NotifyNative("checkOfferWallCampaign", config.ToDorvilioConfigJsonString ());
		}
		#endregion

		#region Ad
		public static void CacheAd(AdConfig adConfig)
		{
			DorvilioNativeExtension.NotifyNative("cacheAd", adConfig.ToAdConfigJsonString());
		}

		public static void ShowAd(AdConfig adConfig)
		{
			DorvilioNativeExtension.NotifyNative("showAd", adConfig.ToAdConfigJsonString());
		}

		public static void CheckAdAvailability(AdConfig adConfig)
		{
			DorvilioNativeExtension.NotifyNative("checkAdAvailability", adConfig.ToAdConfigJsonString());
		}

		/// <summary>
		/// Returns a float from the native layer in the same call, whereas the NotifyNative
		/// commands return nothing.
		/// </summary>
		public static float GetRewardedAdVc(AdConfig adConfig)
		{
			return DorvilioNativeExtension.GetRewardedAdVc (adConfig.ToAdConfigJsonString ());
		}
		#endregion


		#region Banner
		/// <summary>
		/// position is passed through unchanged as the integer bannerPosition, with no range check
		/// here.
		/// </summary>
		public static void LoadBanner(string screenName, int position)
		{
			JSONObject bannerObject = new JSONObject();
			bannerObject.AddField ("screenName", screenName);
			bannerObject.AddField ("bannerPosition", position);

			DorvilioNativeExtension.NotifyNative ("loadBanner", bannerObject.ToString());
		}

		/// <summary>
		/// Takes height before width, though the payload adds width first; the size is integer
		/// while x and y are floats.
		/// </summary>
		public static void LoadBannerWithRect (String screenName, int height, int width, float x, float y) {
			JSONObject bannerObject = new JSONObject();
			bannerObject.AddField ("screenName", screenName);
			bannerObject.AddField ("width", width);
			bannerObject.AddField ("height", height);
			bannerObject.AddField ("x", x);
			bannerObject.AddField ("y", y);

			DorvilioNativeExtension.NotifyNative ("loadBannerWithRect", bannerObject.ToString());
		}

		public static void RemoveBanner()
		{
			DorvilioNativeExtension.NotifyNative("removeBanner", string.Empty);
		}

		public static void BannerAutoRefresh(bool refresh)
		{
			DorvilioNativeExtension.NotifyNative ("bannerAutoRefresh", refresh ? "true" : "false");
		}
		#endregion
	}
}
