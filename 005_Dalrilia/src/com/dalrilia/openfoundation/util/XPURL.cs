using System;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// Represents a XPURL.
	/// </summary>
	public class XPURL
	{
		private System.Uri uri;

		public XPURL(String url)
		{
			try
			{
				// System.Uri needs an absolute URI. A relative string fails here and surfaces as
				// XPMalformedURLException.
				this.uri = new System.Uri(url);
			}
			catch(UriFormatException ex)
			{
				throw new XPMalformedURLException(ex);
			}
		}

		public XPURL(System.Uri url)
		{
			// The Uri is stored as given, without checks.
			this.uri = url;
		}

		public System.Uri GetUnderlyingObject()
		{
			return uri;
		}

        /// <summary>
        /// Returns the string representation of the URL
        /// </summary>
        /// <returns>The string representation of the URL</returns>
        public override string ToString()
        {
            return this.uri.ToString();
        }
	}
}
