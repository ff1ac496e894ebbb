using System;
using com.dalrilia.openfoundation.util;
namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// Splits a //-prefixed name at '/' into up to 16 short signatures. 0 marks a wildcard and -1 a
	/// resolved host address. Hashes are remapped away from both values.
	/// </summary>
	public class namesignature
	{
		internal const int MAX_PATH_ELEMENTS = 16;
		
		public System.String m_Name;
		private PmbIPAddress m_Addr = null;
		public int m_TTL = - 1;
		/// <summary>
		/// PT_PMB_PORT sets the default; a port= option in the name overrides it.
		/// </summary>
		public int m_Port = PmbUtility.parseInt(XPEnvironment.GetEnvironmentVariable("PT_PMB_PORT") ?? OKPmbConfig.DEFAULT_PORT.ToString(), OKPmbConfig.DEFAULT_PORT);
		public bool m_Zip = false;
		public bool m_Crypt = false;
		private int numelements;
		private short[] signature = new short[MAX_PATH_ELEMENTS];
		
		public namesignature(System.String Name)
		{
			m_Name = Name;
			
			// Construct the name signature hash table
			byte[] ba = XPStringUtility.GetBytes(Name);
			
			// Check for well-formedness of name
			if (ba.Length <= 2 || ba[0] != '/' || ba[1] != '/')
				throw new System.Exception("Invalid name used for PMB (format does not match //x)");
			
			try
			{
				int i = 0;
				for (int x = 2; x < ba.Length && i < MAX_PATH_ELEMENTS; x++)
				{
					// Element 1 is the machine part. It ends at '|' if options follow, otherwise
					// at '/'.
					if (i == 1)
					{
						int epos = XPStringUtility.IndexOf(Name, '|', x);
						if (epos == - 1)
							epos = XPStringUtility.IndexOf(Name, '/', x);
						if (epos != - 1 && epos - x > 0)
						{
							System.String subname = XPStringUtility.Substring(Name, x, epos);
							if (subname.CompareTo("*") == 0)
							{
							    signature[i] = 0;
							    x = epos;
							}
							else if (subname.CompareTo("localhost") == 0)
							{
							    signature[i] = 0;
							    // "localhost" forces TTL 0 regardless of any later ttl= option
							    // order.
							    m_TTL = 0;
							    x = epos;
							}
							else
							{
								System.Object tempObject;
								tempObject = m_Addr = PmbUtility.Resolve(subname);
								if (tempObject != null)
								{
									signature[i] = - 1;
									x = epos;
								}
								else
								{
									// Hash: seed -3161, multiplier 131, truncated to 16 bits each
									// step. 0 and -1 become -2 so a hash never reads as wildcard
									// or resolved host.
									signature[i] = - 3161;
									for (; x < ba.Length && (ba[x] != '/' && (i != 1 || ba[x] != '|')); x++)
										signature[i] = (short) (131 * signature[i] + ba[x]);
									if (signature[i] == 0 || signature[i] == - 1)
										signature[i] = - 2;
								}
							}
						}
						// Options run to the next '/' and are separated by ';'. Unrecognised keys
						// are skipped, for example "|port=4000;ttl=1".
						if (ba[x] == (byte) ('|'))
						{
                            x++; //skip pipe
							epos = XPStringUtility.IndexOf(Name, '/', x);
							if (epos == - 1)
								epos = ba.Length;
							while (x < epos)
							{
								int epos2 = XPStringUtility.IndexOf(Name, ';', x);
								if (epos2 == - 1 || epos2 > epos)
									epos2 = epos;
								if (XPStringUtility.Substring(Name, x, x + 4).Equals("ttl="))
								{
									System.String szTTL = XPStringUtility.Substring(Name, x + 4, epos2);
									m_TTL = XPConvert.ToInteger(szTTL);
								}
								else if (XPStringUtility.Substring(Name, x, x + 5).Equals("port="))
								{
									System.String szPort = XPStringUtility.Substring(Name, x + 5, epos2);
									m_Port = XPConvert.ToInteger(szPort);
								}
								else if (XPStringUtility.Substring(Name, x, x + 5).Equals("zip=1"))
									m_Zip = true;
								else if (XPStringUtility.Substring(Name, x, x + 7).Equals("crypt=1"))
									m_Crypt = true;
								if (epos2 > 0 && epos2 < epos)
									x = epos2 + 1;
								else
									x = epos;
							}
                        }
						// The options ran to the end of the name, so no further elements exist.
						if (x == ba.Length)
						{
							break; //we're done
						}
					}
					// '*' leaves i unchanged; the following '/' advances to the next element.
					if (ba[x] == (byte) ('*'))
						signature[i] = 0;
					else if (ba[x] == (byte) ('/'))
					{
						// path element demarker
						if (++i >= MAX_PATH_ELEMENTS)
						{
							break; //we've exhasted our namespace
						}
					}
					else
					{
						signature[i] = - 3161;
						for (; x < ba.Length && (ba[x] != '/' && (i != 1 || ba[x] != '|')); x++)
							signature[i] = (short) (131 * signature[i] + ba[x]);
						if (signature[i] == 0 || signature[i] == - 1)
							signature[i] = - 2;
						if (++i >= MAX_PATH_ELEMENTS)
						{
							break; //we've exhasted our namespace
						}
					}
				} //end for
				// Unused slots become 0, which Match treats as a wildcard, so a shorter name
				// matches any extra elements of a longer one.
				numelements = i;
				for (; i < MAX_PATH_ELEMENTS; i++)
					signature[i] = 0;
			}
			catch (System.Exception e)
			{
				// Parse errors are only logged; the object keeps whatever was filled in. A missing
				// "//" prefix still throws.
				XPSystem.Out.WriteLine("NameSignature() caused an exception " + e.ToString());
			}
		}
		
		/// <summary> Check if signature cmp is a match of us, considering wildcards
		/// </summary>
		public virtual bool Match(namesignature cmp)
		{
			int nDepth;
			if (this.numelements > cmp.numelements)
				nDepth = numelements;
			else
				nDepth = cmp.numelements;
			
			for (int i = 0; i < nDepth; i++)
				if (signature[i] != cmp.signature[i] && signature[i] != 0 && cmp.signature[i] != 0)
					return false;
			
			return true;
		}
		
		/// <summary> Check if signature cmp is a match of us, considering wildcards
		/// This one checks only the first two elements of the name.  It is used for source tracking at the kernel layer
		/// </summary>
		internal virtual bool Match2(namesignature cmp)
		{
			// Only the application@group element and the machine element take part.
			for (int i = 0; i < 2; i++)
				if (signature[i] != 0 && cmp.signature[i] != 0)
					if (signature[i] != cmp.signature[i])
						return false;
			return true;
		}
		
		/// <summary> Create a Multicast IP from a signature</summary>
		public virtual PmbIPAddress MakeIP()
		{
			// A name whose machine part resolved to a host sends to that address instead of a
			// derived group.
			if (m_Addr != null)
				return m_Addr;
			
			byte[] address = new byte[4];
			address[0] = (byte) (239);
			address[1] = (byte) (192);
			// Uses the low bytes. With signature[0] = 0x1234 and signature[1] = 0x0056, the octets
			// are 0x56^0x12 = 68 and 0x34^0x00 = 52, giving 239.192.68.52.
			address[2] = (byte) (signature[1] ^ (signature[0] >> 8));
			address[3] = (byte) (signature[0] ^ (signature[1] >> 8));
			// Octets 0 and 255 are replaced with 133.
			if (address[2] == 255 || address[2] == 0)
				address[2] = (byte) (133);
			if (address[3] == 255 || address[3] == 0)
				address[3] = (byte) (133);
			
			try
			{
				m_Addr = new PmbIPAddress(address);
				
				return m_Addr;
			}
			catch (System.Exception e)
			{
				XPSystem.Out.WriteLine("MakeIP() caused an exception " + e.ToString());
			}
			return null;
		}
		
		/// <summary> If this name has no wildcards and no host addr limit the TTL on the socket to 0 </summary>
		internal virtual bool LimitTTL()
		{
			return signature[1] == - 1 && m_Addr == null;
		}
		
		/// <summary> get function for time to live </summary>
		public virtual int TTL()
		{
			if (m_TTL != -1)
				return m_TTL;
			
			// Fixed 2, the value of DEFAULT_TTL; PT_PMB_SCOPE does not affect it.
			return 2;
		}
		
		/// <summary> get function for UDP Port</summary>
		public virtual int GetPort()
		{
			return m_Port;
		}
		
		public  override bool Equals(System.Object obj)
		{
			// Equality is the wildcard Match, so a name containing '*' equals many concrete names.
			// A non-namesignature argument throws on the cast.
			return Match((namesignature) obj);
		}
		
		public  override int GetHashCode()
		{
			return signature[0];
		}
	}
}
