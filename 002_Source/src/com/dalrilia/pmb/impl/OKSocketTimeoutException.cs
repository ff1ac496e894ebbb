/*
 * Exception that OKPmbReceiver.Run catches to end a receive wait quietly, logging only at debug
 * level 4.
 */
using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// OKSocketTimeoutException (class)
	/// </summary>
	public class OKSocketTimeoutException : XPException
	{
		// CTors
		public OKSocketTimeoutException()
		{
		}
		public OKSocketTimeoutException(Exception e) : base(e)
		{
		}
	}
}
