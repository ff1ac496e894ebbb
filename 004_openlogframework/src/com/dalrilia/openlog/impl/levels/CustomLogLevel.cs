using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.levels
{
	public class CustomLogLevel : OLObject, IOKLogLevel
	{
		private int m_id;

		/// <summary>
		/// The name is validated before any field is set. The id is not checked, so uniqueness and
		/// a positive value are up to the caller.
		/// </summary>
		public CustomLogLevel(int id, string name)
		{
			bool legalTokensOnly = false;
			StringUtils.validateOpenLogName(name, legalTokensOnly);

			m_id = id;
			m_objectName = name;
			m_objectID = m_id;
		}

		/// <summary>
		/// Returns a unique integer ID for this level for fast
		/// array indexing.  The client is responsible for
		/// making this unique, strictly postive number
		/// if they wish to use id-based caching.
		/// </summary>
		public virtual int GetID()
		{
			return m_id;
		}

	}
}
