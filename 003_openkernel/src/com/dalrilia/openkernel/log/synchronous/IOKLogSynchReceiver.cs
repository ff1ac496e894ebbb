/*
 * Declares a receiver of single IOKLogSynchMessage objects that reports for each IOKLogLevel
 * whether it is enabled, attached through IOKLogger.AddSynchronousReceiver.
 */
using com.dalrilia.openkernel.log.metadata;

namespace com.dalrilia.openkernel.log.synchronous
{
	public interface IOKLogSynchReceiver
	{
		void ReceiveMessage(IOKLogSynchMessage message);
		bool IsEnabled(IOKLogLevel level);
	}
}
