using System;

namespace Dorvilio
{
	/// <summary>
	/// A store purchase as tracked by the trackIAP command, sent as JSON by ToIAPDetailsJsonString.
	/// </summary>
	public class InAppPurchaseDetails
	{
		public InAppPurchaseDetails()
		{

		}

		public string ProductId{ get; set; }

		public string Price{ get; set; }

		public string CurrencyCode{ get; set; }

		public string Title{ get; set; }

		public string Description{ get; set; }

		public string PurchaseData{ get; set; }

		public string PurchaseSignature{ get; set; }

		public string PurchaseStore{ get; set; }
	}
}
