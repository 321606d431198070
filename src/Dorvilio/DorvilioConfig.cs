using System;

namespace Dorvilio
{
	/// <summary>
	/// App settings and user profile, sent as JSON by ToDorvilioConfigJsonString. Profile values
	/// are plain strings, so Age and Birthday pass through unchecked, and every property is
	/// written, set or not.
	/// </summary>
	public class DorvilioConfig
	{
		public DorvilioConfig()
		{

		}

		public string ApplicationId{ get; set; }

		public string SecurityKey{ get; set; }

		public string ThirdPartyUserId{ get; set; }

		public string OfferWallAssetValue{ get; set; }

		public bool CloseOnSuccessFlag{ get; set; }

		public string Name{ get; set; }

		public string Age{ get; set; }

		public string Sex{ get; set; }

		public string MobileNo{ get; set; }

		public string EmailAddress{ get; set; }

		public string Location{ get; set; }

		public string Birthday{ get; set; }

		public string MaritalStatus{ get; set; }

		public string FacebookId{ get; set; }

		public string TwitterHandle{ get; set; }

		public string Education{ get; set; }

		public string Nationality{ get; set; }

		public string Employment{ get; set; }

		public string MaturityRating{ get; set; }

		public string SelectedAnalyticsType{ get; set; }

		public string GoogleAnalyticsId{ get; set; }

		public string MixPanelProjectToken{ get; set; }

		public string FlurryApplicationKey{ get; set; }
	}
}
