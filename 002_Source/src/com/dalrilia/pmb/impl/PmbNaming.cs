namespace com.dalrilia.pmb.impl
{
	using System;
	using XPArrayList = com.dalrilia.openfoundation.util.XPArrayList;
	using XPArray = com.dalrilia.openfoundation.util.XPArray;
	using XPDateTime = com.dalrilia.openfoundation.util.XPDateTime;
	using IXPEnumerator = com.dalrilia.openfoundation.util.IXPEnumerator;
	using XPEncoding = com.dalrilia.openfoundation.util.XPEncoding;
	using IXPRunnable = com.dalrilia.openfoundation.util.IXPRunnable;
	using XPThread = com.dalrilia.openfoundation.util.XPThread;
	using IOKPmbListener = com.dalrilia.openkernel.pmb.IOKPmbListener;
	using IOKPmbMessage = com.dalrilia.openkernel.pmb.IOKPmbMessage;
	using IOKPmbNaming = com.dalrilia.openkernel.pmb.IOKPmbNaming;
	using XPHashtable = com.dalrilia.openfoundation.util.XPHashtable;

	/// <summary>
	/// All registry state and the worker thread are static, so every instance shares one set of
	/// names.
	/// </summary>
	public class PmbNaming : IOKPmbNaming
	{
		/// <summary>
		/// Announcements and revocations travel to these two names. Their payload is the UTF-8
		/// bytes of the name being announced or revoked.
		/// </summary>
		public static string m_PublishName = "//NS@N&D/*|port=31319/" + "NAME_VISIBLE";
		public static string m_RevokeName = "//NS@N&D/*|port=31319/" + "NAME_REVOKED";

		// initialization
		public bool m_fInitialized = false;
		/// <summary>
		/// The instance flag marks that this object was constructed. The static flag makes sure
		/// only one worker thread is ever started.
		/// </summary>
		private static bool ms_fInitialized = false;

		// worker thread objects
		private static XPThread ms_workerThread;

		// known registered names as a signature->time seen hash: keys are the names as strings
		private static XPHashtable m_vSeenNames = new XPHashtable();

		// my names- contains Tuple entries
		private static XPArrayList m_vRegNames = new XPArrayList();

		// a static reference back to the original pmb
		public static OKPmb m_Pmb = null;

		// COMMON METHODS

		/// <summary> PmbNaming.GetVisibleNames
		/// Used to return a list of currently active names. 
		/// </summary>
		/// <param name="strFilter">a name filter (e.g. "a$HTTP%"); it is not applied
		/// </param>
		/// <returns> the names currently seen
		/// </returns>
		public virtual string[] GetVisibleNames(string strFilter)
		{
			// Names are copied under the lock, and the array is built outside it.
			XPArrayList v = new XPArrayList();

			lock (m_vSeenNames)
			{
				IXPEnumerator e = m_vSeenNames.GetKeys();
				while (e.MoveNext())
				{
					// copy names
					String sName = (String)e.GetCurrent();
					v.Add(sName);
				}
			}

			int sz = v.GetSize();
			string[] names = new string[sz];
			for (int i = 0; i < sz; i++)
				names[i] = (string)v.GetElement(i);

			return names;
		}

		/// <summary> PmbNaming.PublishName
		/// Used to publish a name visible with in a pmb object
		/// </summary>
		/// <param name="s">the Signature representing the name
		/// </param>
		/// <returns> always true
		/// </returns>
		public virtual bool PublishName(string s)
		{
			lock (m_vRegNames)
			{
				// don't register your own name. Don't register revoked names
				if (!(m_PublishName.Equals(s) == true || m_RevokeName.Equals(s) == true))
				{
					int ttl = -1;
					// A name that does not parse as a namesignature is still registered, with ttl
					// -1.
					try
					{
						namesignature sig = new namesignature(s);
						ttl = sig.m_TTL;
					}
					catch (Exception)
					{
					}

					m_vRegNames.Add(new Tuple(XPEncoding.GetBytes(s, "UTF-8"), new XPDateTime(), ttl));
				}
			}
			return true;
		}

		/// <summary> PmbNaming.RecallName
		/// Used to recall a name
		/// </summary>
		/// <param name="s">the Signature representing the name
		/// </param>
		/// <returns> boolean indicating if the name was successfully recalled
		/// </returns>
		public virtual bool RecallName(string s)
		{
			// get bytes
			byte[] bId = XPEncoding.GetBytes(s, "UTF-8");
			lock (m_vRegNames)
			{
				IXPEnumerator e = m_vRegNames.GetEnumerator();
				while (e.MoveNext())
				{
					Tuple t = (Tuple) e.GetCurrent();
					if (XPArray.Equals(t.m_Str, bId))
					{
						// The name is not deleted here. It is marked and given 10 s to live, and
						// Maintain sends another revoke and deletes it on its first pass after
						// that time.
						t.m_Remove = true;
						XPDateTime d = new XPDateTime();
						// make it only last for 10 seconds
						t.m_TimeExp = new XPDateTime(d.GetTimeInMilliSeconds() + 10 * 1000); // 10 second death
						// send the revocation notice
						if (m_Pmb != null)
							m_Pmb.SendTo(m_RevokeName, t.m_Str, t.m_ttl);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary> PmbNaming.AddNameSeen
		/// Used to add a name, which is visible to the pmb.
		/// </summary>
		/// <param name="s">the Signature of the Visible Name
		/// </param>
		public virtual void AddNameSeen(byte[] s)
		{
			lock (m_vSeenNames)
			{
				// Putting a name again refreshes its timestamp. It stays visible while
				// announcements keep arriving within Tuple.NAME_ENTRY_TTL_MS.
				m_vSeenNames.PutElement(XPEncoding.GetString(s, "UTF-8"), new XPDateTime());
			}
		}

		/// <summary> PmbNaming.RemoveName
		/// Used to remove a name, which has been revoked
		/// </summary>
		/// <param name="s">the Signature of the Revoked Name
		/// </param>
		public virtual void RemoveName(byte[] s)
		{
			lock (m_vSeenNames)
			{
				String sName = XPEncoding.GetString(s, "UTF-8");
				if (m_vSeenNames.ContainsKey(sName) == true)
				{
					m_vSeenNames.RemoveElement(sName);
				}
			}
		}

		/// <summary> PmbNaming.Maintain
		/// Used by worker thread to maintain lists
		/// </summary>
		public virtual void Maintain()
		{
			// get the current time
			XPDateTime d = new XPDateTime();

			// Expired entries are collected first and removed after the loop, so the list is not
			// changed while it is enumerated.
			XPArrayList vDelete = new XPArrayList();
			lock (m_vRegNames)
			{
				// first iterate over your own names
				IXPEnumerator e = m_vRegNames.GetEnumerator();
				while (e.MoveNext())
				{
					Tuple t = (Tuple) e.GetCurrent();
					// Own names are sent again about every 10 s plus up to one worker period (1736
					// ms). A recalled name is revoked instead.
					if (t.m_TimeExp.GetTimeInMilliSeconds() < d.GetTimeInMilliSeconds())
					{
						// if the name should be removed
						if (t.m_Remove == true)
						{
							vDelete.Add(t);
							// forget that you've even registered this name
							m_Pmb.SendTo(m_RevokeName, t.m_Str, t.m_ttl);
						}
                        
						else
						{
							// just expired- refresh the name
							t.m_TimeExp = new XPDateTime(d.GetTimeInMilliSeconds() + 10 * 1000); // 10 second death
							// send it again
							m_Pmb.SendTo(m_PublishName, t.m_Str, t.m_ttl);
						}
					}
				} // while
            
				// remove everything which should no longer be there
				e = vDelete.GetEnumerator();
				while (e.MoveNext())
				{
					Tuple t = (Tuple) e.GetCurrent();
					m_vRegNames.Remove(t);
				}
                
			} // lock
        
			// second iterate over the names of those you've seen
			long now = new XPDateTime().GetTimeInMilliSeconds();
			XPArrayList vExpire = new XPArrayList();
			lock (m_vSeenNames)
			{
				// iterate over the data structure of seen names: keys are strings
				IXPEnumerator e = (IXPEnumerator) m_vSeenNames.GetKeys();
				while (e.MoveNext())
				{
					String bName = (String)e.GetCurrent();
					XPDateTime dateTime = (XPDateTime)m_vSeenNames.GetElement(bName);
					// A seen name expires once it has gone unrefreshed for longer than
					// Tuple.NAME_ENTRY_TTL_MS.
					if ((now-dateTime.GetTimeInMilliSeconds()) > Tuple.NAME_ENTRY_TTL_MS)
						vExpire.Add(bName);
				}
				e = vExpire.GetEnumerator();
				while (e.MoveNext())
				{
					String tmp = (String)e.GetCurrent();
					// remove if still there
					if (m_vSeenNames.ContainsKey(tmp)==true)
						m_vSeenNames.RemoveElement(tmp);
				}
            
			} // lock

		} // end maintain

		// CONSTRUCTORS
		internal PmbNaming()
		{
			// start the worker thread
			// protected this part with the static lock to synchronize spinning very
			// many threads quickly.
			lock (m_vSeenNames)
			{
				m_fInitialized = true;
				if (ms_fInitialized == false)
				{
					ms_fInitialized = true;
					ms_workerThread = new XPThread(new WorkerThread(this));
					ms_workerThread.SetName("PMB Naming worker");
					ms_workerThread.SetBackground(true);
					ms_workerThread.Start();
				}
			}
		}

    }

    /// <summary>
    /// The param string given at registration selects whether the payload name is added or removed.
    /// </summary>
    class NamingHandler : IOKPmbListener
    {
        // reference back home
        private PmbNaming m_Namer;

        // CONSTRUCTORS
        public NamingHandler(PmbNaming Namer)
        {
            // copy variables
            m_Namer = Namer;
        }

        // PmbListener interface implementatation
        // called when there's a new message
        public virtual void OnMessageReceived(IOKPmbMessage message, Object obj)
        {
            // get it out of the message
            string strMessageDesc = (string) obj;
            if (strMessageDesc.Equals("NAME_VISIBLE"))
            {
                m_Namer.AddNameSeen(message.GetMessage());
            }
            else if (strMessageDesc.Equals("NAME_REVOKED"))
            {
                m_Namer.RemoveName(message.GetMessage());
            }
        }
    }

    /// <summary> A worker thread used to maintain expiration/de-registration of 
    /// Published and Seen names
    /// </summary>
    class WorkerThread : IXPRunnable
    {
        // how often to run name maintenance
        public const int WORKER_PERIOD_MS = 1736;


        // CONSTRUCTORS

        // WorkerThread
        public WorkerThread(PmbNaming Namer)
        {
            m_Namer = Namer;
        }

        // instance variables
        // reference back home
        private PmbNaming m_Namer;

        // METHODS

        /// <summary>run method. sets up the pmb object and maintains the names periodically.
        /// </summary>
        public virtual void run()
        {
            // let object construction go first
            XPThread.Sleep(500);
            // initialize an Pmb object
            PmbNaming.m_Pmb = new OKPmb();
            // register for visible and revoke messages
            PmbNaming.m_Pmb.RegisterHandler(PmbNaming.m_PublishName, new NamingHandler(m_Namer), "NAME_VISIBLE");
            // Both channels use the same handler class. The param tells them apart.
            PmbNaming.m_Pmb.RegisterHandler(PmbNaming.m_RevokeName, new NamingHandler(m_Namer), "NAME_REVOKED");

            // maintain names periodically
            while (true)
            {
                try
                {
                    // run the maintenance stuff
                    XPThread.Sleep(WORKER_PERIOD_MS);
                    m_Namer.Maintain();
                }
                catch (Exception e)
                {
                    // Errors are logged and the loop goes on, so maintenance never stops.
                    new com.dalrilia.openfoundation.util.XPException(e).PrintStackTrace();
                }

            }

        }

    }
}
