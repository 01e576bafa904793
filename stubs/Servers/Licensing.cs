// Stands in for the licensing service: the environment's scopes and clients and the app settings from the data; it grants no device licence.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using WELDAVIK.Licensing.Shared;

namespace CALLAREL.Servers
{
    public static class Licensing
    {
        public static void Map(WebApplication app, ServerState state)
        {
            var api = app.MapGroup(Discovery.PathOf(state, "ALTEVO.Cloud.Licensing.Access") + "/api/v1.0");

            api.MapGet("environments/{environmentId}/scopes", (HttpRequest request, string environmentId) =>
            {
                var token = Tokens.Bearer(request);
                if (token == null)
                    return ServerState.Error(401, "A valid bearer token is required.");
                if ((string)state.Data["Environment"]["EnvironmentId"] != environmentId)
                    return ServerState.Error(404, $"Environment {environmentId} does not exist.");
                return ServerState.Json(state.Data["Scopes"].Where(s => (string)s["TenantId"] == (string)token["tid"])
                    .Select(s => new ScopeResponse { ScopeId = (string)s["ScopeId"], Name = (string)s["Name"], Description = (string)s["Description"] }).ToList());
            });

            api.MapGet("environments/{environmentId}/scopes/{scopeId}/clients", (HttpRequest request, string environmentId, string scopeId) =>
            {
                var token = Tokens.Bearer(request);
                if (token == null)
                    return ServerState.Error(401, "A valid bearer token is required.");
                if ((string)state.Data["Environment"]["EnvironmentId"] != environmentId || state.Scope(token, scopeId) == null)
                    return ServerState.Error(404, $"Scope {scopeId} does not exist.");
                return ServerState.Json(state.Data["Clients"].Where(c => (string)c["ScopeId"] == scopeId)
                    .Select(c => new ClientResponse { ClientId = (string)c["ClientId"], ScopeId = scopeId, Name = (string)c["Name"], Description = (string)c["Description"] }).ToList());
            });

            api.MapGet("appsettings", (HttpRequest request) =>
                Tokens.Bearer(request) == null ? ServerState.Error(401, "A valid bearer token is required.") : ServerState.Json(state.Data["AppSettings"]));

            // A licence server stand-in grants nothing: every registration and removal is refused.
            api.MapPost("devicelicenses", async (HttpRequest request) =>
            {
                var error = await CheckDeviceRequest(request);
                return error ?? ServerState.Json(new DeviceLicenseResponse(new List<string>(), LicenseStatus.AccessForbidden));
            });

            api.MapDelete("devicelicenses", async (HttpRequest request) =>
            {
                var error = await CheckDeviceRequest(request);
                return error ?? ServerState.Json(new LicensingResponse(LicenseStatus.AccessForbidden));
            });
        }

        private static async System.Threading.Tasks.Task<IResult> CheckDeviceRequest(HttpRequest request)
        {
            if (Tokens.Bearer(request) == null)
                return ServerState.Error(401, "A valid bearer token is required.");
            try
            {
                var body = await ServerState.ReadBody(request);
                if (body?.ToObject<DeviceLicenseRequest>() == null)
                    return ServerState.Error(400, "A device licence request is required.");
            }
            catch (JsonException e)
            {
                return ServerState.Error(400, e.Message);
            }
            return null;
        }
    }
}
