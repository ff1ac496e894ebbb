/*
 * Declares read access to a counter category's class name, name, description and counter patrons.
 */
namespace com.dalrilia.openkernel.counters
{
	public interface IOKCategoryInfoPatron
	{
		string GetClassName();
		string GetCategoryName();
		string GetCategoryDescription();
		IOKCounterInfoPatron[] GetCounterPatrons();
		string ToString();
	}
}
