using System;
using System.Reflection;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	public class XPReflect
	{
		/// <summary>
		/// Among public methods named methodName, a one-parameter overload that accepts
		/// actualParamType wins, the narrowest such parameter first. With no such overload, the
		/// last method of that name in GetMethods order is returned. Null means no method has the
		/// name.
		/// </summary>
		public static MethodInfo FindPublicMethod(Object target, String methodName, Type actualParamType)
		{
			ParameterInfo bestParam = null;
			MethodInfo bestMethod = null;
			foreach (MethodInfo method in target.GetType().GetMethods())
			{
				if (method.Name.Equals(methodName))
				{
					if (bestParam == null)
					{
						bestMethod = method;
					}
					if (actualParamType != null)
					{
						ParameterInfo[] parameters = method.GetParameters();
						if (parameters.Length == 1)
						{
							ParameterInfo param = parameters[0];
							if (param.ParameterType.IsAssignableFrom(actualParamType))
							{
								// The current best is replaced only when its parameter type
								// accepts the new one, that is, when the new one is narrower. For
								// a string argument, string beats object.
								if (bestParam == null || bestParam.ParameterType.IsAssignableFrom(param.ParameterType))
								{
									bestParam = param;
									bestMethod = method;
								}
							}
						}
					}
				}
			}
			return bestMethod;
		}

		public static Type GetType(Assembly assembly, String typeName)
		{
			// GetTypes includes nested types, whose FullName uses '+'. The comparison is exact and
			// case-sensitive, and null is returned when nothing matches.
			foreach (Type type in assembly.GetTypes())
			{
				if (type.FullName.Equals(typeName))
				{
					return type;
				}
			}
			return null;
		}

		public static void SetField(Object target, String fieldName, Object newValue)
		{
			// Non-public instance fields are included. Exceptions from InvokeMember are not
			// wrapped here.
			target.GetType().InvokeMember(fieldName, BindingFlags.SetField | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, target, new object[] { newValue});
		}

		public static Object GetField(Object target, String fieldName)
		{
			Object value = null;
			try
			{
				// GetField and GetProperty together let this read either a field or a
				// parameterless property with that name.
				value = target.GetType().InvokeMember(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.GetProperty, null, target, new Object[] { });
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
			return value;
		}

		/// <summary>
		/// Invokes a method with the appropriate override based on the number of parameters and their run time types. </summary>
		/// <param name="target"> Object on which the method is to be invoked. </param>
		/// <param name="methodName"> methodName of the method. </param>
		/// <param name="paramTypes"> Parameter types to match the method override. </param>
		/// <param name="paramValues"> Parameter values to be passed. </param>
		public static Object InvokeMethod(Object target, String methodName, Type[] paramTypes, Object[] paramValues)
		{
			Object returnValue = null;
			if (paramTypes == null)
			{
				throw new XPIllegalArgumentException("paramTypes are null");
			}
			if (methodName == null)
			{
				throw new XPIllegalArgumentException("methodName is null");
			}
			target.GetType();
			// Exactly one compatible public overload must exist. FindOnlyCompatibleMethod throws
			// when there are none or several.
			MethodInfo m = FindOnlyCompatibleMethod(target.GetType(), methodName, paramTypes);
			if (m == null)
			{
				throw new XPNoSuchMethodException("Could not find method: " + methodName);
			}
			try
			{
				// Exceptions thrown by the target method arrive wrapped in
				// TargetInvocationException and are passed on through XPException.
				returnValue = m.Invoke(target, paramValues);
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
			return returnValue;
		}

		/// <summary>
		/// Calls a method based on run-time types. </summary>
		/// <param name="target"> Object on which method is to be invoked. </param>
		/// <param name="methodName"> methodName of the method. </param>
		/// <seealso cref="InvokeMethod(object, string, Type[], object[])"/>
		public static Object InvokeMethod(Object target, String methodName)
		{
			return InvokeMethod(target, methodName, new object[] { });
		}
		/// <summary>
		/// Calls a method based on run-time types. </summary>
		/// <param name="target"> Object on which method is to be invoked. </param>
		/// <param name="methodName"> methodName of the method. </param>
		/// <param name="paramValues"> Parameter values to be passed. </param>
		/// <seealso cref="InvokeMethod(object, string, Type[], object[])"/>
		public static Object InvokeMethod(Object target, String methodName, Object[] paramValues)
		{
			Type[] paramTypes = new Type[paramValues.Length];
			for (int i = 0; i < paramValues.Length; i++)
			{
				// A null argument leaves its type null, which AreCompatibleParams accepts for any
				// reference or Nullable parameter.
				paramTypes[i] = paramValues[i] == null ? null : paramValues[i].GetType();
			}
			return InvokeMethod(target, methodName, paramTypes, paramValues);
		}
		/// <summary>
		/// Calls a method based on run-time types. </summary>
		/// <param name="target"> Object on which method is to be invoked. </param>
		/// <param name="methodName"> methodName of the method. </param>
		/// <param name="param1"> param1. </param>
		/// <seealso cref="InvokeMethod(object, string, Type[], object[])"/>
		public static Object InvokeMethod(Object target, String methodName, Object param1)
		{
			// param1 is declared object, so new[] { param1 } is an object[] of one element and
			// calls the array overload.
			return InvokeMethod(target, methodName, new[] { param1});
		}

		private static MethodInfo FindOnlyCompatibleMethod(Type targetType, String methodName, Type[] actualParamTypes)
		{
			MethodInfo[] methods = targetType.GetMethods();
			System.Collections.IList matches = new System.Collections.ArrayList();
			for (int i = 0; i < methods.Length; i++)
			{
				MethodInfo method = methods[i];
				ParameterInfo[] declaredParams = method.GetParameters();
				if (method.Name.Equals(methodName))
				{
					if (AreCompatibleParams(declaredParams, actualParamTypes))
					{
						matches.Add(method);
					}
				}
			}
			// Ambiguity is an error rather than a choice. Overloads taking object and string both
			// accept a string argument.
			if (matches.Count == 1)
			{
				return (MethodInfo)matches[0];
			}
			else if (matches.Count > 1)
			{
				throw new XPNoSuchMethodException("More than one method named: " + methodName);
			}
			else
			{
				throw new XPNoSuchMethodException("Could not find: " + methodName + ";  TargetType.name returns: " + targetType.AssemblyQualifiedName);
			}

		}
		private static bool AreCompatibleParams(ParameterInfo[] declaredParams, Type[] actualParamTypes)
		{
			if (declaredParams.Length != actualParamTypes.Length)
			{
				return false;
			}
			for (int i = 0; i < declaredParams.Length; i++)
			{
				// A null actual type fits any parameter except a non-nullable value type: it fits
				// string or int? but not int. Otherwise the declared type must accept the actual
				// type.
				if (actualParamTypes[i] == null ? (declaredParams[i].ParameterType.IsValueType && Nullable.GetUnderlyingType(declaredParams[i].ParameterType) == null) : !declaredParams[i].ParameterType.IsAssignableFrom(actualParamTypes[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
