using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.pmb;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// PmbApplication is a PMB application.
	/// </summary>
	public class PmbApplication : IOKPmbApplication
	{
		private String m_strApplication;

		/// <summary>
		/// Creates a new application.
		/// </summary>
		/// <param name="strApplicationName">Application Name.</param>
		public PmbApplication(String strApplicationName)
		{
			// A null name becomes "", so Equals, GetHashCode and the channel builders never see
			// null.
			if (strApplicationName == null)
				strApplicationName = "";

			m_strApplication = strApplicationName;
		}

		private PmbApplication()
		{
		}

		/// <summary>
		/// Get this application's name.
		/// </summary>
		/// <returns>Application Name.</returns>
		public virtual String GetApplicationName()
		{
			return m_strApplication;
		}

		/// <summary>
		/// Join a PMB Group.
		/// </summary>
		/// <param name="strGroupName">Group Name to Join.</param>
		/// <returns>A group object joined to the desired group.</returns>
		public virtual IOKPmbGroup Join(String strGroupName)
		{
			string groupName = Channel.ReceiverChannel(m_strApplication, strGroupName);

			// Join returns null when PMB.AddName refuses the name, and the name is then not
			// published.
			if (!PMB.AddName(groupName))
				return null;

			// Publishing is skipped when there is no naming service, which is always the case
			// under .NET.
			PublishName(groupName);

			IOKPmbGroup grp = new PmbGroup(strGroupName, this);
			return grp;
		}

		public virtual IOKPmbGroup Join(string strGroupName, string strAddress)
		{
			string groupName = Channel.ReceiverChannel(m_strApplication, strGroupName, strAddress, null);
			// Unlike Join(name), the result of AddName is not checked here, so a group is always
			// returned.
			PMB.AddName(groupName);

			PublishName(groupName);

			IOKPmbGroup grp = new PmbGroup(strGroupName, this);
			return grp;
		}

		/// <summary>
		/// Leave a PMB Group by name.
		/// </summary>
		/// <param name="strGroupName">Group Name.</param>
		public virtual void Leave(String strGroupName)
		{
			// Only the receiver name is removed. Nothing is recalled from the naming service.
			String groupName = Channel.ReceiverChannel(m_strApplication, strGroupName);
			PMB.RemoveName(groupName);
		}

		/// <summary>
		/// Register for an autonomous reception of a PMB message.  Each group object will hold
		/// distinct registrations, but this method is provided for ease of use.
		/// </summary>
		/// <param name="strGroupName">The name of the group.</param>
		/// <param name="strMessageType">The type of message desired.</param>
		/// <param name="handler">The handler to call with the given PmbMessage.</param>
		public virtual void RegisterHandler(String strGroupName, String strMessageType, IOKPmbMessageListener handler)
		{
			// One static receiver thread serves every application in the process. It is started on
			// the first handler registration only.
			if (! ms_fListening)
			{
				ms_receiverThread.Start();
				ms_fListening = true;
			}

			HandlerMap.RegisterHandler(m_strApplication, strGroupName, strMessageType, handler);
		}

		/// <summary>
		/// Send a PMB message to all group members listening for the specified message type.
		/// </summary>
		/// <param name="strGroupName">Group to which to send the message.</param>
		/// <param name="strMessageType">The type of message to send.</param>
		/// <param name="arrbyteMessage">The contents of the message.</param>
		public virtual void Send(String strGroupName, String strMessageType, byte[] arrbyteMessage)
		{
			// Differs from SendToMachine only in the machine field, which is fixed to "*".
			Channel ch = new Channel(m_strApplication,
				strGroupName, "*", strMessageType);
			pmb_message msg=new pmb_message(arrbyteMessage,
				"", ch.GetChannelName());
			pmb.impl.PMB.Commit(msg);
		}

		/// <summary>
		/// Send a PMB message to all group members listening for the specified message type.
		/// </summary>
		/// <param name="strGroupName">Group to which to send the message.</param>
		/// <param name="strMachineName">Machine name to which to send the message.</param>
		/// <param name="strMessageType">The type of message to send.</param>
		/// <param name="arrbyteMessage">The contents of the message.</param>
		public virtual void SendToMachine(String strGroupName, String strMachineName, String strMessageType, byte[] arrbyteMessage)
		{
			Channel ch = new Channel(m_strApplication,
				strGroupName, strMachineName, strMessageType);
			pmb_message msg=new pmb_message(arrbyteMessage,
				"", ch.GetChannelName());
			pmb.impl.PMB.Commit(msg);
		}

		/// <summary>
		/// Return whether the given object is equal to this one.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>Whether the objects are identical.</returns>
		public override bool Equals(Object obj)
		{
			// Also compares equal to a plain string holding the same application name. GetHashCode
			// uses the name's hash, so equal applications hash alike.
			if(obj is PmbApplication)
			{
				PmbApplication app = (PmbApplication) obj;
				return m_strApplication.Equals(app.m_strApplication);
			}
			else if(obj is String)
			{
				String appName = (String) obj;
				return m_strApplication.Equals(appName);
			}
			return false;
		}

		/// <summary>
		/// Return this Application's name.
		/// </summary>
		/// <returns>Application Name.</returns>
		public override String ToString()
		{
			return GetApplicationName();
		}

		/// <summary>
		/// Get the HashCode for this application.
		/// </summary>
		/// <returns>The HashCode for the object.</returns>
		public override int GetHashCode()
		{
			return GetApplicationName().GetHashCode();
		}

		private static ReceiverThread ms_receiverThread;
		private static bool ms_fListening;

		/// <summary>
		/// Get the naming service for this application.
		/// </summary>
		/// <returns>The naming service for this application.</returns>
		public virtual IOKPmbNaming GetNamingService()
		{
			// .Net doesn't do the Naming service...

			if (XPSystem.IsRunningInDotNet())
				return null;

			// m_NamingSvc starts as null, so the first call throws NullReferenceException here and
			// the catch creates the shared instance. Later calls return the cached instance once
			// it is initialized.
			try
			{
				PmbNaming ns = m_NamingSvc;
				if (ns.m_fInitialized)
					return ns;
			}
			catch(Exception)
			{
				m_NamingSvc = new PmbNaming();
			}

			return m_NamingSvc;
		}

		private void PublishName(String publishName)
		{
			IOKPmbNaming ns = GetNamingService();
			if(ns != null)
				ns.PublishName(publishName);
		}

		static PmbApplication()
		{
			m_NamingSvc = null;
			ms_receiverThread = new ReceiverThread();
			ms_fListening=false;
		}

		private static PmbNaming m_NamingSvc;
	}

	/// <summary>
	/// ReceiverThread (class) The Pmb catch all thread
	/// </summary>
	internal class ReceiverThread : IXPRunnable
	{
		private XPThread _myThread;

		public ReceiverThread()
		{
			_myThread=new XPThread(this);
			_myThread.SetName("PMB Message Receiver");
			_myThread.SetBackground(true);
		}
		public virtual void Start()
		{
			_myThread.Start();
		}
		/// <summary>
		/// Runs for the life of the process. A null message just repeats the loop. Any exception
		/// from parsing or from a handler is swallowed so that later messages still get delivered.
		/// </summary>
		public virtual void run()
		{
			while (true)
			{
				// Note... th thread can be interrupted - but nothing upstairs will
				// ever interrupt it.  Therefore, GetAlloc() should loop forever here...

				pmb_message msg=impl.PMB.GetAlloc(200);
				if (msg != null) 
				{
					try
					{
						string dstName = msg.GetDestinationName();
						Channel ch = new Channel(dstName);
						ProcessMessage(ch.GetApplicationName(),
							ch.GetGroupName(),
							ch.GetUserSpecified(),
							msg.GetMessage(),
							msg.GetSenderName(),
							dstName);
					}
					catch(Exception)
					{
						// keep receiving messages for the other handlers
					}
				}
			}
		}

		private void ProcessMessage(String strApplicationName, String strGroupName,
			String strMessageType, byte[] arrbMessage, String strSrcName, String strDstName)
		{
			// perform synchronized lookup into handler list,
			// then invoke handler with a message...

			IOKPmbMessageListener handler = HandlerMap.LookupHandler(strApplicationName,strGroupName,strMessageType);
			if(handler != null)
			{
				PmbMessage pm = new PmbMessage(strApplicationName,
                        strGroupName, strMessageType, arrbMessage,
                        strSrcName, strDstName);
				handler.OnMessageReceived(pm);
			}
		}
	}
}
