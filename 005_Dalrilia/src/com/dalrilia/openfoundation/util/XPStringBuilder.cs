/*
 * Wraps a System.Text.StringBuilder behind Java-style methods that take start and end indexes and
 * return this, so calls can be chained. Append and Insert route bool through a lower-cased
 * ToString, and double and object through XPConvert.ToString; every other type goes straight to
 * the builder. Remove, Replace and Substring take an end index that is exclusive, and turn it into
 * a length as end - start. Every member rethrows any failure, including bad indexes, through
 * XPException.GetInstance.
 */
using System;
using System.Text;
using com.dalrilia.openfoundation;
namespace com.dalrilia.openfoundation.util
{
	public sealed class XPStringBuilder
	{
		/// <summary>
		/// Capacity used by the parameterless constructor; the builder grows past it as needed.
		/// </summary>
		private const int InitialCapacity = 16;

		private StringBuilder stringBuilder;

		public XPStringBuilder()
		{
			try
			{
				this.stringBuilder = new StringBuilder(InitialCapacity);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder(int capacity)
		{
			try
			{
				stringBuilder = new StringBuilder(capacity);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder(string str)
		{
			try
			{
				stringBuilder = new StringBuilder(str);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Keeps the given builder itself, not a copy, so later edits through either reference show
		/// up in both.
		/// </summary>
		public XPStringBuilder(StringBuilder stringBuilder)
		{
			try
			{
				this.stringBuilder = stringBuilder;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(bool _value)
		{
			try
			{
				// bool.ToString gives "True" or "False"; lower-casing yields "true" or "false".
				stringBuilder.Append(_value.ToString().ToLower());
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(char _value)
		{
			try
			{
				stringBuilder.Append(_value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(char[] _value)
		{
			try
			{
				stringBuilder.Append(_value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(char[] _value, int offset, int length)
		{
			try
			{
				stringBuilder.Append(_value, offset, length);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(double _value)
		{
			try
			{
				stringBuilder.Append(XPConvert.ToString(_value));
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(int _value)
		{
			try
			{
				stringBuilder.Append(_value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(long _value)
		{
			try
			{
				stringBuilder.Append(_value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(object _value)
		{
			try
			{
				stringBuilder.Append(XPConvert.ToString(_value));
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(string _value)
		{
			try
			{
				stringBuilder.Append(_value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Append(string _value, int offset, int length)
		{
			try
			{
				stringBuilder.Append(_value, offset, length);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public char CharAt(int index)
		{
			try
			{
				return stringBuilder[index];
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns the builder's capacity after the call, which may be larger than minimumCapacity.
		/// </summary>
		public int EnsureCapacity(int minimumCapacity)
		{
			try
			{
				return stringBuilder.EnsureCapacity(minimumCapacity);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public int GetCapacity()
		{
			try
			{
				return stringBuilder.Capacity;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public int GetLength()
		{
			try
			{
				return stringBuilder.Length;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, bool _value)
		{
			try
			{
				// Same lower-casing as Append(bool): inserting true at offset 0 of "x" gives
				// "truex".
				stringBuilder.Insert(offset, _value.ToString().ToLower());
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, char _value)
		{
			try
			{
				stringBuilder.Insert(offset, _value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, char[] _value)
		{
			try
			{
				stringBuilder.Insert(offset, _value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, char[] _value, int index, int length)
		{
			try
			{
				stringBuilder.Insert(offset, _value, index, length);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, double _value)
		{
			try
			{
				stringBuilder.Insert(offset, XPConvert.ToString(_value));
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, int _value)
		{
			try
			{
				stringBuilder.Insert(offset, _value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, long _value)
		{
			try
			{
				stringBuilder.Insert(offset, _value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, object _value)
		{
			try
			{
				stringBuilder.Insert(offset, XPConvert.ToString(_value));
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int offset, string _value)
		{
			try
			{
				stringBuilder.Insert(offset, _value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Insert(int index, string _value, int offset, int length)
		{
			try
			{
				// Converts the string to a char array so the char[] overload can take offset and
				// length; here index is the insert position and offset is the start within _value.
				stringBuilder.Insert(index, _value.ToCharArray(), offset, length);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Remove(int start, int end)
		{
			try
			{
				// end is exclusive: Remove(2, 5) on "abcdefg" removes "cde" (length 3), leaving
				// "abfg".
				stringBuilder.Remove(start, end - start);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder RemoveCharAt(int start)
		{
			try
			{
				// Removes exactly one character; an index at or past the length throws and is
				// rethrown.
				stringBuilder.Remove(start, 1);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Replace(int start, int end, string _value)
		{
			try
			{
				// Removes [start, end) and then inserts at start: Replace(1, 3, "XY") on "abcd"
				// gives "ad", then "aXYd".
				stringBuilder.Remove(start, end - start);
				stringBuilder.Insert(start, _value);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringBuilder Reverse()
		{
			try
			{
				// Reverses char by char, as UTF-16 code units, then clears the builder and appends
				// the reversed array, so the same builder instance is kept.
				char[] charArray = stringBuilder.ToString().ToCharArray();
				Array.Reverse(charArray);
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.Append(charArray);
				return this;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public void SetCharAt(int index, char ch)
		{
			try
			{
				stringBuilder[index] = ch;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public void SetLength(int length)
		{
			try
			{
				// A shorter length truncates; a longer one pads with '\0' characters.
				stringBuilder.Length = length;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public string Substring(int start)
		{
			try
			{
				string allStrings = stringBuilder.ToString();
				// Length is computed as Length - start: on "hello", Substring(2) takes 3 chars,
				// giving "llo".
				return allStrings.Substring(start, (stringBuilder.Length - start));
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public string Substring(int start, int end)
		{
			try
			{
				string allStrings = stringBuilder.ToString();
				// end is exclusive: Substring(1, 3) on "hello" gives "el".
				return allStrings.Substring(start, (end - start));
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		[CLSCompliant(false)]
		public override string ToString()
		{
			try
			{
				return stringBuilder.ToString();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
