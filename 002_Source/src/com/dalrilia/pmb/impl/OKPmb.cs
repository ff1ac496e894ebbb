/*
 * Sends byte messages to named destinations over sockets kept per TTL, and registers named
 * handlers with one receiver per port. Each name is also published to or recalled from a shared
 * naming service. Names are parsed by namesignature, which supplies the port, TTL, destination
 * address and the zip and crypt options that SendTo applies before framing the packet. TTL,
 * interface, debug level and key come from the OKPmbConfig base, whose constructor runs first.
 * Failures are caught, logged according to debug level and recorded for GetErrorInfo rather than
 * thrown.
 */
using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.security;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openkernel.util;
using com.dalrilia.openkernel.config;
namespace com.dalrilia.pmb.impl
{
	public class OKPmb:OKPmbConfig, IOKPmb
	{
		public OKPmb()
		{
			try
			{
                m_mapListeners = new XPHashtable();
				
				// allocate 256, but fill only one for normal case
				_sendSockets = new PmbSendSocket[256];
				_sendSockets[ttl] = new PmbSendSocket();
				_sendSockets[ttl].SetTTL(ttl);

				// With no multicast interface configured, the socket is set to the any-address
				// 0.0.0.0.
				if (!MCInterface.Equals(""))
				    _sendSockets[ttl].SetInterface(new PmbIPAddress(MCInterface));
                else
                    _sendSockets[ttl].SetInterface(new PmbIPAddress("0.0.0.0"));
				}
			catch (System.Exception e)
			{
				if (DebugLevel >= LOG_ERROR)
				    new XPException(e).PrintStackTrace();
			}
		}
		
		public virtual bool RegisterHandler(System.String strName, IOKPmbListener handler, System.Object param)
		{
            // Serializes registration and unregistration on this instance, so only one receiver is
            // created per port.
            lock (this)
            {
                if (DebugLevel >= LOG_DEBUG)
                    XPSystem.Out.WriteLine("OKPmb.RegisterHandler(" + strName + ") : ...");

                try
                {
                    namesignature ns = new namesignature(strName);
                    
                    // Add if needed
                    OKPmbReceiver recv = (OKPmbReceiver)m_mapListeners.GetElement(XPConvert.ToString(ns.m_Port)); //must convert to string to use hash.
                    if (recv == null)
                    {
                        if (DebugLevel >= LOG_DEBUG)
                            XPSystem.Out.WriteLine("OKPmb.RegisterHandler(" + strName + ") : Creating new receiver object for port " + ns.m_Port);
                        recv = new OKPmbReceiver(ns.m_Port);
                        m_mapListeners.PutElement(XPConvert.ToString(ns.m_Port), recv);
                    }

                    //publish in name service
                    this.GetNamingService().PublishName(strName);

                    //now register
                    return recv.RegisterHandler(strName, handler, param);
                }
                catch (System.Exception e)
                {
                    if (DebugLevel >= LOG_ERROR) new XPException(e).PrintStackTrace();
                }
                // Reached only after an exception; when registration completes, its result is
                // returned as is.
                m_LastError = "OKPmb.RegisterHandler(" + strName + ") : Exception thrown!";
                if (DebugLevel >= LOG_ERROR) XPSystem.Out.WriteLine(m_LastError);
                return false;
            }
		}
		
		public virtual bool UnRegisterHandler(System.String strName, IOKPmbListener handler, System.Object param)
		{
            lock (this)
            {
                if (DebugLevel >= LOG_DEBUG) XPSystem.Out.WriteLine("OKPmb.UnRegisterHandler(" + strName + ") : ...");

                try
                {
                    // Once a receiver for the port is found, the name is recalled from the naming
                    // service before the handler is removed, whatever that removal returns.
                    namesignature ns = new namesignature(strName);
                    OKPmbReceiver recv = (OKPmbReceiver)m_mapListeners.GetElement(XPConvert.ToString(ns.m_Port));
                    // No receiver exists for this port, so nothing is recalled.
                    if (recv == null)
                    {
                        m_LastError = "OKPmb.UnRegisterHandler(" + strName + ") : Name not found!";
                        if (DebugLevel >= LOG_ERROR) XPSystem.Out.WriteLine(m_LastError);
                        return false;
                    }

                    //unpublish in name service
                    this.GetNamingService().RecallName(strName);

                    //now unregister
                    return recv.UnRegisterHandler(strName, handler, param);
                }
                catch (System.Exception e)
                {
                    if (DebugLevel >= LOG_ERROR) new XPException(e).PrintStackTrace();
                }
                m_LastError = "OKPmb.UnRegisterHandler(" + strName + ") : Exception thrown!";
                if (DebugLevel >= LOG_ERROR) XPSystem.Out.WriteLine(m_LastError);
                return false;
            }
		}
		
