/*
 * Declares the per-location logger returned by IOKLogService.GetLogger. Each of the five levels
 * Debug, Info, Warn, Error and Fatal has the same 23 overloads. Action, function and performance
 * entries have their own calls, and each kind has an Is...Enabled check. Synchronous receivers can
 * be attached to the logger and removed as a whole. Performance logging is a pair of calls that
 * share a long start value.
 */
using System;
using com.dalrilia.openkernel.exceptions;
using com.dalrilia.openkernel.log.synchronous;

namespace com.dalrilia.openkernel.log
{
    public interface IOKLogger
    {
        /// <summary>
        /// A caller can check these before computing costly message arguments. IsActionEnabled,
        /// IsFunctionEnabled and IsPerformanceEnabled match Action, FunctionBegin and FunctionEnd,
        /// and PerformanceBegin and PerformanceEnd.
        /// </summary>
        bool IsDebugEnabled();
        bool IsInfoEnabled();
        bool IsActionEnabled();
        bool IsWarnEnabled();
        bool IsErrorEnabled();
        bool IsFatalEnabled();
        bool IsFunctionEnabled();
        bool IsPerformanceEnabled();

        /// <summary>
        /// The plain forms take finished text, optionally after an Exception. The format forms take
        /// up to five Object values, or typed long, bool and double values in fixed combinations.
        /// The compiler picks the most specific overload. For example, Debug("{0}", 5) binds to the
        /// long form because int converts to long more specifically than to Object. Debug("{0}
        /// {1}", 3, "a") binds to (long, Object), and a float argument binds to the double form.
        /// More than five values matches no overload and fails to compile.
        /// </summary>
        void Debug(string message);
        void Debug(Exception e, string message);
        void Debug(string messageFormat, Object one);
        void Debug(string messageFormat, Object one, Object two);
        void Debug(string messageFormat, Object one, Object two, Object three);
        void Debug(string messageFormat, Object one, Object two, Object three, Object four);
        void Debug(string messageFormat, Object one, Object two, Object three, Object four, Object five);
        /// <summary>
        /// Typed overloads let a call site pass long, bool and double values without boxing them
        /// into Object. Only the combinations listed exist, so a pair such as (bool, long) falls
        /// back to the two-Object form.
        /// </summary>
        void Debug(string messageFormat, long one);
        void Debug(string messageFormat, long one, Object two);
        void Debug(string messageFormat, Object one, long two);
        void Debug(string messageFormat, Object one, long two, long three);
        void Debug(string messageFormat, long one, long two);
        void Debug(string messageFormat, long one, long two, long three);
        void Debug(string messageFormat, long one, long two, long three, long four);
        void Debug(string messageFormat, long one, long two, long three, long four, long five);
        void Debug(string messageFormat, long one, double two);
        void Debug(string messageFormat, bool one);
        void Debug(string messageFormat, bool one, Object two);
        void Debug(string messageFormat, double one);
        void Debug(string messageFormat, double one, Object two);
        /// <summary>
        /// The Exception must be the first argument to reach an exception overload, and those take
        /// at most three values. Debug("{0}", e) binds e as an ordinary Object argument instead.
        /// </summary>
        void Debug(Exception e, string messageFormat, Object one);
        void Debug(Exception e, string messageFormat, Object one, Object two);
        void Debug(Exception e, string messageFormat, Object one, Object two, Object three);

        /// <summary>
        /// Info has the same 23 shapes as Debug, so the overload choices described there apply
        /// unchanged.
        /// </summary>
        void Info(string message);
        void Info(Exception e, string message);
        void Info(string messageFormat, Object one);
        void Info(string messageFormat, Object one, Object two);
        void Info(string messageFormat, Object one, Object two, Object three);
        void Info(string messageFormat, Object one, Object two, Object three, Object four);
        void Info(string messageFormat, Object one, Object two, Object three, Object four, Object five);
        void Info(string messageFormat, long one);
        void Info(string messageFormat, long one, double two);
        void Info(string messageFormat, long one, Object two);
        void Info(string messageFormat, Object one, long two);
        void Info(string messageFormat, Object one, long two, long three);
        void Info(string messageFormat, long one, long two);
        void Info(string messageFormat, long one, long two, long three);
        void Info(string messageFormat, long one, long two, long three, long four);
        void Info(string messageFormat, long one, long two, long three, long four, long five);
        void Info(string messageFormat, bool one);
        void Info(string messageFormat, bool one, Object two);
        void Info(string messageFormat, double one);
        void Info(string messageFormat, double one, Object two);
        void Info(Exception e, string messageFormat, Object one);
        void Info(Exception e, string messageFormat, Object one, Object two);
        void Info(Exception e, string messageFormat, Object one, Object two, Object three);

