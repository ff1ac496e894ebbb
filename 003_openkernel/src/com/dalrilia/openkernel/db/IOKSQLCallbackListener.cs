/*
 * Declares a callback that receives query text together with its arguments as an IXPList.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.db
{
	public interface IOKSQLCallbackListener
	{
		void SetQueryInfo(string queryText, IXPList queryArgs);
	}
}
