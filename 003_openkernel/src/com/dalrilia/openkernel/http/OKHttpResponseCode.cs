/*
 * Names standard HTTP status codes as integer constants, several written in hexadecimal, and
 * classifies a code as an error when it is 400 or above.
 */
namespace com.dalrilia.openkernel.http
{
    public class OKHttpResponseCode
    {
        /// <summary>
        /// The hex values are the usual decimal codes: 0xca is 202, 0x191 is 401 and 0x1f6 is 502.
        /// </summary>
        public const int ACCEPTED = 0xca;
        public const int AMBIGUOUS = 300;
        public const int AUTH_REQUIRED = 0x191;
        public const int BAD_GATEWAY = 0x1f6;
        public const int BAD_METHOD = 0x195;
        public const int BAD_REQUEST = 400;
        public const int CONFLICT = 0x199;
        public const int CONTINUE = 100;
        public const int CREATED = 0xc9;
        public const int EXPECTATION_FAILED = 0x1a1;
        public const int FORBIDDEN = 0x193;
        public const int GATEWAY_TIMEOUT = 0x1f8;
        public const int GONE = 410;
        public const int LENGTH_REQUIRED = 0x19b;
        public const int NO_CONTENT = 0xcc;
        public const int NONE_ACCEPTABLE = 0x196;
        public const int NOT_FOUND = 0x194;
        public const int NOT_IMPLEMENTED = 0x1f5;
        public const int NOT_MODIFIED = 0x130;
        public const int OK = 200;
        public const int PARTIAL = 0xcb;
        public const int PARTIAL_CONTENT = 0xce;
        public const int PAYMENT_REQ = 0x192;
        public const int PRECOND_FAILED = 0x19c;
        public const int PROXY_AUTH_REQ = 0x197;
        public const int REDIRECT = 0x12d;
        public const int REDIRECT_KEEP_VERB = 0x133;
        public const int REDIRECT_METHOD = 0x12f;
        public const int REQUEST_TIMEOUT = 0x198;
        public const int REQUEST_TOO_LARGE = 0x19d;
        public const int REQUESTED_RANGE_NOT_SATISFIABLE = 0x1a0;
        public const int RESET_CONTENT = 0xcd;
        /// <summary>
        /// 0x1c1 is 449.
        /// </summary>
        public const int RETRY_WITH = 0x1c1;
        public const int SERVER_ERROR = 500;
        public const int SERVICE_NA = 0x1f7;
        public const int TEMP_REDIRECT = 0x12e;
        public const int UNSUPPORTED_MEDIA = 0x19f;
        public const int URI_TOO_LONG = 0x19e;
        public const int USE_PROXY = 0x131;
        public const int VERSION_NOT_SUP = 0x1f9;

        public OKHttpResponseCode()
        {
        }

        /// <summary>
        /// 0x18f is 399, so 404 and 500 count as errors, while 304 and every other 1xx to 3xx code,
        /// as well as zero and negative values, do not.
        /// </summary>
        public static bool IsError(int iResponseCode)
        {
            return (iResponseCode > 0x18f);
        }
    }
}
