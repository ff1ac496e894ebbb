/*
 * Declares row-by-row reading through GetNextRow, with explicit Close and IsClosed calls.
 */
namespace com.dalrilia.openkernel.db
{
	public interface IOKDBForwardOnlyResultSet
	{
		IOKDBRow GetNextRow();
		bool IsClosed();
		void Close();
	}
}
