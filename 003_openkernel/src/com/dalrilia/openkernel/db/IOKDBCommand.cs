/*
 * Declares a statement whose parameters are set by index. It runs alone, optionally inside an
 * IOKDBTransaction, or is queued with AddBatch and run with ExecuteBatch, which returns an int
 * array.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.db
{
	public interface IOKDBCommand
	{
		int Execute();
		int Execute(IOKDBTransaction ptt);
		void AddBatch(IOKDBTransaction ptt);
		int[] ExecuteBatch(IOKDBTransaction ptt);
		void SetInt(int index, int x);
		void SetFloat(int index, float x);
		void SetString(int index, string x);
		void SetDate(int index, XPDateTime x);
		void SetNull(int index, int sqlType);
		void SetBlob(int index, byte[] val);
		void SetClob(int index, char[] val);
		void SetNClob(int index, char[] val);
	}
}
