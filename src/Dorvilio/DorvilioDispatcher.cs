using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Dorvilio
{
	/// <summary>
	/// Receives the native side's messages on the "dorvilioDispatcher" object and raises one event
	/// for each. A message is an ad config's JSON with its extra values, such as vc, message,
	/// backPress or reward, in "extraValues".
	/// </summary>
	public class DorvilioDispatcher : MonoBehaviour
	{
		public event Action<bool, string> OnDorvilioInitialisedEvent;
		public event Action<AdConfig, float> OnAdCachedEvent;
		public event Action<AdConfig, string> OnAdCachingFailedEvent;
		public event Action<AdConfig> OnAdDisplayedEvent;
		public event Action<AdConfig> OnAdCompletedEvent;
		public event Action<AdConfig> OnAdSkippedEvent;
		public event Action<AdConfig, bool> OnAdClosedEvent;
		public event Action<AdConfig, float> OnAdGratifiedEvent;

		static float ToFloat(string value)
		{
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a message's ad config and extra values with Parser and hands both to raise.
		/// </summary>
		static void Read(string message, Action<AdConfig, Dictionary<string, string>> raise)
		{
			Dictionary<string, string> extraValues;
			AdConfig adConfig = message.FromAdConfigJsonString(out extraValues);
			raise(adConfig, extraValues);
		}

		void OnDorvilioInitialised(string message)
		{
			Dictionary<string, string> values = new JSONObject(message, -2, false, false).GetField("extraValues").ToDictionary();
			if (OnDorvilioInitialisedEvent != null)
				OnDorvilioInitialisedEvent(values["done"] == "true", values["message"]);
		}

		void OnAdCached(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdCachedEvent != null) OnAdCachedEvent(adConfig, ToFloat(extraValues["vc"])); });
		}

		void OnAdCachingFailed(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdCachingFailedEvent != null) OnAdCachingFailedEvent(adConfig, extraValues["message"]); });
		}

		void OnAdDisplayed(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdDisplayedEvent != null) OnAdDisplayedEvent(adConfig); });
		}

		void OnAdCompleted(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdCompletedEvent != null) OnAdCompletedEvent(adConfig); });
		}

		void OnAdSkipped(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdSkippedEvent != null) OnAdSkippedEvent(adConfig); });
		}

		void OnAdClosed(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdClosedEvent != null) OnAdClosedEvent(adConfig, extraValues["backPress"] == "true"); });
		}

		void OnAdGratified(string message)
		{
			Read(message, (adConfig, extraValues) => { if (OnAdGratifiedEvent != null) OnAdGratifiedEvent(adConfig, ToFloat(extraValues["reward"])); });
		}
	}
}
