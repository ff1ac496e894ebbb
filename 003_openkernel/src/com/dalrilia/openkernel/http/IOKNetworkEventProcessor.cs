/*
 * Declares the handler that IOKSelector.AddRequest takes. It has callbacks for connect, read,
 * write, bytes written, error and close. It supplies buffers for reading or writing, remote
 * address, host and ports, keyed attachments, security and tunnel state. OnDataWritten gets the
 * count of bytes written and returns an int.
 */
using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.http
{
	public interface IOKNetworkEventProcessor
	{
        bool OnReadData(OKBuffer byteBuffer);
        OKBuffer OnWriteData();
        int OnDataWritten(OKBuffer byteBuffer, int iBytesWritten);
		int OnConnect(bool bSuccessful);
		OKBuffer GetByteBuffer(bool bForReading);
        OKIPAddress GetRemoteIPAddress();
		string GetRemoteHostName();
		int GetRemotePort();
		int GetURLPort();
		void SetAttachment(object key, object sc);
		Object GetAttachment(object key);
		bool IsSecure();
		bool IsSettingUpTunnel();
		void OnError(XPException e);
		void OnClose();
		bool ShouldBeTunnelled();
		Object GetTunnelData();
		void SetTunnelData(Object data);
	}
}
