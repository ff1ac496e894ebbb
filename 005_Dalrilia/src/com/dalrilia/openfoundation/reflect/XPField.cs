/*
 * Wraps a reflection FieldInfo and reads its value only when both the field and its declaring type
 * are public, converting read failures through XPException.GetInstance.
 */
using System;
using System.Reflection;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	public class XPField
	{
		/// <summary>
		/// Underlying Field object.
		/// </summary>
		private FieldInfo field;

		public XPField(FieldInfo field)
		{
			this.field = field;
		}

		public string GetName()
		{
			return field.Name;
		}

		public XPType GetFieldType()
		{
			return new XPType(field.FieldType);
		}

		public object GetValue(object obj)
		{
			if (!IsPublic())
			{
				throw new XPIllegalAccessException("Cannot access non-public field " + GetName());
			}
			// A nested declaring type passes only when it is nested public, so a public field in a
			// non-public type is still refused.
			if (!(field.DeclaringType.IsPublic || field.DeclaringType.IsNestedPublic))
			{
				throw new XPIllegalAccessException("Cannot access field " + GetName() + " from non-public class " + field.DeclaringType.FullName);
			}
			try
			{
				// FieldInfo.GetValue ignores obj for static fields.
				return field.GetValue(obj);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public bool IsStatic()
		{
			return field.IsStatic;
		}

		public bool IsPublic()
		{
			return field.IsPublic;
		}
	}
}
