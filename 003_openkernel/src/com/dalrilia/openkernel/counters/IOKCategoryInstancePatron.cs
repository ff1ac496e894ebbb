/*
 * Declares one category instance: its name, its description, a retired flag, its category patron
 * and its counter instance patrons.
 */
namespace com.dalrilia.openkernel.counters
{
	public interface IOKCategoryInstancePatron
	{
		bool IsRetired();
		string GetCategoryInstanceName();
		string GetCategoryInstanceDescription();
		IOKCategoryInfoPatron GetCategoryPatron();
		IOKCounterInstancePatron[] GetCounterInstancePatrons();
		string ToString();
	}
}
