using com.dalrilia.openkernel.log.synchronous;

namespace com.dalrilia.openlog.receiver
{
	/// <summary>
	/// A log message as an OpenLogReceiverInterface gets it.
	/// </summary>
	public interface OpenLogMessage : IOKLogSynchMessage
	{
	}
}
