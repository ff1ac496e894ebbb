using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// Tuple (class)
	/// </summary>
	internal class Tuple
	{
		/// <summary>
		/// the time to live of the entry @ 40 secs (used in the advertisement engine)
		/// </summary>
		public static readonly int NAME_ENTRY_TTL_MS=40000;
		/// <summary>
		/// default refresh rate on the microclient (@ 10sec) (used in the advertisement engine)
		/// </summary>
		public const int ADVERTISEMENT_PERIOD_MS=10000;

		public byte[] m_Str;
		public XPDateTime m_TimeExp;
		public bool m_Remove;
		public int m_ttl ;
		public long m_ExpSlowdown;

		/// <summary>
		/// default ctor
		/// </summary>
		public Tuple(byte[] s, XPDateTime d, int ttl)
		{
			m_Str = s;
			m_TimeExp = d;
			// New entries start not marked for removal and with no expiry slowdown.
			m_Remove = false;
			m_ttl = ttl;
			m_ExpSlowdown=0;
		}
	}
}
