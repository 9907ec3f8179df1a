/*
 * Translates license plan names into LicenseActivation.LicenseProduct values and holds one
 * HttpClient that other license code, such as MachineDeactivator, reuses for its requests.
 */
using System.Net.Http;

namespace Brilemex
{
    public static class LicenseCatalog
    {
        /// <summary>
        /// Created once for the type and shared by every caller of Client.
        /// </summary>
        static readonly HttpClient httpClient = new HttpClient();

        public static HttpClient Client
        {
            get
            {
                return httpClient;
            }
        }

        public static LicenseActivation.LicenseProduct GetLicenseType(string name)
        {
            switch (name)
            {
                case "pilot-program":
                    return LicenseActivation.LicenseProduct.Edition0;

                case "studio":
                    return LicenseActivation.LicenseProduct.Edition3;

                case "indie":
                    return LicenseActivation.LicenseProduct.Edition2;

                case "free":
                    return LicenseActivation.LicenseProduct.Edition1;

                case "enterprise":
                    return LicenseActivation.LicenseProduct.Edition4;

                // Null and any unrecognized name fall back to Edition1, the same result as "free".
                default:
                    return LicenseActivation.LicenseProduct.Edition1;
            }
        }
    }
}
