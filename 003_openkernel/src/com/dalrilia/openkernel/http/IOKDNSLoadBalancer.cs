/*
 * Declares choosing one OKIPAddress from those given for a host name.
 */
namespace com.dalrilia.openkernel.http
{
	public interface IOKDNSLoadBalancer
	{
		OKIPAddress loadBalance(string hostName, OKIPAddress[] addresses);
	}
}
