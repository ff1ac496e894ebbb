/*
 * Declares a query whose parameters are bound by index before it is opened. Open returns an
 * IOKDBResultSet capped by maxRows, with an optional rowsToSkip. OpenAsInverted2DArray takes the
 * same limits but returns object[][]. OpenReader returns an IOKDBForwardOnlyResultSet; it always
 * takes a transaction and takes no row cap.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.db
{
	public interface IOKDBCursor
	{
		IOKDBResultSet Open(int maxRows);
		IOKDBResultSet Open(int maxRows, int rowsToSkip);
		IOKDBResultSet Open(IOKDBTransaction ptt, int maxRows);
		IOKDBResultSet Open(IOKDBTransaction ptt, int maxRows, int rowsToSkip);
		object[][] OpenAsInverted2DArray(int maxRows);
		object[][] OpenAsInverted2DArray(int maxRows, int rowsToSkip);
		object[][] OpenAsInverted2DArray(IOKDBTransaction ptt, int maxRows);
		object[][] OpenAsInverted2DArray(IOKDBTransaction ptt, int maxRows, int rowsToSkip);
		IOKDBForwardOnlyResultSet OpenReader(IOKDBTransaction ptt);
		IOKDBForwardOnlyResultSet OpenReader(IOKDBTransaction ptt, int rowsToSkip);
		void SetInt(int index, int x);
		void SetFloat(int index, float x);
		void SetString(int index, string x);
		void SetDate(int index, XPDateTime x);
	}
}
