/*
 * Holds the path suffix added to each service's base URI; the four services shown all use "/api".
 */
namespace ALTEVO.Cloud.Configuration.Shared
{
    public class ALTEVOServiceUriPostfixes
    {
        //fileservice
        public const string ALTEVOFileServiceUriPostfix = "/api";

        //licensing service
        public const string ALTEVOLicensingAccessUriPostfix = "/api";

        //monitoring
        public const string ALTEVOMonitoringUriPostfix = "/api";

        //snapshotService
        public const string ALTEVOSnapshotServiceUriPostfix = "/api";
    }
}
