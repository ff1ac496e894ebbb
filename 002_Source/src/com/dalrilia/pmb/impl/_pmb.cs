using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// Process-wide singleton. The public static methods forward to _singleton, and the name table
	/// holds at most MAX_NUM_NAMES (32) registered names.
	/// </summary>
	public class PMB
	{
		private const int MAX_NUM_NAMES=32;

		private const int LOG_FATAL=0;
		private const int LOG_ERROR=1;
		private const int LOG_WARN=2;
		private const int LOG_INFO=3;
		private const int LOG_DEBUG=4;

		private static PMB _singleton = new PMB();
		private static OKPmb _okpmb = new OKPmb();

		private namesignature[] m_NameSig;
		private string[] m_Name;
		private PmbSendSocket _sendSocket;
		private PmbReceiveSocket _recvSocket;
		private int DebugLevel, UDPPort, ttl;
		private string DefaultName;

		// we cache the last recv timeout so we don't have to
		// incur the additional overhead of issuing another
		// setSoTimeout() call to the receive socket every time
		private int DefaultRecvTo=0;

		static int GetIntegerProperty(string propertyKey, int defaultValue)
		{
			int intPropertyValue = defaultValue;
			string stringPropertyValue = XPEnvironment.GetEnvironmentVariable(propertyKey);
			if (stringPropertyValue != null)
				intPropertyValue = PmbUtility.parseInt(stringPropertyValue, defaultValue);
			return intPropertyValue;
		}

		static String GetStringProperty(String propertyKey, String defaultValue)
		{
			String stringPropertyValue = XPEnvironment.GetEnvironmentVariable(propertyKey);
			return (stringPropertyValue != null) ? stringPropertyValue : defaultValue;
 		}

		private PMB() 
		{
			try 
			{
				m_NameSig=new namesignature[MAX_NUM_NAMES];
				m_Name=new string[MAX_NUM_NAMES];
				// set multicast time-to-live:
				ttl = GetIntegerProperty("PT_PMB_SCOPE", MAX_NUM_NAMES);
				DefaultName = GetStringProperty("PT_PMB_NAME", "");
				// use some magic UDP port number
				UDPPort = GetIntegerProperty("PT_PMB_PORT", OKPmbConfig.DEFAULT_PORT);

				DebugLevel = GetIntegerProperty("PT_PMB_DEBUG", PMB.LOG_FATAL);

				// Outside .NET both sockets are created here. Under .NET the receive socket is
				// created lazily by _AddName, _RemoveName and _GetAlloc, and no send socket is
				// made.
				if (!XPSystem.IsRunningInDotNet())
				{
					// we can only receive messages on the specified UDP port, and
					// send messages to their destinations with this socket
					_recvSocket=new PmbReceiveSocket(UDPPort);

					// the send socket should only be used for sending on a bound port
					// - we're being bad by not calling close()
					_sendSocket=new PmbSendSocket();
					_sendSocket.SetTTL(ttl);
				}
			}
			catch (Exception ex) 
			{
				// Construction never throws. On failure a socket may stay null, and later calls
				// end in their own catch blocks and return false or null.
				if (DebugLevel >= LOG_ERROR)
				{
					new XPException(ex).PrintStackTrace();
				}
				XPThread.Sleep(50);
			}
		}

		public static void Commit(pmb_message message)
		{
			_okpmb.SendTo(message.GetDestinationName(),
		        message.GetMessage());
		}

		public static bool AddName(string strName)
		{
			return _singleton._AddName(strName);
		}

		private bool _AddName(string strName)
		{
			try 
			{
				if (DebugLevel >= LOG_DEBUG)
				{
					XPSystem.Out.WriteLine("AddName(\"" + strName + "\") :> ...");
				}
				// make sure name isn't already registered:
				for (int i = 0; i < m_Name.Length; i++) 
				{
					if ((m_Name[i] != null) && m_Name[i].Equals(strName)) 
					{
						return true;
					}
				}
				// find an unused buffer index:
				for (int i = 0; i < m_Name.Length; i++) 
				{
					if (m_Name[i] == null) 
					{
						// if name is well-formed, join the multicast group:
						m_Name[i] = strName;
						m_NameSig[i] = new namesignature(strName);
						PmbIPAddress addr = m_NameSig[i].MakeIP();
						// A name whose address is not multicast still takes a slot and returns
						// true, but joins no group.
						if (addr.IsMulticastAddress()) 
						{
							if (XPSystem.IsRunningInDotNet())
							{
								if (_recvSocket == null)
									_recvSocket = new PmbReceiveSocket(UDPPort);
							}
							else
								_recvSocket.Bind(UDPPort);
							_recvSocket.JoinGroup(addr);
						}
						return true;
					}
				}
				// Reaching here means all 32 slots are in use, so the call returns false.
				if (DebugLevel >= LOG_DEBUG)
				{
					XPSystem.Out.WriteLine("WARNING: NOT JOINING GROUP " + strName + ". All " + m_Name.Length + " PMB name slots are full.");
				}
			}
			catch (Exception ex) 
			{
				if (DebugLevel >= LOG_ERROR)
				{
					new XPException(ex).PrintStackTrace();
				}
				XPThread.Sleep(50);
			}
			return false;
		}

		public static bool RemoveName(string strName)
		{
			return _singleton._RemoveName(strName);
		}

		private bool _RemoveName(string strName)
		{
			try 
			{
				if (DebugLevel >= LOG_DEBUG)
				{
					XPSystem.Out.WriteLine("RemoveName(\"" + strName + "\") :> ...");
				}
				// find desired name in the table and delete it:
				for (int i = 0; i < m_Name.Length; i++) 
				{
					if ((m_Name[i] != null) && m_Name[i].Equals(strName)) 
					{
						// unregister that callback port...
						if (DebugLevel >= LOG_DEBUG)
						{
							XPSystem.Out.WriteLine("RemoveName(\"" + strName + "\") :> leaving multicast group " + m_NameSig[i].MakeIP());
						}
						if (XPSystem.IsRunningInDotNet() && _recvSocket == null)
							_recvSocket = new PmbReceiveSocket(UDPPort);
						PmbIPAddress addr = m_NameSig[i].MakeIP();
						_recvSocket.LeaveGroup(addr);
						m_Name[i] = null;
						m_NameSig[i] = null;
						return true;
					}
				}
			}
			catch (Exception ex) 
			{
				if (DebugLevel >= LOG_ERROR)
				{
					new XPException(ex).PrintStackTrace();
				}
				XPThread.Sleep(50);
			}
			return false;
		}

		public static pmb_message GetAlloc(int nTimeoutMs)
		{
			return _singleton._GetAlloc(nTimeoutMs);
		}

		private pmb_message _GetAlloc(int nTimeoutMs)
		{
			try
			{
				if (XPSystem.IsRunningInDotNet())
				{
					if (_recvSocket == null)
						_recvSocket = new PmbReceiveSocket(UDPPort);
				}
				else
					_recvSocket.Bind(UDPPort);
				if (DebugLevel >= LOG_DEBUG)
				{
					XPSystem.Out.WriteLine("GetAlloc(" + nTimeoutMs + ") :> ...");
				}
				// A timeout of -1 waits with no deadline. Any other value becomes an absolute
				// deadline, e.g. now 5000 and nTimeoutMs 200 give 5200.
				long thisTimeout=-1;
				if (nTimeoutMs!=-1)
					thisTimeout=XPSystem.GetCurrentTimeMilliSec()+nTimeoutMs;
				// enter loop to process incoming datagrams until SOTIMEOUT exceeded:
				while (thisTimeout==-1 || XPSystem.GetCurrentTimeMilliSec()<thisTimeout)
				{
					// as per earlier note, only change SOTIMEOUT when required...
					int rem=-1;
					if (nTimeoutMs != -1)
					{
						// are we still alive?
						rem=(int)(thisTimeout-XPSystem.GetCurrentTimeMilliSec());
						// already too late
						if (rem<0)
							rem=0;
					}
					// The socket timeout is set only when it differs from the cached
					// DefaultRecvTo.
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
						return null;
					}
					// else, datagram has been received - unload it:
					byte[] msgbuffer = recv_data._recvData;
					int msglength = recv_data._recvLen;
					string remote_addr = recv_data._fromAddress;
					if (DebugLevel >= LOG_DEBUG)
					{
						XPSystem.Out.WriteLine("GetAlloc() :> Received message " + msglength + " bytes long from " + remote_addr);
					}
					// ignore the message if it isn't long enough to be real:
					if (msglength < 8 || msgbuffer[0]!=62 || msgbuffer[1]!=28)
					{
						if (DebugLevel >= LOG_DEBUG)
						{
							XPSystem.Out.WriteLine("GetAlloc() :> Received corrupt message");
						}
						return null;
					}
					// Bytes 2 and 3 hold the length field big-endian, e.g. 0x01,0x02 give 258. The
					// name starts at offset 4 and is destlen-1 bytes long. destptr is its last
					// byte, which is dropped when it is zero.
					int destlen = 256 * msgbuffer[2] + msgbuffer[3];
					int destptr = 2 + destlen;

					int namelen = destlen - 1;
					if (msgbuffer[destptr] == 0)
						namelen--;
					byte[] msgname = new byte[namelen];
					XPArray.Copy(msgbuffer, 4, msgname, 0, namelen);
					string name = XPEncoding.GetString(msgname,null);

					namesignature ns = new namesignature(name);

					// processing datagram -
					// loop to see if we have a callback registered for it
					for (int i = 0; i < m_NameSig.Length; i++) 
					{
						// The first registered signature that matches wins. Unmatched datagrams
						// are skipped, and the loop keeps receiving until the deadline.
						if ((m_NameSig[i] != null) && m_NameSig[i].Match(ns)) 
						{
							// set up the message and callback program
							// ignore if src or dst names are invalid or don't match desired callbacks

							byte[] contents=new byte[msglength - (destlen + 6)];
							XPArray.Copy(msgbuffer, destlen + 6, contents, 0, contents.Length);
							if (DebugLevel >= 4)
							{
								XPSystem.Out.WriteLine("GetAlloc() :> Received matched message from " + remote_addr + " to " + name);
							}
							return new pmb_message(contents,remote_addr,name);
						}
					}
					if (DebugLevel >= 4)
					{
						XPSystem.Out.WriteLine("GetAlloc() :> Received unmatched message from " + remote_addr + " to " + name);
					}
					// no callback - ignore message
				} 
			}
			catch (OKSocketTimeoutException)
			{
				if (DebugLevel >= LOG_DEBUG)
				{
					XPSystem.Out.WriteLine("GetAlloc() :> Timed out waiting for message");
				}
				return null;
			}
			catch (Exception ex) 
			{
				// Any other failure is logged, followed by a 50 ms pause, and yields null rather
				// than an exception.
				if (DebugLevel >= LOG_ERROR)
				{
					new XPException(ex).PrintStackTrace();
				}
				// fail by returning nothing - used to let `Exception' escape...
				XPThread.Sleep(50);
			}
			return null;
		}
	}
}
