/*
 * Same shape as DeviceLicenseResponse with no added members; its constructors pass features and
 * status straight to the base, so only the type differs.
 */
using System.Collections.Generic;

namespace WELDAVIK.Licensing.Shared
{
    public class ServiceLicenseResponse : DeviceLicenseResponse
    {
        public ServiceLicenseResponse() { }
        public ServiceLicenseResponse(List<string> allowedFeatures, LicenseStatus statusCode) : base(allowedFeatures, statusCode)
        {
        }

        public ServiceLicenseResponse(List<string> allowedFeatures, LicensingResponse licensingResponse) : base(allowedFeatures, licensingResponse)
        {
        }
    }
}
