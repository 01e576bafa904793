/*
 * String constants: OperationPropertyName and twelve operation names, ten of which are spelled
 * exactly like message classes such as ClientBase and RevokeScopeUser; renaming such a class
 * leaves its constant unchanged, so both must be edited together.
 */
namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class OperationNames
    {
        public const string OperationPropertyName = "MessageName";

        public const string RegisterDevice = "RegisterDevice";
        public const string UnregisterDevice = "UnregisterDevice";
        public const string DeviceAccessLicense = "DeviceAccessLicense";
        public const string RevokeDeviceAccessLicense = "RevokeDeviceAccessLicense";
        public const string ScopeBase = "ScopeBase";
        public const string RevokeScopeTenant = "RevokeScopeTenant";
        public const string UserScopeSync = "UserScopeSync";
        public const string RevokeScopeUser = "RevokeScopeUser";
        public const string ClientBase = "ClientBase";
        public const string RevokeClientTenant = "RevokeClientTenant";
        public const string UserClientSync = "UserClientSync";
        public const string RevokeClientUser = "RevokeClientUser";
    }
}
