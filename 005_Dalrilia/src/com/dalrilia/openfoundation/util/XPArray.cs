using System;
using System.Collections;

namespace com.dalrilia.openfoundation.util
{
	
	/// An array is a simple data structure that contains a number of values of the same type.
	[CLSCompliant(false)]
	public class XPArray 
	{
		
		/// <summary>
		/// Searches the byte array for the specified byte value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the byte value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1). The insertion point is defined as the point at which the key would be inserted into the array: the index of the first element greater than the key, or a.length, if all elements in the the array are less than the specified key.</returns>
		public static int BinarySearch(byte[] a, byte key) 
		{            
			// A miss returns the bitwise complement of the insertion point, the same value as
			// -(insertion point) - 1. For {10, 20, 30} and key 25 the insertion point is 2, so the
			// result is -3. The array must already be sorted ascending, or the result has no
			// meaning. With duplicate keys the index found need not be the first match.
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the array for the specified value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the char value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(char[] a, char key) 
		{            
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the array for the specified double value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the double value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(double[] a, double key) 
		{
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the array for the specified value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the float value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(float[] a, float key) 
		{
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the array for the specified value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the int value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		[CLSCompliant(false)]
		public static int BinarySearch(int[] a, int key) 
		{
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the array for the specified value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the long value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(long[] a, long key) 
		{
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the array for the specified value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the string value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(string[] a, string key) 
		{
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the specified array for the specified object using the binary search algorithm.
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the object to be searched.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(Object[] a, Object key) 
		{
			// Every element and the key must be comparable with one another. Otherwise the
			// framework throws InvalidOperationException.
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Searches the specified array for the specified object for the specified comparer using the binary search algorithm.
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the object to be searched.</param>
		/// <param name="comparer">the comparer by which the array is to be searched.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(Object[] a, Object key, IXPComparer comparer) 
		{
			// The comparer must also implement IComparer, or the cast throws InvalidCastException.
			// A null comparer passes the cast, and the default ordering is used instead. The array
			// must be sorted by this same comparer.
			return Array.BinarySearch(a, key, (IComparer)comparer);
		}
		
		
		/// <summary>
		/// Searches the array for the specified value. (This method searches for key using the binary search algorithm. The array must be sorted before this method is called.)
		/// </summary>
		/// <param name="a">the array to be searched.</param>
		/// <param name="key">the short value to be searched for.</param>
		/// <returns>index of search key, if it is contained in the array; otherwise, (-(insertion point) - 1).</returns>
		public static int BinarySearch(short[] a, short key) 
		{
			return Array.BinarySearch(a, key);
		}
		
		
		/// <summary>
		/// Sorts the specified array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
        [CLSCompliant(false)]
		public static void Sort(byte[] a) 
		{
			// Whole-array sorts let framework exceptions through unchanged. Only the range
			// overloads convert them through XPException.GetInstance.
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
        [CLSCompliant(false)]
		public static void Sort(byte[] a, int fromIndex, int length) 
		{
			try
			{
				// The third argument is a count, not an end index. Sort(a, 2, 3) sorts a[2], a[3]
				// and a[4] and leaves the rest alone. A negative value or a range past the end
				// throws, and that exception is converted by XPException.GetInstance.
				Array.Sort(a, fromIndex, length);
			}
            catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
        [CLSCompliant(false)]
		public static void Sort(char[] a) 
		{
			Array.Sort(a);
			
		}
		
		
		/// <summary>
		/// Sorts the specified sub array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
		[CLSCompliant(false)]
		public static void Sort(char[] a, int fromIndex, int length) 
		{
			try
			{
				Array.Sort(a, fromIndex, length);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		[CLSCompliant(false)]
		public static void Sort(double[] a) 
		{
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
        [CLSCompliant(false)]
		public static void Sort(double[] a, int fromIndex, int length) 
		{
			try
			{
				Array.Sort(a, fromIndex, length);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
        [CLSCompliant(false)]
		public static void Sort(float[] a) 
		{
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
        [CLSCompliant(false)]
		public static void Sort(float[] a, int fromIndex, int length) 
		{
			try
			{
				Array.Sort(a, fromIndex, length);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		[CLSCompliant(false)]
		public static void Sort(int[] a) 
		{
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
        [CLSCompliant(false)]
		public static void Sort(int[] a, int fromIndex, int length) 
		{
			try
			{
				Array.Sort(a, fromIndex, length);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array of strings into ascending order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
        [CLSCompliant(false)]
		public static void Sort(string[] a) 
		{
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub-array of strings into ascending order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
		[CLSCompliant(false)]
		public static void Sort(string[] a, int fromIndex, int length) 
		{
			try
			{
				Array.Sort(a, fromIndex, length);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array of objects into ascending order, according to the natural ordering of its elements.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
        [CLSCompliant(false)]
		public static void Sort(Object[] a) 
		{
			// Elements must implement IComparable, or the framework throws
			// InvalidOperationException without conversion.
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub-array of objects into ascending order, according to the natural ordering of its elements.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
        [CLSCompliant(false)]
		public static void Sort(Object[] a, int fromIndex, int length) 
		{
			try
			{
				// Same count-based range as the other range sorts. A failed comparison is
				// converted like any other exception.
				Array.Sort(a, fromIndex, length);
			}
            catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Sorts the specified array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		public static void Sort(short[] a) 
		{
			Array.Sort(a);
		}
		
		
		/// <summary>
		/// Sorts the specified sub array into ascending numerical order.
		/// </summary>
		/// <param name="a">the array to be sorted.</param>
		/// <param name="fromIndex">the index of the first element, inclusive, to be sorted</param>
		/// <param name="length">the length of the sub array to be sorted</param>
        [CLSCompliant(false)]
		public static void Sort(short[] a, int fromIndex, int length) 
		{				
			try
			{
				Array.Sort(a, fromIndex, length);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}			
		}
		
		
		/// <summary>
		/// Copies an array from the specified source array, beginning at the specified position, 
		/// to the specified position of the destination array.
		/// </summary>
		/// <param name="srcArray">the source array.</param>
		/// <param name="srcIndex">the source index.</param>
		/// <param name="destArray">the destination array.</param>
		/// <param name="destIndex">the destination index.</param>
		/// <param name="length">the length of values to be copied.</param>
		/// <exception cref="com.dalrilia.openfoundation.util.XPArrayIndexOutOfBoundsException">XPArrayIndexOutOfBoundsException.</exception>
        [CLSCompliant(false)]
		public static void Copy(Object srcArray, int srcIndex, Object destArray, int destIndex, int length) 
		{
            // The casts sit inside the try, so a non-array argument raises InvalidCastException
            // and reaches the last catch. Both arrays must be of compatible element types.
            try
            {
                Array.Copy((System.Array)srcArray, srcIndex, (System.Array)destArray, destIndex, length);
            }
            catch (System.ArgumentNullException e)
            {
                throw XPException.GetInstance(e);
            }    
            catch (System.ArgumentOutOfRangeException e)
            {
                throw XPException.GetInstance(e);
            }                
            catch (System.ArgumentException e)
            {
                // Any other ArgumentException, such as a range longer than either array, is
                // reported as an out-of-range error that keeps only the original message.
                throw XPException.GetInstance(new System.ArgumentOutOfRangeException(null, e.Message));
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(long[] a, long[] a2) 
		{
			// The reference check returns true when both arguments are null or both are the same
			// array. One null argument alone gives false.
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			// Arrays of different length are never equal, even if one is a prefix of the other.
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++)
				if (a[i]!=a2[i])
					return false;
            
			return true;
		}
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(int[] a, int[] a2) 
		{
			// Same rules as the long overload: same reference or both null is equal, one null is
			// not, and lengths must match before elements are compared.
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++)
				if (a[i]!=a2[i])
					return false;
            
			return true;
		}
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(short[] a, short[] a2) 
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++)
				if (a[i]!=a2[i])
					return false;
            
			return true;
		}
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(char[] a, char[] a2) 
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++)
				if (a[i]!=a2[i])
					return false;
            
			return true;
		}
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(byte[] a, byte[] a2) 
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++)
				if (a[i]!=a2[i])
					return false;
            
			return true;
        }
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(bool[] a, bool[] a2) 
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++)
				if (a[i]!=a2[i])
					return false;
            
			return true;
        }
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(double[] a, double[] a2) 
		{
			// Same null and length rules as the other overloads.
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++){
				// Under IEEE comparison NaN is unequal even to itself, so two NaNs at the same
				// index are counted as equal here. {1.0, NaN} equals {1.0, NaN}. A NaN against a
				// number still differs. 0.0 and -0.0 compare equal under !=.
				if (Double.IsNaN(a[i]) && Double.IsNaN(a2[i]))
					continue;
				if (a[i]!=a2[i])
					return false;
			}
            
			return true;
        }
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(float[] a, float[] a2) 
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++){
				// Same NaN handling as the double overload: NaN matches NaN at the same index.
				if (float.IsNaN(a[i]) && float.IsNaN(a2[i]))
					continue;
				if (a[i]!=a2[i])
					return false;
			}
            
			return true;
        }
		
		
		/// <summary>
		/// Compares two arrays.
		/// </summary>
		/// <param name="a">the first array.</param>
		/// <param name="a2">the second array.</param>
		/// <returns>true if the arrays are equal; otherwise, false.</returns>
        [CLSCompliant(false)]
		public static bool Equals(Object[] a, Object[] a2) 
		{
			if (a == a2)
				return true;
			if (a == null || a2 == null)
				return false;
            
			int length = a.Length;
			if (a2.Length != length)
				return false;
            
			for (int i=0; i < length; i++) {
				Object o1 = a[i];
				Object o2 = a2[i];
				// A null element matches only another null. Otherwise the element from the first
				// array decides through its own Equals override.
				if (!(o1 == null ? o2 == null : o1.Equals(o2)))
					return false;
			}            
			return true;
		}
	}	
}
