using System;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.log.synchronous;

namespace com.dalrilia.openlog.impl.sender
{
	

	/// <summary>
	/// This synchronouse receiver can function in place of a real log receiver.  
	/// It simply writes a log message to the output stream supplied in the constructor.
	/// </summary>
	public class DebugSynchronousReceiver : IOKLogSynchReceiver
	{
        /// <summary>
        /// Appended after the message text only when m_full is set. Short-form lines carry no end
        /// marker.
        /// </summary>
        private const string MESSAGE_END_TOKEN = " <ptLogMsgEnd>";
        internal XPOutputStreamWriter m_writer;
        private int m_debuggingMode;
		/// <summary>
		/// Field separator. It defaults to a tab and can be replaced through setDelimitter.
		/// </summary>
		private string m_delimitter = "\t";
        private bool m_full = true;
		
		
		//	=====================
		//	public 
		//	constructors
		//	=====================
		
		////////////////////////////////////////////////////////////////////////
		//
        /// <param name="writer">
        /// an io stream.  if <code>null</code> outputs to the standard output.
        /// </param>
        /// <param name="debuggingMode">
        /// the debugging mode, which must be an int returned by <code>getDebuggingMode()</code>.
        /// </param>
		//
		////////////////////////////////////////////////////////////////////////
		public DebugSynchronousReceiver(XPOutputStreamWriter writer, int debuggingMode)
		{
			// A null writer is allowed; ReceiveMessage then writes to XPSystem.Out instead.
			m_writer          = writer;
			m_debuggingMode   = debuggingMode;
			
		}// DebugSynchronousReceiver()
		
		//
		////////////////////////////////////////////////////////////////////////
		//
        /// <returns>value that was past in to the constructor</returns>
		//
		////////////////////////////////////////////////////////////////////////
		public virtual int getDebuggingMode()
		{
			return m_debuggingMode;
		}
		
		public virtual void  setDebuggingMode(int debuggingMode)
		{
			m_debuggingMode  = debuggingMode;
		}
		

		////////////////////////////////////////////////////////////////////////
		//
        /// <summary>
		/// synchronous call to output a log message.  
		/// this is the method called by the kernel log code when a log message is fired 
		/// that is enabled on this receiver.
        /// </summary>
		//
		////////////////////////////////////////////////////////////////////////
		public virtual void  ReceiveMessage(IOKLogSynchMessage message)
		{
			// for now,  simply ignore localized.  this is only for debugging
			
			String component = message.GetComponent();
			String date = message.GetDate();
			String level = message.GetLevel();
			String location = message.GetLocation();
			String threadName = message.GetThreadName();
			String strMessage = message.GetMessage();
			String time = message.GetTime();
			
			// will only be populated if called from log server
			String server = message.GetServer();
			
			// Field order in full mode is date, time, level, component, server, thread, location,
			// message, then the end token. Short mode drops server, thread, location and the
			// token, e.g. "d\tt\tWARN\tcomp\ttext".
			XPStringBuilder logItems = new XPStringBuilder(512);

			logItems.Append(date);
			logItems.Append(m_delimitter);
			logItems.Append(time);
			logItems.Append(m_delimitter);
			logItems.Append(level);
			logItems.Append(m_delimitter);
			logItems.Append(component);
			logItems.Append(m_delimitter);

			if (m_full)
			{
				logItems.Append(server);
				logItems.Append(m_delimitter);
				logItems.Append(threadName);
				logItems.Append(m_delimitter);
				logItems.Append(location);
				logItems.Append(m_delimitter);
			}

			logItems.Append(strMessage);

			if (m_full) logItems.Append(MESSAGE_END_TOKEN);

			String strFinal = logItems.ToString();

			if (m_writer != null)
			{
				// Locks on the writer so callers sharing it write whole lines without
				// interleaving. The console path takes no lock.
				lock (m_writer)
				{
                    m_writer.WriteLine(strFinal);
				}
			}
			else
			{
				XPSystem.Out.WriteLine(strFinal);
			}
		}// ReceiveMessage()


		public virtual void setDelimitter(string delimitter)
		{
			m_delimitter = delimitter;
		}

		public virtual void setFull(bool b)
		{
			m_full = b;
		}

		////////////////////////////////////////////////////////////////////////
		//
		/// <summary>
        /// simple debugging method that allows you to discover if a certain
		/// log level is logged on the receiver 
		/// </summary>
		//
		////////////////////////////////////////////////////////////////////////
		public virtual bool IsEnabled(IOKLogLevel level) {
			// FATAL, ERROR and WARN are enabled in every debugging mode. Levels are compared by
			// reference, so only the shared OKLogLevels instances match here.
			if (Object.ReferenceEquals(OKLogLevels.FATAL, level) || Object.ReferenceEquals(OKLogLevels.ERROR, level) || Object.ReferenceEquals(OKLogLevels.WARN, level))
				return true;

			// DEBUG needs mode 3 or higher, and every other level needs mode 2 or higher. Mode 0
			// or 1 therefore passes only the three levels above.
			if (Object.ReferenceEquals(OKLogLevels.DEBUG, level))
				return m_debuggingMode > 2;
			
			return m_debuggingMode > 1;
		}
	}// class:DebugSynchronousReceiver
	
}// ns:com.dalrilia.openlog.impl.sender
