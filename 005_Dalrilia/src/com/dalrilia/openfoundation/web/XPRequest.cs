namespace com.dalrilia.openfoundation.web
{
	using System;
	using System.IO;
	using System.Text;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Web;


	using XPInputStream = com.dalrilia.openfoundation.io.XPInputStream;
	using XPArrayList = com.dalrilia.openfoundation.util.XPArrayList;
	using IXPEnumerator = com.dalrilia.openfoundation.util.IXPEnumerator;
	using XPEnumerator = com.dalrilia.openfoundation.util.XPEnumerator;
	using XPBase64Coder = com.dalrilia.openfoundation.util.XPBase64Coder;
	using XPEncoding = com.dalrilia.openfoundation.util.XPEncoding;
	using XPException = com.dalrilia.openfoundation.util.XPException;
	using XPLocale = com.dalrilia.openfoundation.internationalization.XPLocale;
    using XPIllegalArgumentException = com.dalrilia.openfoundation.util.XPIllegalArgumentException;
	/// <summary> 
	/// <p> Title: XPRequest </p>
	/// <para>
	/// </para><p> com.dalrilia.openfoundation.XPRequest </p> 
	/// <para>
	/// </para><p> Description: This class is a wrap object for HttpServletRequest. </p> 
	/// </summary>
	public class XPRequest : IXPRequest
	{
		/// <summary>The request method get<br></br>
        /// This can be used in source code where we cast the javax.servlet.http.HttpServletRequest to
        /// XPRequest object.
		/// </summary>
		public const string HTTPGet = "GET";

		/// <summary>
		/// The default cookie name ASP.NET uses for the session id.
		/// </summary>
		private const string SESSIONIDCOOKIE = "ASP.NET_SessionId";

		private static char[] COMMA = new char[] { ',' };
		private static string AUTHORIZATION_HEADER = "Authorization";
		private static string BASIC_AUTH = "basic ";
		private static string DEFAULT_ENCODING = "utf-8";

		private HttpRequest request;
		private Hashtable attributes;
        private Hashtable parameters;
		private string savedFileName;
		private string remoteFileName;
        private bool isMultiPart;
        private bool isParameterValuesParsed = false;
		private byte[] postData = null;

		private enum ItemType { Key = 1, Value = 2 };

        private string[] Collection2StringArray(NameValueCollection col, ItemType it)
		{
			try
			{
                // In Key mode the collection's own key array is returned, and the array allocated
                // below is not used. In value mode a key with several values gives them as one
                // comma-joined string.
                string[] keys = col.AllKeys;
                string[] arr = new string[col.Count];

                if (it == ItemType.Key)
                {
                    arr = keys;
                }
                else
                {
                    int num = keys.Length;
                    for (int i=0; i<num; i++)
                        arr[i] = col[keys[i]];
                }

				return arr;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
        private string GetFileName(string CompleteName)
        {
            int loco = CompleteName.LastIndexOfAny(new char[] { '\\', '/', System.IO.Path.DirectorySeparatorChar });
            return CompleteName.Substring(loco + 1);
        }
        
		/// <summary>
		/// Reads the whole request body and returns it as a string.
		/// </summary>
		/// <returns></returns>
		private string GetRequestBody()
		{
			Stream input = request.InputStream;
			
			int contentLength1 = request.ContentLength;
			int contentLength2 = (int) input.Length;
			// The buffer takes the larger of the declared Content-Length and the stream length, so
			// a missing or smaller header does not cut the body short.
			int l = System.Math.Max(contentLength1, contentLength2);
			if (contentLength2 < 0)
			{
				throw new XPException("Length of the request body returned negative number");
			}
			
			postData = new byte[l];
			
			int count = 0, b;
			// Read may return fewer bytes than asked, so the loop keeps going until the buffer is
			// full or the stream returns 0 at its end.
			while (count < l && (b = input.Read(postData, count, l - count)) != 0)
			{
				count += b;
			}
			
			// have content (body) of the operation a
			string stringBody = request.ContentEncoding.GetString(postData);
			return stringBody;
		}
		
        /// <summary>
        /// Parse the parameters in the URL and the message body
        /// </summary>
		private void ParseRequest()
		{
			string parseInput = "";
			try
			{
                if (!isParameterValuesParsed)
                {
                    // For multipart requests the query is read by ConstructParameters itself.
                    // Adding it here as well would store each query value twice.
                    if (!this.isMultiPart)
                    {
                        string Query = request.Url.Query;
                        if (Query != null && Query.Length > 1)
                        {
                            parseInput = Query.Substring(1); // skip the first "?"
                        }
                    }
                    // The body is always read whole here, so the request input stream is already
                    // at its end when the constructor returns.
                    string stringBody = GetRequestBody();
                    if (stringBody != null && !stringBody.Equals(""))
                    {
                        if (!parseInput.Equals(""))
                        {
                            parseInput = parseInput + "&" + stringBody;
                        }
                        else
                        {
                            parseInput = stringBody;
                        }
                    }
                    ConstructParameters(parseInput);
                    if (this.isMultiPart)
                    {
                        HttpFileCollection myFiles = request.Files;
                        if (myFiles.Count > 0)
                        {
                            // Only the first posted file is recorded. Save and GetBytes also work
                            // on file 0 only.
                            remoteFileName = myFiles[0].FileName;
                        }
                    }
                }
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

        /// <summary>
        /// Builds the parameters table from an '&amp;'-joined "name=value" string. Each name is
        /// stored once, mapped to an array of all its values in the order they appear in the input.
        /// For multipart requests the field pairs are cut out of the raw body and joined behind the
        /// decoded query string first.
        /// </summary>
        private void ConstructParameters(string postData)
        {
            if (this.isMultiPart)
            {
                string myParseInput = request.Url.Query;
                if (myParseInput != null && myParseInput.Length > 1)
                {
                    // The query string is decoded before it is split on '&', unlike the urlencoded
                    // path, which decodes each value separately.
                    myParseInput = HttpUtility.UrlDecode(myParseInput.Substring(1)); // skip the first "?"
                }
                // Each match gives the field name in group 1, and in group 2 the part text up to
                // the line break before the next boundary.
                MatchCollection nameMatches = Regex.Matches(postData, @"[^file]name=""([^""]*)""[^;]\s[^filename.*][\s]*([\s\S]*?)(?=\r?\n--)");
                int len = nameMatches.Count;
                string fieldValue = "";
                for (int i = 0; i < len; i++)
                {
                    fieldValue = fieldValue + nameMatches[i].Groups[1].Value + "=" + nameMatches[i].Groups[2].Value;
                    if (i < len - 1)
                        fieldValue += "&";
                }
                postData = myParseInput + "&" + fieldValue;
            }

            string[] myPostDataArray = postData.Split("&".ToCharArray());
            int myPostDataCount = myPostDataArray.Length;
            // Sorting groups entries by name so the skip below can step over repeats. The sort
            // changes only the walk order, because values are read from the unsorted string.
            Array.Sort(myPostDataArray);
            string nameHolder = "";
            // A leading '&' lets the first pair match the same "&name=" pattern as all the others.
            postData = "&" + postData;
            for (int i = 0; i < myPostDataCount; i++)
            {

                // An item with no '=' keeps the name from the previous item, or "" if it comes
                // first.
                int loci = myPostDataArray[i].IndexOf('=');
                if (loci >= 0)
                {
                    nameHolder = myPostDataArray[i].Substring(0, loci);
                }
                if (parameters[nameHolder] == null)
                {
                    // Every value for this name is collected in one pass over the whole input, so
                    // later items with the same name are not parsed again. Because the pattern
                    // needs "&" before the name, "a" does not pick up values of "ba".
                    MatchCollection valueMatches = Regex.Matches(postData, "&" + Regex.Escape(nameHolder) + "=([^&]*)");
                    // Skips the items this name just consumed. This relies on the sort putting
                    // items with the same name next to each other; the null check above keeps a
                    // name from being stored twice either way.
                    i = i + valueMatches.Count - 1;
                    String[] valueHolder = new string[valueMatches.Count];
                    int j = 0;
                    // Multipart values come from the raw body and are kept as sent. Urlencoded
                    // values are decoded one by one after splitting, so an encoded "%26" stays
                    // inside its value.
                    if (this.isMultiPart)
                    {
                        foreach (Match m in valueMatches)
                        {
                            valueHolder[j++] = m.Groups[1].Value;
                        }
                    }
                    else
                    {
                        foreach (Match m in valueMatches)
                        {
                            valueHolder[j++] = HttpUtility.UrlDecode(m.Groups[1].Value);
                        }
                    }
                    parameters[nameHolder] = valueHolder;
                }
            }
        }
        private static string GenerateUniqueFileName(string sFolderName, string sRequestedFileName)
        {
            string sUsedFolderName = sFolderName;
            // Adds a separator so that the folder and the name join into a real path. Save builds
            // its final path the same way, so the free name found here is the name it saves under.
            if (!sFolderName.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                sUsedFolderName = sFolderName + System.IO.Path.DirectorySeparatorChar;

            System.IO.FileInfo flInfo = new System.IO.FileInfo(sUsedFolderName + sRequestedFileName);
            string sChosenFileName = sRequestedFileName;

            int i = sRequestedFileName.LastIndexOf(".");
            string sFilePrefix = sRequestedFileName, sExtension = null;
            int suffix = 2;
            if (i != -1)
            {
                sFilePrefix = sRequestedFileName.Substring(0, i);
                sExtension = sRequestedFileName.Substring(i);
            }
            // Adds a counter before the extension until the name is free. For example, if
            // "report.pdf" exists, it tries "report_2.pdf", then "report_3.pdf". The split is at
            // the last dot, so "a.tar.gz" becomes "a.tar_2.gz", and "notes" becomes "notes_2".
            while (flInfo.Exists)
            {
                sChosenFileName = sFilePrefix + "_" + suffix++;
                if (i != -1)
                    sChosenFileName += sExtension;
                flInfo = new System.IO.FileInfo(sUsedFolderName + sChosenFileName);
            }//while

            return sChosenFileName;
        }

        /// <summary> Constructs a new XPRequest that delegates all calls to the passed request object.
        /// This constructor will consume and parse post data.
        /// /// 
        /// </summary>
        /// <param name="request">Existing dotNet request object to be wrapped by this request object.
        /// ///

        /// </param>
        public XPRequest(HttpRequest request)
            : this(request, true)
        {
        }


        /// <summary> 
        /// Constructs a new XPRequest that delegates all calls to the passed request object.
        /// The post data is consumed and parsed only if bConsumeAndParsePostdata is true.
        /// </summary>
        /// <param name="request">Existing dotNet request object to be wrapped by this request object.
        /// ///
        /// 
		/// </param>
        /// <param name="bConsumeAndParsePostdata">Consume and parse post data if set to true
        /// </param>
		public XPRequest(HttpRequest request, bool bConsumeAndParsePostdata)
		{
			try
			{
				this.request = request;
				this.attributes = new Hashtable();
                this.parameters = new Hashtable();
                String ms = request.ContentType;
                // The check ignores case and allows parameters after the media type, such as ";
                // boundary=...". This flag decides how ConstructParameters, Save and GetBytes
                // treat the body.
                if (ms.ToLower().StartsWith("multipart/form-data"))
                    this.isMultiPart = true;
                else
                    this.isMultiPart = false;
                // With false, no parameters are parsed, so GetParameterValue and
                // GetParameterValues return null for every name.
                if (bConsumeAndParsePostdata)
                {
                    ParseRequest();
                }
            }
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
        /// <summary> 
        /// Return the IP address of the client or last proxy that sent the request.
        /// /// For HTTP servlets, same as the value of the CGI variable REMOTE_ADDR.
        /// /// 
        /// </summary>
        /// <returns> a String containing the IP address of the client that sent
        /// the request.
        /// ///

        /// </returns>
        public string GetClientAddress()
        {
            return request.UserHostAddress;
        }
		
		/// <summary> 
		/// /// Returns the length, in bytes, of the request body and made available by the input stream, or -1 if the length is not known.
		/// /// For HTTP servlets, same as the value of the CGI variable CONTENT_LENGTH.
		/// /// 
		/// </summary>
        /// <returns> an integer containing the length of the request body or -1 if the length is not known.
		/// ///

		/// </returns>
		public int GetContentLength()
		{
			try
			{
				return request.ContentLength;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the Internet Media Type of the request data, or null if the type is not known.
		/// /// For HTTP servlets, same as the value of the CGI variable CONTENT_TYPE.
		/// /// 
		/// </summary>
        /// <returns> a String containing the Internet Media Type of the request data, or null if the type is not known.
		/// ///

		/// </returns>
		public string GetContentType()
		{
			try
			{
				return request.ContentType;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the input stream of the string data is coming from. 
		/// /// 
		/// </summary>
        /// <returns> a XPInputStream object containing the input stream of the payload data.
		/// </returns>
		public XPInputStream GetInputStream()
		{
			try
			{
				return new XPInputStream(request.InputStream);
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns an array containing a XPCookie objects this request object contains.
		/// /// For HTTP servlets, same as the value of the CGI variable HTTP_COOKIE.
		/// /// 
		/// </summary>
        /// <returns> an array of XPCookie objects contained in this request.
		/// ///

		/// </returns>
		public XPCookie[] GetCookies()
		{
			try
			{
				HttpCookieCollection cookies = request.Cookies;

				XPCookie[] returnCookies = new XPCookie[cookies.Count];
                for (int i = 0; i < cookies.Count; i++)
                {
                    returnCookies[i] = new XPCookie(cookies[i]);
                }
				return returnCookies;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the value of a request http header.
		/// /// For HTTP servlets, same as the value of the Http header.
		/// /// 
		/// </summary>
		/// <param name="name">a String specifying the http header name, e.g. "Content-Type".
		/// 
        /// </param>
        /// <returns> a string containing the value of the requested http header,
        /// or null if the request does not have a http header of the specified name.
        /// ///

		/// </returns>
        /// ///

		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.GetHeaderNames()">
		/// </seealso>
		public string GetHeader(string name)
		{
			try
			{
				return request.Headers[name];
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns an enumeration of all of the request http header name.
		/// /// 
		/// </summary>
        /// <returns> a IXPEnumerator of all the http header names sent with this request.
        /// ///

		/// </returns>
        /// ///

		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.GetHeader(String)">
		/// </seealso>
		public IXPEnumerator GetHeaderNames()
		{
			try
			{
				return new XPEnumerator(((String[]) this.Collection2StringArray(request.Headers, ItemType.Key)).GetEnumerator());
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns an array of Locale objects indicating, in decreasing order starting with the preferred locale, which locales the
		/// /// client will accept content in, based on the Accept-Language header.
		/// /// 
		/// </summary>
        /// <returns> an enumeration of XPLocale objects indicating the locale the client prefers.
		/// ///

		/// </returns>
		public IXPEnumerator GetLocales()
		{
			try
			{
				string acceptHeader = request.Headers["Accept-Language"];
				// fix from B50564 - java.util.Enumeration getLocales(...) throws exception if Header accept-language is missing
				XPArrayList aLs;
				// A missing or blank header yields just the default locale, never an empty
				// enumeration.
				if (acceptHeader == null || acceptHeader.Trim().Equals(System.String.Empty))
				{
					aLs = new XPArrayList();
					aLs.Add(XPLocale.GetDefault());
				}
				else
				{
					aLs = new XPArrayList();

                    string[] items = acceptHeader.Split(COMMA);
	
					int idx = 0;
					String rule = "";
					foreach (string item in items)
					{
						rule = item;
						idx = item.IndexOf(";");
						if (idx != -1)
						{
							// Drops the ";q=..." weight. Locales keep the order of the header, not
							// the order of their weights.
							rule = item.Substring(0, (idx) - (0));
						}

                        rule = rule.Trim();
                        // Empty items and the "*" wildcard name no culture, so they are skipped.
                        if (rule.Length == 0 || rule == "*")
                            continue;
                        try
                        {
                            aLs.Add(new XPLocale(new CultureInfo(rule)));
                        }
                        catch (ArgumentException)
                        {
                        }
					}
				}
				return aLs.GetEnumerator();
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the name of the HTTP method with which this request was made, for example, GET, POST, or PUT.
		/// /// 
		/// </summary>
        /// <returns> a string containing the name of the HTTP method the request was made.
		/// ///

		/// </returns>
		public string GetMethod()
		{
			try
			{
				return request.HttpMethod;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns an enumeration of all the request parameter names contained in this request.
		/// /// 
		/// </summary>
        /// <returns>a IXPEnumaration containing the names of all request parameters as strings.
		/// ///

		/// </returns>
		public IXPEnumerator GetParameterNames()
		{
			try
			{
                return new XPEnumerator(parameters.Keys.GetEnumerator());
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the value of a request parameter as a string.
		/// /// 
		/// </summary>
		/// <param name="name">a string specifying the parameter name.
		/// 
        /// </param>
        /// <returns> a string representing the single value of the parameter,
        /// or null if parameter does not exist.
        /// ///

		/// </returns>
        /// ///

		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.GetParameterValues(name)">
		/// </seealso>
		public string GetParameterValue(string name)
		{
			string[] vals = GetParameterValues(name);
			
			string val = null;
			if (vals != null && vals.Length > 0)
			{
				// Only the first value is returned when a name was sent more than once.
				val = vals[0];
			}
	
			return val;
		}

        /// <summary> 
        /// /// Returns an array of string objects containing all of the values the given request parameter has, 
        /// /// or null if the parameter does not exist.
        /// /// 
        /// </summary>
        /// <param name="name">a String containing the name of the parameter whose value is requested.
        /// 
        /// </param>
        /// <returns> an array of strings containing the parameter's values,
        /// or null if parameter by this name does not exist.
        /// ///
        /// 
		/// </returns>
		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.GetParameterValue(String)">
        /// </seealso>		
		public string[] GetParameterValues(string name)
		{
			string[] returnValue = null;
			try
			{
                // The stored array itself is returned, not a copy, so changes a caller makes show
                // up in later calls. An unknown name gives null.
                returnValue = (string[])parameters[name];
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
			return returnValue;
		}
		
		/// <summary> 
		/// /// Returns a boolean indicating whether the channel was secure, i.e. using https protocol.
		/// /// 
		/// </summary>
        /// <returns> a boolean; true if the http request using https protocol; false if not.
		/// ///

		/// </returns>
		public bool IsSecureConnection()
		{
			try
			{
				return request.IsSecureConnection;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the name of the scheme used to make this request, for example, http or https.
		/// /// 
		/// </summary>
        /// <returns> a String containing the name of the scheme used to make this request.
		/// ///

		/// </returns>
		public string GetScheme()
		{
			try
			{
				return request.Url.Scheme;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		/// <summary> 
		/// Returns the value of the named server variable.
		/// </summary>
		/// <param name="name">tring specifying the server variable name</param>
		/// <returns>string specifying the server variable value</returns>
		/// <remarks>
		/// deprecated: This method is deprecated, because it will always behave differently in Java and .NET
		/// </remarks>
		[Obsolete("This method is deprecated, because it will always behave differently in Java and .NET")]
		public string GetServerVariable(string name)
		{
			try
			{
				return request.ServerVariables[name];
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// Returns the names of all server variables.
		/// </summary>
		/// <returns>an Enumeration of Strings containing the CGI variable names defined in the CGI specification.</returns>
		/// <remarks>
		/// deprecated:This method is deprecated, because it will always behave differently in Java and .NET
		/// 
		/// </remarks>
		[Obsolete("This method is deprecated, because it will always behave differently in Java and .NET")]
		public IXPEnumerator GetServerVariableNames()
		{
			try
			{
				return new XPEnumerator(((String[]) this.Collection2StringArray(request.ServerVariables, ItemType.Key)).GetEnumerator());
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the host name of the server machine to which this request was sent.
		/// /// For HTTP request, this will be the value of the "server" in the URL.
		/// /// 
		/// </summary>
        /// <returns> a String containing the host name of the server machine to which this request was sent.
		/// 
		/// @see com.dalrilia.openfoundation.XPRequest#GetServerPort
		/// /// 
		/// ///

		/// </returns>
		public string GetServerName()
		{
			try
			{
				return request.Url.Host;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the port number to which this request was sent.
		/// /// For HTTP request, this will be the value of the "port" in the URL.
		/// /// 
		/// </summary>
        /// <returns> an integer specifying the port number
		/// 
		/// @see com.dalrilia.openfoundation.XPRequest#GetServerName
		/// /// 
		/// ///

		/// </returns>
		public int GetServerPort()
		{
			try
			{
				//  Requirement: need new IXPRequest.getServerPort() that uses the Host request header. 
				//  Since .NET's HttpRequest.Url.Port will resolve to default based on the MappedPort 
				//  which may not be the same as on browser, we need to access the Host request header.
				//  Since only .NET 2.0 supports this, we take regex of it ourselves
				Regex r = new Regex(@":(\d+)"); // regex for : and one or more digits (each \d is dig), ( ) is capture group
				// Takes the port from the Host header as the client typed it. For example,
				// "example.com:8080" gives 8080.
				Match m = r.Match(this.GetHeader("Host")); //the only piece of information they want.
				
				if (m.Success) // if match is successful we have it!
				{
					return System.Convert.ToInt32(m.Result("$1"));// $1 is reference to first captured group
				}
				
				// The Host header has no explicit port, so the URL's port is used instead.
				return request.Url.Port;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

        /// <summary> 
        /// Returns the query string of the request URL.
        /// </summary>
        /// <returns>a string containing the query string that is contained in the request URL after the path.
        /// This method returns null if the URL does not have a query string. </returns>
        public string GetQueryString()
		{
			try
			{
                // Url.Query includes the leading '?', which is removed here. An empty query gives
                // null, not "".
                if (request.Url.Query.Length > 0)
                    return request.Url.Query.Substring(1);
                return null;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the session ID specified by the client. This may not be the same as the ID of the current valid session
		/// /// for this request.
		/// /// For browser originated request, it will return the id of the actual session and may not match the id of the current session.
		/// /// 
		/// </summary>
        /// <returns> a String specifying the session id or null if the request did not specify a session id
		/// 
		/// @see com.dalrilia.openfoundation.XPRequest#GetSession
		/// /// 
		/// ///

		/// </returns>
        public string GetRequestedSessionId()
        {
            try
            {
                // This reads the ASP.NET session cookie as the client sent it. It is not checked
                // against the live session, and null means the client sent no such cookie.
                if (request.Cookies[SESSIONIDCOOKIE] != null)
                {
                    return request.Cookies[SESSIONIDCOOKIE].Value;
                }
                else
                    return null;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

		/// <summary> 
		/// /// Returns the part of this request's URI that is before any URI parameter or query string.
		/// /// </summary>
		/// <returns> string 
		/// ///

		/// </returns>
		public string GetRequestURI()
		{
			try
			{
				return request.Url.AbsolutePath;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Reconstructs the URL the client used to make the request.
		/// /// The returned URL contains a protocol, server name, port number, and server path, but it does not include any query string parameters.
		/// /// 
		/// </summary>
        /// <returns> a String containing the reconstructed URL
		/// ///

		/// </returns>
		public string GetRequestURL()
		{
			try
			{
                string baseURL = request.Url.ToString();
                if (request.Url.Query == null || ("".Equals(request.Url.Query)))
                    return baseURL;
                // The query is present, so a '?' exists, and everything from it on is cut off.
                int loci = baseURL.IndexOf('?');
                string strippedOfQueryString = baseURL.Substring(0, loci);
                return strippedOfQueryString;
            }
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Returns the current session associated with this request wrapped in a new XPSession.
		/// /// 
		/// </summary>
        /// <returns> an XPSession wrapping the current session.
		/// </returns>
		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.GetRequestedSessionId">
		/// </seealso>
		public XPSession GetSession()
		{
			try
			{
				// Uses the session of HttpContext.Current, not anything reached through the
				// wrapped request. It must run on the thread serving the request.
				XPSession result = new XPSession(HttpContext.Current.Session);
				return result;
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
            }
		}
		
		/// <summary> 
		/// /// Returns the name of the authentication scheme used to protect the servlet, for example, "BASIC" or "SSL," or null if the servlet
		/// /// was not protected.
		/// /// For HTTP servlets, same as the value of the CGI variable AUTH_TYPE.
		/// /// 
		/// </summary>
        /// <returns> a String containing the name of the authentication scheme used to protect the servlet
		/// ///

		/// </returns>
		public string GetAuthType()
		{
			try
			{
				return request.ServerVariables["AUTH_TYPE"];
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
        /// <summary>
        /// Returns the user credential from the http request header
        /// </summary>
        /// <returns></returns>
		private string GetBasicAuthenticationInfo()
		{
			// The result is "" when there is no Authorization header or its scheme is not basic.
			// Both callers treat "" as "no credentials".
			string result = System.String.Empty;
			string ah = this.GetHeader(AUTHORIZATION_HEADER);
			
			if ((ah != null) && (ah.Length > 0) && (ah.ToLower().StartsWith(BASIC_AUTH)))
			{
				// No string.Intern call here, which is a performance hole.
				result = XPEncoding.GetString(XPBase64Coder.Decode(ah.Substring(6)), DEFAULT_ENCODING);
			}
			return result;
		}
		
        /// <summary>
        /// Gets password if the authentication scheme is an http basic crediential
        /// </summary>
        /// <returns>The password in the http request if the authentication scheme is an http basic crediential</returns>
		public string GetBasicAuthPassword()
		{
            string basicAuthInfo = GetBasicAuthenticationInfo();
			if ("" != basicAuthInfo)
			{
				// Splits at the first colon, so a password may contain colons. For example,
				// "user:pa:ss" gives the password "pa:ss".
				int locColon = basicAuthInfo.IndexOf(':');
                return basicAuthInfo.Substring(locColon + 1);
			}
			
			return "";
		}

        /// <summary>
        /// Gets the user name, only used if the authentication scheme is an http basic crediential
        /// </summary>
        /// <returns>The user name of the request if the authentication scheme is an http basic crediential.</returns>
		public string GetBasicAuthUserName()
		{
            string basicAuthInfo = GetBasicAuthenticationInfo();
			if ("" != basicAuthInfo)
			{
				int locColon = basicAuthInfo.IndexOf(':');
                return basicAuthInfo.Substring(0, locColon);
			}
			
			return "";
		}
		
        /// <summary>
        /// Gets the login of the user making this request, if the user has been authenticated or null if the user has not been authenticated.
        /// </summary>
        /// <returns></returns>
		public string GetRemoteUser()
		{
            // To the login of the user making this request, if the user has been authenticated, or null if the user has not been authenticated.
            // For HTTP servlets, same as the value of the CGI variable REMOTE_USER
            return request.ServerVariables.Get("AUTH_USER");
		}
		
		/// <summary> 
		/// /// Returns the value of the named attribute as an Object, or null if no attribute of the given name exists.
		/// /// 
		/// </summary>
		/// <param name="name">a String specifying the name of the attribute.
		/// 
        /// </param>
        /// <returns> an Object containing the value of the attribute, or null if the attribute does not exist.
        /// ///
        /// 
		/// </returns>
		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.SetAttribute">
        /// </seealso>		
		public object GetAttribute(string name)
		{
			try
			{
				// Attributes live in this wrapper's own table, so they are gone with this object
				// and are not shared with other XPRequest instances.
				return this.attributes[name];
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// Stores an attribute in this request. Attributes are reset between requests.
		/// /// 
		/// </summary>
		/// <param name="name">a String specifying the name of the attribute.
		/// 
		/// </param>
		/// <param name="_value">an Object containing value of the attribute.
		/// </param>
		/// <seealso cref="com.dalrilia.openfoundation.XPRequest.GetAttribute">
        /// </seealso>
        public void SetAttribute(string name, object _value)
		{
			try
			{
                this.attributes[name] = _value;
            }
            catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary> 
		/// /// get the underlying object managed by this XPRequest object.
		/// /// 
		/// </summary>
		/// <returns> HttpRequest
		/// ///

		/// </returns>
		public HttpRequest GetUnderlyingObject()
		{
			return request;
		}

        /// <summary> 
        /// Returns local file path and file name
        /// /// 
        /// </summary>
        /// <returns> string
        /// 
		/// </returns>
		public string GetCompletePath()
        {
            return savedFileName;
        }

        /// <summary> 
        /// Returns just user's file name
        /// /// 
        /// </summary>
        /// <returns> string
        /// 
        /// </returns>
        public string GetRemoteFilePath()
        {
            return remoteFileName;
        }

        /// <summary> 
        /// Save the first uploaded file of a multipart/form-data request
        /// to a designated folder on the disk under a unique file name.
        /// /// 
        /// </summary>
        /// <param name="filePath">The local folder path to save the file.
        ///
        /// </param>
		public void Save(string filePath)
		{
			try
			{
                string tempContentType = request.ContentType;
                if (isMultiPart)
                {
                    HttpFileCollection myFiles = request.Files;
                    string uniqueFileName;
                    // Only the first posted file is saved, under a name made unique within
                    // filePath. Non-multipart requests save nothing and leave savedFileName
                    // unchanged.
                    string sRemoteFileName = GetFileName(myFiles[0].FileName);
                    uniqueFileName = GenerateUniqueFileName(filePath, sRemoteFileName);
                    if (filePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        savedFileName = filePath + uniqueFileName;
                    }
                    else
                    {
                        savedFileName = filePath + System.IO.Path.DirectorySeparatorChar + uniqueFileName;
                    }
                    myFiles[0].SaveAs(savedFileName);
                }
			}
			catch (System.Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
        }

        public byte[] GetBytes()
        {
            if (isMultiPart)
            {
                // Only the first posted file is read. Non-multipart requests give null.
                HttpFileCollection myFiles = request.Files;
                HttpPostedFile myFile = myFiles[0];
                int size = myFile.ContentLength;
                byte[] result = new byte[size];
                Stream input = myFile.InputStream;
                input.Read(result, 0, size);
                return result;
            }
            else
                return null;
        }

        public void ClearUnderlyingObject()
        {
            // After this call, members that use the request or the tables fail, and their errors
            // come back wrapped as XPException.
            this.request = null;
            this.attributes = null;
            this.parameters = null;
            this.savedFileName = null;
            this.remoteFileName = null;
            this.postData = null;
        }
	}
}
