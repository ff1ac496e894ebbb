/*
 * Base exception for logging failures, built from either a message or a wrapped exception.
 */
namespace com.dalrilia.openkernel.log
{
    using com.dalrilia.openkernel.exceptions;
    using System;

    public class OKLogException : OKException
    {
        public OKLogException(string message) : base(message)
        {
        }

        public OKLogException(Exception e) : base(e)
        {
        }
    }
}
