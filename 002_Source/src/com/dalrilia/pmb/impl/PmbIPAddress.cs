using System.Net;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// IPAddress (class) The platform specific IP object
	/// </summary>
	public class PmbIPAddress
	{
		private System.Net.IPAddress _addr;

		/// <summary>
		/// default callable
		/// </summary>
		public PmbIPAddress(System.Net.IPAddress addr)
		{
			_addr=addr;
		}
		/// <summary>
		/// specific casting helper (cross platform compat)
		/// </summary>
		public PmbIPAddress(string s_addr)
		{
			_addr=System.Net.IPAddress.Parse(s_addr);
		}
		/// <summary>
		/// specific casting helper (cross platform compat)
		/// </summary>
		public PmbIPAddress(byte[] byteaddr)
		{
			// The bytes are in network order. The first byte becomes the lowest term of the value,
			// which IPAddress(long) treats as the first octet. Example: {10,0,0,1} -> 0x0100000A
			// -> 10.0.0.1. At least 4 bytes are needed.
			_addr=new System.Net.IPAddress(byteaddr[0] + byteaddr[1] * 0x100L + byteaddr[2] * 0x10000L + byteaddr[3] * 0x1000000L);
		}
		/// <summary>
		/// Get's the target address
		/// </summary>
		public System.Net.IPAddress GetAddress()
		{
			return _addr;
		}
		/// <summary>
		/// overriden to string()
		/// </summary>
		public override string ToString()
		{
			// The leading "/" is part of the multicast map key. RegisterHandler and
			// UnRegisterHandler both build the key this way, so the keys match.
			return "/"+_addr.ToString();
		}
		/// <summary>
		/// Checks if this address is a multicast one...
		/// </summary>
		public bool IsMulticastAddress()
		{
			// A first octet of 224-239 is the IPv4 multicast range.
			return (_addr.GetAddressBytes()[0]>=224 && _addr.GetAddressBytes()[0]<240);
		}
	}
}