		public virtual bool SendTo(System.String strDest, byte[] arrbyteMessage)
		{
			// -1 keeps the TTL taken from the destination name, or namesignature's default of 2.
			return SendTo(strDest, arrbyteMessage, - 1);
		}
		
		public virtual bool SendTo(System.String strDest, byte[] arrbyteMessage, int nTtl)
		{
            try
            {
                // Modify message send parameters
                namesignature ns = new namesignature(strDest);
                if (nTtl != -1) ns.m_TTL = nTtl;
                
                // Handle special packet contruction
                if (ns.m_Zip) arrbyteMessage = PTGZip.Zip(arrbyteMessage);
                if (ns.m_Crypt)
                {
                    IXPCrypto xpc = XPCrypto.GetInstance(XPCryptoType.AES_128);
                    // The bytes are mapped to a string through ISO-8859-1, encrypted with
                    // CryptoKey using AES-128, and converted back to bytes.
                    arrbyteMessage = XPStringUtility.GetBytes(xpc.Encrypt(XPEncoding.GetString(arrbyteMessage, XPEncoding.ISO_8859_1_STRICT), CryptoKey));
                }
                
                // Construct byte message.
                byte[] nameData = XPStringUtility.GetBytes(strDest);
                // The name plus a 0 terminator is rounded up to an even length, so a 9-byte name
                // gives 10 and a 10-byte name gives 12.
                int lenPostHdr = nameData.Length + 1;     //required 0 byte delim
                if (lenPostHdr % 2 == 1) lenPostHdr++;    //pad for word algn
                // Layout is 2 marker bytes, 2 length bytes, the padded name, the length again in 2
                // bytes, then the data. A 9-byte name with 100 data bytes gives 2+2+2+100+10 =
                // 116. The limit is checked after zip and encryption.
                int totalLen = 2 + 2 + 2 + arrbyteMessage.Length + lenPostHdr;
                if (totalLen > MAX_MSG_SIZE)
                {
                    m_LastError = "OKPmb.SendTo(" + strDest + ", len(arrbyteMessage) = " + arrbyteMessage.Length + ") : network packet length (" + totalLen + ") exceeds maximum allowed";
                    if (DebugLevel >= LOG_ERROR) XPSystem.Out.WriteLine(m_LastError);
                    return false;
                }
                byte[] oMsg = new byte[totalLen];
                
                // Construct the message header
                oMsg[0] = 0x3E;
                oMsg[1] = 0x1C;
                // Padded name length, high byte first; it is written again right after the name.
                oMsg[2] = (byte)(lenPostHdr / 256);
                oMsg[3] = (byte)(lenPostHdr % 256);
                oMsg[lenPostHdr + 4] = oMsg[2];
                oMsg[lenPostHdr + 5] = oMsg[3];
                
                // Construct the Name
                int i = 0;
                for (; i < nameData.Length; i++) oMsg[i + 4] = nameData[i];
                // The terminator; any pad byte stays 0 from the array allocation.
                if (lenPostHdr > nameData.Length) oMsg[i + 4] = 0;
                
                // Construct the Data portion
                for (i = 0; i < arrbyteMessage.Length; i++) oMsg[lenPostHdr + 6 + i] = arrbyteMessage[i];
                
                // Send to.
                PmbIPAddress ip = ns.MakeIP();
                if (DebugLevel >= LOG_DEBUG) XPSystem.Out.WriteLine("OKPmb.SendTo() :> sending " + oMsg.Length + " bytes to " + strDest);
                // Picks the socket by TTL, creating and caching a missing one; unlike the
                // constructor, this sets no interface when MCInterface is empty.
                int scope = ns.TTL();
                if (_sendSockets[scope] == null)
                {
                    _sendSockets[scope] = new PmbSendSocket();
                    _sendSockets[scope].SetTTL(scope);
                    if (!MCInterface.Equals(""))
                          _sendSockets[scope].SetInterface(new PmbIPAddress(MCInterface));
                }
                _sendSockets[scope].Send(oMsg, ip, ns.GetPort());
                // Only a successful send resets the last error.
                m_LastError = "No Error";
                return true;
            }
            catch (System.Exception e)
            {
                if (DebugLevel >= LOG_ERROR)
                    new XPException(e).PrintStackTrace();

                // Pauses briefly after a failure before returning false.
                XPThread.Sleep(50);
            }
            m_LastError = "OKPmb.SendTo(" + strDest + ", len(arrbyteMessage) = " + arrbyteMessage.Length + ") : Exception thrown while trying to proccess message!";
            if (DebugLevel >= LOG_ERROR)
                XPSystem.Out.WriteLine(m_LastError);
            
            return false;
		}

		
		/// <summary>
		/// Builds //app@group/machine/type. With no config the machine part is "*", and a non-empty
		/// pmb:netname is used as is. Otherwise pmb:hostname (default "*") gets an option suffix in
		/// the order port, ttl, zip, crypt, in the form namesignature parses. For hostname h, port
		/// 5000 and gzip on, it yields "/h|port=5000;zip=1/".
		/// </summary>
		public virtual System.String GenCompName(IOKComponent cConfig, System.String strAppName, System.String strGroupName, System.String strMessageType)
		{
			int nLength = strAppName.Length + strGroupName.Length + Channel.STR_WILDCARD.Length + strMessageType.Length + 5;
			XPStringBuilder stringBuilder = new XPStringBuilder(nLength);
			
			stringBuilder.Append("//");
			stringBuilder.Append(strAppName);
			stringBuilder.Append("@");
			stringBuilder.Append(strGroupName);
			if (cConfig == null)
				stringBuilder.Append("/*/");
			else
			{
				XPStringBuilder machinenameString = new XPStringBuilder(256);
				try
				{
					System.String netName = cConfig.getSettingValue("pmb:netname", "");
					if (!netName.Equals(""))
					{
						machinenameString.Append("/");
						machinenameString.Append(netName);
						machinenameString.Append("/");
					}
					else
					{
						System.String hostName = cConfig.getSettingValue("pmb:hostname", "*");
						bool gzip = cConfig.getSettingValue("pmb:gzip", false);
						bool encrypt = cConfig.getSettingValue("pmb:encrypt", false);
						int port = cConfig.getSettingValue("pmb:port", - 1);
						int ttl = cConfig.getSettingValue("pmb:ttl", - 1);
						machinenameString.Append("/");
						machinenameString.Append(hostName);
						if (gzip || encrypt || port != - 1 || ttl != - 1)
						{
							bool bHavePrior = false;
							machinenameString.Append("|");
							if (port != - 1)
							{
								machinenameString.Append("port=");
								machinenameString.Append(port);
								bHavePrior = true;
							}
							if (ttl != - 1)
							{
								if (bHavePrior)
									machinenameString.Append(";");
								machinenameString.Append("ttl=");
								machinenameString.Append(ttl);
								bHavePrior = true;
							}
							if (gzip)
							{
								if (bHavePrior)
									machinenameString.Append(";");
								machinenameString.Append("zip=1");
								bHavePrior = true;
							}
							if (encrypt)
							{
								if (bHavePrior)
									machinenameString.Append(";");
								machinenameString.Append("crypt=1");
							}
						}
						machinenameString.Append("/");
					}
					stringBuilder.Append(machinenameString.ToString());
				}
				catch (System.Exception)
				{
					stringBuilder.Append("/*/");
				}
			}
			stringBuilder.Append(strMessageType);
			
			return stringBuilder.ToString();
		}
		
