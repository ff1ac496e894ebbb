/*
 * Declares a counter's name, its int type code and its description.
 */
namespace com.dalrilia.openkernel.counters
{
	public interface IOKCounterInfo
	{
		string GetCounterName();
		int GetCounterType();
		string GetCounterDescription();
	}
}
