/*
 * Names the search component type and the setting keys for its document-to-text command and
 * languages directory.
 */
namespace com.dalrilia.openkernel.search
{
    public class OKSearchConstants
    {
        public const string SEARCH_COMPONENT_TYPE = "http://www.dalrilia.com/config/component/types/search";
        public const string SEARCH_SETTING_DOC2TEXT_CMD = "search:document-to-text-command";
        public const string SEARCH_SETTING_INXIGHT_DIR = "search:languages-directory";
    }
}
