/*
 * Xunit tests that exercise a foundation library through its public calls: encoding, symmetric and
 * RSA crypto, MACs, exception wrapping, collections, strings, threads, processes, reflection, file
 * IO, property bags, localisation, time zones, XML/XSL, ASP.NET request wrappers and platform
 * detection. Each test builds its own inputs, many of them under the temp folder, and asserts the
 * exact values the library returns. Most tests are independent, but several reuse fixed temp
 * paths, so they clear stale files first. The web test runs in a separate AppDomain, and the
 * culture test restores the thread culture in a finally block.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using com.dalrilia.openfoundation.internationalization;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.platform;
using com.dalrilia.openfoundation.reflect;
using com.dalrilia.openfoundation.security;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.web;
using com.dalrilia.openfoundation.xml.dom;
using com.dalrilia.openfoundation.xml.xsl;
using com.dalrilia.remote.rat;
using Xunit;

namespace Tests
{
	public class OpenFoundationTests
	{
		[Fact]
		public void Base64RoundTrip()
		{
			string encoded = XPBase64Coder.Encode(Encoding.UTF8.GetBytes("SwanSong"));
			// The encoded text is checked against a fixed string, and decoding it must give back
			// the original UTF-8 text.
			Assert.Equal("U3dhblNvbmc=", encoded);
			Assert.Equal("SwanSong", XPBase64Coder.DecodeToString(encoded));
		}

		[Fact]
		public void AesAndRc2EncryptWithPasswordAndKey()
		{
			// The same round trips must hold for both algorithm types, with a password and with a
			// generated key.
			foreach (XPCryptoType type in new[] { XPCryptoType.AES_128, XPCryptoType.RC2_40 })
			{
				IXPCrypto crypto = XPCrypto.GetInstance(type);
				string cipher = crypto.Encrypt("Grüße", "secret");
				// Encrypting the same text twice must give different cipher strings, so each call
				// adds its own randomness.
				Assert.NotEqual(cipher, crypto.Encrypt("Grüße", "secret"));
				// The static Decrypt is given no algorithm type, so the cipher string itself must
				// tell it which algorithm was used.
				Assert.Equal("Grüße", XPCrypto.Decrypt(cipher, "secret"));
				byte[] key = crypto.GenerateKey();
				Assert.Equal("Grüße", crypto.Decrypt(crypto.Encrypt("Grüße", key), key));
			}
			// A string that is not a cipher made by this library must be rejected with
			// XPNoSuchAlgorithmException instead of being decrypted.
			Assert.Throws<XPNoSuchAlgorithmException>(() => XPCrypto.Decrypt("Xabc", "secret"));
		}

		[Fact]
		public void RsaKeysEncryptAndSign()
		{
			IXPPKICrypto rsa = XPCrypto.GetPKIInstance(XPPKICryptoType.RSA);
			IXPPKIKeyPair keys = rsa.GenerateKeys(256, new XPSecureRandom());
			// Both keys are rebuilt from their string forms, so the rest of the test shows that
			// this text form round-trips.
			XPRSAPublicKey pub = new XPRSAPublicKey(keys.GetPublicKey().ToString());
			XPRSAPrivateKey priv = new XPRSAPrivateKey(keys.GetPrivateKey().ToString());
			Assert.Equal(keys.GetPublicKey().ToString(), pub.ToString());
			string cipher = rsa.Encrypt("hello RSA", pub);
			// UsesPKIEncrytion must recognise an RSA cipher string by its content alone.
			Assert.True(XPCrypto.UsesPKIEncrytion(cipher));
			Assert.Equal("hello RSA", rsa.Decrypt(cipher, priv));
			// VerifySignature is expected to return the signed text itself when the signature
			// matches the public key.
			Assert.Equal("signed", rsa.VerifySignature(rsa.Sign("signed", priv), pub));
		}

		[Fact]
		public void MacAndSecureRandom()
		{
			XPMACGenerator mac = new XPMACGenerator();
			// The generator is seeded once, and every later MAC depends on that seed.
			mac.InitializeMACGenerator("seed");
			string a = mac.GenerateMACBase64("message");
			Assert.Equal(a, mac.GenerateMACBase64("message"));
			// Changing one character of the message must change the MAC.
			Assert.NotEqual(a, mac.GenerateMACBase64("messagf"));
			// The raw MAC is expected to be exactly 20 bytes long.
			Assert.Equal(20, mac.GenerateMACBytes("message").Length);
			XPSecureRandom rnd = new XPSecureRandom();
			Assert.NotEqual(rnd.NextHex(), rnd.NextHex());
		}

		/// <summary>
		/// This exception type has no [Serializable] attribute, so BinaryFormatter cannot write it
		/// directly.
		/// </summary>
		class Unserializable : Exception
		{
			public Unserializable() : base("not serializable") { }
		}

		[Fact]
		public void ExceptionMappingAndFormatting()
		{
			Assert.IsType<XPFileNotFoundException>(XPException.GetInstance(new FileNotFoundException("gone")));
			Assert.IsType<XPNullPointerException>(XPException.GetInstance(new ArgumentNullException("p")));
			Assert.IsType<XPCryptoException>(XPException.GetInstance(new System.Security.Cryptography.CryptographicException()));
			XPException ex = XPException.GetInstance(new Unserializable());
			Assert.Equal("not serializable", ex.Message);
			// Passing an existing XPException to GetInstance must return that same object, not a
			// new wrapper.
			Assert.Same(ex, XPException.GetInstance("rethrown", ex));
			string trace = XPException.ExceptionToString(ex);
			Assert.StartsWith("com.dalrilia.openfoundation.util.XPException: rethrown", trace);
			Assert.Contains("Caused by: com.dalrilia.openfoundation.util.XPException: not serializable", trace);
			// The trace is expected in chained form: an elided frame count (... N more), a CRLF,
			// and then the innermost cause under its nested type name.
			Assert.Matches(@"\.\.\. \d+ more\r\nCaused by: Tests\.OpenFoundationTests\+Unserializable", trace);
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize(ms, ex);
			ms.Position = 0;
			// Round-tripping through BinaryFormatter must succeed even though the innermost cause
			// is not serializable.
			XPException copy = (XPException)bf.Deserialize(ms);
			Assert.Equal("rethrown", copy.Message);
			Assert.Equal("XPSerializedException", copy.GetInnerException().GetType().Name);
			Assert.Equal("not serializable", copy.GetInnerException().Message);
		}

		[Fact]
		public void Collections()
		{
			XPSynchronizedHashtable table = XPHashtable.GetSynchronized(new XPHashtable());
			table.PutElement("a", 1);
			// PutElement returns the value it replaced, here the 1 stored before.
			Assert.Equal(1, table.PutElement("a", 2));
			IXPDictionaryEnumerator en = table.GetEnumerator();
			Assert.True(en.MoveNext());
			Assert.Equal("a", en.GetCurrentDictionaryEntry().GetKey());
			Assert.Equal(new object[] { 2 }, table.GetArray(XPHashtable.VALUES));
			XPArrayList list = new XPArrayList();
			list.Add("b");
			list.Insert(0, "a");
			list.Add("c");
			XPArrayList keep = new XPArrayList();
			keep.Add("c");
			keep.Add("a");
			list.RetainAll(keep);
			// RetainAll keeps only items found in keep, and it keeps the list's own order: a, b, c
			// becomes a, c.
			Assert.Equal(new[] { "a", "c" }, list.ToArray(new string[0]));
			XPArrayList fruit = new XPArrayList();
			foreach (string name in new[] { "pear", "fig", "pear", "kiwi", "fig" })
				fruit.Add(name);
			XPArrayList pears = new XPArrayList();
			pears.Add("pear");
			fruit.RemoveAll(pears);
			// RemoveAll removes every occurrence, so both pears go and the duplicate figs stay.
			Assert.Equal(new[] { "fig", "kiwi", "fig" }, fruit.ToArray(new string[0]));
			int[] numbers = { 5, 1, 3 };
			XPArray.Sort(numbers);
			// After sorting, the array is {1, 3, 5}, so 3 is found at index 1.
			Assert.Equal(1, XPArray.BinarySearch(numbers, 3));
			Assert.True(XPArray.Equals(numbers, new[] { 1, 3, 5 }));
			// Merge sort with the Reverse comparer gives descending order.
			Assert.Equal(new object[] { "c", "b", "a" }, XPSort.MergeSort(new object[] { "b", "c", "a" }, new Reverse()));
			XPSortedDictionary sorted = new XPSortedDictionary();
			sorted.PutElement("z", 1);
			sorted.PutElement("m", 2);
			IXPEnumerator keys = sorted.GetKeys();
			keys.MoveNext();
			// Keys come back in sorted order, so "m" is returned before "z" even though it was
			// inserted second.
			Assert.Equal("m", keys.GetCurrent());
			XPStringDictionary strings = new XPStringDictionary();
			strings.PutElement("k", "v");
			Assert.Equal("v", strings.GetElement("k"));
		}

		class Reverse : System.Collections.IComparer
		{
			/// <summary>
			/// The arguments are swapped so that ordinal ordering is reversed.
			/// </summary>
			public int Compare(object x, object y) { return string.CompareOrdinal((string)y, (string)x); }
		}

		[Fact]
		public void StringsAndConversion()
		{
			// The last two arguments are start and end indexes, not a length: characters 4 to 6
			// give "cnn".
			Assert.Equal("cnn", XPStringUtility.Substring("www.cnn.com", 4, 7));
			Assert.Equal("www.cnn.com", XPStringUtility.ForceEndsWith("www.cnn", ".com"));
			Assert.True(XPStringUtility.EqualsIgnoreCase("ABC", "abc"));
			// The calls chain on the same builder: "abcd" minus its first character is "bcd",
			// reversed to "dcb", and then "!" is appended.
			Assert.Equal("dcb!", new XPStringBuilder("abcd").Remove(0, 1).Reverse().Append('!').ToString());
			XPStringTokenizer tokens = new XPStringTokenizer("a,,b", ",", true);
			// With delimiters returned as tokens, "a,,b" gives four tokens: a, comma, comma, b.
			Assert.Equal(4, tokens.GetTokenCount());
			Assert.Equal("a", tokens.GetNextToken());
			Assert.Equal(42, XPConvert.ToInteger("42"));
			Assert.False(XPConvert.ToBoolean("0"));
			Assert.Equal("ff", XPConvert.ToHexString(255));
			// é is the single byte 0xE9 in Latin-1 and the two bytes C3 A9 in UTF-8.
			Assert.Equal(new byte[] { 0xE9 }, XPEncoding.GetBytes("é", "latin1"));
			Assert.Equal("é", XPEncoding.GetString(new byte[] { 0xC3, 0xA9 }, "UTF8"));
			// A placeholder with no matching argument, here {5} with only two arguments, is left
			// in the text as is.
			Assert.Equal("3 of x, {5}", XPFormat.Format("{0} of {1}, {5}", new object[] { 3, "x" }));
			XPMatch[] matches = XPRegex.Matches("a1b22", "\\d+");
			Assert.Equal("22", matches[1].GetValue());
			// "bc" occurs at indexes 1 and 4, and the expected 4 shows that a match starting
			// exactly at the start index counts.
			Assert.Equal(4, XPStringUtility.LastIndexOf("abcabc", "bc", 4));
			// GetIndex is the start of the second match: "22" begins at index 3 of "a1b22".
			Assert.Equal(3, matches[1].GetIndex());
			// The UUID is expected in braces: 36 uppercase hex digits and dashes.
			Assert.Matches("^{[0-9A-F-]{36}}$", XPUUID.GenerateUUID());
			Assert.Equal("http://host/a?b=1", new XPURL("http://host/a?b=1").ToString());
			Assert.Throws<XPMalformedURLException>(() => new XPURL("no url"));
		}

		class LockTaker : IXPRunnable
		{
			/// <summary>
			/// The test acquires this lock first, so the worker thread's Attempt has to wait.
			/// </summary>
			public XPLock Lock = new XPLock();
			public Exception Failure;

			public void run()
			{
				// Any exception from the timed attempt is stored, so the main thread can assert on
				// it after Join.
				try { Lock.Attempt(50); } catch (Exception e) { Failure = e; }
			}
		}

		[Fact]
		public void SystemThreadsAndLocks()
		{
			// The library clock must agree with UTC Unix milliseconds to within five seconds.
			Assert.InRange(XPSystem.GetCurrentTimeMilliSec() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -5000, 5000);
			Assert.Equal(Environment.GetEnvironmentVariable("PATH"), XPEnvironment.GetEnvironmentVariables().GetElement("PATH"));
			LockTaker taker = new LockTaker();
			taker.Lock.Acquire();
			XPThread thread = new XPThread(taker);
			thread.Start();
			thread.Join(5000);
			// A timed attempt on a lock that is still held is expected to fail with
			// XPThreadInterruptedException.
			Assert.IsType<XPThreadInterruptedException>(taker.Failure);
			taker.Lock.Release();
			// Once released, a zero-timeout attempt must succeed at once without throwing.
			taker.Lock.Attempt(0);
			Assert.Contains("SystemThreadsAndLocks", XPThread.GetStackTrace());
		}

		[Fact]
		public void ProcessLaunch()
		{
			StringWriter console = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(console);
			XPProcess process;
			// Console.Out is redirected only around Start, and the later assertions show that the
			// process output still reaches the captured writer afterwards.
			try { process = XPProcess.Start("sh", "-c \"echo hello; echo oops >&2; exit 3\""); } finally { Console.SetOut(stdout); }
			process.WaitForExit();
			Assert.Equal(3, process.GetReturnValue());
			// Output is copied asynchronously, so the test polls up to 100 times 50 ms, five
			// seconds in all, for the stderr line.
			for (int i = 0; i < 100 && !console.ToString().Contains("err> oops"); i++)
				XPThread.Sleep(50);
			// Each stdout line is expected with an "out> " prefix and CRLF ending, and each stderr
			// line with "err> ".
			Assert.Contains("out> hello\r\n", console.ToString());
			Assert.Contains("err> oops\r\n", console.ToString());
		}

		[Fact]
		public void ReflectionAndDynamicDiscovery()
		{
			// The object is created from a type name plus an assembly name.
			XPArrayList list = (XPArrayList)XPDynamicDiscovery.GetObject("com.dalrilia.openfoundation.util.XPArrayList", "openfoundation");
			// InvokeMethod returns the method's result, here the index Add gives: 0 for the first
			// item and 1 for the second.
			Assert.Equal(0, XPReflect.InvokeMethod(list, "Add", "x"));
			// The null is wrapped in an array so that it is passed as one null argument, not as a
			// null argument list.
			Assert.Equal(1, XPReflect.InvokeMethod(list, "Add", new object[] { null }));
			// The test expects this method lookup to fail with XPNoSuchMethodException.
			Assert.Throws<XPNoSuchMethodException>(() => XPReflect.InvokeMethod(new XPStringBuilder(), "Append", "x"));
			XPType type = XPType.GetType("com.dalrilia.openfoundation.util.XPHashtable, openfoundation");
			object table = type.CreateInstance();
			XPType obj = new XPType(typeof(object));
			// The method is picked by parameter types, here two object parameters.
			type.GetMethod("PutElement", new[] { obj, obj }).Invoke(table, new object[] { "k", "v" });
			Assert.Equal("v", ((System.Collections.Hashtable)XPReflect.GetField(table, "p"))["k"]);
			// Scanning the tests assembly for IXPRunnable implementers must find LockTaker.
			Assert.Contains(XPDynamicDiscovery.GetInstancesFromLib(null, "openfoundation", "tests", "com.dalrilia.openfoundation.util.IXPRunnable"), o => o is LockTaker);
			string dir = Path.Combine(Path.GetTempPath(), "hof-discovery");
			Directory.CreateDirectory(dir);
			File.Copy(typeof(XPArrayList).Assembly.Location, Path.Combine(dir, "openfoundation.dll"), true);
			// The XML names the interface, its namespace prefix and assembly, and the class prefix
			// and name to load from the copied library in dir.
			File.WriteAllText(Path.Combine(dir, "classes.xml"), "<classes><interface name='IXPList'/><interfaceprefix name='com.dalrilia.openfoundation.util'/>"
				+ "<interfaceassembly name='openfoundation'/><classprefix name='com.dalrilia.openfoundation.util'/><class name='XPArrayList'/></classes>");
			// The class list yields exactly one object, an XPArrayList.
			Assert.IsType<XPArrayList>(Assert.Single(XPDynamicDiscovery.GetInstancesFromXML(Path.Combine(dir, "classes.xml"), dir)));
		}

		[Fact]
		public void FileIOAndCrc()
		{
			XPDirectory dir = new XPDirectory(Path.Combine(Path.GetTempPath(), "hof-io"));
			dir.Create();
			XPFile file = new XPFile(Path.Combine(dir.GetFullPath(), "a.txt"));
			// The temp folder persists between runs, so the file is removed first to start empty.
			file.Delete();
			XPFileWriter writer = file.CreateText();
			writer.Write("line one\nline two");
			writer.Close();
			XPBufferedReader reader = new XPBufferedReader(file.AlraVia());
			Assert.Equal("line one", reader.ReadLine());
			Assert.Equal("line two", reader.ReadLine());
			// Read returns -1 at end of input once both lines have been consumed.
			Assert.Equal(-1, reader.Read());
			reader.Close();
			Assert.Equal(file.GetFullPath(), dir.GetChild("a.txt").GetFullPath());
			Assert.True(dir.GetLastModifiedTime().IsNear(new XPDateTime(), 60));
			// The file CRC equals the CRC of the written string, so the writer added no bytes of
			// its own.
			Assert.Equal(XPCRC.GenerateCRC32("line one\nline two"), XPCRC.GenerateFileCRC32(file.GetFullPath()));
			// The true argument opens the stream for appending, so é goes after the 17 existing
			// characters.
			XPOutputStreamWriter output = new XPOutputStreamWriter(new XPFileOutputStream(file.GetFullPath(), true).GetUnderlyingObject(), "UTF-8");
			output.Write("é");
			output.Close();
			XPInputStream input = new XPBinaryContainer(file).retrieveInputStream();
			byte[] bytes = new byte[64];
			// 17 one-byte characters plus the two UTF-8 bytes of é make 19 bytes read.
			Assert.Equal(19, input.Read(bytes));
			input.Close();
			// The appended é sits at offsets 17 and 18 as C3 A9.
			Assert.Equal(new byte[] { 0xC3, 0xA9 }, new[] { bytes[17], bytes[18] });
		}

		[Fact]
		public void PropertyBags()
		{
			XPPropertyBag inner = new XPPropertyBag();
			inner.Write("name", "inner");
			XPPropertyBag bag = new XPPropertyBag();
			bag.Write("count", 7);
			bag.Write("ratio", 0.25);
			bag.Write("when", new XPDateTime(1234567890000L));
			bag.Write("inner", inner);
			bag.Write("list", new object[] { "a", 2 });
			string file = Path.Combine(Path.GetTempPath(), "hof-bag.xml");
			bag.SaveToFile(file);
			XPPropertyBag loaded = new XPPropertyBag();
			loaded.LoadFromFile(file);
			// Compare checks the loaded bag against the original, nested bag and array included.
			Assert.True(loaded.Compare(bag));
			Assert.Equal(7, loaded.ReadAsInt("count"));
			Assert.Equal(0.25, loaded.ReadAsDouble("ratio"));
			Assert.Equal(1234567890000L, loaded.ReadAsXPDateTime("when").GetTimeInMilliSeconds());
			Assert.Equal("inner", loaded.ReadAsIXPPropertyBag("inner").ReadAsString("name"));
			Assert.Equal(new object[] { "a", 2 }, loaded.ReadAsObject1DArray("list"));
			loaded.Write("list", new object[] { "a", 3 });
			// After one array element changes, Compare must report the bags as different.
			Assert.False(loaded.Compare(bag));
			string dir = Path.Combine(Path.GetTempPath(), "hof-props");
			Directory.CreateDirectory(dir);
			// A stale file from an earlier run is deleted, so the property is known to come from
			// this run's Save.
			File.Delete(Path.Combine(dir, "p.xml"));
			XPFileProperty props = new XPFileProperty(dir, "p.xml");
			props.SetProperty("colour", "blue");
			props.Save();
			// A fresh instance reads the saved value from disk.
			Assert.Equal("blue", new XPFileProperty(dir, "p.xml").GetProperty("colour"));
			Assert.True(File.Exists(Path.Combine(dir, "p.xml")));
		}

		[Fact]
		public void Localisation()
		{
			// The message resources are expected in data/openfoundation/msgs beside the test
			// assembly.
			string msgs = Path.Combine(Path.GetDirectoryName(typeof(OpenFoundationTests).Assembly.Location), "data", "openfoundation", "msgs");
			XPResourceManager manager = XPResourceManager.CreateResourceManager("instanceForTest:" + msgs);
			manager.LoadResources();
			// The message with id 1 in the Messages table, in German, has the two arguments filled
			// in.
			Assert.Equal("Ana hat 3 neue Nachrichten", manager.GetString(1, "Messages", "de", "Ana", 3));
			// From the Accept-Language list, fr-fr is passed over and de, the next entry, is
			// returned.
			Assert.Equal("de", manager.MapLocaleToSupportedUILangID("fr-fr,de;q=0.8,en;q=0.5"));
			// de-at maps to the supported de-de locale; en-us is the fallback.
			Assert.Equal("de-de", manager.MapLocaleToUISupportedLocaleID("de-at", "en-us"));
			Assert.Equal("German (Germany)", manager.GetDisplayLocaleFromLocaleID("de-de", "en"));
			Assert.Equal("de-at", new XPLocale("de", "at").GetShortName());
			// Formatting with a German locale gives a decimal comma.
			Assert.Equal("1,5 kg", XPFormat.Format(new XPLocale("de"), "{0} kg", 1.5));
		}

		[Fact]
		public void DatesAndTimeZones()
		{
			XPTimeZone berlin = XPTimeZone.GetTimeZone("Europe/Berlin");
			XPDateTime summer = new XPDateTime(1215000000000L);
			XPDateTime winter = new XPDateTime(1200000000000L);
			Assert.True(berlin.IsDaylightSavingTime(summer));
			// Offsets are in milliseconds: two hours for the summer instant and one hour for the
			// winter one.
			Assert.Equal(2 * 3600000L, berlin.GetUtcOffset(summer));
			Assert.Equal(3600000L, berlin.GetUtcOffset(winter));
			Assert.True(summer.After(winter));
			XPDateFormat format = XPDateFormat.GetDateTimeInstance(XPDateFormat.SHORT, XPDateFormat.SHORT, new XPLocale("en-US"), berlin);
			// The short en-US pattern is applied after converting the instant to Berlin time.
			Assert.Equal("7/2/08 2:00 PM", format.Format(summer));
			XPDateFormat date = XPDateFormat.GetDateInstance(XPDateFormat.MEDIUM, new XPLocale("en-US"), null);
			// Parsing with a null zone and then formatting again must give back the same text.
			Assert.Equal("Jul 2, 2008", date.Format(date.Parse("Jul 2, 2008")));
		}

		[Fact]
		public void XmlDomAndXsl()
		{
			XPDocument doc = XPBuilder.LoadDocumentFromString("<list><item name='a'/></list>");
			XPElement item = doc.CreateElement("item");
			item.SetAttribute("name", "b");
			doc.GetDocumentElement().AppendChild(item);
			XPNodeList items = doc.GetElementsByTagName("item");
			// The appended element is counted with the one parsed from the string.
			Assert.Equal(2, items.GetLength());
			Assert.Equal("b", ((XPElement)items.Item(1)).GetAttribute("name"));
			string xsl = Path.Combine(Path.GetTempPath(), "hof.xsl");
			// The stylesheet prints each item's name followed by the sep parameter as plain text.
			File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:param name='sep'/>"
				+ "<xsl:output method='text'/><xsl:template match='item'><xsl:value-of select='@name'/><xsl:value-of select='$sep'/></xsl:template></xsl:stylesheet>");
			XPXslTransform transform = new XPXslTransform();
			transform.Load(xsl);
			XPHashtable args = new XPHashtable();
			args.PutElement("sep", ";");
			XPStringBuilder output = new XPStringBuilder();
			// The args table supplies ";" for sep, so the two items give "a;b;".
			transform.Transform(doc, args, output);
			Assert.Equal("a;b;", output.ToString());
			// The same path is reused to check that an XML document loads from a file.
			File.WriteAllText(xsl, "<list><item/></list>");
			Assert.Equal("list", XPBuilder.LoadDocument(xsl).GetDocumentElement().GetTagName());
		}

		[Fact]
		public void WebWrappers()
		{
			// under Mono a new HttpContext swaps the process's configuration system for the web one: keep it in its own domain
			AppDomain web = AppDomain.CreateDomain("web", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				// A static method is passed, so no test instance has to cross into the other
				// domain.
				web.DoCallBack(WebWrappersInTheirDomain);
			}
			finally
			{
				// Unloading the domain discards the web configuration it set up.
				AppDomain.Unload(web);
			}
		}

		static void WebWrappersInTheirDomain()
		{
			// The query has a repeated key, a key with no value and a percent-encoded UTF-8 é.
			string query = "z=9&flag&a=1&c=%C3%A9&b=2&a=5";
			HttpRequest http = new HttpRequest("", "http://host/app/page.aspx?" + query, query);
			http.Cookies.Add(new HttpCookie("theme", "dark"));
			http.ContentEncoding = Encoding.UTF8;
			// The wrappers and the session work on HttpContext.Current, so it has to be set before
			// XPRequest is built.
			HttpContext.Current = new HttpContext(http, new HttpResponse(new StringWriter()));
			// An in-process session is attached, so GetSession has something to write to.
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("id", new SessionStateItemCollection(),
				new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			XPRequest request = new XPRequest(http);
			// Both values of the repeated key come back in query order.
			Assert.Equal(new[] { "1", "5" }, request.GetParameterValues("a"));
			// The values are joined as b, c, z: "2", the decoded é, and "9".
			Assert.Equal("2é9", request.GetParameterValue("b") + request.GetParameterValue("c") + request.GetParameterValue("z"));
			Assert.Equal("dark", request.GetCookies()[0].GetValue());
			request.GetSession().SetAttribute("user", "ana");
			// The wrapper writes through to the real ASP.NET session.
			Assert.Equal("ana", HttpContext.Current.Session["user"]);
			// HttpApplicationState has no public constructor, so it is created through Activator
			// with non-public access.
			XPApplication application = new XPApplication((HttpApplicationState)Activator.CreateInstance(typeof(HttpApplicationState), true));
			application.SetAttribute("hits", 1);
			Assert.Equal(1, application.GetAttribute("hits"));
			// A space becomes "+", é becomes %C3%A9, and & is HTML-escaped to &amp;.
			Assert.Equal("a+%C3%A9&amp;", XPHttpUtility.UrlEncode("a é", "UTF-8") + XPHttpUtility.HtmlEncode("&"));
			Assert.Equal("a é", XPHttpUtility.UrlDecode("a+%C3%A9", "UTF-8"));
			// an upload lands in the folder, a second one of the same name beside it under a unique name
			string folder = Path.Combine(Path.GetTempPath(), "uploads-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string saved in new[] { "report.txt", "report_2.txt" })
			{
				XPRequest upload = new XPRequest(new HttpContext(new Upload()).Request);
				upload.Save(folder);
				Assert.Equal(Path.Combine(folder, saved), upload.GetCompletePath());
				Assert.Equal("figures", File.ReadAllText(upload.GetCompletePath()));
				Assert.Equal("first quarter", upload.GetParameterValue("note"));
			}
			Directory.Delete(folder, true);
			// The current context is cleared once the test is done.
			HttpContext.Current = null;
		}

		// a multipart/form-data POST of the file report.txt, as the web server hands it on
		class Upload : SimpleWorkerRequest
		{
			/// <summary>
			/// The body has two parts separated by the boundary XX: a form field note and the file
			/// report.txt with the content figures.
			/// </summary>
			static readonly byte[] Body = Encoding.ASCII.GetBytes("--XX\r\nContent-Disposition: form-data; name=\"note\"\r\n\r\nfirst quarter\r\n"
				+ "--XX\r\nContent-Disposition: form-data; name=\"file\"; filename=\"report.txt\"\r\n"
				+ "Content-Type: text/plain\r\n\r\nfigures\r\n--XX--\r\n");

			public Upload() : base("/app", Path.GetTempPath(), "page.aspx", "", new StringWriter()) { }
			public override string GetHttpVerbName() { return "POST"; }
			public override string GetKnownRequestHeader(int index)
			{
				// Only the content type and content length headers are supplied; every other
				// header is null.
				return index == HeaderContentType ? "multipart/form-data; boundary=XX" : index == HeaderContentLength ? Body.Length.ToString() : null;
			}
			public override byte[] GetPreloadedEntityBody() { return Body; }
			/// <summary>
			/// Reporting the whole body as preloaded means the runtime reads only the bytes above.
			/// </summary>
			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		}

		[Fact]
		public void PlatformInfo()
		{
			// The test expects to run on Linux with no more specific distribution identified.
			Assert.Same(XPOperatingSystem.LINUX_UNIDENTIFIED, XPOperatingSystem.GetOperatingSystem());
			Assert.True(XPOperatingSystem.IsLinux() && XPOperatingSystem.IsUnix() && !XPOperatingSystem.IsWindows());
			Assert.Same(XPOSFamily.UNIX, XPOSFamily.GetOSFamily());
			Assert.Equal("linux", XPOperatingSystem.GetOSName());
		}

		[Fact]
		public void NumbersIgnoreTheCurrentCulture()
		{
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// A German culture would format 1.5 as "1,5", so it shows whether the library ignores
			// the thread culture.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.Equal("1.5", XPFormat.Format((XPLocale)null, 1.5));
				Assert.Equal(1.5, XPConvert.ToDouble("1.5"));
				XPPropertyBag bag = new XPPropertyBag();
				bag.Write("ratio", 0.25);
				bag.Write("when", new XPDateTime(1234567890000L));
				XPPropertyBag loaded = new XPPropertyBag();
				// The bag is round-tripped through XML text, and the loaded double and date must
				// not depend on the comma culture.
				loaded.LoadFromXML(bag.SaveToXML(0));
				Assert.Equal(0.25, loaded.ReadAsDouble("ratio"));
				Assert.Equal(1234567890000L, loaded.ReadAsXPDateTime("when").GetTimeInMilliSeconds());
			}
			finally
			{
				// The original culture is restored so that later tests are not affected.
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void CryptoRejectsWrongKeysAndForeignInput()
		{
			XPAESCrypto aes = new XPAESCrypto(XPCryptoType.AES_128);
			byte[] key = new byte[16];
			// A known key is used so the test can change one of its bytes afterwards.
			string cipher = aes.Encrypt("secret text", new byte[16], key);
			key[0] = 1;
			// Decrypting with a key changed in a single byte must fail with XPCryptoException.
			Assert.Throws<XPCryptoException>(() => aes.Decrypt(cipher, key));
			// An 8-byte key is the wrong length for AES-128, which uses 16 bytes.
			Assert.Throws<XPIllegalArgumentException>(() => aes.Decrypt(cipher, new byte[8]));
			// RC2 must reject a cipher string made by AES.
			Assert.Throws<XPIllegalArgumentException>(() => new XPRC2Crypto().Decrypt(cipher, "pw"));
			// Extra text in front of the cipher string makes decryption fail.
			Assert.Throws<XPCryptoException>(() => XPCrypto.Decrypt("r" + cipher, "pw"));
			IXPPKICrypto rsa = new XPRSACrypto();
			IXPPKIKeyPair keys = rsa.GenerateKeys(128, new XPSecureRandom());
			// A 128-bit key covers 16 bytes, so 40 characters are too long to encrypt in one
			// block.
			Assert.Throws<XPIllegalArgumentException>(() => rsa.Encrypt(new string('x', 40), keys.GetPublicKey()));
			Assert.Throws<XPIllegalArgumentException>(() => new XPRSAPublicKey("no key"));
		}
	}
}
