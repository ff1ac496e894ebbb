/*
 * Wraps an IPv4 UDP socket for multicast messaging. The base class creates the socket with shared
 * address use, and its setters choose the hop limit and the outgoing interface. The receive
 * subclass binds a port, joins or leaves groups, and reads without blocking. The send subclass
 * turns on loopback and can bind a fixed local port. Receive polls, sizes a buffer to the bytes
 * waiting, and returns a PmbReceiveDatagram or null.
 */
namespace com.dalrilia.pmb.impl
{
    using System;
    using Socket = System.Net.Sockets.Socket;
    using System.Net;
	using System.Net.Sockets;
    using BitConverter = System.BitConverter;

    public class PmbSocket
    {
        protected Socket _socket;

        public PmbSocket()
        {
            _socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork,
                                         SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            // Turning off exclusive use and turning on address reuse lets several sockets bind the
            // same port, so more than one receiver on a host can share a multicast port.
            _socket.SetSocketOption(SocketOptionLevel.Socket,
                                  SocketOptionName.ExclusiveAddressUse, 0);
            _socket.SetSocketOption(SocketOptionLevel.Socket, 
                                  SocketOptionName.ReuseAddress, 1);
        }

        /// <summary>
        /// Limits how many router hops multicast datagrams sent from this socket may cross.
        /// </summary>
        public void  SetTTL(int ttl)
        {
            _socket.SetSocketOption(SocketOptionLevel.IP, 
                                    SocketOptionName.MulticastTimeToLive, ttl);
        }

        /// <summary>
        /// Chooses the local interface for outgoing multicast by passing its IPv4 address bytes.
        /// </summary>
        public void  SetInterface(PmbIPAddress addr)
        {
            _socket.SetSocketOption(SocketOptionLevel.IP, 
                                   SocketOptionName.MulticastInterface, 
                                        addr.GetAddress().GetAddressBytes());
        }

        /// <summary>
        /// Sends the whole buffer as one datagram and returns the number of bytes the socket
        /// reports as sent.
        /// </summary>
        public int Send(byte[] buf, PmbIPAddress destIP, int destPort)
        {
            return _socket.SendTo(buf, 0, buf.Length, SocketFlags.None, 
                                  new IPEndPoint(destIP.GetAddress(), destPort));
        }

        public void  Bind(int port)
        {
            IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, port);
            _socket.Bind(localEndPoint);            
        }
    }

    public class PmbReceiveSocket:PmbSocket
    {
        private int m_SocketTimeout = -1;
        public PmbReceiveSocket(int port)
		{
            // A 512 KB receive buffer lets bursts of datagrams queue between Receive calls instead
            // of being dropped.
            _socket.SetSocketOption(SocketOptionLevel.Socket, 
                                    SocketOptionName.ReceiveBuffer, 512 * 1024);
            _socket.SetSocketOption(SocketOptionLevel.IP,
                                    SocketOptionName.MulticastLoopback, 1);
            Bind(port);
            // The socket does not block, so Receive waits through Poll rather than inside
            // ReceiveFrom.
            _socket.Blocking = false;
			_socket.Poll(0, SelectMode.SelectRead);
		}

        public void  JoinGroup(PmbIPAddress pmbaddr)
        {
            try
            {
                _socket.SetSocketOption(SocketOptionLevel.IP, 
                             SocketOptionName.AddMembership,
                     new MulticastOption(pmbaddr.GetAddress()));
            }
            catch (SocketException)
            {
                // there's a problem: look at operating system and protocol
                throw;
            }
        }

        public void  LeaveGroup(PmbIPAddress pmbaddr)
        {
            _socket.SetSocketOption(SocketOptionLevel.IP,
                                    SocketOptionName.DropMembership,
                                    new MulticastOption(pmbaddr.GetAddress())); 
        }

        public PmbReceiveDatagram Receive()
        {
			
            PmbReceiveDatagram p = null;
            // Poll takes microseconds: the default of -1 waits without limit, and
            // setSoTimeout(2000) stores 2,000,000, which is two seconds. If the wait runs out,
            // null is returned.
            if (_socket.Poll(m_SocketTimeout, SelectMode.SelectRead))
            {
                ////http://msdn2.microsoft.com/en-us/library/system.net.sockets.socket.ioctl.aspx
                //this code ported from java.net.PlainDatagramSocketImple.peekData() method

                // query the number of bytes available (IOControl(DataToRead) fails under Mono)
                uint avail = (uint)this._socket.Available;
                // When Available reports zero bytes, p stays null and the caller gets null.
                if (avail > 0)
                {
                    // The buffer is sized to the byte count from Available, so one ReceiveFrom
                    // call reads the whole datagram.
                    p = new PmbReceiveDatagram((int)avail);
                    p._recvData = new byte[(int)avail];
                    // ReceiveFrom overwrites this endpoint with the sender's address and port; it
                    // starts as the any-address with port 0.
                    IPEndPoint senderEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    EndPoint senderEndPoint_ref = senderEndPoint;
                    try
                    {
                        p._recvLen = this._socket.ReceiveFrom(p._recvData,
                                                              ref senderEndPoint_ref);
                    }
                    catch (SocketException)
                    {
                        // A socket error during the read is reported to the caller the same way as
                        // no data.
                        return null;
                    }
                    // IPEndPoint text has the form address:port.
                    p._fromAddress = senderEndPoint_ref.ToString();
                }
            }
			
            return p;
        }

        public void  setSoTimeout(int timeout)
        {
            // The timeout is taken in milliseconds and stored in microseconds for Poll.
            this.m_SocketTimeout = timeout * 1000;
        }
    }

    public class PmbSendSocket:PmbSocket
    {
        public PmbSendSocket()
        {
            // Linux applies the loopback option on the sending side
            _socket.SetSocketOption(SocketOptionLevel.IP,
                                    SocketOptionName.MulticastLoopback, 1);
            // Sets the outgoing multicast interface to the any-address so the system picks one;
            // SetInterface can override it later.
            _socket.SetSocketOption(SocketOptionLevel.IP,
                                   SocketOptionName.MulticastInterface, 
                       (int)System.Net.IPAddress.Any.Address);            
        }

        /// <summary>
        /// This variant also binds the sending socket to a fixed local port, so its datagrams carry
        /// that source port.
        /// </summary>
        public PmbSendSocket(int port)
            : this()
        {            
            Bind(port);
        }
    }
}
