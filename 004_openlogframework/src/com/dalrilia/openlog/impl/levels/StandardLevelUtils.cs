/*
 * Resolves the standard log levels from OKLogLevels by name. The static constructor copies each
 * standard level's name into a public constant and fills a map keyed by the upper-cased name,
 * which getStandardLevelByName then reads.
 */
using com.dalrilia.openkernel.log;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openlog.impl.levels
{
	public class StandardLevelUtils
	{
		static StandardLevelUtils()
		{
			DEBUG_NAME = OKLogLevels.DEBUG.GetName();
			INFO_NAME = OKLogLevels.INFO.GetName();
			WARN_NAME = OKLogLevels.WARN.GetName();
			ERROR_NAME = OKLogLevels.ERROR.GetName();
			FATAL_NAME = OKLogLevels.FATAL.GetName();
			ACTION_NAME = OKLogLevels.ACTION.GetName();
			FUNCTION_NAME = OKLogLevels.FUNCTION.GetName();
			PERFORMANCE_NAME = OKLogLevels.PERFORMANCE.GetName();

			STANDARD_LEVEL_MAP = new XPHashtable(20);
			foreach (IOKLogLevel l in OKLogLevels.GetLevels())
			{
				string upperCaseName = XPStringUtility.ToUpperCase(l.GetName());
				STANDARD_LEVEL_MAP.PutElement(upperCaseName, l);
			}

		}

		public static readonly string DEBUG_NAME;
		public static readonly string INFO_NAME;
		public static readonly string WARN_NAME;
		public static readonly string ERROR_NAME;
		public static readonly string FATAL_NAME;
		public static readonly string ACTION_NAME;
		public static readonly string FUNCTION_NAME;
		public static readonly string PERFORMANCE_NAME;


		private static readonly XPHashtable STANDARD_LEVEL_MAP;

		/// <summary>
		/// The lookup is case sensitive against the upper-cased keys, so callers must upper-case
		/// levelName first; a mixed-case or unknown name finds no entry.
		/// </summary>
		public static IOKLogLevel getStandardLevelByName(string levelName)
		{
			return (IOKLogLevel) STANDARD_LEVEL_MAP.GetElement(levelName);

		}

	}

}
