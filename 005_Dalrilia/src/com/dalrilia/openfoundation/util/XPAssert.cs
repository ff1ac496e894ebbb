using System;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// XPAssert.
	/// </summary>
	public class XPAssert
	{
		/// <summary>
		/// PTAssertArgumentNotNull.
		/// </summary>
		/// <param name="message">The String message to be thrown in the exception.</param>
		/// <param name="arg">The Object containing the value to be tested.</param>
		public static void AssertArgumentNotNull(String message, Object arg)
		{
			// Throws XPIllegalArgumentException only when arg is null. Any non-null value passes.
			if(arg == null)
			{
				throw new XPIllegalArgumentException(message);
			}
			
		}

		/// <summary>
		/// PTAssertNull.
		/// </summary>
		/// <param name="message">The String message to be thrown in the exception.</param>
		/// <param name="arg">The Object containing the value to be tested.</param>
		public static void AssertNull(String message, Object arg)
		{
			// Throws when arg is null, but as XPNullPointerException rather than an
			// illegal-argument error. Non-null values pass.
			if(arg == null)
			{
				throw new XPNullPointerException(message);
			}
		}

		/// <summary>
		/// PTAssertArgumentOutOfRange.
		/// </summary>
		/// <param name="message">The String message to be thrown in the exception.</param>
		/// <param name="lowRange">The int containing the lower bound of the valid range.</param>
		/// <param name="highRange">The int containing the upper bound of the valid range.</param>
		/// <param name="arg">The int containing the value to be tested.</param>
		public static void AssertArgumentOutOfRange(String message, int lowRange, int highRange, int arg)
		{
			// Both bounds are inclusive. With lowRange 0 and highRange 9, the values 0 and 9 pass
			// and 10 throws.
			if((arg < lowRange) || (arg > highRange))
			{
				throw new XPIllegalArgumentException(message);
			}
		}
	}
}
