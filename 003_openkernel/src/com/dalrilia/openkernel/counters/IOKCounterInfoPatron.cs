namespace com.dalrilia.openkernel.counters
{
	/// <summary>
	/// Declares a counter definition's name, description, type code and return type code, linked
	/// back to its category patron.
	/// </summary>
	public interface IOKCounterInfoPatron
	{
		string GetCounterName();
		string GetCounterDescription();
		int GetCounterType();
		int GetCounterReturnType();
		IOKCategoryInfoPatron GetCategoryPatron();
		string ToString();
	}
}
