using System;
using System.Web.SessionState;

namespace com.dalrilia.openfoundation.web
{
	/// <summary>
	/// XPSession is a class that corresponds to javax.servlet.http.HttpSession.
	/// </summary>
	public class XPSession : IXPSession
	{
		private HttpSessionState session;
		/// <summary>
		/// Wraps the ASP.NET session state. Every member rethrows any failure through
		/// XPException.GetInstance, so callers only need to handle that one exception type.
		/// </summary>
		public XPSession(HttpSessionState session)
		{
			this.session = session;
		}

		#region Implementation of IXPSession
		public object GetAttribute(string name)
		{
			try
			{
				return session[name];
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}

		public void SetAttribute(string name, object _value)
		{
			try
			{
				session[name] = _value;
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}

		public void RemoveAttribute(string name)
		{
			try
			{
				session.Remove(name);
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}

		public void Abandon()
		{
			try
			{
				session.Abandon();
			}
			catch (Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}
		#endregion Implementation of IXPSession
	}
}
