/*
 * Supplies cloud-service options whose alternate login host and login URI prefix are both empty
 * strings.
 */
namespace ALTEVO.CALLAREL.Client.DataAccess
{
    class AzureCloudServiceOptions : ICloudServiceOptions
    {
        public string AlternateLoginHost => string.Empty;

        public string LoginUriPrefix => string.Empty;
    }
}
