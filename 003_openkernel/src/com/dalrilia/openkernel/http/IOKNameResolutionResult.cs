/*
 * Declares the two outcomes of resolving a host name, either an address or an XPException, each
 * passed with a state object.
 */
using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.http
{
	public interface IOKNameResolutionResult
	{
        void OnResolve(string hostName, Object state,  OKIPAddress address);
        void OnResolve(string hostName, Object state, XPException exception);
	}
}
