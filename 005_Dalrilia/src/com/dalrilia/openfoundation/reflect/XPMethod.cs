using System;
using System.Reflection;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	public class XPMethod
	{
		/// <summary>
		/// Underlying Method object.
		/// </summary>
		private MethodInfo method;
		public XPMethod(MethodInfo method)
		{
			this.method = method;
		}

		public string GetName()
		{
			return method.Name;
		}

		public XPType GetReturnType()
		{
			// For a void method this is the XPType of System.Void, not null.
			return new XPType(method.ReturnType);
		}

		public XPType[] GetParameterTypes()
		{
			ParameterInfo[] parameterTypes = method.GetParameters();
			int length = parameterTypes.Length;
			XPType[] paramTypes = new XPType[length];
			for (int i = 0; i < length; i++)
			{
				paramTypes[i] = new XPType(parameterTypes[i].ParameterType);
			}
			return paramTypes;
		}

		/// <summary>
		/// Invoke underlying Method object.
		/// 
		/// Arguments and Return Types Beta	
		/// </summary>
		/// <param name="obj">
		///          - null for static methods, Object reference for instance methods. </param>
		/// <param name="parameters">
		///          - The arguments to be passed to the method. </param>
		/// <returns> object returned from method invocation. </returns>
		/// <exception cref="XPIllegalAccessException">
		///                                    if method does not have public access. </exception>
		/// <exception cref="XPException">
		///                                    if the invocation fails.
		///                                    This exception encapsulates the exception thrown by the called method. </exception>
		/// <exception cref="XPIllegalArgumentException">
		///                                    if sent arguments cannot be cast to the method signature. </exception>
		public object Invoke(object obj, object[] parameters)
		{
			// Checked before invoking, so a non-public method always fails with
			// XPIllegalAccessException and is never run.
			if (!IsPublic())
			{
				throw new XPIllegalAccessException("Method " + GetName() + " is not public");
			}
			try
			{
				return method.Invoke(obj, parameters);
			}
			catch (InvalidCastException iae)
			{
				throw new XPIllegalArgumentException(iae);
			}
			catch (Exception ite)
			{
				// Exceptions thrown inside the method arrive wrapped in TargetInvocationException,
				// and everything else also ends here, converted by XPException.GetInstance.
				throw XPException.GetInstance(ite);
			}
		}

		/// <summary>
		/// Returns underlying Method object.
		/// @Beta
		/// </summary>
		public MethodInfo GetUnderlyingObject()
		{
			return method;
		}

		public bool IsPublic()
		{
			// Reports only the method's own accessibility, not that of its declaring type.
			return method.IsPublic;
		}

		public bool IsStatic()
		{
			return method.IsStatic;
		}
	}
}
