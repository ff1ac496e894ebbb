namespace com.dalrilia.openlog.impl
{
	using IOKLogLevel = com.dalrilia.openkernel.log.IOKLogLevel;
	using OKLogLevels = com.dalrilia.openkernel.log.OKLogLevels;
	using OpenLogServer = com.dalrilia.openlog.receiver.OpenLogServer;
	using OpenLogServerComponent = com.dalrilia.openlog.receiver.OpenLogServerComponent;
	using IXPDictionaryEnumerator = com.dalrilia.openfoundation.util.IXPDictionaryEnumerator;
	using IXPDictionaryEntry = com.dalrilia.openfoundation.util.IXPDictionaryEntry;
	using XPArrayList = com.dalrilia.openfoundation.util.XPArrayList;
	using XPConvert = com.dalrilia.openfoundation.util.XPConvert;
	using XPHashtable = com.dalrilia.openfoundation.util.XPHashtable;
	using XPSystem = com.dalrilia.openfoundation.util.XPSystem;
	using FilterMessageUtilities = com.dalrilia.openlog.impl.messages.FilterMessageUtilities;
	using StringUtils = com.dalrilia.openlog.impl.util.StringUtils;
	using LogLogger = com.dalrilia.openlog.impl.util.LogLogger;
	
	/// <summary>
	/// Per-component level flags. A standard level's ID indexes the two arrays. A custom level's ID
	/// is a key in m_customFlags whose value is its last-set time. A flag counts as set while its
	/// time is above 0.
	/// </summary>
	public class OLComponent:OLCGObject, OpenLogServerComponent
	{
		
		private bool m_runningOnReceiver = false;
		// the value is the time it was last set to true
		private long[] m_standardFlagLastSetTimes = new long[OKLogLevels.GetLevels().Length];
		private bool[] m_standardFlagValues = new bool[OKLogLevels.GetLevels().Length];
		private XPHashtable m_customFlags = new XPHashtable(10);
		private System.Object m_flagsLock = new System.Object();
		/// <summary> Create an OLComponent</summary>
		public OLComponent(int objectID, string componentName, IApplicationHandle owningApplicationHandle)
		{
			bool throwsException = false;
			// The second argument is false here, while OLGroup passes true for the same parameter.
			StringUtils.validateOpenLogName(componentName, throwsException);
			
			m_objectName = componentName;
			m_owningApplication = owningApplicationHandle.getApplication();
			m_objectID = objectID;
			
			m_runningOnReceiver = m_owningApplication.isRunningOnReceiver();
		}
		
		public override bool isComponent()
		{
			return true;
		}
		
		public override bool isGroup()
		{
			return false;
		}
		
		/// <summary>
		/// Gets the owning OpenLogServer.
		/// </summary>
		public virtual OpenLogServer GetServer()
		{
			return getOwningApplication();
		}
		
		/// <summary>
		/// Checks if the DEBUG log level is enabled
		/// </summary>
		/// <returns>True if debug logging is enabled.</returns>
		public virtual bool IsDebugEnabled()
		{
			return IsEnabled(OKLogLevels.DEBUG);
		}
		/// <summary>
		/// Checks if the INFO log level is enabled
		/// </summary>
		/// <returns>True if info logging is enabled.</returns>
		public virtual bool IsInfoEnabled()
		{
			return IsEnabled(OKLogLevels.INFO);
		}
		/// <summary>
		/// Checks if the WARN log level is enabled
		/// </summary>
		/// <returns>True if warn logging is enabled.</returns>
		public virtual bool IsWarnEnabled()
		{
			return IsEnabled(OKLogLevels.WARN);
		}
		/// <summary>
		/// Checks if the ERROR log level is enabled
		/// </summary>
		/// <returns>True if error logging is enabled.</returns>
		public virtual bool IsErrorEnabled()
		{
			return IsEnabled(OKLogLevels.ERROR);
		}
		/// <summary>
		/// Checks if the FATAL log level is enabled
		/// </summary>
		/// <returns>True if fatal logging is enabled.</returns>
		public virtual bool IsFatalEnabled()
		{
			return IsEnabled(OKLogLevels.FATAL);
		}

		/// <summary>
		/// Checks if the ACTION log level is enabled
		/// </summary>
		/// <returns>True if action logging is enabled.</returns>
		public virtual bool IsActionEnabled()
		{
			return IsEnabled(OKLogLevels.ACTION);
		}
		/// <summary>
		/// Checks if the FUNCTION log level is enabled
		/// </summary>
		/// <returns>True if function logging is enabled.</returns>
		public virtual bool IsFunctionEnabled()
		{
			return IsEnabled(OKLogLevels.FUNCTION);
		}
		/// <summary>
		/// Checks if the PERFORMANCE log level is enabled
		/// </summary>
		/// <returns>True if performance logging is enabled.</returns>
		public virtual bool IsPerformanceEnabled()
		{
			return IsEnabled(OKLogLevels.PERFORMANCE);
		}
		/// <summary>
		/// Checks if a given log level is enabled
		/// </summary>
		/// <param name="level">Level to check.</param>
		/// <returns>True if the given logging level is enabled.</returns>
		public virtual bool IsEnabled(IOKLogLevel level)
		{
			int flagID = level.GetID();
			return isFlagSet(flagID);
		}
		/// <summary>
		/// Checks if a given log level is enabled
		/// </summary>
		/// <param name="levelName">String representing the level to check.</param>
		/// <returns>True if the given logging level is enabled.</returns>
		public virtual bool IsEnabled(System.String levelName)
		{
			IOKLogLevel level = m_owningApplication.defineFlag(levelName);
			int flagID = level.GetID();
			return isFlagSet(flagID);
		}
		/// <summary> Toggle the OpenLogServer.DEBUG filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableDebug(bool bEnable)
		{
			// User-facing Enable* calls pass m_runningOnReceiver as sendMessage.
			// enableLoggingLevel always passes false, so group propagation sends no per-component
			// messages.
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.DEBUG, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.INFO filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableInfo(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.INFO, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.WARN filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableWarn(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.WARN, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.ERROR filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableError(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.ERROR, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.FATAL filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableFatal(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.FATAL, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.ACTION filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableAction(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.ACTION, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.FUNCTION filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnableFunction(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.FUNCTION, bEnable, sendMessage);
		}
		
		/// <summary> Toggle the OpenLogServer.PERFORMANCE filtering flag.
		/// 
		/// </summary>
		/// <param name="bEnable">Value to set
		/// </param>
		public virtual void  EnablePerformance(bool bEnable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(OKLogLevels.PERFORMANCE, bEnable, sendMessage);
		}
		
		/// <summary>
		/// Toggle logging on/off for all level.
		/// </summary>
		/// <param name="bEnable">True to enable logging, false to disable.</param>
		public virtual void  EnableAllLevels(bool bEnable)
		{
			setAllStandardFlags(bEnable);
		}
		/// <summary>
		/// Toggle logging on/off for a given log level.
		/// </summary>
		/// <param name="strLevel">String representing the level to toggle</param>
		/// <param name="bEnable">True to enable logging, false to disable.</param>
		public virtual void  Enable(System.String strLevel, bool bEnable)
		{
			IOKLogLevel level = m_owningApplication.defineFlag(strLevel);
			bool sendMessage = m_runningOnReceiver;
			setFlag(level, bEnable, sendMessage);
		}
		
		/// <summary>
		/// Toggle logging on/off for a given log level.
		/// </summary>
		/// <param name="level">Level to toggle</param>
		/// <param name="enable">True to enable logging, false to disable.</param>
		public virtual void  Enable(IOKLogLevel level, bool enable)
		{
			bool sendMessage = m_runningOnReceiver;
			setFlag(level, enable, sendMessage);
		}

		public override void  enableLoggingLevel(IOKLogLevel level, bool enable)
		{
			bool sendMessage = false;
			setFlag(level, enable, sendMessage);
		}
		
		
		//=======================================
		// internal methods
		//=======================================

		
		internal virtual int clearExpiredFlags(int expiredSeconds)
		{
			// The cutoff is expressed in milliseconds. For example, now 100000 and expiredSeconds
			// 30 give 70000.
			long currentTime = XPSystem.GetCurrentTimeMilliSec();
			long expiredTime = currentTime - (1000L*expiredSeconds);
			return clearFlags(expiredTime);
		}
		
		/// <summary>
		/// Clears any flags that has expired.
		/// </summary>
		/// <param name="expiredTime">Cutoff time in milliseconds; flags last set before it are cleared.</param>
		/// <returns>The number of flags cleared.</returns>
		private int clearFlags(long expiredTime)
		{
			int numFlags = 0;
			
			// check standard flags
			int numStandardFlags = m_standardFlagValues.Length;
			lock (m_flagsLock)
			{
				for (int i = 0; i < numStandardFlags; i++)
				{
					long flagLastSetTime = m_standardFlagLastSetTimes[i];
					// A time of 0 means unset and is skipped. Standard flags set exactly at the
					// cutoff are cleared, while custom flags need a time strictly before it.
					if (flagLastSetTime > 0 && flagLastSetTime <= expiredTime)
					{
						m_standardFlagLastSetTimes[i] = 0;
						m_standardFlagValues[i] = false;
						numFlags++;
					}
				}
			}
			
			// check custom flags
			lock (m_flagsLock)
			{
				IXPDictionaryEnumerator flagIter = m_customFlags.GetEnumerator();
				// Expired keys are collected first and removed only after the enumeration
				// finishes.
				XPArrayList expiredFlags = new XPArrayList(m_customFlags.GetSize());
				while (flagIter.MoveNext())
				{
					IXPDictionaryEntry currentEntry = flagIter.GetCurrentDictionaryEntry();
					System.Object key = currentEntry.GetKey();
					System.Object val = currentEntry.GetValue();
					long flagLastSetTime = val == null ? 0 : XPConvert.ToLong(val);
					if (flagLastSetTime > 0 && flagLastSetTime < expiredTime)
						expiredFlags.Add(key);
				}
				int size = expiredFlags == null ? 0 : expiredFlags.GetSize();
				for (int i = 0; i < size; i++)
				{
					System.Object keyToRemove = expiredFlags.GetElement(i);
					m_customFlags.RemoveElement(keyToRemove);
					numFlags++;
				}
			}
			return numFlags;
		}
		
		private bool isFlagSet(int flagID)
		{
			// Standard flags are read without the lock; custom flags are read under it.
			if (flagID < m_standardFlagValues.Length)
			{
				bool flagIsSet = m_standardFlagValues[flagID];
				if (LogLogger.isFullyEnabled())
				{
					LogLogger.logMessage(LogLogger.INT_FULLY_DEBUG_MESSAGE, "application: '" + m_owningApplication.GetApplicationName() + "' component: '" + m_objectName + "' flagID: " + flagID + " flagValue: " + XPConvert.ToString(flagIsSet));
				}
				return flagIsSet;
			}
			else
			{
				long lastSetTime = 0;
				
				System.Object retVal;
				lock (m_flagsLock)
				{
					int intInteger = flagID;
					retVal = m_customFlags.GetElement(intInteger);
				}
				if (retVal != null)
					lastSetTime = XPConvert.ToLong(retVal);
				// Disabling a custom flag stores 0 rather than removing the key, so the key stays
				// but reads as unset until clearFlags or a later set.
				bool flagIsSet = lastSetTime > 0;
				return flagIsSet;
			}
		}
		
		private void  setFlag(IOKLogLevel traceLevel, bool set, bool sendMessage)
		{
			int flagID = traceLevel.GetID();
			// A stored time of 0 is the "disabled" marker that clearFlags and isFlagSet rely on.
			long setTime = set?XPSystem.GetCurrentTimeMilliSec():0;
			long lastSetTime = 0;
			if (flagID < m_standardFlagValues.Length)
			{
				lock (m_flagsLock)
				{
					lastSetTime = m_standardFlagLastSetTimes[flagID];
					m_standardFlagLastSetTimes[flagID] = setTime;
					m_standardFlagValues[flagID] = set;
				}
			}
			else
			{
				long xpSetTime = setTime;
				int intInteger = flagID;
				System.Object retVal;
				lock (m_flagsLock)
				{
					retVal = m_customFlags.GetElement(intInteger);
					m_customFlags.PutElement(intInteger, xpSetTime);
				}
				if (retVal != null)
					lastSetTime = XPConvert.ToLong(retVal);
			}
			
			// only send messages if the polarity of the flag has changed, 
			// or this is the receiver running (only the receiver can change flags).
			if (m_runningOnReceiver)
			{
				// A message goes out only on an unset-to-set transition with sendMessage true.
				// Re-enabling an already set flag, or disabling one, sends nothing.
				if (set && lastSetTime == 0)
				{
					if (sendMessage)
					{
						if (LogLogger.isDebugEnabled())
						{
							string logMsg = "Sending SET COMPONENT message. App=" + m_owningApplication.GetApplicationName();
							logMsg += " comp=" + GetName();
							logMsg += " flag=" + traceLevel.GetName();
							LogLogger.logMessage(LogLogger.INT_DEBUG_MESSAGE, logMsg);
						}
						
						FilterMessageUtilities.sendFlagSetMessageToSender(this, traceLevel);
					}
				}
			}
		}
		
		/// <summary>
		/// Touches standard flags only; custom flags keep their values and no messages are sent.
		/// </summary>
		private void  setAllStandardFlags(bool set)
		{
			long setTime = set?XPSystem.GetCurrentTimeMilliSec():0;
			lock (m_flagsLock)
			{
				for (int ii = 0; ii < m_standardFlagValues.Length; ii++)
				{
					m_standardFlagLastSetTimes[ii] = setTime;
					m_standardFlagValues[ii] = set;
				}
			}
		}
	}
}
