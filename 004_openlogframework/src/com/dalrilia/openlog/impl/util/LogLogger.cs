/*
 * Holds the library's own diagnostic output, separate from the logs it produces for callers. All
 * state is static: the current verbosity level and an optional writer. The static constructor
 * reads the level from the environment and, unless silent, tries to open the internal outfile.
 * Each logMessage and printStackTrace call compares its minVerbosity with the current level and
 * writes through writeline, which uses the writer if one is set and the console otherwise.
 */
using System;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.messages;

namespace com.dalrilia.openlog.impl.util
{
	
	/// <summary>
	/// A class for OpenLog's self-logging.
	/// 
	/// <SelfLogging Specification>
	/// "openlog_verbosity", "openlog_internal_outfile", "openlog_debugging_mode"
	/// Integer Values 1-5, 1 being the lowest
	/// Default value: 2
	/// 
	/// Only Exception stack traces and these messages will be printed
	/// 1: Silent Mode
	/// 2: Normal Mode, Errors and Warnings that are fatal
	/// 3: Statements about initialization
	/// 4: Debugging specific points, key points in programs
	/// 5: Finer debugging messages
	/// </SelfLogging Specification>
	/// </summary>
	public class LogLogger
	{
		/// <summary>
		/// A message is written when the current level is greater than or equal to its
		/// minVerbosity; at level 3, messages passed 2 or 3 print and those passed 4 or 5 do not.
		/// </summary>
		public const int VERBOSITY_LEVEL_SILENT = 1;
		public const int VERBOSITY_LEVEL_NORMAL = 2;
		public const int VERBOSITY_LEVEL_INFO = 3;
		public const int VERBOSITY_LEVEL_DEBUG = 4;
		public const int VERBOSITY_LEVEL_FULL = 5;

		/// <summary>
		/// These names share the numeric levels above, so passing ERROR or LOG_TRACE_LEVEL_WARN is
		/// the same as passing 2.
		/// </summary>
		public const int ERROR = VERBOSITY_LEVEL_NORMAL;
		public const int INFO = VERBOSITY_LEVEL_INFO;
		public const int DEBUG = VERBOSITY_LEVEL_DEBUG;
		public const int LOG_TRACE_LEVEL_WARN = VERBOSITY_LEVEL_NORMAL;
		public const int LOG_TRACE_LEVEL_TRACE = VERBOSITY_LEVEL_FULL;
		public const int INT_ERROR_MESSAGE = VERBOSITY_LEVEL_NORMAL;
		public const int INT_DEBUG_MESSAGE = VERBOSITY_LEVEL_DEBUG;
		public const int INT_FULLY_DEBUG_MESSAGE = VERBOSITY_LEVEL_FULL;
		
		//these should contain manageable defaults
		private static int m_verbosityLevel;
		/// <summary>
		/// While this is null, writeline sends text to the console with an "OpenLog: " prefix.
		/// </summary>
		private static XPOutputStreamWriter m_writer;

		static LogLogger()
		{
			// Do setup first
			m_verbosityLevel = VERBOSITY_LEVEL_DEBUG;
		    m_writer = null;
            // This replaces the DEBUG value set just above with the environment's level, so the
            // static constructor never ends at DEBUG unless the environment asks for 4.
            resetVerbosityLevel();

			// Open the file
			String internalOutfileName = EnvironmentUtil.getInternalOutfileName();
			// At level 1 or below, no file is opened and the level line is not printed.
			if (m_verbosityLevel > VERBOSITY_LEVEL_SILENT)
			{
				if (null != internalOutfileName)
				{
					try
					{
						XPFile file = new XPFile(internalOutfileName);
                        XPOutputStreamWriter writer = null;

                        // An existing file is not overwritten: the current milliseconds are
                        // appended to the name, so "self.log" becomes "self.log" followed by that
                        // number.
                        if (file.Exists())
                        {
                            internalOutfileName = internalOutfileName + XPSystem.GetCurrentTimeMilliSec();
                            file = new XPFile(internalOutfileName);
                        }

                        if (!(file.Exists()))
                        {
                            // The parent directory is created first so that CreateText has a place
                            // to write.
                            XPDirectory directory = file.GetParent();

                            if (!directory.Exists()) directory.Create();
                            writer = file.CreateText();
                        }
                        else
						{
							// Reached only when the name with the suffix also exists already; that
							// file is appended to.
							bool append = true;
							XPFileOutputStream fileStream = new XPFileOutputStream(internalOutfileName, append);
							writer = new XPOutputStreamWriter(fileStream);
						}
						
						if (null != writer)
							m_writer = writer;
						else
							writeline("Unable to open file: " + internalOutfileName);
					}
					catch(Exception e)
					{
						// After a failure m_writer stays null, so this and all later output go to
						// the console.
						writeline("Exception while opening file: " + internalOutfileName);
						XPException xpe = new XPException(e);
						xpe.PrintStackTrace();
					}
				}
				writeline("verbosity level = " + m_verbosityLevel);
			}
		}

