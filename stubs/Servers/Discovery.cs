// Stands in for the discovery service: hands out this process's own loopback URLs and AD app ids for the environment's applications.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using WELDAVIK.Discovery.Shared;

namespace CALLAREL.Servers
{
    public static class Discovery
    {
        public static void Map(WebApplication app, ServerState state)
        {
            app.MapGet("/discovery/application/{environmentId}/{applicationId}", (HttpRequest request, string environmentId, string applicationId) =>
            {
                if (Tokens.Bearer(request) == null)
                    return ServerState.Error(401, "A valid bearer token is required.");
                var environment = state.Data["Environment"];
                var application = environment["Applications"].FirstOrDefault(a => (string)a["ApplicationId"] == applicationId);
                if ((string)environment["EnvironmentId"] != environmentId || application == null)
                    return ServerState.Error(404, $"Application {applicationId} is not registered in environment {environmentId}.");
                return ServerState.Json(new Application(environmentId, applicationId, (string)application["Name"], (string)application["ApplicationADId"], state.BaseUrl + (string)application["Path"]));
            });
        }

        /// <summary>
        /// The path under which the application with this id is served.
        /// </summary>
        public static string PathOf(ServerState state, string applicationId)
        {
            return (string)state.Data["Environment"]["Applications"].First(a => (string)a["ApplicationId"] == applicationId)["Path"];
        }
    }
}
