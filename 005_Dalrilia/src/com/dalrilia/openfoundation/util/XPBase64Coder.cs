using System;
using System.Text;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// Summary description for XPBase64Coder.
	/// </summary>
	public class XPBase64Coder
	{
		public XPBase64Coder()
		{
		}

		/// <summary>
		/// implicitly create an array for the return value.
		/// </summary>
		public static string Encode(byte[] btToEncode)
		{
			// Convert.ToBase64String throws ArgumentNullException for null input. An empty array
			// yields an empty string.
			return Convert.ToBase64String(btToEncode);
		}

		/// <summary>
		/// create array first and pass in
		/// </summary>
		public static byte[] Decode(string strToDecode)
		{
			// Input that is not valid Base64 makes Convert.FromBase64String throw FormatException.
			return Convert.FromBase64String(strToDecode);
		}

		/// <summary>
		/// Returns string wrapped
		/// </summary>
		public static string DecodeToString(string strToDecode)
		{
			byte[] temp = Decode(strToDecode);
			// The decoded bytes are read as UTF-8, so the data must have been UTF-8 text when it
			// was encoded.
			return Encoding.UTF8.GetString(temp);
		}


		#region debug
		/// <summary>
		/// Round-trips a sample string through Encode and DecodeToString and prints both results.
		/// </summary>
		private static void Main(string[] args)
		{
			String stringToBase64Encode = "SwanSong";
			
			string encodedString = XPBase64Coder.Encode(Encoding.UTF8.GetBytes(stringToBase64Encode));
			System.Console.WriteLine("Encoded: " + encodedString);

			string decodedString = XPBase64Coder.DecodeToString(encodedString);
			System.Console.WriteLine("Decoded: " + decodedString);
		}
		#endregion
	}
}
