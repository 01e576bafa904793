/*
 * Status carrier for licensing results; the StatusCode setter keeps StatusText equal to the enum
 * member's name.
 */
namespace WELDAVIK.Licensing.Shared
{
    public class LicensingResponse
    {
        /// <summary>
        /// The parameterless constructor never calls the setter, so StatusCode reads
        /// LicenseNotFound while StatusText stays null.
        /// </summary>
        private LicenseStatus _statusCode = LicenseStatus.LicenseNotFound;
        public LicensingResponse() { }
        public LicensingResponse(LicenseStatus statusCode)
        {
            StatusCode = statusCode;
        }

        public LicensingResponse(LicensingResponse licensingResponse)
        {
            StatusCode = licensingResponse.StatusCode;
        }

        public LicenseStatus StatusCode
        {
            get
            {
                return _statusCode;
            }
            set
            {
                _statusCode = value;
                // An undefined value such as (LicenseStatus)99 gives a null name.
                StatusText = System.Enum.GetName(typeof(LicenseStatus), _statusCode);
            }
        }

        public string StatusText { get; set; }
    }
}
