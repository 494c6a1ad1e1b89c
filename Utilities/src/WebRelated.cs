using System;
using System.Net;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Web helpers.
	/// </summary>
	public class WebRelated
	{
		/// <summary>
		/// The code of the PrineRexLive region chosen, that ends the web service's endpoint name;
		/// "" until one is chosen. Kept in the registry section "PrineRexLive".
		/// </summary>
		public static string WebServiceEndpoint_PostFix
		{
			get { return (string)new WolfRegistry("PrineRexLive").GetRegistryItem("EndpointPostFix", ""); }
			set { new WolfRegistry("PrineRexLive").WriteRegistryItem("EndpointPostFix", value); }
		}

		/// <summary>
		/// The text at the address; "" when it can not be had.
		/// </summary>
		public static string DownloadTemplate(string url)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					return client.DownloadString(url);
				}
			}
			catch
			{
				return "";
			}
		}
	}
}
