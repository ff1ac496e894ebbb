/*
 * Names the kernel's module identifiers as string constants; OPENSHAREDCACHE, OPENTEMPFILE and PMB
 * have the same values the factories pass as the assembly holding each implementation class.
 */
namespace com.dalrilia.openkernel.impl.factory
{
    public class OKModules
    {
        public const string OPENCACHE = "opencache";
        public const string OPENCONFIG = "openconfig";
        public const string OPENCOUNTERS = "opencounters";
        public const string OPENDB = "opendb";
        public const string OPENHTTP = "openhttp";
        public const string OPENLOG = "openlog-framework";
        public const string OPENSHAREDCACHE = "opensharedcache";
        public const string OPENSSLCHANNEL = "opensslchannel";
        public const string OPENTEMPFILE = "opentempfile";
        public const string PMB = "pmb";
    }
}
