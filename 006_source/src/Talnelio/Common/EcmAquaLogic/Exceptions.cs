/*
 * Exception that carries only a message, passed unchanged to the base Exception.
 */
using System;

namespace Talnelio.Common.EcmAquaLogic
{
    public class ALDBAccessException : Exception
    {
        public ALDBAccessException(string errMessage) : base(errMessage) { }
    }
}
