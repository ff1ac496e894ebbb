/*
 * Defines the request processing states as shared instances, each with a numeric status ID, a
 * description and a terminal flag. The non-terminal states are numbered -1 through 6, following
 * the steps their descriptions name, from INITIALIZING to RECEIVING_RESPONSE_BODY. ERROR, DONE,
 * CANCELED, LINKED and STREAMING are marked terminal.
 */
namespace com.dalrilia.openkernel.http
{
    public class OKHttpRequestState
    {
        public static readonly OKHttpRequestState ERROR = new OKHttpRequestState(8, "There was an error while processing this request.", true);
        public static readonly OKHttpRequestState DONE = new OKHttpRequestState(7, "Processing of this request has completed successfully.", true);
        /// <summary>
        /// CANCELED has the same status ID as ERROR, 8, so code that must tell them apart has to
        /// compare the instances and not the IDs.
        /// </summary>
        public static readonly OKHttpRequestState CANCELED = new OKHttpRequestState(8, "The request was canceled by the client.", true);
        public static readonly OKHttpRequestState WAITING_FOR_RESPONSE = new OKHttpRequestState(4, "Waiting for the response from the remote host.");
        public static readonly OKHttpRequestState RECEIVING_RESPONSE_HEADERS = new OKHttpRequestState(5, "Receiving response data from the remote host.");
        public static readonly OKHttpRequestState RECEIVING_RESPONSE_BODY = new OKHttpRequestState(6, "Receiving response body from the remote host.");
        public static readonly OKHttpRequestState SENDING_REQUEST_HEADERS = new OKHttpRequestState(2, "Sending request headers to the remote host.");
        public static readonly OKHttpRequestState SENDING_REQUEST_BODY = new OKHttpRequestState(3, "Sending request body to the remote host.");
        public static readonly OKHttpRequestState CONNECTING_TO_HOST = new OKHttpRequestState(1, "Trying to establish a socket connection to the remote host.");
        public static readonly OKHttpRequestState RESOLVING_HOSTNAME = new OKHttpRequestState(0, "Waiting for the DNS resolution to complete.");
        public static readonly OKHttpRequestState INITIALIZING = new OKHttpRequestState(-1, "Request object has not been submitted.");
        public static readonly OKHttpRequestState LINKED = new OKHttpRequestState(9, "Processing of this request has completed successfully and another request was issued.", true);
        /// <summary>
        /// STREAMING is terminal for this object: its description says control has passed to the
        /// client app while the body is streamed.
        /// </summary>
        public static readonly OKHttpRequestState STREAMING = new OKHttpRequestState(10, "The body of the response is being streamed through. Control passed to the client app.", true);
        private bool m_bIsTerminalState;
        private int m_iStatusID;
        private string m_strDescription;

        private OKHttpRequestState()
        {
        }

        /// <summary>
        /// The two-argument form creates a non-terminal state.
        /// </summary>
        public OKHttpRequestState(int iStatusID, string strDescription) : this(iStatusID, strDescription, false)
        {
        }

        /// <summary>
        /// The constructor is public, so states beyond the predefined ones can be made; with Equals
        /// not overridden, two states are equal only if they are the same instance.
        /// </summary>
        public OKHttpRequestState(int iStatusID, string strDescription, bool bIsTerminalState)
        {
            this.m_iStatusID = iStatusID;
            this.m_strDescription = strDescription;
            this.m_bIsTerminalState = bIsTerminalState;
        }

        public virtual int GetStatusID()
        {
            return this.m_iStatusID;
        }

        public virtual string GetStatusDescription()
        {
            return this.m_strDescription;
        }

        public virtual bool IsTerminalState()
        {
            return this.m_bIsTerminalState;
        }
    }
}
