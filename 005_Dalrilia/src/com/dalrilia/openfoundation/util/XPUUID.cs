using System;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
    /// XPUUID is a basic class for generating UID's between openfoundation_java.jar and openfoundation_dotnet.dll
	/// </summary>
	public class XPUUID
	{
        /// <summary>
        /// Returns a XPUUID that is a unique identifier.
        /// </summary>
        /// <returns>A string representation of a GUID</returns>
        public static String GenerateUUID()
        {
            String str_uuid;
            try
            {
                // The default GUID text is 36 characters with hyphens. Upper-cased and wrapped in
                // braces it becomes 38, in the form {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
                str_uuid = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
            }
            catch (Exception ex)
            {
                throw XPException.GetInstance(ex);
            }

            return str_uuid;
        }

	}
}
