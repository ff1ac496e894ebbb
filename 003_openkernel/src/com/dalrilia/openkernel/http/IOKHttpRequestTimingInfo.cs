/*
 * Declares long timings for the whole request and for resolution, transmission and reception, plus
 * whether the cache supplied the response.
 */
namespace com.dalrilia.openkernel.http
{
	public interface IOKHttpRequestTimingInfo
	{
		long GetTotalRequestTime();
		long GetNameResolutionTime();
		long GetTransmissionTime();
		long GetReceptionTime();
		bool IsResponseFromCache();
	}
}
