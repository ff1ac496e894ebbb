/*
 * Declares the names and descriptions of a counter category and of one of its instances, as
 * IOKCounterSystem.RegisterInstance takes them.
 */
namespace com.dalrilia.openkernel.counters
{
	public interface IOKCounterCategoryInstance
	{
		string GetCategoryName();
		string GetCategoryDescription();
		string GetCategoryInstanceName();
		string GetCategoryInstanceDescription();
	}
}
