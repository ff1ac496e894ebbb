using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.http
{
	public interface IOKHttpCookie
	{
		/// <summary>
		/// TOString, spelled with a capital TO, is a separate member and does not override
		/// object.ToString.
		/// </summary>
		string TOString();
		/// <summary>
		/// Each getter and setter share one name and differ only by parameters, so a property
		/// cannot replace a pair.
		/// </summary>
		string Name();
		/// <summary>
		/// Sets the cookie name.
		/// </summary>
		void Name(string name);
		/// <summary>
		/// Sets the cookie value.
		/// </summary>
		void Value(string value);
		/// <summary>
		/// Returns the cookie value.
		/// </summary>
		string Value();
		/// <summary>
		/// Returns true if the cookie is secure.
		/// </summary>
		bool Secure();
		/// <summary>
        /// Sets the cookie security flag.
		/// </summary>
		void Secure(bool bSecure);
		/// <summary>
		/// The date the cookie expires
		/// </summary>
		XPDateTime DateExpire();
		/// <summary>
		/// Sets the date the cookies expires
		/// </summary>
		void DateExpire(XPDateTime expireDate);
		/// <summary>
        /// Returns the cookie path.
		/// </summary>
		string Path();
		/// <summary>
        /// Sets the cookie path.
		/// </summary>
		void Path(string path);
		/// <summary>
		/// Sets the cookie domain.
		/// </summary>
		void Domain(string strDomain);
		/// <summary>
		/// Returns the cookie domain.
		/// </summary>
		string Domain();
		/// <summary>
		/// Returns true if the cookie is expired.
		/// </summary>
		bool Expired();
		/// <summary>
		/// Returns true if this cookie is "more specific" than that one.
		/// </summary>
		bool MoreSpecificThan(IOKHttpCookie that);
	}
}
