/*
 * Holds one received datagram: a buffer sized at construction, the count of bytes actually read,
 * and the sender's endpoint as text.
 */
namespace com.dalrilia.pmb.impl
{
	using System;

	/// <summary>
	/// Wrapper for received data
	/// </summary>
	public class PmbReceiveDatagram
	{
        internal byte[] _recvData;
        internal int _recvLen;
        internal String _fromAddress;
        internal PmbReceiveDatagram(int bufferSize)
        {
            _recvData = new byte[bufferSize];
        }
    }
}
