using System;

namespace Dorvilio
{
	/// <summary>
	/// What an ad asks for and how it behaves, sent as JSON by ToAdConfigJsonString and read back
	/// from the native side's messages by FromAdConfigJsonString.
	/// </summary>
	public class AdConfig
	{
		public AdConfig()
		{

		}

		public string ScreenName{ get; set; }

		public bool IsRewarded{ get; set; }

		public int AdFormat{ get; set; }

		public bool ShouldAllowSkip{ get; set; }

		public int DefaultSkipTime{ get; set; }

		public string SkipConfirmMessage{ get; set; }

		public bool BackButtonDisabled{ get; set; }

		public bool ShouldAllowMute{ get; set; }

		public bool ShouldConfirmSkip{ get; set; }

		public string SkipConfirmYesLabel{ get; set; }

		public string SkipConfirmNoLabel{ get; set; }

		public string SkipTimerMessage{ get; set; }

		public string IncentiveMessage{ get; set; }
	}
}
