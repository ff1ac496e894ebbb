/*
 * Declares indexed access to rows, together with a row count and an emptiness check.
 */
namespace com.dalrilia.openkernel.db
{
	public interface IOKDBResultSet
	{
		IOKDBRow GetRow(int index);
		bool IsEmpty();
		int GetNumRows();
	}
}
