namespace com.dalrilia.openfoundation.util
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Threading;
	using System.Xml;
	using System.Security.Cryptography;
	using com.dalrilia.openfoundation.io;
	using com.dalrilia.openfoundation.reflect;
	using com.dalrilia.openfoundation.security;
	using XPSerializationInfo = System.Runtime.Serialization.SerializationInfo;

	/// <summary>
	/// Exception class
	/// </summary>
	[Serializable]
	public class XPException : System.Exception
	{
		/// <summary>
		/// The stack trace for this exception.
		/// </summary>
		private string myStackTrace;
		/// <summary>
		/// The exception that this exception has wrapped.
		/// </summary>
		private Exception cause;
		/// <summary>
		/// Contains a XPArrayList of <see cref="RethrowInfo"/> elements - notifying
		/// all the exceptions which rethrowed this exception.
		/// </summary>
		private IXPList rethrowStack;
		/// <summary>
		/// Formatter used by this exception
		/// </summary>
		private XPExceptionFormatter formatter;
		/// <summary>
		/// GetMessage reads this field rather than the base message, and AddRethrow may replace it
		/// later.
		/// </summary>
		private string message;

		/// <summary>
		/// The message for this exception (see <see cref="GetMessage"/>).
		/// </summary>
		public override string Message
		{
			get
			{
				return GetMessage();
			}
		}

		/// <summary>
		/// The stack trace for this exception (see <see cref="GetStackTrace"/>).
		/// </summary>
		public override string StackTrace
		{
			// The runtime's throw-site trace is never returned; callers get what
			// XPExceptionFormatter produces instead.
			get
			{
				return GetStackTrace();
			}
		}

		/// <summary>
		/// Construct an XPException (CS_IGNORE)
		/// </summary>
		public XPException() : this(null, null)
		{
		}

		/// <summary>
		/// Construct an XPException with a message.
		/// </summary>
		/// <param name="message"> the message </param>
		public XPException(string message) : this(message, null)
		{
		}

		/// <summary>
		/// Construct an XPException with an inner exception.
		/// </summary>
		/// <param name="innerException"> the inner exception </param>
		public XPException(Exception innerException) : this(null, innerException)
		{
		}

		/// <summary>
		/// Construct an XPException with a message and inner exception.
		/// </summary>
		/// <param name="message"> the message </param>
		/// <param name="innerException"> the inner exception </param>
		public XPException(string message, Exception innerException)
				: base(message, null)
		{
			// The abort itself is thrown, so no wrapper is ever built around a thread abort and
			// GetInstance never returns one for it.
			if (innerException is System.Threading.ThreadAbortException)
			{
				throw innerException;
			}
			this.message = message;
			// The inner exception is kept only in cause, because null was passed to the base
			// constructor. Exception.InnerException stays null, so callers must use
			// GetInnerException.
			cause = innerException;
			// Captured at construction, so the trace shows where the exception was created rather
			// than where it was thrown.
			myStackTrace = CurrentStackTrace();
			rethrowStack = new XPArrayList();
			formatter = new XPExceptionFormatter(this);
		}

		/// <summary>
		/// Construct an XPException from serialized data.
		/// 
		/// It is not expected that a user of the class would need to call this 
		/// constructor - You shoud use <seealso mref="ISerializable"/> interface methods instead.
		/// </summary>
		/// <param name="info">Serialized exception info</param>
		/// <param name="context">Serialization context</param>
		protected XPException(XPSerializationInfo info, StreamingContext context) : base(info, context)
		{
			// These keys must match those written in GetObjectData. The cause read back may be an
			// XPSerializedException representing a non-serializable original.
			this.message = info.GetString("XPException_message");
			this.cause = ((Exception) info.GetValue("XPException_cause", typeof(Exception)));
			this.rethrowStack = (IXPList) info.GetValue("XPException_rethrowStack", typeof(IXPList));
			this.myStackTrace = info.GetString("XPException_myStackTrace");
			// The formatter is not serialized; a fresh one is built over the restored fields.
			this.formatter = new XPExceptionFormatter(this);
		}

		/// <summary>
		/// You should not generally need to call this method; the serialization framework will handle
		/// serializing exceptions for you.
		/// </summary>
		/// <param name="info">Info param to be used in serialization</param>
		/// <param name="context">StreamingContext param to be used in serialization</param>
		public override void GetObjectData(XPSerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("XPException_message", this.message, typeof(string));
			// A non-serializable cause is replaced by an XPSerializedException, so serialization
			// does not fail on it.
			info.AddValue("XPException_cause", GetSerializable(this.cause), typeof(Exception));
			info.AddValue("XPException_rethrowStack", this.rethrowStack, typeof(IXPList));
			info.AddValue("XPException_myStackTrace", this.myStackTrace, typeof(string));
		}

		/// <summary>
		/// Get the message for this exception.
		/// 
		/// If the message that this exception was constructed with was non-null it will be returned. Otherwise
		/// the message of the wrapped inner exception will be returned.
		/// </summary>
		/// <returns> the message</returns>
		public virtual string GetMessage()
		{
			if (message != null)
			{
				return message;
			}
			else if (cause != null)
			{
				return cause.Message;
			}
			// Used when there is neither a message nor a cause. For example, new XPException()
			// gives "Exception of type com.dalrilia.openfoundation.util.XPException was thrown."
			return "Exception of type " + this.GetType().FullName + " was thrown.";
		}

		/// <summary>
		/// Get the wrapped exception.
		/// </summary>
		/// <returns> the wrapped exception (or null if none has been wrapped)</returns>
		public virtual Exception GetInnerException()
		{
			return cause;
		}

		/// <summary>
		/// Print the stack trace to std err
		/// </summary>
		public virtual void PrintStackTrace()
		{
			Console.Error.WriteLine(GetStackTrace());
		}

		/// <summary>
		/// Get the stack trace as a string
		/// </summary>
		/// <returns> the stack trace</returns>
		public virtual string GetStackTrace()
		{
			return formatter.GetStackTrace();
		}

		/// <summary>
		/// Private method that records a rethrow of this exception: the current description and stack trace
		/// are pushed onto the rethrow stack, the message is replaced (if given) and the stack trace is regenerated.
		/// </summary>
		private void AddRethrow(string message)
		{
			// ToString is taken before the message is replaced, so the recorded entry keeps the
			// old message and the old stack trace.
			RethrowInfo ri = new RethrowInfo(ToString(), this.myStackTrace);
			this.rethrowStack.Add(ri);
			if (message != null)
			{
				this.message = message;
			}
			// The new trace starts at the rethrow point, in GetInstance.
			this.myStackTrace = CurrentStackTrace();
		}

		/// <summary>
		/// Generate the current stack trace, and return it in a string. Filter out the expected frames (some which refer to: XPException
		/// and some which refer to: .net runtime and some - to further construction steps if this exception was created by subtyping)
		/// </summary>
		/// <returns>Stack trace</returns>
		private string CurrentStackTrace()
		{
			// Environment.StackTrace separates frames with Environment.NewLine. Splitting on '\n'
			// leaves any '\r' at line ends, and re-appending '\n' restores the original line
			// breaks.
			string frames = System.Environment.StackTrace;
			string[] stackTrace = frames.Split(new[]{'\n'});
			// Drop the first few frames: 
			// The frames with either XPException constructor or its internal methods are considered to belong to XPException.
			// .NET frames, such as current environment stack trace generation frames also should be discarded
			// Also discard frames generated by: subclassing exception constructors
			int ourFirstIndex;
			// Only leading frames are filtered: from the first valid frame on, every frame is
			// kept. If no frame is valid, the result is an empty string.
			for (ourFirstIndex = 0; ourFirstIndex < stackTrace.Length; ourFirstIndex++)
			{
				if (ValidFrame(stackTrace[ourFirstIndex]))
				{
					break;
				}
			}
			XPStringBuilder frameBuilder = new XPStringBuilder();
			for (int i = ourFirstIndex; i < stackTrace.Length; i++)
			{
				frameBuilder.Append(stackTrace[i]).Append('\n');
			}
			return frameBuilder.ToString();
		}

		/// <summary>
		/// Determines whether the given frame should be considered as valid (i.e. needs to be included as part of stack trace serialization)
		/// </summary>
		/// <param name="frame">Frame to analyse</param>
		/// <returns><code>true</code> if this frame should be included, <code>false</code> otherwise.</returns>
		private bool ValidFrame(string frame)
		{
			// This parses lines shaped like "   at com.x.MyEx..ctor(String msg)". Here callingPath
			// is "com.x.MyEx..ctor", the last dot splits it into "com.x.MyEx." and "ctor", and the
			// trailing dot is trimmed below. Lines without this exact prefix are kept.
			if (frame.StartsWith("   at "))
			{
				int methodOpeningBracketIndex = frame.IndexOf("(");
				if (methodOpeningBracketIndex > "   at ".Length)
				{
					string callingPath = frame.Substring("   at ".Length, methodOpeningBracketIndex - "   at ".Length);
					int methodSeparator = callingPath.LastIndexOf(".");
					if (methodSeparator > -1)
					{
						string classPath = callingPath.Substring(0, methodSeparator);
						string methodName = callingPath.Substring(methodSeparator + 1);
						if (classPath.EndsWith("."))
						{
							classPath = classPath.Substring(0, classPath.Length - 1);
						}
						if (this.GetType().FullName.Equals(classPath) && methodName == "ctor")
						{
							return false;
						}
						if ("System.Environment" == classPath)
						{
							return false;
						}
						// The loop walks up from the runtime type. A constructor of this type or
						// any base type belongs to the construction chain and is dropped. Reaching
						// object first means the constructor belongs to an unrelated class, so it
						// is kept.
						if (methodName == "ctor")
						{
							for (Type clazz = this.GetType(); !clazz.FullName.Equals(classPath); clazz = clazz.BaseType)
							{
								if (clazz == typeof(object))
								{
									return true;
								}
							}
							return false;
						}
						// Other XPException methods, such as CurrentStackTrace and AddRethrow, are
						// dropped. GetInstance is kept, so a wrapped trace starts at the call that
						// converted the exception.
						if (classPath == typeof(XPException).FullName && methodName != "GetInstance")
						{
							return false;
						}

					}
				}
			}
			return true;
		}

		/// <summary>
		/// Generate an XPException from an arbitrary Exception. If <code>e</code> already is an
		/// XPException it is returned as is; otherwise it is wrapped in the matching XPException subtype.
		/// If no match is found, it returns an instance of the base XPException class.
		/// </summary>
		/// <param name="e">the Exception in question </param>
		/// <returns> an XPException representation of <code>e</code></returns>
		public static XPException GetInstance(Exception e)
		{
			return GetInstance(null, e);
		}

		/// <summary>
		/// Generate an XPException from an arbitrary Exception with an error message.  
		/// If <code>e</code> already is an XPException, the rethrow is recorded and the message
		/// (if given) replaces its message.
		/// </summary>
		/// <param name="strErrorMsg"> a message which describes the exception </param>
		/// <param name="e">the Exception in question </param>
		/// <returns> an XPException representation of <code>e</code></returns>
		public static XPException GetInstance(string strErrorMsg, Exception e)
		{
			// A null argument is rejected with XPIllegalArgumentException rather than wrapped.
			if (e == null)
			{
				throw new XPIllegalArgumentException("XPException.GetInstance cannot wrap null exception instance");
			}

			if (e is XPException)
			{
				// re-throw case
				XPException ue = (XPException) e;
				// use AddRethrow in order to track stack traces properly
				if (strErrorMsg != null)
				{
					ue.AddRethrow(strErrorMsg);
				}
				return ue;
			}

			// These are exact type matches. A subclass such as EndOfStreamException does not match
			// IOException and falls through to a plain XPException, so the order of these tests
			// does not matter. Only XmlException and CryptographicException are tested with "is",
			// so their subclasses also match.
			Type eType = e.GetType();

			if (eType.Equals(typeof(System.IO.FileNotFoundException)))
			{
				return new XPFileNotFoundException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.IO.DirectoryNotFoundException)))
			{
				return new XPDirectoryNotFoundException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.IO.IOException)))
			{
				return new XPIOException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.UnauthorizedAccessException)))
			{
				return new XPIOException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.InvalidCastException)))
			{
				return new XPClassCastException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.TypeLoadException)))
			{
				return new XPClassNotFoundException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.ArithmeticException)))
			{
				return new XPArithmeticException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.Security.SecurityException)))
			{
				return new com.dalrilia.openfoundation.io.XPSecurityException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.NotSupportedException)))
			{
				return new XPUnsupportedOperationException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.InvalidOperationException)))
			{
				return new XPIllegalStateException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.ArgumentOutOfRangeException)))
			{
				return new XPIndexOutOfBoundsException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.ArgumentNullException)))
			{
				return new XPNullPointerException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.ArgumentException)))
			{
				return new XPIllegalArgumentException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.IndexOutOfRangeException)))
			{
				return new XPIndexOutOfBoundsException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.ArrayTypeMismatchException)))
			{
				return new XPArrayTypeMismatchException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.NotImplementedException)))
			{
				return new XPNotImplementedException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.NullReferenceException)))
			{
				return new XPNullPointerException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.Threading.ThreadInterruptedException)))
			{
				return new XPThreadInterruptedException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.FormatException)))
			{
				return new XPFormatException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.Reflection.TargetInvocationException)))
			{
				return new XPInvocationTargetException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.Reflection.TargetParameterCountException)))
			{
				return new XPIllegalArgumentException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.MethodAccessException)))
			{
				return new XPIllegalAccessException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.MissingMethodException)))
			{
				return new XPNoSuchMethodException(strErrorMsg, e);
			}
			else if (eType.Equals(typeof(System.UriFormatException)))
			{
				return new XPMalformedURLException(strErrorMsg, e);
			}
			else if (e is XmlException)
			{
				return new XPParseException(strErrorMsg, e);
			}
			else if (e is CryptographicException)
			{
				return new XPCryptoException(strErrorMsg, e);
			}
			else
			{
				return new XPException(strErrorMsg, e);
			}
		}

		/// <summary>
		/// Convert an exception to a string, using exception-specific rules.
		/// I.e. if it is a Foundation-based exception, we want output that is immune to localization (string)
		/// issues, so we skip the exception message, otherwise, it is included.
		/// </summary>
		/// <param name="exception"> the exception to convert </param>
		/// <returns> a string for debugging purposes</returns>
		[CLSCompliant(false)]
		public static string ExceptionToString(Exception exception)
		{
			try
			{
				XPStringBuilder buffer = new XPStringBuilder();
				// A null exception throws NullReferenceException on the next line, and the catch
				// turns it into XPNullPointerException.
				if (!(exception is XPException))
				{
					buffer.Append(exception.GetType().FullName);
					buffer.Append(": ");
					buffer.Append(exception.Message);
					buffer.Append("\r\n");
				}
				// For an XPException only its StackTrace is written, without the type-and-message
				// header that other exceptions get.
				buffer.Append(exception.StackTrace);
				return buffer.ToString();
			}
			catch (Exception throwable)
			{
				throw GetInstance(throwable);
			}
		}

		/// <summary>
		/// Convert an exception to a string, using exception-specific rules.
		/// I.e. if it is a Foundation-based exception, we want output that is immune to localization (string)
		/// issues, so we skip the exception message, otherwise, it is included.
		/// </summary>
		/// <param name="e"> the exception to convert </param>
		/// <returns> a string for debugging purposes</returns>
		[CLSCompliant(false), Obsolete("This method is deprecated, because the method name starts with lower case contrary to Open Foundation style.")]
		public static string exceptionToString(Exception e)
		{
			return ExceptionToString(e);
		}

		/// <summary>
		/// Return a description of this exception (string)
		/// </summary>
		/// <returns> string describing the exception</returns>
		public override string ToString()
		{
			String name = this.GetType().FullName;
			String message = Message;
			if (message == null)
			{
				return name;
			}
			else
			{
				return name + ": " + message;
			}
		}

		/// <summary>
		/// If the given exception is serializable, return itself. Otherwise, return an XPSerializedException
		/// representing it.
		/// </summary>
		/// <param name="e">Exception to handle</param>
		/// <returns>Serializable exception</returns>
		internal static Exception GetSerializable(Exception e)
		{
			if (e == null)
			{
				// No need to serialize null
				return null;
			}
			else if (e.GetType().IsSerializable)
			{
				// Exception is serializable. Return itself
				return e;
			}
			else
			{
				// Exception is not serializable. Return a serializable representation.
				return new XPSerializedException(e);
			}
		}

		internal IXPList getRethrowStack()
		{
			return this.rethrowStack;
		}

		internal string getMyStackTrace()
		{
			return this.myStackTrace;
		}

	}

}
