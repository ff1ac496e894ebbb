/*
 * Declares read access to a URL's parts: protocol, authority with or without port, port, several
 * path forms, file name and extension, query and fragment. It also declares HTTP and secure
 * checks, equality and a canonical form.
 */
using System;

namespace com.dalrilia.openkernel.http
{
	public interface IOKUrl
	{
		string GetProtocol();
		string GetAuthority();
		string GetAuthorityWithoutPort();
		string GetProtocolAndAuthority();
		int GetPort();
		string GetUrlPath();
		string GetFullPath();
		string GetPath();
		string GetFileName();
		string GetFileExtension();
		string GetQueryString();
		string GetFragment();
		bool IsHttpUrl();
		bool IsSecure();
		bool Equals(Object url);
		string ToString();
		string GetCanonicalForm();
	}
}
