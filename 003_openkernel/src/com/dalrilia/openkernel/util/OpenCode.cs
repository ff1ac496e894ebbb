/*
 * Provides assertion checks that dump the current thread's stack and throw OKAssertError, with or
 * without a message, when the condition is false.
 */
namespace com.dalrilia.openkernel.util
{
    using com.dalrilia.openfoundation.util;
    using com.dalrilia.openkernel.exceptions;

    public class OpenCode
    {
        /// <summary>
        /// Always true, so every Assert call performs its check.
        /// </summary>
        public static readonly bool assertEnabled = true;

        public static void Assert(bool flag)
        {
            if (assertEnabled && !flag)
            {
                XPThread.DumpStack();
                throw new OKAssertError();
            }
        }

        public static void Assert(bool flag, string msg)
        {
            if (assertEnabled && !flag)
            {
                XPThread.DumpStack();
                throw new OKAssertError(msg);
            }
        }
    }
}
