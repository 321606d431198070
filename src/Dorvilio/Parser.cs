/*
 * Extension methods that convert ad, purchase and app config objects to JSON strings with
 * JSONObject for the native bridge, and turn an ad config JSON string back into an AdConfig. The
 * To methods add one field per property, under wire keys that do not always match the property
 * names, so the native side depends on these exact strings. FromAdConfigJsonString is the only
 * reader; it moves an optional extraValues object into a separate dictionary and reports any
 * failure by logging through DorvilioManager.ShowLog and returning null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dorvilio
{
	internal static class Parser
	{
		#region AdConfig
		/// <summary>
		/// Writes the same thirteen keys that FromAdConfigJsonString reads, so adding an AdConfig
		/// field means changing both methods.
		/// </summary>
		public static string ToAdConfigJsonString(this AdConfig adConfig)
		{
			JSONObject jsonObject = new JSONObject();

			jsonObject.AddField("screenName", adConfig.ScreenName);
			jsonObject.AddField("isRewarded", adConfig.IsRewarded);
			jsonObject.AddField("adFormat", adConfig.AdFormat);
			jsonObject.AddField("shouldAllowSkip", adConfig.ShouldAllowSkip);
			jsonObject.AddField("defaultSkipTime", adConfig.DefaultSkipTime);
			jsonObject.AddField("skipConfirmMessage", adConfig.SkipConfirmMessage);
			jsonObject.AddField("backButtonDisabled", adConfig.BackButtonDisabled);
			jsonObject.AddField("shouldAllowMute", adConfig.ShouldAllowMute);
			// The key is shouldSkipConfirm while the property is ShouldConfirmSkip; the reader
			// uses the same key, so rename both together.
			jsonObject.AddField("shouldSkipConfirm", adConfig.ShouldConfirmSkip);
			jsonObject.AddField("skipConfirmYesLabel", adConfig.SkipConfirmYesLabel);
			jsonObject.AddField("skipConfirmNoLabel", adConfig.SkipConfirmNoLabel);
			jsonObject.AddField("skipTimerMessage", adConfig.SkipTimerMessage);
			jsonObject.AddField("incentiveMessage", adConfig.IncentiveMessage);

			return jsonObject.ToString();
		}

		/// <summary>
		/// On success extraValues stays null unless the JSON has an extraValues field; on any
		/// exception both the result and extraValues come back null.
		/// </summary>
		public static AdConfig FromAdConfigJsonString(this string jsonString, out Dictionary<string, string> extraValues)
		{

			AdConfig adConfig = null;
			extraValues = null;

			try
			{
				var jsonToObject = new JSONObject (jsonString, -2, false, false);
				if (jsonToObject.HasField ("extraValues")) 
				{
					extraValues = jsonToObject.GetField ("extraValues").ToDictionary();
				}
				// Every key indexed below must be present: the dictionary indexer throws on a
				// missing key, which lands in the catch and discards the whole result.
				var jsonToDict = jsonToObject.ToDictionary ();
				adConfig = new AdConfig ();
				adConfig.ScreenName = jsonToDict ["screenName"];
				// result and resultBool are reused for each field; TryParse overwrites them every
				// time and sets 0 or false when the text does not parse, so an adFormat of "x"
				// gives AdFormat 0 with no error.
				int result;
				Int32.TryParse(jsonToDict ["adFormat"], out result);
				adConfig.AdFormat = result;
				bool resultBool;
				// Boolean.TryParse accepts only true or false text, ignoring case and surrounding
				// spaces, so "1" yields false.
				Boolean.TryParse (jsonToDict ["isRewarded"], out resultBool);
				adConfig.IsRewarded = resultBool;
				Boolean.TryParse (jsonToDict ["backButtonDisabled"], out resultBool);
				adConfig.BackButtonDisabled = resultBool;
				Int32.TryParse (jsonToDict ["defaultSkipTime"], out result);
				adConfig.DefaultSkipTime = result;
				Boolean.TryParse (jsonToDict ["shouldAllowSkip"], out resultBool);
				adConfig.ShouldAllowSkip = resultBool;
				Boolean.TryParse (jsonToDict ["shouldAllowMute"], out resultBool);
				adConfig.ShouldAllowMute = resultBool;
				Boolean.TryParse (jsonToDict ["shouldSkipConfirm"], out resultBool);
				adConfig.ShouldConfirmSkip = resultBool;
				adConfig.SkipConfirmMessage = jsonToDict ["skipConfirmMessage"];
				adConfig.SkipConfirmYesLabel = jsonToDict ["skipConfirmYesLabel"];
				adConfig.SkipConfirmNoLabel = jsonToDict ["skipConfirmNoLabel"];
				adConfig.SkipTimerMessage = jsonToDict ["skipTimerMessage"];
				adConfig.IncentiveMessage = jsonToDict ["incentiveMessage"];
			}
			catch(Exception e)
			{
				// Resets both outputs because extraValues may already have been filled before the
				// failing lookup.
				adConfig = null;
				extraValues = null;
				DorvilioManager.ShowLog("Parser.FromAdConfigJsonString :: failed to parse, exception: "+e);
			}

			return adConfig;
		}
		#endregion

		#region IAP

		/// <summary>
		/// Values are written as they are; price, currency and store are not checked here.
		/// </summary>
		public static string ToIAPDetailsJsonString(this InAppPurchaseDetails details)
		{
			JSONObject jsonObject = new JSONObject();

			jsonObject.AddField("productId", details.ProductId);
			jsonObject.AddField("price", details.Price);
			jsonObject.AddField("currencyCode", details.CurrencyCode);
			jsonObject.AddField("title", details.Title);
			jsonObject.AddField("description", details.Description);
			jsonObject.AddField("purchaseData", details.PurchaseData);
			jsonObject.AddField("purchaseSignature", details.PurchaseSignature);
			jsonObject.AddField("purchaseStore", details.PurchaseStore);

			return jsonObject.ToString();
		}
		#endregion

		#region DorvilioConfig

		/// <summary>
		/// Key casing does not always follow the property names, for example offerwallAssetValue
		/// for OfferWallAssetValue, so keep these strings unchanged when renaming properties.
		/// </summary>
		public static string ToDorvilioConfigJsonString(this DorvilioConfig config)
		{
			JSONObject jsonObject = new JSONObject();

			jsonObject.AddField("applicationId", config.ApplicationId);
			jsonObject.AddField("securityKey", config.SecurityKey);
			jsonObject.AddField("thirdPartyUserId", config.ThirdPartyUserId);
			jsonObject.AddField("offerwallAssetValue", config.OfferWallAssetValue);
			// CloseOnSuccessFlag is the only value in this payload that is not a string.
			jsonObject.AddField("closeOnSuccessFlag", config.CloseOnSuccessFlag);
			jsonObject.AddField("name", config.Name);
			jsonObject.AddField("age", config.Age);
			jsonObject.AddField("sex", config.Sex);
			jsonObject.AddField("mobileNo", config.MobileNo);
			jsonObject.AddField("emailAddress", config.EmailAddress);
			jsonObject.AddField("location", config.Location);
			jsonObject.AddField("birthday", config.Birthday);
			jsonObject.AddField("maritalStatus", config.MaritalStatus);
			jsonObject.AddField("facebookId", config.FacebookId);
			jsonObject.AddField("twitterHandle", config.TwitterHandle);
			jsonObject.AddField("education", config.Education);
			jsonObject.AddField("nationality", config.Nationality);
			jsonObject.AddField("employment", config.Employment);
			jsonObject.AddField("maturityRating", config.MaturityRating);
			jsonObject.AddField("googleAnalyticsID", config.GoogleAnalyticsId);
			jsonObject.AddField("mixPanelProjectToken", config.MixPanelProjectToken);
			jsonObject.AddField("flurryApplicationKey", config.FlurryApplicationKey);
			jsonObject.AddField("selectedAnalyticsType", config.SelectedAnalyticsType);

			return jsonObject.ToString();
		}

		#endregion

	}
}
