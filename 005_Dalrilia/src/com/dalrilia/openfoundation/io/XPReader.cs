namespace com.dalrilia.openfoundation.io
{
    using System.IO;

    /// <summary> Base class that defines the basic "reader" class for Open Foundation; it wraps
    /// a System.IO.TextReader.
    /// </summary>
    public class XPReader
    {
        protected TextReader reader;
        #region Methods


        /// <summary> Constructor wrapping the given reader object
        /// 
        /// </summary>
        /// <param name="reader">Generic underlying TextReader object
        /// 
        /// </param>
        public XPReader(System.IO.TextReader reader)
        {
            this.reader = reader;
        }

        #endregion

        /// <summary>
        /// Lets code in the same assembly reach the wrapped TextReader; a null argument throws
        /// NullReferenceException.
        /// </summary>
        internal static System.IO.TextReader Unwrap(XPReader xpr)
        {
            return xpr.reader;
        }
    }
}
