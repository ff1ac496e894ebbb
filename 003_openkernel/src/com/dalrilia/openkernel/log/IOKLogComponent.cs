/*
 * Declares a named logging component whose levels are switched one IOKLogLevel at a time or all
 * together. It has a named check for each built-in level and a generic IsEnabled.
 */
namespace com.dalrilia.openkernel.log
{
    public interface IOKLogComponent
    {
        string GetName();
        bool IsDebugEnabled();
        bool IsInfoEnabled();
        bool IsWarnEnabled();
        bool IsErrorEnabled();
        bool IsFatalEnabled();
        bool IsActionEnabled();
        bool IsFunctionEnabled();
        bool IsPerformanceEnabled();
        bool IsEnabled(IOKLogLevel level);
        void Enable(IOKLogLevel level, bool enable);
        void EnableAllLevels(bool enable);
    }
}
