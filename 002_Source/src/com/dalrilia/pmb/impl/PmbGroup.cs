using System;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// A PMB Group is a specialized delivery receiver for PmbMessages.
	/// </summary>
	public class PmbGroup : com.dalrilia.openkernel.pmb.IOKPmbGroup
	{
		private PmbApplication m_pmbApplication;
		private String m_strGroup;

		/// <summary>
		/// Construct a new PmbGroup with the given group name.
		/// </summary>
		/// <param name="strGroupName">The name of the group.</param>
		public PmbGroup(String strGroupName, PmbApplication app)
		{
			// A null name becomes empty, so the name is never null after this constructor and
			// Equals and GetHashCode can use it directly.
			if (strGroupName == null)
				strGroupName = "";

			m_pmbApplication = app;
			m_strGroup = strGroupName;
		}

		private PmbGroup()
		{
		}

		/// <summary>
		/// Return the name of this PMB Group.
		/// </summary>
		/// <returns>The name of the group.</returns>
		public virtual String GetGroupName()
		{
			return m_strGroup;
		}

		/// <summary>
		/// Leave the PMB Group.
		/// </summary>
		public virtual void Leave()
		{
			// Group operations pass this group's name to the owning application, which does the
			// actual work.
			m_pmbApplication.Leave(m_strGroup);
		}

		/// <summary>
		/// Register for an autonomous reception of a PMB message.
		/// </summary>
		/// <param name="strMessageType">The type of message desired.</param>
		/// <param name="handler">The handler to call with the given PmbMessage.</param>
		public virtual void RegisterHandler(String strMessageType, com.dalrilia.openkernel.pmb.IOKPmbMessageListener handler)
		{
			m_pmbApplication.RegisterHandler(m_strGroup, strMessageType, handler);
		}

		/// <summary>
		/// Send a PMB message to all group members listening for the specified message type.
		/// </summary>
		/// <param name="strMessageType">The type of message to send.</param>
		/// <param name="arrbyteMessage">The contents of the message.</param>
		public virtual void Send(String strMessageType, byte[] arrbyteMessage)
		{
			m_pmbApplication.Send(m_strGroup, strMessageType, arrbyteMessage);
		}

		/// <summary>
		/// Send a PMB message to a machine for the specified message type.
		/// </summary>
		/// <param name="strMachineName">Machine name to which to send the message.</param>
		/// <param name="strMessageType">The type of message to send.</param>
		/// <param name="arrbyteMessage">The contents of the message.</param>
		public virtual void SendToMachine(String strMachineName, String strMessageType, byte[] arrbyteMessage)
		{
			m_pmbApplication.SendToMachine(m_strGroup, strMachineName, strMessageType, arrbyteMessage);
		}

		/// <summary>
		/// Return whether the given object is equal to this one.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>Whether the objects are identical.</returns>
		public override bool Equals(Object obj)
		{
			// Equality depends only on the group name; the owning application is not compared.
			if(obj is PmbGroup)
			{
				PmbGroup group = (PmbGroup) obj;
				return m_strGroup.Equals(group.m_strGroup);
			}
			else if(obj is String)
			{
				String strGroupName = (String) obj;
				return m_strGroup.Equals(strGroupName);
			}
			return false;
		}

		/// <summary>
		/// Return this Group's name.
		/// </summary>
		/// <returns>Group Name.</returns>
		public override String ToString()
		{
			return GetGroupName();
		}

		/// <summary>
		/// Get the HashCode for this group.
		/// </summary>
		/// <returns>The HashCode for the object.</returns>
		public override int GetHashCode()
		{
			// Hashes the name, the same field Equals compares, so equal groups get equal hash
			// codes.
			return GetGroupName().GetHashCode();
		}
	}
}
