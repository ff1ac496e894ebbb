namespace com.dalrilia.openfoundation.web
{
	using System;
	using HttpCookie = System.Web.HttpCookie;
	using XPException = com.dalrilia.openfoundation.util.XPException;
	using XPIllegalArgumentException = com.dalrilia.openfoundation.util.XPIllegalArgumentException;
	/// <summary> 
	/// /// <p> Description: This class is a .NET implementation of the 
	/// java.net.Cookie. </p> 
	/// </summary>
	public class XPCookie
	{
		/// <summary>
		/// Every member below rethrows any failure through XPException.GetInstance, so callers
		/// receive whatever that builds from the raw framework exception. This includes
		/// null-reference failures when the wrapped cookie is null.
		/// </summary>
		private HttpCookie cookie;
		/// <summary>
		/// This is evaluated once per instance at construction, so each cookie's "past" date is 30
		/// years before that object was created. It is not 30 years before the moment the setter
		/// runs.
		/// </summary>
		private DateTime TIME_IN_PAST = System.DateTime.Now.AddYears(-30);


        /// <summary>
        /// Create a new cookie instance by provided underlying cookie
        /// </summary>
        /// <param name="cookie"></param>
		public XPCookie(HttpCookie cookie)
		{
			try
			{
				// Only the reference is stored. Every setter changes the caller's HttpCookie, and
				// GetUnderlyingObject hands back this same instance.
				this.cookie = cookie;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

        /// <summary>
        /// Create a cookie instance with provided name and value
        /// </summary>
        /// <param name="name">name of the cookie</param>
        /// <param name="_value">value of the cookie</param>
        public XPCookie(string name, string _value)
        {
            try
            {
                cookie = new HttpCookie(name, _value);
                // the default path of .NET is "/", we have to set the path to null explicitly otherwise.
                cookie.Path = null;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }


        /// <summary>
        /// Gets the domain of the cookie
        /// </summary>
        /// <returns>string</returns>

        public string GetDomain()
        {
            try
            {
                return cookie.Domain;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }


        /// <summary>
        /// Sets the domain of the cookie for all the cookie
        /// </summary>

        public void SetDomain(string domain)
        {
            // A null domain fails on ToLower and is rethrown through XPException.GetInstance, so
            // null cannot be used to clear the domain.
            try
            {
                // Based on OmniPortlet's JSP implementation. Only lower case allowed. Verified against JAVA implementation

                cookie.Domain = domain.ToLower(); //Normalize
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary> 
        /// /// Sets the number of seconds each the browser should use before the cookie becomes invalid
        /// /// 

        /// </summary>
        /// <param name="expiry">
        /// the amount of time in seconds before the cookie expires
        /// If negative, expire when browser exits;
        /// if 0 expire immediately.
        /// </param>
        /// <remarks> deprecated
        /// /// This is no longer supported in .NET. SetExpireTime has to be used instead.
        /// /// check SetExpireTime(int numSecToExpire)
        /// ///

        /// </remarks>
        public void SetExpires(int expiry)
        {
            // Negative, zero and positive values take three separate paths. Negative gives a
            // session cookie, zero gives an immediate delete, and positive gives an absolute
            // expiry.
            try
            {
                //   MaxAge = -1  Expire when the browse closes
                //   MaxAge == 0  Deletes the cookie
                //   MaxAge > 0   Expire after  MaxAge  Seconds
                if (expiry < 0)
                {
                    // Explanation from http://dev.opera.com/forums/topic.dml?id=1644
                    //
                    // There are two basic cookie lifetimes: until they expire explicitly or until the UA (User Agent, 
                    // web client) stops running. If a cookie has not been set to expire explicitly, its lifetime will 
                    // be the length of the user session - it will only last until the browser is exited. 
                    // Thus "session cookies" and "non-persistent cookies" are one and the same. 
                    cookie.Expires = System.DateTime.MinValue;
                }
                else if (expiry == 0)
                {
                    // There is no validation for Http expire time. We have to record a past time to make it expired. 
                    // IE will valid it by the CurrentTime, and when the cookie is setting up, it will be deleted.
                    // If we need to extend this process, that cookie will be deleted when GetCookie by GetXPCookie()

                    // Explanation from http://dev.opera.com/forums/topic.dml?id=1630
                    // At the moment we have two basic types of cookie storage: permanent (RAM only) and and 
                    // temporary (RAM + Disk). When a cookie is stored in the cookie jar, Opera checks Max-Age first 
                    // (if it exists, regardless of where it is located), then Expires (ditto) to determine if it 
                    // should be stored temporarily. If neither Max-Age nor Expires has been set, or the 
                    // value of either means the cookie has already expired (eg, a date in the past) it will be stored 
                    // permanently (RAM only). A Max-Age of zero or Expires value of 1 January 1970 is sufficient to simulate 
                    // the behavior of Java/JSP/Cookie.setMaxAge(0) and .NET/HttpCookie.Expires = DateTime.MinValue

                    // Please note that the base date must be less than 1900 in .NET
                    // Please note that the Cookie.Expires must be 20's years before now in .NET
                    // Please note that an invalid date is 01 January 0001 00:0
                    // Please don't make it less to avoid 'invalid date' exception

                    cookie.Expires = TIME_IN_PAST;

                }
                else
                {
                    // Each second is 10,000,000 ticks. The long factor keeps the product out of
                    // int range, e.g. 3600 s gives 36,000,000,000 ticks.
                    System.DateTime dt = System.DateTime.Now;
                    //set the cookie timeout expiry seconds after current time
                    System.TimeSpan ts = new System.TimeSpan(expiry * ((long)10000000));
                    cookie.Expires = dt.Add(ts);
                }
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
		/// <summary> 
		/// /// Sets the number of seconds each the browser should use before the cookie becomes invalid
		/// ///
		/// </summary>
		/// <param name="numSecToExpire"> number of seconds to expire. If it's 0, this cookie 
		/// /// will be expired immediately. Negative number is not allowed.
		/// /// You need to use SetExpireWhenBrowserExits() method for that purpose.
		/// ///

		/// </param>
		/// <exception cref="XPIllegalArgumentException">
		/// if numSecToExpire is negative
		/// ///

		/// </exception>
        public void SetExpireTime(int numSecToExpire)
        {
            // Unlike SetExpires, a negative value is rejected here. A session cookie must be
            // requested through SetExpireWhenBrowserExits instead.
            try
            {
                //This method is added to overcome the different behavior between Jrun/WAS and IIS
                //for setExpires(-1)
                //   MaxAge = -1  Expire when the browse closes
                //   MaxAge == 0  Deletes the cookie
                //   MaxAge > 0   Expire after  MaxAge  Seconds

                //  numSecToExpire is negative.
                if (numSecToExpire < 0)
                {
                    // The throw sits inside the try, so this exception also passes through
                    // XPException.GetInstance like any other failure.
                    throw new XPIllegalArgumentException("Number of Second cannot be negative: " + numSecToExpire);
                }
                if (numSecToExpire == 0)
                {

                    // This matches SetExpires(0) and SetDeleteCookie: all three use the same
                    // per-instance past date, so GetExpires reports 0 for each.
                    cookie.Expires = TIME_IN_PAST;
                }
                else
                {
                    System.DateTime dt = System.DateTime.Now;
                    // The expiry is absolute, fixed at call time. GetExpires afterwards reports
                    // less than numSecToExpire as time passes.
                    cookie.Expires = dt.AddSeconds(numSecToExpire);
                }
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary>
        /// Sets the value of the cookie to be deleted immediately after
        /// it is saved, by setting it's expiration date in the past.
        ///
        /// </summary>
        public void SetDeleteCookie()
        {
            try
            {
                cookie.Expires = TIME_IN_PAST;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
        /// <summary>
        /// Expire this cookie when the browser exits.
        ///
        /// </summary>
        public void SetExpireWhenBrowserExits()
        {
            try
            {
                // DateTime.MinValue is the marker for a session cookie. GetExpires maps exactly
                // this value back to -1, so the two must stay in step.
                cookie.Expires = System.DateTime.MinValue;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary>
		/// Get the expires time for this cookie.
		/// /// 
		/// </summary>
        /// <returns>  maximum age in seconds, after which the browser should not use the cookie anymore.
        /// /// -1 if this cookie will expire when the browser exits.
        /// /// 0 if the cookie will expire immediately.
        /// ///
	    /// </returns>
        public int GetExpires()
        {
            try
            {
                // This must be tested before the past-date branch, because MinValue also lies
                // before now and would otherwise report 0.
                if (cookie.Expires.Equals(DateTime.MinValue))
                {
                    return -1;
                }
                else if (cookie.Expires.CompareTo(DateTime.Now) <= 0)
                {
                    // Any expiry at or before the current time reports 0, including dates set by
                    // SetDeleteCookie.
                    return 0;
                }
                else
                {
                    // Ticks divided by 10,000,000 gives whole seconds, truncated, e.g. 90.7 s
                    // remaining returns 90.
                    return (int)(((cookie.Expires.Subtract(DateTime.Now)).Ticks) / 10000000);
                }
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary>
        /// Gets the name of the cookie
        /// 
        /// </summary>
        /// <returns> string
        /// ///

        /// </returns>
        public string GetName()
        {
            try
            {
                return cookie.Name;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary>
        /// Gets the path on the server that this cookie is valid for.
        /// If null is returned, the context path is used.
        /// </summary>
        /// <returns> string
        /// </returns>

        public string GetPath()
        {
            try
            {
                return cookie.Path;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary> Sets the path on the server that this cookie is valid for.
        /// 
        /// <p>Default value for path is <code>null</code> if the path
        /// specified is <code>null</code> or empty string.
        /// 
        /// </summary>
        /// <param name="path">
        /// Path on the server that the cookie is valid for.
        /// A value of null means use the context path.
        /// ///

		/// </param>
        public void SetPath(string path)
        {
            try
            {
                // If path is empty or null, fallback to the default .NET behavior to assign path value null
                if ("".Equals(path))
                {
                    // Only the empty string is mapped to null. A whitespace path is kept as given,
                    // and null passes straight through.
                    path = null;
                }
                cookie.Path = path;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary>
        /// Indicates, if the cookie is secure.
        /// </summary>
        /// <returns> boolean
        /// </returns>

        public bool GetSecure()
        {
            try
            {
                return cookie.Secure;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        /// <summary>
        /// Sets the flag indicate, if the cookie is secure.
        /// </summary>

        public void SetSecure(bool secure)
        {
            try
            {
                cookie.Secure = secure;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }


        /// <summary>
        /// Gets the data that this cookie contains.
        /// </summary>
        /// <returns>string
        ///</returns>
        public string GetValue()
        {
            try
            {
                return cookie.Value;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }


        /// <summary>
        /// Sets the data that this cookie contains.
        /// </summary>

        public void SetValue(string _value)
        {
            try
            {
                cookie.Value = _value;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
		/// <summary> 
		/// /// get the underlying object managed by this XPCookie object
		/// /// 
		/// </summary>
		/// <returns> HttpCookie 
		/// ///

		/// </returns>
		public HttpCookie GetUnderlyingObject()
		{
			try
			{
				return cookie;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
	}
}
