/*
 * Defines the dotted identifier strings for each cloud application, grouped by comment into
 * product, platform, management portal and snapshot sections. Callers can share one name for an
 * application instead of repeating the literal.
 */
using ALTEVO.Cloud.Configuration.Shared;
using ALTEVO.Cloud.Configuration.Shared.Models;
using System;

namespace ALTEVO.Cloud.Configuration.Shared
{
    public static class ALTEVOCloudApplicationNames
    {
           // CALLAREL
      

        public static string CALLARELPlanningMobileBackend = "ALTEVO.Cloud.CALLAREL.Planning.MobileBackend";

        // Platform
        public static string ALTEVOLicensingAccessService = "ALTEVO.Cloud.Licensing.Access";
        public static string ALTEVOFileService = "ALTEVO.Cloud.FileService";
        public static string ALTEVODiscoveryService = "ALTEVO.Cloud.DiscoveryService";
        /// <summary>
        /// The field name has no prefix, but its value still starts with "ALTEVO.Cloud.".
        /// </summary>
        public static string DataSync = "ALTEVO.Cloud.DataSync";
        /// <summary>
        /// The CloudConnect values use "ALTEVO.CloudConnect." rather than "ALTEVO.Cloud.", so no
        /// single prefix covers every name here.
        /// </summary>
        public static string ALTEVOCloudConnectManagementService = "ALTEVO.CloudConnect.Management.Service";
        public static string ALTEVOCloudConnectConciergeService = "ALTEVO.CloudConnect.Concierge.Service";
        public static string ALTEVOCloudConnectExternalConnectorService = "ALTEVO.CloudConnect.ExternalConnector.Service";
        public static string ALTEVOCloudConnectExternalRouterService = "ALTEVO.CloudConnect.External.Router.Service";
        public static string ALTEVONotificationService = "ALTEVO.Cloud.Notification.Service";

        /// <summary>
        /// These three values begin with just "ALTEVO." and have no "Cloud" segment.
        /// </summary>
        public static string ALTEVOMonitoringFunc = "ALTEVO.Monitoring.Func";
        public static string MobileClient = "ALTEVO.MobileClient";
        public static string ALTEVOAutomationStatusService = "ALTEVO.Automation.Status.Service";

        // Management Portal 2.0
        public static string ALTEVOManagementPortalAPI = "ALTEVO.Management.Portal.API";
        public static string ALTEVOManagementPortalCustomer = "ALTEVO.Management.Portal.Customer";
        public static string ALTEVOManagementPortalInternal = "ALTEVO.Management.Portal.Internal";

        // SnapshotService
        public static string ALTEVOSnapshotService = "ALTEVO.SnapshotService";
    }
}
