/*
 * Turns leveled log calls into message objects and hands each one to up to three destinations: the
 * component's send manager, the internal LogLogger and any registered synchronous receivers. Every
 * public Debug, Info, Warn, Error, Fatal, Action, FunctionBegin, FunctionEnd and PerformanceEnd
 * call first asks shouldLog, which wraps isEnabled. A level counts as enabled if the component
 * accepts it or if any synchronous receiver does. Only after that check is the text formatted and
 * passed to Trace, which builds the message, attaches metadata from the owning application's
 * callbacks, and dispatches it. The receiver list is the only mutable shared state; add, remove
 * and clear take lock(this), but isEnabled and Trace read it without the lock. PerformanceBegin
 * must be called first so its timestamp can be passed to PerformanceEnd.
 */
using com.dalrilia.openlog.impl.messages;
using com.dalrilia.openlog.impl.sender;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.impl.metadata;

namespace com.dalrilia.openlog.impl
{
/// <summary>
/// One logger instance is bound to one component and one location string. It serves both the
/// OpenLogger API and the openkernel IOKLogger interface through the same methods, so both kinds of
/// caller share one receiver list and the same enablement rules.
/// </summary>
public class OpenLoggerImpl : OLObject
                            , OpenLogger
                            , com.dalrilia.openkernel.log.IOKLogger
{
	/// <summary>
	/// The trailing space matters, because FunctionBegin appends the function name directly:
	/// FunctionBegin("Load") produces the text "Entering Function Load".
	/// </summary>
	private const string FUNCTION_BEGIN = "Entering Function ";
	/// <summary>
	/// FunctionEnd uses this prefix the same way, so FunctionEnd("Load") produces "Leaving Function
	/// Load".
	/// </summary>
	private const string FUNCTION_END = "Leaving Function ";
	
	/// <summary>
	/// This component decides which levels reach the send manager and supplies the owning
	/// application used in Trace. Code reads it through getComponent rather than directly.
	/// </summary>
	private OLComponent m_component;

	/// <summary>
	/// This location is copied into every OpenLogMessageImpl built in Trace and is also printed by
	/// ToString.
	/// </summary>
	private string m_strLocation;

	/// <summary>
	/// Holds IOKLogSynchReceiver objects. Adding, removing and clearing happen under lock(this).
	/// isEnabled and Trace take a size snapshot and index into the list without that lock.
	/// </summary>
	private com.dalrilia.openfoundation.util.XPArrayList m_synchronousReceiverList;

	/// <summary>
	/// isEnabled, Trace and ToString all obtain the component through this accessor. A subclass
	/// that overrides it changes enablement, message construction and the ToString text together.
	/// </summary>
	protected virtual OLComponent getComponent()
	{
		return m_component;
	}

	/// <summary>
	/// Neither argument is checked here. A null component is not rejected now, but every later
	/// isEnabled call returns false for it, so nothing is logged.
	/// </summary>
	public OpenLoggerImpl(OLComponent component, string strLocation)
	{
		m_component = component;

		m_strLocation = strLocation;

		// The list is created here, so for a logger built through this constructor it is never
		// null. The null checks in the other methods guard the list anyway.
		m_synchronousReceiverList = new com.dalrilia.openfoundation.util.XPArrayList(100);

		// The object name is set to the current time in milliseconds, written as a decimal string.
		// Two loggers built in the same millisecond therefore end up with the same name.
		m_objectName = "" + com.dalrilia.openfoundation.util.XPSystem.GetCurrentTimeMilliSec();
	}

	/// <summary>
	/// Registers a receiver that gets every message whose level it accepts. Registration also makes
	/// isEnabled return true for those levels even when the component itself would reject them.
	/// </summary>
	public virtual void AddSynchronousReceiver(com.dalrilia.openkernel.log.synchronous.IOKLogSynchReceiver receiver)
	{
		// A null receiver is ignored without any report.
		if (receiver == null) return;
		// The lock serializes this change with removeSynchronousReceiver and
		// RemoveAllSynchronousReceivers. There is no duplicate check, so a receiver added twice is
		// stored twice, and the Trace loop delivers each message to it twice.
		lock (this)
		{
			if (m_synchronousReceiverList != null)
				m_synchronousReceiverList.Add(receiver);
		}
		// On this debug path the exception is created but never thrown. It exists only so that
		// printStackTrace can show who registered the receiver. The text calls ToString, which
		// dereferences the component for its name.
		if (LogLogger.isDebugEnabled())
		{
			System.Exception e = new System.Exception("Adding synchronous receiver " + receiver + " to " + ToString());
			LogLogger.printStackTrace(4, e);
		}
	}

	/// <summary>
	/// After this clear, only the component decides whether a level is enabled, and Trace delivers
	/// only to the send manager and LogLogger.
	/// </summary>
	public virtual void RemoveAllSynchronousReceivers()
	{
		lock (this)
		{
			if (m_synchronousReceiverList != null)
				m_synchronousReceiverList.Clear();
		}
	}

	/// <summary>
	/// A null argument returns at once. Otherwise the receiver is taken out of the list under the
	/// same lock used by the other two list methods.
	/// </summary>
	public virtual void removeSynchronousReceiver(com.dalrilia.openkernel.log.synchronous.IOKLogSynchReceiver receiver)
	{
		if (receiver == null) return;
		lock (this)
		{
			if (m_synchronousReceiverList != null)
				m_synchronousReceiverList.Remove(receiver);
		}
	}

	/// <summary>
	/// Each Is*Enabled method forwards one fixed level to isEnabled. A true result means the
	/// component or some receiver accepts the level, so it does not guarantee that the send manager
	/// will get the message.
	/// </summary>
	public virtual bool IsActionEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.ACTION);
	}

	public virtual bool IsDebugEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.DEBUG);
	}

	public virtual bool IsErrorEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.ERROR);
	}

	public virtual bool IsFatalEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.FATAL);
	}

	public virtual bool IsFunctionEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.FUNCTION);
	}

	public virtual bool IsInfoEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.INFO);
	}

	public virtual bool IsPerformanceEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.PERFORMANCE);
	}

	public virtual bool IsWarnEnabled()
	{
		return isEnabled(com.dalrilia.openkernel.log.OKLogLevels.WARN);
	}

	/// <summary>
	/// Answers in a fixed order. A null level gives false, and so does a null component. If the
	/// component accepts the level the answer is true without looking at receivers; otherwise the
	/// method scans the receivers and returns true at the first one that accepts the level.
	/// </summary>
	private bool isEnabled(com.dalrilia.openkernel.log.IOKLogLevel level)
	{
		// A null level is reported through printStackTrace with a new, unthrown exception and
		// treated as disabled, so callers never get a NullReferenceException from this point.
		if (level == null)
		{
			System.Exception e = new System.Exception("Invalid parameter: level is NULL");
			LogLogger.printStackTrace(2, e);
			return false;
		}

		// The component comes from getComponent, so a subclass that overrides it supplies what is
		// checked here.
		OLComponent comp = getComponent();
		if (comp == null)
		{
			System.Exception e = new System.Exception("Invalid parameter: component is NULL");
			LogLogger.printStackTrace(2, e);
			return false;
		}

		// The component is asked first. When it accepts the level, the receivers are not consulted
		// at all.
		if (comp.IsEnabled(level) == true)
			return true;

		// The size is read once, without taking the list lock. If reading an element, casting it
		// or a receiver's IsEnabled throws during the scan, the catch below reports it and returns
		// false, even if a later receiver would have accepted the level.
		int size = (m_synchronousReceiverList == null) ? 0 : m_synchronousReceiverList.GetSize();
		try
		{
			for (int i = 0; i < size; i++)
			{
				// Elements are cast back to the receiver interface. AddSynchronousReceiver only
				// accepts that type, so the cast matches what was stored.
				com.dalrilia.openkernel.log.synchronous.IOKLogSynchReceiver r = (com.dalrilia.openkernel.log.synchronous.IOKLogSynchReceiver)m_synchronousReceiverList.GetElement(i);
				if (r.IsEnabled(level) == true)
					return true;
			}
		}
		catch (System.Exception e)
		{
			LogLogger.printStackTrace(2, e);

			return false;
		}
		return false;
	}

	/// <summary>
	/// Adds a second safety net around isEnabled. comp.IsEnabled is called outside isEnabled's own
	/// try block, so an exception from the component lands here and is treated as disabled instead
	/// of reaching the caller.
	/// </summary>
	private bool shouldLog(com.dalrilia.openkernel.log.IOKLogLevel level)
	{
		try
		{
			return isEnabled(level);
		}
		catch (System.Exception e)
		{
			LogLogger.printStackTrace(2, e);
			return false;
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, bool one, object two)
	{
		// Every level method follows this shape: check the level first, then format, then call
		// Trace. A disabled level therefore costs only the enablement check and never pays for
		// StringUtils formatting.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			// The compile-time argument types (bool, object) select the matching
			// StringUtils.FormatMessage overload. Adding a new typed logging overload needs a
			// corresponding formatter overload.
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, bool one)
	{
		// Single-value overload: the same check-then-format path with one bool argument.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, double one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, double one)
	{
		// Here the double is passed straight to the double overload of FormatMessage; no
		// conversion happens in this class.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one, double two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one, long two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one)
	{
		// With a single long value, a call such as Debug("{0} took {1} ms.", …) needs two values,
		// so a one-value overload suits formats with one placeholder only.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one, object two, object three, object four, object five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			// Five values is the largest argument count these overloads accept. Callers with more
			// values must format the text themselves and use the plain-message overload.
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one, object two, object three, object four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one, object two, object three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessage)
	{
		// No formatting step here: the text is passed to Trace exactly as given, so braces in it
		// are not interpreted by StringUtils.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMessage);
	}

	/* Debug */
	public virtual void Debug(System.Exception e, string strMessageFormat, object one, object two, object three)
	{
		// Overloads that take an exception first format the text, then call the three-argument
		// Trace. That Trace merges the exception into the text before building the message.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg, e);
		}
	}

	/* Debug */
	public virtual void Debug(System.Exception e, string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg, e);
		}
	}

	/* Debug */
	public virtual void Debug(System.Exception e, string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg, e);
		}
	}

	/* Debug */
	public virtual void Debug(System.Exception e, string strMessage)
	{
		// Plain text plus an exception: no placeholder formatting, only the merge of exception and
		// text done in the three-argument Trace.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMessage, e);
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one, long two)
	{
		// The object-then-long parameter order gets its own overload, because the (long, object)
		// overload above does not accept arguments in this order.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one, long two, long three, long four, long five)
	{
		// An all-long variant of the five-value form.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one, long two, long three, long four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, long one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Debug */
	public virtual void Debug(string strMessageFormat, object one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.DEBUG) == true)
		{
			// The last Debug overload. Like every other one, it sends at the DEBUG level and
			// differs only in which FormatMessage overload it calls.
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.DEBUG, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, bool one, object two)
	{
		// The Info methods mirror the Debug overloads one for one, with INFO passed to both
		// shouldLog and Trace. A change to one level's overload set needs the same change in the
		// other levels.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, bool one)
	{
		// When INFO is disabled for the component and for every receiver, the bool is never
		// formatted.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, double one, object two)
	{
		// Same check-then-format path with a double value followed by an object.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, double one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one, double two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one, long two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one)
	{
		// A single long value is formatted only after shouldLog succeeds.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one, object two, object three, object four, object five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			// Five object values is the upper limit, as with Debug.
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one, object two, object three, object four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one, object two, object three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessage)
	{
		// The message text reaches Trace unchanged when INFO is enabled.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMessage);
	}

	/* Info */
	public virtual void Info(System.Exception e, string strMessageFormat, object one, object two, object three)
	{
		// The exception is not given to shouldLog. It only affects the text built later, in the
		// three-argument Trace.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg, e);
		}
	}

	/* Info */
	public virtual void Info(System.Exception e, string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg, e);
		}
	}

	/* Info */
	public virtual void Info(System.Exception e, string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg, e);
		}
	}

	/* Info */
	public virtual void Info(System.Exception e, string strMessage)
	{
		// The text and the exception are combined by StringUtils.FormatMessageWithException inside
		// Trace, not here.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMessage, e);
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one, long two)
	{
		// The object-then-long ordering for INFO.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one, long two, long three, long four, long five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one, long two, long three, long four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, long one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	/* Info */
	public virtual void Info(string strMessageFormat, object one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.INFO) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			// Sends at INFO level, like the rest of this group.
			Trace(com.dalrilia.openkernel.log.OKLogLevels.INFO, strMsg);
		}
	}

	

	/* Warn */
	public virtual void Warn(string strMessageFormat, bool one, object two)
	{
		// The Warn methods repeat the same overload set at the WARN level. Each level check
		// happens again on every call, so a receiver registered between calls takes effect at
		// once.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, bool one)
	{
		// Uses the bool overload of FormatMessage.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, double one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, double one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one, double two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one, long two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one)
	{
		// One long value, formatted only when WARN is enabled somewhere.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one, object two, object three, object four, object five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			// The five-object form for WARN.
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one, object two, object three, object four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one, object two, object three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessage)
	{
		// WARN with literal text: no StringUtils call happens before Trace.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMessage);
	}

	/* Warn */
	public virtual void Warn(System.Exception e, string strMessageFormat, object one, object two, object three)
	{
		// The formatted text and the exception end up merged into a single string by the
		// three-argument Trace.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg, e);
		}
	}

	/* Warn */
	public virtual void Warn(System.Exception e, string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg, e);
		}
	}

	/* Warn */
	public virtual void Warn(System.Exception e, string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg, e);
		}
	}

	/* Warn */
	public virtual void Warn(System.Exception e, string strMessage)
	{
		// The plain-text form of the exception overloads for WARN.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMessage, e);
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one, long two)
	{
		// The object-then-long form for WARN.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one, long two, long three, long four, long five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one, long two, long three, long four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, long one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Warn */
	public virtual void Warn(string strMessageFormat, object one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.WARN) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.WARN, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, bool one, object two)
	{
		// The Error methods carry the ERROR level. That level can be enabled by the component or
		// by any receiver, following the rule in isEnabled.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, bool one)
	{
		// The bool value is formatted through the one-value overload.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, double one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, double one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one, double two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one, long two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one, object two, object three, object four, object five)
	{
		// The five-object Error variant.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one, object two, object three, object four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one, object two, object three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessage)
	{
		// The plain text is sent as is at ERROR.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMessage);
	}

	/* Error */
	public virtual void Error(System.Exception e, string strMessageFormat, object one, object two, object three)
	{
		// As with the other levels, the exception only alters the text; the message object built
		// in Trace carries no separate exception field.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg, e);
		}
	}

	/* Error */
	public virtual void Error(System.Exception e, string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg, e);
		}
	}

	/* Error */
	public virtual void Error(System.Exception e, string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg, e);
		}
	}

	/* Error */
	public virtual void Error(System.Exception e, string strMessage)
	{
		// The exception and the text are merged in the three-argument Trace.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMessage, e);
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one, long two)
	{
		// The object-then-long form for ERROR.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one, long two, long three, long four, long five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one, long two, long three, long four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, long one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Error */
	public virtual void Error(string strMessageFormat, object one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ERROR) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ERROR, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, bool one, object two)
	{
		// The Fatal methods take the same path as the other levels. Logging at FATAL does nothing
		// beyond sending the message; it does not stop or throw.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, bool one)
	{
		// One bool value at FATAL.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, double one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, double one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one, double two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one, long two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one, object two, object three, object four, object five)
	{
		// The five-object Fatal variant.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one, object two, object three, object four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one, object two, object three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessage)
	{
		// Literal text at FATAL.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMessage);
	}

	/* Fatal */
	public virtual void Fatal(System.Exception e, string strMessageFormat, object one, object two, object three)
	{
		// Here the exception is combined with the formatted text before Trace builds the message.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg, e);
		}
	}

	/* Fatal */
	public virtual void Fatal(System.Exception e, string strMessageFormat, object one, object two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg, e);
		}
	}

	/* Fatal */
	public virtual void Fatal(System.Exception e, string strMessageFormat, object one)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg, e);
		}
	}

	/* Fatal */
	public virtual void Fatal(System.Exception e, string strMessage)
	{
		// The plain text and the exception are merged through the three-argument Trace.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMessage, e);
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one, long two)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one, long two, long three, long four, long five)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four, five);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one, long two, long three, long four)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three, four);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, long one, long two, long three)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/* Fatal */
	public virtual void Fatal(string strMessageFormat, object one, long two, long three)
	{
		// The last Fatal overload; it follows the same check-then-format pattern as all the
		// others.
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FATAL) == true)
		{
			string strMsg = StringUtils.FormatMessage(strMessageFormat, one, two, three);
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FATAL, strMsg);
		}
	}

	/// <summary>
	/// ACTION has only this plain-text entry point. There is no formatting or exception variant, so
	/// callers must build the text themselves.
	/// </summary>
	public virtual void Action(string strMessage)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.ACTION) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.ACTION, strMessage);
	}

	/// <summary>
	/// The text is built by string concatenation only after the FUNCTION level check.
	/// FunctionBegin("Init") logs "Entering Function Init".
	/// </summary>
	public virtual void FunctionBegin(string strFunctionName)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FUNCTION) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FUNCTION, FUNCTION_BEGIN + strFunctionName);
	}

	/// <summary>
	/// This pairs with FunctionBegin only by convention. Nothing checks that the calls match or are
	/// nested.
	/// </summary>
	public virtual void FunctionEnd(string strFunctionName)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.FUNCTION) == true)
			Trace(com.dalrilia.openkernel.log.OKLogLevels.FUNCTION, FUNCTION_END + strFunctionName);
	}

	/// <summary>
	/// This method does no level check and always returns the current millisecond time, so it is
	/// cheap to call. The caller must keep the value and pass it to PerformanceEnd.
	/// </summary>
	public virtual long PerformanceBegin()
	{
		return com.dalrilia.openfoundation.util.XPSystem.GetCurrentTimeMilliSec();
	}

	/// <summary>
	/// The result is only as good as the begin time the caller passes in. A value not taken from
	/// PerformanceBegin produces a meaningless duration.
	/// </summary>
	public virtual void PerformanceEnd(string strMessage, long lPerformanceBeginTime)
	{
		if (shouldLog(com.dalrilia.openkernel.log.OKLogLevels.PERFORMANCE) == true)
		{
			// For example, a begin value of 1000 and a current time of 1250 give lTimeTakenMS =
			// 250. A begin time later than now would give a negative number.
			long lTimeTakenMS = com.dalrilia.openfoundation.util.XPSystem.GetCurrentTimeMilliSec() - lPerformanceBeginTime;

			// Casting to object makes the call use the (object, long) FormatMessage overload. With
			// the example above and the text "Load", the message becomes "Load took 250 ms.".
			string strMsg = StringUtils.FormatMessage("{0} took {1} ms.", (object)strMessage, lTimeTakenMS);

			Trace(com.dalrilia.openkernel.log.OKLogLevels.PERFORMANCE, strMsg);
		}
	}

	/// <summary>
	/// This is the single path every message takes: build the message, attach metadata, send to the
	/// component's send manager if the component accepts the level, log directly, then deliver to
	/// matching receivers. Everything is wrapped so that logging never throws to the caller.
	/// </summary>
	protected virtual void Trace(com.dalrilia.openkernel.log.IOKLogLevel level, string strMessage)
	{
		try
		{
			// The component is read again here rather than passed in, so it comes from the same
			// getComponent used by isEnabled.
			OLComponent comp = getComponent();
			// The message is built once and shared by all destinations, so metadata added below is
			// seen by the send manager, LogLogger and every receiver.
			OpenLogMessageImpl message = new OpenLogMessageImpl(level, comp, m_strLocation, strMessage);
			// The owning application supplies both the metadata callbacks and the target for
			// OLSendManager.
			SenderApplication app = comp.getOwningApplication();

			/* Append metadata? */
			com.dalrilia.openfoundation.util.XPArrayList callbacks = null;
			// If fetching the callbacks fails, this counter stays at zero, so a missing
			// application or callback list just means no metadata is attached.
			int iCallbacks = 0;
			try
			{
				// A null app makes this call throw. The exception is caught just below, and the
				// message still goes out without metadata.
				callbacks = app.getMetadataCallbacks();
				iCallbacks = (callbacks == null) ? 0 : callbacks.GetSize();
			}
			catch (System.Exception e)
			{
				LogLogger.printStackTrace(2, e);
			}
			// Metadata is attached before any sending. Reordering this block after the sends would
			// make destinations see incomplete messages.
			if (iCallbacks > 0)
			{
				for (int iIndex = 0; iIndex < iCallbacks; iIndex++)
				{
					// Each callback has its own try, so one failing callback only loses its own
					// metadata and the others still contribute.
					try
					{
						com.dalrilia.openkernel.log.metadata.IOKLogMetadataCallback callback = (com.dalrilia.openkernel.log.metadata.IOKLogMetadataCallback)callbacks.GetElement(iIndex);
						// A callback whose metadata is not an OLMetadata fails this cast and is
						// skipped through the catch.
						OLMetadata meta = (OLMetadata)callback.GetMetadata();
						message.addMetadata(meta);
					}
					catch (System.Exception e)
					{
						LogLogger.printStackTrace(2, e);
					}
				} // for
			} // Metadata
			// The component is checked again because Trace can be reached when only a receiver
			// accepted the level. In that case the send manager is skipped, while the direct
			// LogLogger call below still runs for every message.
			if (comp.IsEnabled(level) == true)
				OLSendManager.sendLogMessage(app, message);

			// Direct call to the logger
			LogLogger.logMessage(3, message);

			/* Process synchronous receivers */
			int syncSize = (m_synchronousReceiverList == null) ? 0 : m_synchronousReceiverList.GetSize();
			// The receiver count is taken as a snapshot, without the lock. Each receiver is
			// checked against its own level. If one receiver throws, control jumps to the outer
			// catch and the receivers after it miss this message.
			for (int i = 0; i < syncSize; i++)
			{
				com.dalrilia.openkernel.log.synchronous.IOKLogSynchReceiver r = (com.dalrilia.openkernel.log.synchronous.IOKLogSynchReceiver)m_synchronousReceiverList.GetElement(i);
				if (r.IsEnabled(level) == true)
				{
					// Each matching receiver gets the same message object, already carrying any
					// metadata, cast to the synchronous message interface.
					r.ReceiveMessage((com.dalrilia.openkernel.log.synchronous.IOKLogSynchMessage)message);
				}
			} // ForEach receiver
		}
		catch (System.Exception e)
		{
			// Any failure in construction, sending or delivery ends here: it is reported and
			// swallowed, so every public logging method returns normally to its caller.
			LogLogger.printStackTrace(2, e);
		}
	}

	/// <summary>
	/// The exception is folded into the text, and the two-argument Trace then treats it like any
	/// other message.
	/// </summary>
	protected virtual void Trace(com.dalrilia.openkernel.log.IOKLogLevel level, string strMessage, System.Exception e)
	{
		string strMessageWithException = StringUtils.FormatMessageWithException(e, strMessage);
		Trace(level, strMessageWithException);
	}

	/// <summary>
	/// The text combines the base object text with the component name and the location. Because it
	/// calls GetName on the component, it expects a non-null component. AddSynchronousReceiver's
	/// debug path relies on this method as well.
	/// </summary>
	public override string ToString()
	{
		string basetoString = base.ToString();
		basetoString = basetoString + " component=" + getComponent().GetName();
		basetoString = basetoString + " location=" + m_strLocation;
		return basetoString;
	}
}
}
