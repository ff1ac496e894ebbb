/*
 * Serializable pair of a type-and-message string and a stack-trace string; XPExceptionFormatter
 * reads one per rethrow entry, splits the stack into frames and prints the type-and-message after
 * "Caused by: ".
 */
namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.Security.Permissions;

    [Serializable]
    internal class RethrowInfo
    {
        private String stack;
        private String typeAndMessage;

        /// <summary>
        /// Arguments come in the reverse of the field order: type-and-message first, then stack.
        /// </summary>
        internal RethrowInfo(String typeAndMessage, String stack)
        {
            this.typeAndMessage = typeAndMessage;
            this.stack = stack;
        }

        public String getStack()
        {
            return stack;
        }

        public void setStack(String stack)
        {
            this.stack = stack;
        }

        public String getTypeAndMessage()
        {
            return typeAndMessage;
        }

        public void setTypeAndMessage(String typeAndMessage)
        {
            this.typeAndMessage = typeAndMessage;
        }
    }
}
