namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.Runtime.Serialization;

    /// <summary> A class can be serialized over the wire even if the exception it
    /// throws does not implement Serializable or implements it incorrectly.
    /// This class encapsulates all vital information about the thrown exception
    /// (except class-specific properties).
    /// Created on the server side and transferred over the wire to the client.
    /// </summary>
    [Serializable()]
    class XPSerializedException : XPException
    {
        private string name;
        private string message;
        private string stacktrace;

        /// <summary>
        /// Keeps only the type name, message and stack text, so the object stays serializable
        /// whatever the source holds. XPException sources supply GetMessage and GetStackTrace.
        /// Other sources supply Message and StackTrace, which is null for an exception that was
        /// never thrown.
        /// </summary>
        public XPSerializedException(Exception e)
        {
            this.name = e.GetType().FullName;
            if (e is XPException)
            {
                XPException xpe = (XPException)e;
                this.message = xpe.GetMessage();
                this.stacktrace = xpe.GetStackTrace();
            }
            else
            {
                this.message = e.Message;
                this.stacktrace = e.StackTrace;
            }
        }

        /// <summary>
        /// Returns the stack captured from the source exception, not one belonging to this object.
        /// </summary>
        public override string GetStackTrace()
        {
            return this.stacktrace;
        }

        public override string GetMessage()
        {
            return this.message;
        }

        public string GetTypeName()
        {
            return this.name;
        }

        //
        // Custom serialization members. Used by the .NET runtime environment
        // to create an exception object from information transmitted serialized form.
        //
        protected XPSerializedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            //
            // Deserialize custom fields of this type. Base type fields are deserialized in the root class.
            //
            this.name = info.GetString("_XPSerializedException_name");
            this.message = info.GetString("_XPSerializedException_message");
            this.stacktrace = info.GetString("_XPSerializedException_stacktrace");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //
            // Allow the root implementation to serialize base type fields.
            // Object graph traversal of fields occurs in pre-order, effectively serializing the rooted implementation first.
            //
            base.GetObjectData(info, context);

            //
            // Serialize the custom fields defined by this type
            //
            info.AddValue("_XPSerializedException_name", this.name, typeof(string));
            // These keys must match the ones read in the deserialization constructor. Renaming
            // either side stops data written by one from being read by the other.
            info.AddValue("_XPSerializedException_message", this.message, typeof(string));
            info.AddValue("_XPSerializedException_stacktrace", this.stacktrace, typeof(string));
        }
    }
}
