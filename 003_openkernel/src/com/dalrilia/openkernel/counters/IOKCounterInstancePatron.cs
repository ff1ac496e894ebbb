/*
 * Declares one counter instance: its category instance, its counter definition, a retired flag and
 * its current value as an object.
 */
namespace com.dalrilia.openkernel.counters
{
	public interface IOKCounterInstancePatron
	{
		IOKCategoryInstancePatron GetCategoryInstancePatron();
		IOKCounterInfoPatron GetCounterPatron();
		bool IsRetired();
		object GetCounterValue();
		string ToString();
	}
}