		public virtual System.String GenUniqName(System.String strPrefix)
		{
			// Appends a fresh UUID as the last path element.
			return strPrefix + "/" + XPUUID.GenerateUUID();
		}
		
		private static PmbNaming s_NamingSvc = null;
		/// <summary>
		/// On the first call s_NamingSvc is null, so reading m_fInitialized throws and the catch
		/// creates the instance. Later calls return that same static instance whether or not it is
		/// initialized.
		/// </summary>
		public virtual IOKPmbNaming GetNamingService()
		{
			try
			{
				if (s_NamingSvc.m_fInitialized)
					return s_NamingSvc;
			}
			catch (System.Exception)
			{
				s_NamingSvc = new PmbNaming();
			}
			return s_NamingSvc;
		}
		
		public virtual System.String GetErrorInfo()
		{
			return m_LastError;
		}
		
		/// <summary>
		/// Does no setup; configuration is read from the environment when OKPmbConfig is
		/// constructed.
		/// </summary>
		public virtual void init(IOKComponent configComponent)
		{
			try
			{
			}
			catch (System.Exception e)
			{
				throw (XPException.GetInstance(e));
			}
		}
		
		public virtual void init()
		{
			try
			{}
			catch (System.Exception e)
			{
				throw (XPException.GetInstance(e));
			}
		}
		
		public virtual IOKPmbApplication createApplication(System.String strApplicationName)
		{
			IOKPmbApplication newApp = new PmbApplication(strApplicationName);
			return newApp;
		}
		
		public virtual double getVersion()
		{
			return 1.0;
		}
		
		/// <summary>
		/// Indexed by TTL, 0 to 255.
		/// </summary>
		private PmbSendSocket[] _sendSockets;
		/// <summary>
		/// Overwritten by each failing call and by each successful SendTo; read by GetErrorInfo.
		/// </summary>
		private System.String m_LastError = "No Error";
		// local hash table to map port -> Receiver object
		private XPHashtable m_mapListeners;
	}
}
