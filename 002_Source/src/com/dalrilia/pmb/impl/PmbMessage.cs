using System;
using com.dalrilia.openkernel.pmb;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// PmbMessage is a PMB message.
	/// 
	/// In the multi-system architecture, PMB messages are delivered to a set of receiving applications. The collection of receiving applications is called a PmbGroup. Each receiving application can specify to the multi-system architecture notifier a handler that is to receive PmbMessages that were sent to the PmbGroup read by the receiving application.
	/// PmbMessage is an abstraction on that basic notifier.
	/// </summary>
	public class PmbMessage : IOKPmbMessage
	{
		private String m_SrcName;
		private String m_DstName;
		private String m_strApplicationName;
		private String m_strGroupName;
		private String m_strMessageType;
		private byte[] m_arrbyteMessage;

		/// <summary>
		/// Create a new, prebuilt PMB message.
		/// 
		/// This method should never be called.  PMB methods use this to wrap and build PMB messages based on messages coming in.
		/// </summary>
		/// <param name="strApplicationName">PmbApplication's name.</param>
		/// <param name="strGroupName">PmbGroup's name.</param>
		/// <param name="strMessageType">Type of message.</param>
		/// <param name="arrbyteMessageBody">Actual body of the message.</param>
		/// <param name="strSrcName">Source name of PMB message sender.</param>
		/// <param name="strDstName">Destination name of PMB message receiver.</param>
		public PmbMessage(String strApplicationName, String strGroupName, String strMessageType, byte[] arrbyteMessageBody, String strSrcName, String strDstName)
		{
			m_strApplicationName=strApplicationName;
			m_strGroupName=strGroupName;
			m_strMessageType=strMessageType;
			// The body array is kept as given, not copied, and GetMessage returns that same array,
			// so changes made through either reference show up in the message.
			m_arrbyteMessage=arrbyteMessageBody;
			m_SrcName = strSrcName;
			m_DstName = strDstName;
		}

		/// <summary>
		/// Create a new, prebuilt PMB message.
		/// 
		/// This method should never be called.  PMB methods use this to wrap and build PMB messages based on messages coming in.
		/// </summary>
		/// <param name="strApplicationName">PmbApplication's name.</param>
		/// <param name="strGroupName">PmbGroup's name.</param>
		/// <param name="strMessageType">Type of message.</param>
		/// <param name="arrbyteMessageBody">Actual body of the message.</param>
		public PmbMessage(String strApplicationName, String strGroupName, String strMessageType, byte[] arrbyteMessageBody)
		{
			m_strApplicationName=strApplicationName;
			m_strGroupName=strGroupName;
			m_strMessageType=strMessageType;
			m_arrbyteMessage=arrbyteMessageBody;
			// Messages built without sender and receiver names return null from GetSourceName and
			// GetDestinationName.
			m_SrcName = null;
			m_DstName = null;
		}

		/// <summary>
		/// Return the originating PmbApplication of this message.
		/// </summary>
		/// <returns>The originating application.</returns>
		public virtual IOKPmbApplication GetApplication()
		{
			// Each call builds a new PmbApplication from the stored name, so two calls never
			// return the same instance, and the result is not the application object that sent the
			// message.
			IOKPmbApplication appl = new PmbApplication(m_strApplicationName);
			return appl;
		}

		/// <summary>
		/// Return the originating PmbGroup of this message.
		/// </summary>
		/// <returns>The originating group.</returns>
		public virtual IOKPmbGroup GetGroup()
		{
			// The group is rebuilt around a fresh PmbApplication made from the stored name. It
			// compares equal by name to other groups with that name, but calls on it go through
			// the new application object.
			PmbApplication app = new PmbApplication(m_strApplicationName);
			IOKPmbGroup group = new PmbGroup(m_strGroupName, app);
			return group;
		}

		/// <summary>
		/// Return this message's type.
		/// </summary>
		/// <returns>The type of the message.</returns>
		public virtual String GetMessageType()
		{
			return m_strMessageType;
		}

		/// <summary>
		/// Return the contents of this message.
		/// </summary>
		/// <returns>The contents of the message.</returns>
		public virtual byte[] GetMessage()
		{
			return m_arrbyteMessage;
		}

		/// <summary>
		/// return the destination name of the PMB "channel"
		/// </summary>
		/// <returns>dst name</returns>
		public virtual String GetDestinationName()
		{
			return m_DstName;
		}

		/// <summary>
		/// return the source name of the PMB "channel"
		/// </summary>
		/// <returns>src name</returns>
		public virtual String GetSourceName()
		{
			return m_SrcName;
		}
	}
}
