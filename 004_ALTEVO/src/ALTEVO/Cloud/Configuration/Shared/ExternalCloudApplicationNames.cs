/*
 * Names external cloud applications; it holds only the Microsoft Graph identifier.
 */
using ALTEVO.Cloud.Configuration.Shared;
using ALTEVO.Cloud.Configuration.Shared.Models;

namespace ALTEVO.Cloud.Configuration.Shared
{
    public static class ExternalCloudApplicationNames
    {

        public static string MicrosoftGraph = "Microsoft.Graph";
    }
}
