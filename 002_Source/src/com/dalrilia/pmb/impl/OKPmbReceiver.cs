using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.security;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openkernel.util;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// Receives PMB datagrams on one port and hands each to the listeners registered for its name.
	/// The callback map and the multicast use counts are only touched under lock(this).
	/// </summary>
	internal class OKPmbReceiver : com.dalrilia.pmb.impl.OKPmbConfig
	{
		/// <summary>
		/// Maps a namesignature to an XPArrayList of _CBGroup entries, one per handler/param pair
		/// registered for that name.
		/// </summary>
		private XPHashtable m_mapCallbacks;
		private XPHashtable m_mapMulticast;
		private WorkThread[] ms_receiverThread;
		private PmbReceiveSocket _recvSocket;

		public OKPmbReceiver(int Port) : base()
		{
			m_mapCallbacks = new XPHashtable();

			m_mapMulticast = new XPHashtable();

			if (!BNDInterface.Equals(""))
				_recvSocket = new PmbReceiveSocket(Port);
			else
				_recvSocket = new PmbReceiveSocket(Port);

			// The multicast interface is set only when MCInterface is non-empty.
			if (!MCInterface.Equals(""))
				_recvSocket.SetInterface(new PmbIPAddress(MCInterface));

			// start four asynchronous message-processing threads:
			ms_receiverThread = new WorkThread[4];
			for (int i = 0; i < 4; i ++)
			{
				ms_receiverThread[i] = new com.dalrilia.pmb.impl.WorkThread(this);
				ms_receiverThread[i].Start();
			}
		}

		/// <summary>
		/// Returns false for a malformed name, for a handler/param pair already registered under
		/// this name, or when the group join fails.
		/// </summary>
		public virtual bool RegisterHandler(string strName, IOKPmbListener handler, object param)
		{
			lock (this)
			{
				if (DebugLevel >= 4)
				{
					XPSystem.Out.WriteLine("OKPmbReceiver.RegisterHandler(" + strName + ") : ...");
				}
				// see if this name is internally well-formed:
				namesignature ns;
				try
				{
					ns = new namesignature(strName);
				}
				catch (Exception e)
				{
					if (DebugLevel >= 1)
					{
						new XPException(e).PrintStackTrace();
					}
					return false;
				}
				// find or create the arraylist of callbacks for this name:
				XPArrayList handlers = (XPArrayList) m_mapCallbacks.GetElement(ns);
				if (handlers == null)
				{
					// should create a new entry for this name
					if (DebugLevel >= 4)
					{
						XPSystem.Out.WriteLine("OKPmbReceiver.RegisterHandler(" + strName + ") : Creating a new name entry...");
					}
					handlers = new XPArrayList();
					m_mapCallbacks.PutElement(ns,handlers);
				}
				// loop through all existing handlers for this name to ensure
				// we aren't registering a duplicate handler/param:
				IXPEnumerator it = handlers.GetEnumerator();
				// Duplicates are decided by _CBGroup.Equals on handler, param and name together.
				_CBGroup toFind = new _CBGroup(handler, param, ns);
				while (it.MoveNext())
				{
					if (toFind.Equals((_CBGroup) it.GetCurrent()))
					{
						if (DebugLevel > 1)
						{
							XPSystem.Out.WriteLine("OKPmbReceiver.RegisterHandler(" + strName + ") : ERROR: attempt to register duplicate callback!");
						}
						return false;
					}
				}
				// if we get here, it must be safe to add the new callback:
				if (DebugLevel >= 4)
				{
					XPSystem.Out.WriteLine("OKPmbReceiver.RegisterHandler(" + strName + ") : Creating a new callback entry...");
				}
				handlers.Add(toFind);
				PmbIPAddress addr = ns.MakeIP();
				if (addr.IsMulticastAddress())
				{
					string groupname=addr.ToString();
					// multicast group - see if any other callbacks are interested in it and, if not, add it to the multicast group
					MyStupidInt usecount = (MyStupidInt) m_mapMulticast.GetElement(groupname);
					// The count is replaced by a new object holding count+1 rather than changed in
					// place. The group is joined only on its first use.
					if (usecount != null)
					{
						// already cares about this group...
						int newuse = usecount.i + 1;
						m_mapMulticast.RemoveElement(groupname);
						m_mapMulticast.PutElement(groupname, new MyStupidInt(newuse));
						return true;
					}
					try
					{
						if (DebugLevel >= 4)
						{
							XPSystem.Out.WriteLine("OKPmbReceiver.RegisterHandler(" + strName + ") : joining group " + addr.GetAddress());
						}
						_recvSocket.JoinGroup(addr);
						// The count starts at 1 only after JoinGroup succeeds. A failed join
						// leaves no entry, so the next registration for the group tries the join
						// again.
						m_mapMulticast.PutElement(groupname, new MyStupidInt(1));
					}
					catch (Exception e)
					{
						if (DebugLevel >= 1)
						{
							new XPException(e).PrintStackTrace();
						}
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Returns false for a malformed name, a name with no callbacks, a handler/param pair not
		/// found, a missing use count, or a failed leave.
		/// </summary>
		public virtual bool UnRegisterHandler(string strName, IOKPmbListener handler, object param)
		{
			lock (this)
			{
				if (DebugLevel >= 4)
				{
					XPSystem.Out.WriteLine("OKPmbReceiver.UnRegisterHandler(" + strName + ") : ...");
				}
				// see if this name is internally well-formed:
				namesignature ns;
				try
				{
					ns = new namesignature(strName);
				}
				catch (Exception e)
				{
					if (DebugLevel >= 1)
					{
						new XPException(e).PrintStackTrace();
					}
					return false;
				}
				// find the arraylist of callbacks for this name:
				XPArrayList handlers = (XPArrayList) m_mapCallbacks.GetElement(ns);
				if (handlers == null)
				{
					if (DebugLevel >= 1)
					{
						XPSystem.Out.WriteLine("OKPmbReceiver.UnRegisterHandler(" + strName + ") : ERROR attempting to remove non-registered callback!");
					}
					return false;
				}
				// loop through all existing handlers for this name to find the
				// desired one that we are supposed to de-register:
				IXPEnumerator it = handlers.GetEnumerator();
				_CBGroup toFind = new _CBGroup(handler, param, ns);
				while (it.MoveNext())
				{
					if (toFind.Equals((_CBGroup) it.GetCurrent()))
					{
						// ok, de-register the callback:
						if (DebugLevel >= 4)
						{
							XPSystem.Out.WriteLine("OKPmbReceiver.UnRegisterHandler(" + strName + ") : Removing callback entry...");
						}
						// The list is changed while it is being enumerated. Every path below
						// returns at once, so the enumerator is never advanced afterwards.
						handlers.Remove(it.GetCurrent());
						// DeRegister all handlers for this name when no more callbacks are regged for it:
						if (handlers.GetSize() == 0)
						{
							if (DebugLevel >= 4)
							{
								XPSystem.Out.WriteLine("OKPmbReceiver.UnRegisterHandler(" + strName + ") : Removing name entry...");
							}
							// The empty name entry is dropped so that RegisterHandler creates a
							// fresh list next time.
							m_mapCallbacks.RemoveElement(ns);
						}
						PmbIPAddress addr = ns.MakeIP();
						if (addr.IsMulticastAddress())
						{
							string groupname=addr.ToString();
							// multicast group - see if any other callbacks are interested in it and, if not, leave the multicast group
							MyStupidInt usecount = (MyStupidInt) m_mapMulticast.GetElement(groupname);
							if (usecount != null)
							{
								// The group is left only when the count reaches zero. Example: two
								// names on one group; the first unregister goes 2 -> 1 and keeps
								// the membership, the second goes 1 -> 0 and leaves.
								int newuse = usecount.i - 1;
								m_mapMulticast.RemoveElement(groupname);
								if (newuse > 0)
								{
									m_mapMulticast.PutElement(groupname, new MyStupidInt(newuse));
									return true;
								}
								try
								{
									if (DebugLevel >= 4)
									{
										XPSystem.Out.WriteLine("OKPmbReceiver.UnRegisterHandler(" + strName + ") : leaving group " + addr.GetAddress());
									}
									_recvSocket.LeaveGroup(addr);
								}
								catch (Exception e)
								{
									if (DebugLevel >= 1)
									{
										new XPException(e).PrintStackTrace();
									}
									return false;
								}
								return true;
							}
							else
							{
								// already got rid of last user... shouldn't happen, but ok I guess...
								return false;
							}
						}
						return true;
					}
				}
				// if we get here, we didn't find any callbacks that matched the desired one
				return false;
			}
		}

		/// <summary>
		/// A timeout of -1 means no deadline. The loop only goes round again for a datagram no name
		/// is registered for. A dispatched message, a corrupt message or a receive timeout all end
		/// the call.
		/// </summary>
		public virtual void Run(int nTimeoutMs)
		{
			try
			{
				if (DebugLevel >= 4)
				{
					XPSystem.Out.WriteLine("OKPmbReceiver.Run(" + nTimeoutMs + ") :> ...");
				}
				long thisTimeout=-1;
				if (nTimeoutMs!=-1)
					thisTimeout=XPSystem.GetCurrentTimeMilliSec()+nTimeoutMs;
				// enter loop to process incoming datagrams until SOTIMEOUT exceeded:
				while (thisTimeout==-1 || XPSystem.GetCurrentTimeMilliSec()<thisTimeout)
				{
					// as per earlier note, only change SOTIMEOUT when required...
					int rem=-1;
					// rem is the time left before the deadline in ms, clamped to 0. Example: a
					// 1000 ms timeout with 300 ms already spent gives rem = 700.
					if (nTimeoutMs != -1)
					{
						// are we still alive?
						rem=(int)(thisTimeout-XPSystem.GetCurrentTimeMilliSec());
						// already too late
						if (rem<0)
							rem=0;
					}
					// DefaultRecvTo caches the last value passed to the socket, so setSoTimeout is
					// called only when the value changes.
					if (DefaultRecvTo != rem)
					{
						DefaultRecvTo=rem;
						_recvSocket.setSoTimeout(rem);
					}
					// wait for datagram to arrive:
					PmbReceiveDatagram recv_data = _recvSocket.Receive();
					// if the above call returned `null', it means it has timed out...
					if (recv_data == null)
					{
						return ;
					}
					// else, datagram has been received - unload it:
					byte[] msgbuffer = recv_data._recvData;
					int msglength = recv_data._recvLen;
					string remote_addr = recv_data._fromAddress;
					if (DebugLevel >= 4)
					{
						XPSystem.Out.WriteLine("OKPmbReceiver.Run() :> Received message " + msglength + " bytes long from " + remote_addr);
					}
					// ignore the message if it isn't long enough to be real:
					if (msglength < 8 || msgbuffer[0]!=62 || msgbuffer[1]!=28)
					{
						if (DebugLevel >= 4)
						{
							XPSystem.Out.WriteLine("OKPmbReceiver.Run() :> Received corrupt message");
						}
						return ;
					}
					// Bytes 2-3 hold the destination length, high byte first. The name starts at
					// offset 4 and is destlen - 1 bytes long, ending at destptr. A trailing zero
					// byte there is dropped. Example: destlen 6 copies bytes 4..8, or 4..7 if byte
					// 8 is 0.
					int destlen = 256 * msgbuffer[2] + msgbuffer[3];
					int destptr = 2 + destlen;

					int namelen = destlen - 1;
					if (msgbuffer[destptr] == 0)
						namelen--;
					byte[] msgname = new byte[namelen];
					XPArray.Copy(msgbuffer, 4, msgname, 0, namelen);
					string name = XPEncoding.GetString(msgname,null);

					namesignature ns = new namesignature(name);

					// get the list of handlers interested in messages to this name:
					XPArrayList handlers = null;
					// The handler list is copied under the lock. Callbacks then run without
					// holding it, and concurrent register/unregister calls cannot disturb the
					// iteration.
					lock (this)
					{
						XPArrayList registered = (XPArrayList) m_mapCallbacks.GetElement(ns);
						if (registered != null)
						{
							handlers = new XPArrayList();
							IXPEnumerator src = registered.GetEnumerator();
							while (src.MoveNext())
								handlers.Add((_CBGroup) src.GetCurrent());
						}
					}
					if (handlers != null)
					{
						// interested handlers exist - dispatch:
						// get contents of datagram:
						byte[] msgcontents = new byte[msglength - (destlen + 6)];
						XPArray.Copy(msgbuffer, destlen + 6, msgcontents, 0, msgcontents.Length);

						if (DebugLevel >= 4)
						{
							XPSystem.Out.WriteLine("OKPmbReceiver.Run() :> Received matched message from " + remote_addr + " to " + name);
						}
						IXPEnumerator it = handlers.GetEnumerator();

						// dispatch callback if source and name match the interested handler:

						if (ns.m_Crypt)
						{
							com.dalrilia.openfoundation.security.IXPCrypto cr = XPCrypto.GetInstance(XPCryptoType.AES_128);
							msgcontents = XPEncoding.GetBytes(cr.Decrypt(XPEncoding.GetString(msgcontents, "UTF-8"), CryptoKey), XPEncoding.ISO_8859_1_STRICT);
						}
						if (ns.m_Zip)
							msgcontents = PTGZip.Unzip(msgcontents);

						// A single message object is shared by every matching handler.
						PmbMessage thisMessage = new PmbMessage(null, null, null, msgcontents, remote_addr, name);
						while (it.MoveNext())
						{
							_CBGroup arg = (_CBGroup) it.GetCurrent();
							// if the problem occurred here, it means wrapped names are matching incorrectly - argh...
							if (ns.Match(arg.m_ns))
							{
								if (DebugLevel >= 4)
								{
									XPSystem.Out.WriteLine("OKPmbReceiver.Run() for " + name + " : Invoking callback...");
								}
								arg.m_PmbL.OnMessageReceived(thisMessage, arg.m_Parm);
							}
						}
						return ;
					}
					if (DebugLevel >= 4)
					{
						XPSystem.Out.WriteLine("OKPmbReceiver.Run() :> Received unmatched message from " + remote_addr + " to " + name);
					}
				}
			}
			catch (com.dalrilia.pmb.impl.OKSocketTimeoutException)
			{
				// A timeout is only logged; the method returns normally.
				if (DebugLevel >= 4)
				{
					XPSystem.Out.WriteLine("OKPmbReceiver.GetAlloc() :> Timed out waiting for message");
				}
			}
			catch (Exception e)
			{
				if (DebugLevel >= 1)
				{
					new XPException(e).PrintStackTrace();
				}
				// catch and ignore all remaining exceptions
				XPThread.Sleep(50);
			}
		}
	}
}
