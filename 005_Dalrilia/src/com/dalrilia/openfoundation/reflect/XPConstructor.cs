/*
 * Wraps a reflection ConstructorInfo, exposing its name and parameter types as XPType values. It
 * invokes the constructor and rethrows any failure through XPException.GetInstance.
 */
using System;
using System.Reflection;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	public class XPConstructor
	{
		/// <summary>
		/// Underlying Constructor object.
		/// </summary>
		private ConstructorInfo constructor;

		public XPConstructor(ConstructorInfo constructor)
		{
			this.constructor = constructor;
		}

		public string GetName()
		{
			return constructor.Name;
		}

		public XPType[] GetParameterTypes()
		{
			ParameterInfo[] parameterTypes = constructor.GetParameters();
			int length = parameterTypes.Length;
			XPType[] paramTypes = new XPType[length];
			for (int i = 0; i < length; i++)
			{
				// One XPType per declared parameter in declaration order; a parameterless
				// constructor yields an empty array.
				paramTypes[i] = new XPType(parameterTypes[i].ParameterType);
			}
			return paramTypes;
		}

		public object Invoke(object[] parameters)
		{
			try
			{
				return constructor.Invoke(parameters);
			}
			catch (Exception e)
			{
				// Every exception from Invoke, argument mismatches included, is converted rather
				// than passed through.
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns underlying Constructor object.
		/// @Beta
		/// </summary>
		public ConstructorInfo GetUnderlyingObject()
		{
			return constructor;
		}
	}
}
