namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.Text;

    ///<summary>
    /// This class provides utility functions for converting to and from primitive types.
    ///</summary>
    public class XPConvert {

        #region Utility functions to convert to bool

        ///<summary>
        /// Return a bool - just send back the same value.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Boolean val)
        { 
          return val;
        }
  
        ///<summary>
        /// Convert a byte into a bool.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Byte val)
        {
          return (0 != val);
        }

        ///<summary>
        /// Convert a char into a bool - throws an exception.
        ///</summary>
        ///<param name="val">
        /// The value.
        ///</param>
        public static System.Boolean ToBoolean(System.Char val)
        {
          // Always throws, so a boxed char passed to ToBoolean(Object) throws as well.
          throw new XPFormatException("Conversion from char to bool not supported");
        }

        ///<summary>
        /// Convert a double into a bool.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Double val)
        {
          // NaN is not equal to 0 and so gives true; -0.0 equals 0 and gives false.
          return (0d != val);
        }

        ///<summary>
        /// Convert a short into a bool.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Int16 val)
        {
          return (0 != val);
        }

        ///<summary>
        /// Convert an integer into a bool.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Int32 val)
        {
          return (0 != val);
        }

        ///<summary>
        /// Convert a long into a bool.
        ///</summary>
        ///<param name="val">
        /// The value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Int64 val)
        {
          return (0 != val);
        }

        ///<summary>
        /// Convert a object into a bool. The object must be one of the following
        /// types:
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        /// </summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(Object val)
        {
          // Dispatches on the boxed runtime type and accepts only the exact types tested below.
          // sbyte, ushort, uint, ulong and decimal fall through to the exception, and null throws
          // rather than mapping to false.
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to boolean");
          }
          if(val is System.Boolean)
          {
            return ToBoolean((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToBoolean((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToBoolean((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToBoolean((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToBoolean((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToBoolean((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToBoolean((System.Int64) val);
          }
          if(val is System.Single)
          {
            // The cast picks the float overload, not the double one.
            return ToBoolean((System.Single) val);
          }
          if(val is System.String)
          {
            return ToBoolean((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to bool not supported");
        }

        ///<summary>
        /// Convert a float into a bool.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Boolean ToBoolean(System.Single val)
        {
          return (0f != val);
        }

        ///<summary>
        /// Convert a string to a bool. 
        ///</summary>
        ///<param name="val">
        /// Value true if "true" or "True" and false is "false" or "False". 
        ///</param>
        public static System.Boolean ToBoolean(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Value cannot be null");
          }
          // String == compares by value, ordinal and case-sensitive, so only these exact spellings
          // pass. "1" and "0" are accepted too, while "TRUE", " true" and "yes" throw.
          if("true" == val || "True" == val || "1" == val)
          {
            return true;
          }
          if("false" == val || "False" == val || "0" == val)
          {
            return false;
          }
          throw new XPFormatException("String value " + val + " cannot be parsed into a boolean value. String must be \"true\", \"True\", \"false\", or \"False\".");

        }

        #endregion

        #region Utility functions to convert to byte

        ///<summary>
        /// Convert a bool into a byte - equivilent of Convert.ToByte(bool).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Boolean val)
        {
          if (val) 
          {
            return 1;
          } 
          else 
          {
            return 0;
          }
        }

        ///<summary>
        /// Just return the same value.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Byte val)
        {
          return val;
        }

        ///<summary>
        /// Convert a char into a byte, throwing an exception if it is greater
        /// than the maximum byte value (255).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Char val)
        {
          // char is unsigned, so only the upper bound can be exceeded. 'A' gives 65 and U+0100
          // throws.
          if (val > System.Byte.MaxValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum byte " + System.Byte.MaxValue);
          }
          return (System.Byte) val;
        }

        ///<summary>
        /// Convert a double into a byte, throwing an exception if it is greater
        /// than the maximum byte value (255) or lower than the minimum byte value (0).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Double val)
        {
          // Values in range are truncated toward zero by the cast: 3.7 gives 3 and 255.0 gives
          // 255, while 255.5 and -0.5 throw. NaN fails both comparisons and is not rejected here.
          if (val > System.Byte.MaxValue ||
              val < System.Byte.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum byte " + System.Byte.MaxValue + " or lower than the minimum byte " + System.Byte.MinValue);
          }
          return (System.Byte) val;
        }

        ///<summary>
        /// Convert a short into a byte, throwing an exception if it is greater
        /// than the maximum byte value (255) or lower than the minimum byte value (0).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Int16 val)
        {
          // Accepted range is 0 to 255 inclusive; -1 and 256 throw.
          if (val > System.Byte.MaxValue ||
              val < System.Byte.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum byte " + System.Byte.MaxValue + " or lower than the minimum byte " + System.Byte.MinValue);
          }
          return (System.Byte) val;
        }

        ///<summary>
        /// Convert an integer into a byte, throwing an exception if it is greater
        /// than the maximum byte value (255) or lower than the minimum byte value (0).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Int32 val)
        {
          if (val > System.Byte.MaxValue ||
              val < System.Byte.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum byte " + System.Byte.MaxValue + " or lower than the minimum byte " + System.Byte.MinValue);
          }
          return (System.Byte) val;
        }

        ///<summary>
        /// Convert a long into a byte, throwing an exception if it is greater
        /// than the maximum byte value (255) or lower than the minimum byte value (0).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Int64 val)
        {
          if (val > System.Byte.MaxValue ||
              val < System.Byte.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum byte " + System.Byte.MaxValue + " or lower than the minimum byte " + System.Byte.MinValue);
          }
          return (System.Byte) val;
        }

        ///<summary>
        /// Convert an object into a byte. The object must be one of the following
        /// types:
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        /// </param>
        public static System.Byte ToByte(Object val)
        {
          // Same dispatch rule as ToBoolean(Object): null and unlisted types throw, and a char
          // converts only up to 255.
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to byte");
          }
          if(val is System.Boolean)
          {
            return ToByte((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToByte((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToByte((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToByte((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToByte((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToByte((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToByte((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToByte((System.Single) val);
          }
          if(val is System.String)
          {
            return ToByte((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to byte not supported");
        }

        ///<summary>
        /// Convert a float into a byte, throwing an exception if it is greater
        /// than the maximum byte value (255) or lower than the minimum byte value (0).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.Single val)
        {
          // Same rule as the double overload: fractions in range are truncated, and values outside
          // 0 to 255 throw.
          if (val > System.Byte.MaxValue ||
              val < System.Byte.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum byte " + System.Byte.MaxValue + " or lower than the minimum byte " + System.Byte.MinValue);
          }
          return (System.Byte) val;
        }

        ///<summary>
        /// Convert a string into a byte.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Byte ToByte(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Value cannot be null");
          }
          try
          {
            // Parses with the invariant provider and NumberStyles.Integer, which allows
            // surrounding whitespace and a sign. A decimal point or thousands separator is not
            // allowed, so " 12 " works and "12.0" does not.
            return System.Byte.Parse(val, System.Globalization.NumberStyles.Integer, invariantFormatProvider);
          }
          catch(System.ArithmeticException e)
          {
            // Overflow such as "256" arrives as an ArithmeticException and becomes
            // XPFormatException. Malformed text such as "abc" goes through XPException.GetInstance
            // instead.
            throw new XPFormatException(e);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        #endregion

        #region Utility functions to convert to double

        ///<summary>
        /// Convert a bool into a double, has a value of 1 or 0.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Boolean val)
        {
          if (val) 
          { 
            return 1.0d;
          } 
          else 
          {
            return 0.0d;
          }
        }

        ///<summary>
        /// Convert a byte into a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Byte val)
        {
          return val;
        }

        ///<summary>
        /// Convert a char into a double - throws an exception.
        ///</summary>
        ///<param name="val">
        /// The value.
        ///</param>
        public static System.Double ToDouble(System.Char val)
        {
          // Always throws, unlike ToInteger(Char), which returns the code unit.
          throw new XPFormatException("Conversion from char to double not supported");
        }

        ///<summary>
        /// Convert a double to a double - equals the same value.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Double val)
        {
          return (double) val;
        }

        ///<summary>
        /// Convert a short to a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Int16 val)
        {
          return (double) val;
        }

        ///<summary>
        /// Convert an integer into a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Int32 val)
        {
          return (double) val;
        }

        ///<summary>
        /// Convert a long into a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Int64 val)
        {
          // Longs above 2^53 may round: 9007199254740993 becomes 9007199254740992.
          return (double) val;
        }

        ///<summary>
        /// Convert an object into a double. Available types include
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        /// Back into a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(Object val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to double");
          }
          if(val is System.Boolean)
          {
            return ToDouble((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToDouble((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToDouble((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToDouble((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToDouble((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToDouble((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToDouble((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToDouble((System.Single) val);
          }
          if(val is System.String)
          {
            return ToDouble((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to double not supported");
        }

        ///<summary>
        /// Convert a float to a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.Single val)
        {
          // Widening is exact, so 0.1f becomes 0.10000000149011612, not 0.1.
          return (double) val;
        }

        ///<summary>
        /// Convert a string to a double.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Double ToDouble(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Value cannot be null");
          }
          try
          {
            // Float already includes AllowLeadingSign. It permits whitespace, a decimal point and
            // an exponent, but no thousands separator. The invariant provider fixes '.' as the
            // decimal mark whatever the thread culture, so "1.5e3" gives 1500 and "1,5" fails.
            return System.Double.Parse(val, 
        System.Globalization.NumberStyles.Float |
        System.Globalization.NumberStyles.AllowLeadingSign, invariantFormatProvider);  
          }
          catch(System.Exception exp)
          {
            // Every parse failure is wrapped with the offending text included in the message.
            throw XPException.GetInstance("Cannot convert " + val + " to Double: " + exp.Message, exp);
          }
        }

        #endregion

        #region Utility functions to convert to short
  
        ///<summary>
        /// Convert a bool into a short, which has a value of either 1 or 0.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Boolean val)
        {
          if (val) 
          {
            return 1;
          }
          else 
          {
            return 0;
          }
        }

        ///<summary>
        /// Convert a byte into a short.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Byte val)
        {
          return (short) val;
        }

        ///<summary>
        /// Convert a character into a short, throwing an exception if it is 
        /// greater than the maximum short value (32,767).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Char val)
        {
          // Chars above 32767, such as U+8000, throw; lower code units convert unchanged.
          if (val > System.Int16.MaxValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum short " + System.Int16.MaxValue);
          }
          return (short) val;
        }

        ///<summary>
        /// Convert a double into a short, throwing an exception if it is 
        /// greater than the maximum short value (32,767) or lower than
        /// the minimum short value (-32,768).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Double val)
        {
          // Fractions truncate toward zero, so -3.9 gives -3; NaN is not rejected by these
          // comparisons.
          if (val > System.Int16.MaxValue ||
          val < System.Int16.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum short " + System.Int16.MaxValue + " or lower than the minimum short " + System.Int16.MinValue);
          }
          return (short) val;
        }

        ///<summary>
        /// Convert a short to a short.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Int16 val)
        {
          return (short) val;
        }

        ///<summary>
        /// Convert an integer into a short, throwing an exception if it is 
        /// greater than the maximum short value (32,767) or lower than
        /// the minimum short value (-32,768).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Int32 val)
        {
          // Accepted range is -32768 to 32767 inclusive.
          if (val > System.Int16.MaxValue ||
          val < System.Int16.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum short " + System.Int16.MaxValue + " or lower than the minimum short " + System.Int16.MinValue);
          }
          return (short) val;
        }

        ///<summary>
        /// Convert a long into a short, throwing an exception if it is 
        /// greater than the maximum short value (32,767) or lower than
        /// the minimum short value (-32,768).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Int64 val)
        {
          if (val > System.Int16.MaxValue ||
          val < System.Int16.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum short " + System.Int16.MaxValue + " or lower than the minimum short " + System.Int16.MinValue);
          }
          return (short) val;
        }

        ///<summary>
        /// Convert an object into a short. Available types include
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(Object val)
        {
          // Same dispatch rule as the other Object overloads; null and unlisted types throw.
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to short");
          }
          if(val is System.Boolean)
          {
            return ToShort((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToShort((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToShort((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToShort((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToShort((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToShort((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToShort((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToShort((System.Single) val);
          }
          if(val is System.String)
          {
            return ToShort((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to short not supported");
        }

        ///<summary>
        /// Convert a float into a short.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.Single val)
        {
          // Same rule as the double overload: truncation toward zero inside -32768 to 32767.
          if (val > System.Int16.MaxValue ||
          val < System.Int16.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum short " + System.Int16.MaxValue + " or lower than the minimum short " + System.Int16.MinValue);
          }
          return (short) val;
        }

        ///<summary>
        /// Convert a string into a short.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int16 ToShort(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Value cannot be null");
          }
          try 
          {
            // Uses Convert.ToInt16 with the invariant provider. "70000" overflows and becomes
            // XPFormatException, while "1.5" is a format error passed through
            // XPException.GetInstance.
            return System.Convert.ToInt16(val, invariantFormatProvider);
          }
          catch(System.ArithmeticException e)
          {
            throw new XPFormatException(e);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        #endregion

        #region Utility functions to convert to integer

        ///<summary>
        /// Convert a bool into an integer, which has a value of 1 or 0.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Boolean val)
        {
          if (val) 
          {
            return 1;
          }
          else 
          {
            return 0;
          }
        }

        ///<summary>
        /// Convert a byte into an integer.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Byte val)
        {
          return (int) val;
        }

        ///<summary>
        /// Convert a char into an integer.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Char val)
        {
          // Returns the UTF-16 code unit, so 'A' gives 65. Each half of a surrogate pair converts
          // separately.
          return (int) val;
        }

        ///<summary>
        /// Convert a double into an integer, throwing an exception if it is
        /// greater than the maximum integer value (2,147,483,647) or lower
        /// than the minimum integer value (-2,147,483,648).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Double val)
        {
          // Truncates toward zero. 2147483647.5 is not greater than the maximum and converts to
          // 2147483647.
          if (val > System.Int32.MaxValue ||
          val < System.Int32.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum integer " + System.Int32.MaxValue + " or lower than the minimum integer " + System.Int32.MinValue);
          }
          return (int) val;
        }

        ///<summary>
        /// Convert a short into an integer.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Int16 val)
        {
          return (int) val;
        }

        ///<summary>
        /// Convert an integer to an integer.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Int32 val)
        {
          return (int) val;
        }

        ///<summary>
        /// Convert a long into an integer, throwing an exception if it is
        /// greater than the maximum integer value (2,147,483,647) or lower
        /// than the minimum integer value (-2,147,483,648).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Int64 val)
        {

          // Accepted range is -2147483648 to 2147483647 inclusive.
          if (val > System.Int32.MaxValue ||
          val < System.Int32.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum integer " + System.Int32.MaxValue + " or lower than the minimum integer " + System.Int32.MinValue);
          }
          return (int) val;
        }

        ///<summary>
        /// Convert an object into an integer. Available types include
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(Object val)
        {
          // Same dispatch rule as the other Object overloads. This is the overload GenerateCRC64
          // and GenerateCRC32 reach with a boxed char.
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to integer");
          }
          if(val is System.Boolean)
          {
            return ToInteger((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToInteger((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToInteger((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToInteger((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToInteger((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToInteger((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToInteger((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToInteger((System.Single) val);
          }
          if(val is System.String)
          {
            return ToInteger((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to integer not supported");
        }

        ///<summary>
        /// Convert a float into an integer, throwing an exception if it is
        /// greater than the maximum integer value (2,147,483,647) or lower
        /// than the minimum integer value (-2,147,483,648).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.Single val)
        {
          if (val > System.Int32.MaxValue ||
          val < System.Int32.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum integer " + System.Int32.MaxValue + " or lower than the minimum integer " + System.Int32.MinValue);
          }
          return (int) val;
        }

        ///<summary>
        /// Convert a string into an integer.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int32 ToInteger(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to integer");
          }
          try 
          {
            // Overflow such as "2147483648" becomes XPFormatException. Text such as "12abc" goes
            // through XPException.GetInstance.
            return System.Convert.ToInt32(val, invariantFormatProvider);
          }
          catch(System.ArithmeticException e)
          {
            throw new XPFormatException(e);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }
        #endregion

        #region Utility functions to convert to long

        ///<summary>
        /// Convert a bool into a long, which has a value of 1 or 0.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Boolean val)
        {
          if (val) 
          {
            return 1;
          }
          else 
          {
            return 0;
          }
        }
    
        ///<summary>
        /// Convert a byte into a long.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Byte val)
        {
          return val;
        }

        ///<summary>
        /// Convert a char into a long.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Char val)
        {
          // Returns the UTF-16 code unit, so 'A' gives 65.
          return val;
        }

        ///<summary>
        /// Convert a double into a long, throwing an exception if it is
        /// greater than the maximum long value (9,223,372,036,854,775,807) or
        /// lower than the minimum long value (–9,223,372,036,854,775,808).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Double val)
        {
          // Truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
          if (val > System.Int64.MaxValue ||
          val < System.Int64.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum long " + System.Int64.MaxValue + " or lower than the minimum long " + System.Int64.MinValue);
          }
          return (long) val;
        }

        ///<summary>
        /// Convert a short into a long.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Int16 val)
        {
          return (long) val;
        }

        ///<summary>
        /// Convert an integer into a long.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Int32 val)
        {
          return (long) val;
        }
    
        ///<summary>
        /// Convert a long into a long. 
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Int64 val)
        {
          return val;
        }

        ///<summary>
        /// Convert an object into a long. Available types include
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(Object val)
        {
          // Same dispatch rule as the other Object overloads; null and unlisted types throw.
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to long");
          }
          if(val is System.Boolean)
          {
            return ToLong((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToLong((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToLong((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToLong((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToLong((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToLong((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToLong((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToLong((System.Single) val);
          }
          if(val is System.String)
          {
            return ToLong((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to long not supported");
        }

        ///<summary>
        /// Convert a float into a long, throwing an exception if it is
        /// greater than the maximum long value (9,223,372,036,854,775,807) or
        /// lower than the minimum long value (–9,223,372,036,854,775,808).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.Single val)
        {
          if (val > System.Int64.MaxValue ||
          val < System.Int64.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum long " + System.Int64.MaxValue + " or lower than the minimum long " + System.Int64.MinValue);
          }
          return (long) val;
        }

        ///<summary>
        /// Convert a string into a long.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Int64 ToLong(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Value cannot be null");
          }
          try 
          {
            // Unlike the short and integer overloads, overflow is not singled out: every failure
            // goes through XPException.GetInstance.
            return System.Convert.ToInt64(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }
        #endregion

        #region Utility functions to convert to float


        ///<summary>
        /// Convert a bool into a float, which has a value of 1.0f or 0.0f.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Boolean val)
        {
          if (val) 
          {
            return 1.0f;
          }
          else 
          {
            return 0.0f;
          }
        }
    
        ///<summary>
        /// Convert a byte into a float.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Byte val)
        {
          return (float) val;
        }

        ///<summary>
        /// Convert a char - throws an exception.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Char val)
        {
          // Always throws, unlike ToLong(Char), which returns the code unit.
          throw new XPFormatException("Conversion from char to float not supported");
        }

        ///<summary>
        /// Convert a double into a float, throwing an exception if it is
        /// greater than the maximum float value (approx 3.4028235E+38) or
        /// lower than the minimum float value (approx -3.4028235E+38).
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Double val)
        {
          // Infinities fail the check. Finite values round to the nearest float, so 0.1 becomes
          // 0.100000001490116..., and values too small for a float become 0.
          if (val > System.Single.MaxValue ||
          val < System.Single.MinValue) 
          {
            throw new XPFormatException("The value " + val + " is greater than the maximum float " + System.Single.MaxValue + " or lower than the minimum float " + System.Single.MinValue);
          }
          return (float) val;
        }

        ///<summary>
        /// Convert a short into a float.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Int16 val)
        {
          return (float) val;
        }

        ///<summary>
        /// Convert an integer into a float.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Int32 val)
        {
          // Ints above 2^24 may round: 16777217 becomes 16777216.
          return (float) val;
        }
    
        ///<summary>
        /// Convert a long into a float.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Int64 val)
        {
          // Longs above 2^24 may round the same way, losing low digits of large values.
          return (float) val;
        }

        ///<summary>
        /// Convert an object into a float. Available types include
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(Object val)
        {
          // Same dispatch rule as the other Object overloads; a boxed char throws through
          // ToFloat(Char).
          if (val == null)
          {
            throw new XPNullPointerException("Cannot convert null value to float");
          }
          if(val is System.Boolean)
          {
            return ToFloat((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToFloat((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToFloat((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToFloat((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToFloat((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToFloat((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToFloat((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToFloat((System.Single) val);
          }
          if(val is System.String)
          {
            return ToFloat((System.String) val);
          }
          throw new XPFormatException("Conversion from Object of type " + val.GetType() + " to float not supported");
        }

        ///<summary>
        /// Convert a float into a float. 
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.Single val)
        {
          return val;
        }

        ///<summary>
        /// Convert a string into a float.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.Single ToFloat(System.String val)
        {
          if (val == null)
          {
            throw new XPNullPointerException("Value cannot be null");
          }
          try 
          {
            return System.Single.Parse(val,
        System.Globalization.NumberStyles.Float |
        System.Globalization.NumberStyles.AllowLeadingSign, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }
        #endregion

        #region Utility functions to convert to String


        ///<summary>
        /// Convert a bool into a string, which has a value of "true" or "false".
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.Boolean val)
        {
          // Lower-case, unlike Boolean.ToString's "True", so the result parses back with
          // ToBoolean(String).
          if (val) 
          {
            return "true";
          }
          else 
          {
            return "false";
          }
        }

        ///<summary>
        /// Convert a byte into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.Byte val)
        {
          try 
          {
            return  System.Convert.ToString(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert a char into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.Char val)
        {
          try 
          {
            // A char becomes a one-character string; no culture applies.
            return  System.Convert.ToString(val);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert a double into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.Double val)
        {
          try 
          {
            return  System.Convert.ToString(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert a short into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.Int16 val)
        {
          try 
          {
            return  System.Convert.ToString(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert an integer into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert. 
        ///</param>
        public static System.String ToString(System.Int32 val)
        {
          try 
          {
            return  System.Convert.ToString(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert a long into a string.
        ///</summary>
        ///<param name="val">
        /// The value to convert.
        ///</param>
        public static System.String ToString(System.Int64 val)
        {
          try 
          {
            return  System.Convert.ToString(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert an object into a string. Available types include
        /// Bool, Byte, Double, Short, Integer, Long, Float, String
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(Object val)
        {
         // Null gives null here, unlike the other Object overloads, which throw.
         if (val == null)
          {
            return null;
          }
          if(val is System.Boolean)
          {
            return ToString((System.Boolean) val);
          }
          if(val is System.Byte)
          {
            return ToString((System.Byte) val);
          }
          if(val is System.Char)
          {
            return ToString((System.Char) val);
          }
          if(val is System.Double)
          {
            return ToString((System.Double) val);
          }
          if(val is System.Int16)
          {
            return ToString((System.Int16) val);
          }
          if(val is System.Int32)
          {
            return ToString((System.Int32) val);
          }
          if(val is System.Int64)
          {
            return ToString((System.Int64) val);
          }
          if(val is System.Single)
          {
            return ToString((System.Single) val);
          }
          if(val is System.String)
          {
            return ToString((System.String) val);
          }
          // Types outside the list use their own ToString, which does not receive the invariant
          // provider, so a decimal follows the current culture.
          return val.ToString();
        }

        ///<summary>
        /// Convert a float into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.Single val)
        {
          try 
          {
            // Invariant formatting, as for double; 1.5f prints as "1.5".
            return System.Convert.ToString(val, invariantFormatProvider);
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        ///<summary>
        /// Convert a string into a string.
        ///</summary>
        ///<param name="val">
        /// Value to convert.
        ///</param>
        public static System.String ToString(System.String val)
        {
          // Returns the same reference, so null stays null.
          return val;
        }

        #endregion

        #region Utility functions to convert to byte array

        ///<summary>
        /// Convert a string into an array of bytes.
        ///</summary>
        ///<param name="source">
        /// The string to split into an array of bytes.
        ///</param>
        ///<param name="encoding">
        /// Must be UTF-8
        ///</param>
        public static System.Byte[] ToByteArray(System.String source, System.String encoding)
        {
          // A null source throws before the encoding name is examined.
          if (source == null) 
          {
            throw new XPNullPointerException("source cannot be null");
          }
          try 
          {
            // The name is upper-cased before comparing, so "utf-8" and "Utf-8" are accepted. Any
            // other name ends in the unsupported-encoding exception below.
            if ("UTF-8" == encoding.ToUpper())
            {
              // GetBytes returns only the encoded characters, with no byte-order mark; "é" gives
              // two bytes.
              return System.Text.Encoding.UTF8.GetBytes(source);
            }
          }
          catch(System.Exception exp)
          {
            XPException.GetInstance(exp);
          }
          throw new XPException("unsupported encoding");
        }

        #endregion

        #region Utility functions to convert to char array

        ///<summary>
        /// Convert a string into an array of chars.
        ///</summary>
        ///<param name="source">
        /// The string to split into an array of chars.
        ///</param>
        public static System.Char[] ToCharArray(System.String source)
        {
          // Null throws here, whereas ToString(Object) returns null.
          if (source == null) 
          {
            throw new XPNullPointerException("source cannot be null");
          }
          try 
          {
            return source.ToCharArray();
          }
          catch(System.Exception exp)
          {
            throw XPException.GetInstance(exp);
          }
        }

        #endregion

        /// <summary>
        /// Convert an int to the equivilent char, except when int is not possible to be a char, we throw an excption
        /// </summary>
        public static char ToChar(int val)
        {
            // Accepted range is 0 to 65535 inclusive; -1 and 65536 throw.
            if((val > System.Char.MaxValue) || (val < System.Char.MinValue))
            {
                throw new XPFormatException(
                    "The value " + val + " is greater than the maximum char " + System.Char.MaxValue + 
                    " or lower than the minimum char " + System.Char.MinValue);
            }
            return (char)val;
        }
        /// <summary>
        /// Convert an int(>= 0) to a string in hex format (0-F).  For negative numbers use .Net's implementation
        /// </summary>
        public static string ToHexString(int i)
        {
            // Lower-case, with no prefix or padding: 255 gives "ff". A negative value prints its
            // two's-complement bits, so -1 gives "ffffffff".
            return i.ToString("x");
        }
        /// <summary>
        /// Convert a long(>= 0) to a string in hex format (0-F).  For negative numbers use .Net's implementation
        /// </summary>
        public static string ToHexString(long l)
        {
            // Same format for 64 bits: 4096 gives "1000" and -1 gives sixteen f's.
            return l.ToString("x");            
        }

        /// <summary>
        /// .NET equivilent to Java invariant locale stuff
        /// </summary>
        private static readonly System.IFormatProvider invariantFormatProvider = System.Globalization.NumberFormatInfo.InvariantInfo;
        
    }

}
