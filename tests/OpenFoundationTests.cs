using System.Text;
using com.dalrilia.openfoundation.util;
using Xunit;

namespace Tests
{
	public class OpenFoundationTests
	{
		[Fact]
		public void Base64RoundTrip()
		{
			string encoded = XPBase64Coder.Encode(Encoding.UTF8.GetBytes("SwanSong"));
			Assert.Equal("U3dhblNvbmc=", encoded);
			Assert.Equal("SwanSong", XPBase64Coder.DecodeToString(encoded));
		}
	}
}
