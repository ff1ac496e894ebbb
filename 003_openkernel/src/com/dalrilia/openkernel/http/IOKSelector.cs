/*
 * Declares registering IOKNetworkEventProcessor objects, removing them with or without closing the
 * connection, and switching read and write notification for each of them.
 */
namespace com.dalrilia.openkernel.http
{
	public interface IOKSelector
	{
		bool AddRequest(IOKNetworkEventProcessor request);
		bool RemoveRequest(IOKNetworkEventProcessor request, bool bCloseConnection);
		bool TurnOffWriteNotification(IOKNetworkEventProcessor request);
		bool TurnOffReadNotification(IOKNetworkEventProcessor request);
		bool TurnOnWriteNotification(IOKNetworkEventProcessor request);
		bool TurnOnReadNotification(IOKNetworkEventProcessor request);
	}
}
