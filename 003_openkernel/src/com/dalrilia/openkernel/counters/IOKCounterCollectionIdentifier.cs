/*
 * Declares an identifier made of category, instance and counter names plus an ID string, which can
 * be compared with another identifier exactly or by wildcard.
 */
namespace com.dalrilia.openkernel.counters
{
	public interface IOKCounterCollectionIdentifier
	{
		string GetCategoryName();
		string GetInstanceName();
		string GetCounterName();
		string GetID();
		bool IsExactMatch(IOKCounterCollectionIdentifier otherCounter);
		bool IsWildcardMatch(IOKCounterCollectionIdentifier otherCounter);
	}
}
