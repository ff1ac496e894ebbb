/*
 * Declares a transaction that begins, optionally with an int isolation level, and then commits or
 * aborts.
 */
namespace com.dalrilia.openkernel.db
{
	public interface IOKDBTransaction
	{
		bool Begin();
		bool Begin(int isolationLevel);
		void Commit();
		void Abort();
	}
}
