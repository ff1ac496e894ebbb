/*
 * Declares a proxy setting: its URL, optionally with a resolution timeout in milliseconds, its IP
 * and its login name and password. The password has a setter but no getter. A local address string
 * with a bypass flag applies, and UseProxyToAccess answers for a given URL.
 */
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;

namespace com.dalrilia.openkernel.http
{
	public interface IOKProxyServer
	{
		void SetProxyServer(IOKUrl url);
		void SetProxyServer(IOKUrl url, int iResolutionTimeoutMs);
		IOKUrl GetProxyServer();
        OKIPAddress GetProxyIP();
		void SetBypassProxyServerForLocalAddress(bool bBypass);
		bool GetBypassProxyServerForLocalAddress();
		void SetLocalAddresses(string strAddresses);
		string GetLocalAddresses();
		void SetProxyLoginName(string strUserName);
		string GetProxyLoginName();
		void SetProxyLoginPassword(string strPassword);
		bool UseProxyToAccess(IOKUrl url);
	}
}
