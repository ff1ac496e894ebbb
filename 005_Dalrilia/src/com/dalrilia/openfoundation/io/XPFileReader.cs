namespace com.dalrilia.openfoundation.io
{
	using System.IO;

	/// <summary>
	/// Reads a XPFile object with a built-in System.IO.FileStream (StreamReader)
	/// </summary>
	public class XPFileReader : XPInputStreamReader
	{
		/// <summary>  Constructor to create a XPFileReader object from the file given.
		/// 
		/// </summary>
		public XPFileReader(System.IO.StreamReader reader) : base(reader)
		{
			// All setup happens in the base constructor; the body adds nothing.
			return ;
		}

		/// <summary>  Constructor to create a XPFileReadar object from the file given.
		/// 
		/// </summary>
		public XPFileReader(System.IO.Stream stream) : base(stream)
		{
			return ;
		}

		#region Methods
		#endregion
	}
}
