using System;
using System.Web;

namespace com.dalrilia.openfoundation.web
{
	/// <summary>
	/// XPApplication is a class that corresponds to javax.servlet.ServletContext.
	/// </summary>
	public class XPApplication : IXPApplication
	{
		/// <summary>
		/// State held here is shared by every request of the web application, not kept per user.
		/// </summary>
		private System.Web.HttpApplicationState application;
		public XPApplication(System.Web.HttpApplicationState application)
		{
            try
            {
			    this.application = application;
            }
            catch (Exception ex)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
            }
		}

		#region Implementation of IXPApplication
		/// <summary>
		/// Returns the specified attribute of the application.
		/// </summary>
		/// <param name="name">The key to lookup.</param>
		/// <returns>Object for the specific attribute.</returns>
		public object GetAttribute(string name) 
		{
			try
			{
				// A missing name returns null rather than throwing.
				return application[name];
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Sets the specified value for the specified key to the application.
		/// </summary>
		/// <param name="name">The key to set.</param>
		/// <param name="_value">The value to set.</param>
		public void SetAttribute(string name, object _value) 
		{
			try
			{
				// Setting an existing name replaces its value, and a new name adds an entry.
				application[name] = _value;
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Removes the specified attribute.
		/// </summary>
		/// <param name="name">The key to use to lookup the value to remove.</param>
		public void RemoveAttribute(string name) 
		{
			try
			{
				// Removing a name that is not present does nothing.
				application.Remove(name);
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}
		#endregion Implementation of IXPApplication

		/// <summary>
		/// Returns the underlying application object.
		/// </summary>
		/// <returns>The underlying application object.</returns>
		public HttpApplicationState GetUnderlyingObject()
		{
			return application;
		}
	}
}
