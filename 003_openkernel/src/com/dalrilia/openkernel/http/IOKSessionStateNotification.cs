/*
 * Declares callbacks for a cookie set under a segment and for a change of preferred host address.
 */
namespace com.dalrilia.openkernel.http
{
	public interface IOKSessionStateNotification
	{
		void OnSetCookie(string strSegment, IOKHttpCookie cookie);
        void OnPreferedHostChange(string strHost, OKIPAddress address);
	}
}
