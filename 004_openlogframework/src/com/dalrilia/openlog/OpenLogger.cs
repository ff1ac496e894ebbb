using com.dalrilia.openkernel.log;

namespace com.dalrilia.openlog
{
	/// <summary>
	/// The logger that OpenLogService returns.
	/// </summary>
	public interface OpenLogger : IOKLogger
	{
	}
}
