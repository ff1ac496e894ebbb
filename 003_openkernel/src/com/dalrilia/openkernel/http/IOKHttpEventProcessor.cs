/*
 * Declares a yes-or-no decision, made from the response and request headers, that
 * IOKHttpRequest.EnableStreaming receives as its callback.
 */
namespace com.dalrilia.openkernel.http
{
	public interface IOKHttpEventProcessor
	{
		bool ShouldStream(IOKHttpHeaders responseHeaders, IOKHttpHeaders requestHeaders);
	}
}
