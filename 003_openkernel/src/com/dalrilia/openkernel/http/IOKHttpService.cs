/*
 * Declares a factory for sessions, URLs (absolute or base plus relative), proxy servers and
 * redirect spaces. It also waits on a collection of requests with a timeout, or returns an
 * IOKRequestWaiter for that.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.http
{
	public interface IOKHttpService
	{
		IOKHttpSession CreateHttpSession();
		IOKUrl CreateUrl(string strUrl);
		IOKUrl CreateUrl(string strBasePath, string strRelativePath);
		IOKProxyServer CreateProxyServer();
		IOKRedirectSpace CreateRedirectSpace();
		void WaitForRequests(IXPCollection requests, int iTimeout);
		IOKRequestWaiter GetWaiterObject();
	}
}
