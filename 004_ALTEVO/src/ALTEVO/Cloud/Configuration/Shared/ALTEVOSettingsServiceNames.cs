/*
 * Defines one constant short service name for the mobile backend.
 */
namespace ALTEVO.Cloud.Configuration.Shared
{
    public class ALTEVOSettingsServiceNames
    {
        public const string MobileBackendService = "mobileback";
    }
}
