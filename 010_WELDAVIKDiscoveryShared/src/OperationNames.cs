/*
 * Gathers the operation strings carried in MessageBase.MessageName. The application and
 * environment entries come from nameof on the message classes' constants, so they follow those
 * identifiers rather than the constants' values; tenant and customer client entries are literals.
 */
using WELDAVIK.Discovery.Shared;

namespace WELDAVIK.Discovery.Shared
{
    public class OperationNames
    {
        /// <summary>
        /// Yields the C# property name as declared, "MessageName".
        /// </summary>
        public const string OperationPropertyName = nameof(MessageBase.MessageName);

        public const string AddApplication = nameof(ApplicationSync.MessageNames.AddApplication);
        public const string RemoveApplication = nameof(ApplicationSync.MessageNames.RemoveApplication);

        public const string AddEnvironment = nameof(EnvironmentSync.MessageNames.AddEnvironment);
        public const string RemoveEnvironment = nameof(EnvironmentSync.MessageNames.RemoveEnvironment);

        public const string AddTenant = "AddTenant";
        public const string RemoveTenant = "RemoveTenant";

        public const string AddCustomerClient = "AddCustomerClient";
        public const string RemoveCustomerClient = "RemoveCustomerClient";
    }
}