		/// <summary>
		/// Passing null sends output back to the console.
		/// </summary>
		public static void setOutputStreamWriter(XPOutputStreamWriter writer)
		{
			m_writer = writer;
		}

		public static void setVerbosityLevel(int level)
		{
			m_verbosityLevel = level;
		}
		
		public static void resetVerbosityLevel()
		{
			m_verbosityLevel = EnvironmentUtil.getVerbosityLevel();
			// An unset or unparsable variable comes back as 0 from EnvironmentUtil and is mapped
			// to NORMAL; a set value such as 9 is kept as it is.
			if (m_verbosityLevel == EnvironmentUtil.DEFAULT_INT_VALUE)
				m_verbosityLevel = VERBOSITY_LEVEL_NORMAL;
		}
		
		
		public static bool isDebugEnabled()
		{
			return (m_verbosityLevel >= VERBOSITY_LEVEL_DEBUG);
		}
		
		public static bool isFullyEnabled()
		{
			return (m_verbosityLevel >= VERBOSITY_LEVEL_FULL);
		}
		
		public static bool isInfoEnabled()
		{
			return (m_verbosityLevel >= VERBOSITY_LEVEL_INFO);
		}
		
		public static bool isSilent()
		{
			// Also true for 0 or negative levels, which only setVerbosityLevel can produce.
			return (m_verbosityLevel <= VERBOSITY_LEVEL_SILENT);
		}
		
		public static void printStackTrace(int minVerbosity, Exception e)
		{
			if (m_verbosityLevel >= minVerbosity)
			{
				XPException xpe = new XPException(e);
				writeStackTrace(xpe);
			}
		}
		
		public static void logMessage(int minVerbosity, String message, Exception e)
		{
			if (m_verbosityLevel >= minVerbosity)
			{
				writeline(message);
				// The same minVerbosity has already passed the check, so the trace always follows
				// the message.
				printStackTrace(minVerbosity, e);
			}
		}

		/// <summary>
		/// Print a warning if the library itself has a condition that the user should be
		/// aware of. 
		/// </summary>
		/// <param name="message1"> the warning</param>	

		public static void logMessage(int minVerbosity, String message1)
		{
			if (m_verbosityLevel >= minVerbosity)
				writeline(message1);
		}

		public static void logMessage(int minVerbosity, String message1, String message2)
		{
			if (m_verbosityLevel >= minVerbosity)
				writeline(message1 + message2);
		}
		
		public static void logMessage(int minVerbosity, String message1, String message2, String message3)
		{
			if (m_verbosityLevel >= minVerbosity)
				writeline(message1 + message2 + message3);
		}
		
		public static void logMessage(int minVerbosity, String message1, String message2, String message3, String message4)
		{
			if (m_verbosityLevel >= minVerbosity)
				writeline(message1 + message2 + message3 + message4);
		}
		
		public static void logMessage(int minVerbosity, OpenLogMessageImpl msg)
		{
			if (m_verbosityLevel >= minVerbosity)
				writeline("Log Message: " + msg.GetMessage());
		}


		private static void writeline(String s)
		{
		 if (null != m_writer)
		 {
			 m_writer.WriteLine(s);
			 // Flushing each line keeps the file current even if the process ends abruptly.
			 m_writer.Flush();
		 }
		 else
			 XPSystem.Out.WriteLine("OpenLog: " + s);
		}
		
		
		private static void writeStackTrace(XPException e)
		{
			String stackTrace = e.GetStackTrace();
			writeline(stackTrace);
		}
	}
}