        /// <summary>
        /// Warn repeats the Debug overload set at warning level.
        /// </summary>
        void Warn(string message);
        void Warn(Exception e, string message);
        void Warn(string messageFormat, Object one);
        void Warn(string messageFormat, Object one, Object two);
        void Warn(string messageFormat, Object one, Object two, Object three);
        void Warn(string messageFormat, Object one, Object two, Object three, Object four);
        void Warn(string messageFormat, Object one, Object two, Object three, Object four, Object five);
        void Warn(string messageFormat, long one);
        void Warn(string messageFormat, long one, double two);
        void Warn(string messageFormat, long one, Object two);
        void Warn(string messageFormat, Object one, long two);
        void Warn(string messageFormat, Object one, long two, long three);
        void Warn(string messageFormat, long one, long two);
        void Warn(string messageFormat, long one, long two, long three);
        void Warn(string messageFormat, long one, long two, long three, long four);
        void Warn(string messageFormat, long one, long two, long three, long four, long five);
        void Warn(string messageFormat, bool one);
        void Warn(string messageFormat, bool one, Object two);
        void Warn(string messageFormat, double one);
        void Warn(string messageFormat, double one, Object two);
        void Warn(Exception e, string messageFormat, Object one);
        void Warn(Exception e, string messageFormat, Object one, Object two);
        void Warn(Exception e, string messageFormat, Object one, Object two, Object three);

        /// <summary>
        /// Error repeats the Debug overload set at error level.
        /// </summary>
        void Error(string message);
        void Error(Exception e, string message);
        void Error(string messageFormat, Object one);
        void Error(string messageFormat, Object one, Object two);
        void Error(string messageFormat, Object one, Object two, Object three);
        void Error(string messageFormat, Object one, Object two, Object three, Object four);
        void Error(string messageFormat, Object one, Object two, Object three, Object four, Object five);
        void Error(string messageFormat, long one);
        void Error(string messageFormat, long one, double two);
        void Error(string messageFormat, long one, Object two);
        void Error(string messageFormat, Object one, long two);
        void Error(string messageFormat, Object one, long two, long three);
        void Error(string messageFormat, long one, long two);
        void Error(string messageFormat, long one, long two, long three);
        void Error(string messageFormat, long one, long two, long three, long four);
        void Error(string messageFormat, long one, long two, long three, long four, long five);
        void Error(string messageFormat, bool one);
        void Error(string messageFormat, bool one, Object two);
        void Error(string messageFormat, double one);
        void Error(string messageFormat, double one, Object two);
        void Error(Exception e, string messageFormat, Object one);
        void Error(Exception e, string messageFormat, Object one, Object two);
        void Error(Exception e, string messageFormat, Object one, Object two, Object three);

        /// <summary>
        /// Fatal repeats the Debug overload set at fatal level.
        /// </summary>
        void Fatal(string message);
        void Fatal(Exception e, string message);
        void Fatal(string messageFormat, Object one);
        void Fatal(string messageFormat, Object one, Object two);
        void Fatal(string messageFormat, Object one, Object two, Object three);
        void Fatal(string messageFormat, Object one, Object two, Object three, Object four);
        void Fatal(string messageFormat, Object one, Object two, Object three, Object four, Object five);
        void Fatal(string messageFormat, long one);
        void Fatal(string messageFormat, long one, double two);
        void Fatal(string messageFormat, long one, Object two);
        void Fatal(string messageFormat, Object one, long two);
        void Fatal(string messageFormat, Object one, long two, long three);
        void Fatal(string messageFormat, long one, long two);
        void Fatal(string messageFormat, long one, long two, long three);
        void Fatal(string messageFormat, long one, long two, long three, long four);
        void Fatal(string messageFormat, long one, long two, long three, long four, long five);
        void Fatal(string messageFormat, bool one);
        void Fatal(string messageFormat, bool one, Object two);
        void Fatal(string messageFormat, double one);
        void Fatal(string messageFormat, double one, Object two);
        void Fatal(Exception e, string messageFormat, Object one);
        void Fatal(Exception e, string messageFormat, Object one, Object two);
        void Fatal(Exception e, string messageFormat, Object one, Object two, Object three);

        /// <summary>
        /// Action takes only finished text. FunctionBegin and FunctionEnd take a function name, so
        /// a caller pairs them by passing the same name.
        /// </summary>
        void Action(string message);
        void FunctionBegin(string functionName);
        void FunctionEnd(string functionName);
        /// <summary>
        /// PerformanceBegin returns a long, and the caller keeps it and hands it back as
        /// lPerformanceBeginTime to PerformanceEnd. Calling PerformanceEnd with any other value
        /// breaks the pairing.
        /// </summary>
        long PerformanceBegin();
        void PerformanceEnd(string message, long lPerformanceBeginTime);

        /// <summary>
        /// Receivers are added one at a time but removed only all together, since there is no
        /// single removal call.
        /// </summary>
        void AddSynchronousReceiver(IOKLogSynchReceiver receiver);
        void RemoveAllSynchronousReceivers();
    }
}
