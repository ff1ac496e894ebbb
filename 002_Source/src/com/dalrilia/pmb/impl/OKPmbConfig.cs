/*
 * Holds PMB limits and log-level constants. Its protected constructor loads per-instance settings
 * from environment variables, falling back to built-in defaults when a variable is unset. OKPmb
 * derives from it and reads these fields.
 */
using System;
using com.dalrilia.openfoundation.util;
namespace com.dalrilia.pmb.impl
{
	public class OKPmbConfig
	{
		public const int NUM_WORKER_THREADS = 4;
		public const int MAX_NUM_NAMES = 128;
		public const int DEFAULT_TTL = 2;
		public const int DEFAULT_PORT = 31313;
		/// <summary>
		/// 61440 bytes; SendTo rejects larger packets.
		/// </summary>
		public const int MAX_MSG_SIZE = 1024*60;
		
		/// <summary>
		/// A message is written when DebugLevel is at least its level, so the default LOG_FATAL
		/// suppresses error and debug output.
		/// </summary>
		public const int LOG_FATAL = 0;
		public const int LOG_ERROR = 1;
		public const int LOG_WARN = 2;
		public const int LOG_INFO = 3;
		public const int LOG_DEBUG = 4;
		
		protected int DebugLevel;
		protected int UDPPort;
		protected int ttl;
		protected int DefaultRecvTo = 0;
		protected System.String CryptoKey;
		protected System.String MCInterface;
		protected System.String BNDInterface;
		
		/// <summary>
		/// An unset variable yields the default; a set value goes through PmbUtility.parseInt, with
		/// the default as fallback.
		/// </summary>
		private static int GetIntegerProperty(System.String propertyKey, int defaultValue)
		{
			int value_Renamed = defaultValue;
			
			// first get from environment
			System.String property = XPEnvironment.GetEnvironmentVariable(propertyKey);
			if (property != null)
				value_Renamed = PmbUtility.parseInt(property, defaultValue);
			
			return value_Renamed;
		}
		
		private static System.String GetStringProperty(System.String propertyKey, System.String defaultValue)
		{
			System.String retVal = defaultValue;
			
			System.String property = XPEnvironment.GetEnvironmentVariable(propertyKey);
			if (property != null)
				retVal = property;
			
			return retVal;
		}
		
		protected OKPmbConfig()
		{
		    // PT_PMB_SCOPE sets the TTL for which OKPmb's constructor opens a send socket.
		    ttl = GetIntegerProperty("PT_PMB_SCOPE", DEFAULT_TTL);
            UDPPort = GetIntegerProperty("PT_PMB_PORT", DEFAULT_PORT);
            DebugLevel = GetIntegerProperty("PT_PMB_DEBUG", LOG_FATAL);
            CryptoKey = GetStringProperty("PT_PMB_CRYPT", "<crypto-key>");
            MCInterface = GetStringProperty("PT_PMB_MCIF", "");
            BNDInterface = GetStringProperty("PT_PMB_BNDIF", "");
		}
	}
}
