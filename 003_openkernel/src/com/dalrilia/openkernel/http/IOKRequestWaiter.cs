/*
 * Declares gathering requests, waiting on them with a timeout and listing them as an XPArrayList.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.http
{
	public interface IOKRequestWaiter
	{
		void AddRequest(IOKHttpRequest req);
		void Wait(int iTimeout);
		XPArrayList GetRequests();
	}
}
