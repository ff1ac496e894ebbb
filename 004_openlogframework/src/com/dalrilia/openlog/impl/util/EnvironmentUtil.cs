using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openlog.impl.util
{


	/// <summary>
	/// This class provides methods to read values set in teh runtime environment 
	/// prior to application startup. 
	/// </summary>

	public abstract class EnvironmentUtil
	{
		private const String VERBOSITY_LEVEL_ENVIRONMENT_VARIABLE = "openlog_verbosity";
		private const String INTERNAL_OUTFILE_NAME_ENVIRONMENT_VARIABLE = "openlog_internal_outfile";
		private const String DEBUGGING_MODE_ENVIRONMENT_VARIABLE = "openlog_debugging_mode";

		public const int DEFAULT_INT_VALUE = 0;

		private static int m_verbosityLevel;
		private static String m_internalOutfileName;
		private static int m_debuggingMode;

		/// <summary>
		/// Each variable is read once, when the type is first used, so changing the environment
		/// after that has no effect on the values returned here.
		/// </summary>
		static EnvironmentUtil()
		{
			m_verbosityLevel = getIntValue(VERBOSITY_LEVEL_ENVIRONMENT_VARIABLE, DEFAULT_INT_VALUE);
			m_internalOutfileName = getStringValue(INTERNAL_OUTFILE_NAME_ENVIRONMENT_VARIABLE);
			m_debuggingMode = getIntValue(DEBUGGING_MODE_ENVIRONMENT_VARIABLE, DEFAULT_INT_VALUE);
		}


		/// <summary>
		/// This method returns the internal outfile name if it has been set in the
		/// environment, or null if it has not.
		/// </summary>
		/// <returns> the value of the environment variable "openlog_internal_outfile".</returns>

		public static String getInternalOutfileName()
		{
			return m_internalOutfileName;
		}

		/// <summary>
		/// This method returns the verbosity level if it has been set in the
		/// environment, or 0 if it has not.  The verbosity level indicates the
		/// verbosity level for OpenLog's internal logging.  Higher values indicate
		/// more verbosity.  Currently, it can take on values between 0 and 5.
		/// </summary>
		/// <returns> the value of the environment variable "openlog_verbosity".</returns>

		public static int getVerbosityLevel()
		{
			return m_verbosityLevel;
		}


		/// <summary>
		/// This method returns the debugging mode if it has been set in the
		/// environment, or 0 if it has not.  The debugging mode indicates the
		/// handling of uncaught exceptions.
		/// </summary>
		/// <returns> the value of the environment variable "openlog_debugging_mode".</returns>

		public static int getDebuggingMode()
		{
			return m_debuggingMode;
		}


		private static String getStringValue(String variableName)
		{
			String stringValue;
			try
			{
				stringValue = XPEnvironment.GetEnvironmentVariable(variableName);
			}
			catch(Exception)
			{
				// A failed lookup is reported as null, the same result documented for an unset
				// variable.
				stringValue = null;
			}

			return stringValue;
		}

		/// <summary>
		/// If reading or converting throws, defaultValue is returned. With DEFAULT_INT_VALUE an
		/// explicit "0" and a failed read both give 0.
		/// </summary>
		private static int getIntValue(String variableName, int defaultValue)
		{
			int intValue = (int) defaultValue;

			try
			{
				String stringValue = XPEnvironment.GetEnvironmentVariable(variableName);
				intValue = XPConvert.ToInteger(stringValue);
			}
			catch(Exception)
			{
				intValue = (int) defaultValue;
			}

			return intValue;
		}
	}
}
