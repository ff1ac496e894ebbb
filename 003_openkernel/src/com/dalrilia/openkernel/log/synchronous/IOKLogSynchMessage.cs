/*
 * Declares a log message as strings for date, time, server, thread, level, component, location and
 * message text, plus its IOKLogMetadata.
 */
using com.dalrilia.openkernel.log.metadata;

namespace com.dalrilia.openkernel.log.synchronous
{
	public interface IOKLogSynchMessage
	{
		string GetDate();
		string GetTime();
		string GetServer();
		string GetThreadName();
		string GetLevel();
		string GetComponent();
		string GetLocation();
		string GetMessage();
        IOKLogMetadata GetMetadata();
	}
}
