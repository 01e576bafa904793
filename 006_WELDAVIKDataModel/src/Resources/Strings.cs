/*
 * Declares one string constant per localization key. Each constant's value is its own name through
 * nameof, so the key text and the identifier cannot differ. Each key is the enum type name, an
 * underscore and the member name, as in IndmPriority_High. The keys are grouped by enum and sorted
 * alphabetically within each group.
 */
namespace WELDAVIK.DataModel.Resources
{
    /// <summary>
    /// Localization keys of the enum descriptions; the app's localizer resolves each key to its text.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Because these are const strings, they can be used as attribute arguments, which must be
        /// compile-time constants.
        /// </summary>
        public const string IndmDurationType_Afternoon = nameof(IndmDurationType_Afternoon);
        public const string IndmDurationType_Allday = nameof(IndmDurationType_Allday);
        public const string IndmDurationType_Morning = nameof(IndmDurationType_Morning);
        public const string IndmPriority_High = nameof(IndmPriority_High);
        public const string IndmPriority_Low = nameof(IndmPriority_Low);
        public const string IndmPriority_Medium = nameof(IndmPriority_Medium);
        public const string IndmPriority_NotSet = nameof(IndmPriority_NotSet);
        public const string IndmServiceCodeType_ConditionCode = nameof(IndmServiceCodeType_ConditionCode);
        public const string IndmServiceCodeType_ConditionCodeExtended = nameof(IndmServiceCodeType_ConditionCodeExtended);
        public const string IndmServiceCodeType_ErrorCode = nameof(IndmServiceCodeType_ErrorCode);
        public const string IndmServiceCodeType_RepairCode = nameof(IndmServiceCodeType_RepairCode);
        public const string IndmServiceCodeType_SymptomCode = nameof(IndmServiceCodeType_SymptomCode);
        /// <summary>
        /// Renaming a constant also changes its value, so the matching localization resource entry
        /// must be renamed with it.
        /// </summary>
        public const string IndmServiceRequestStatus_Created = nameof(IndmServiceRequestStatus_Created);
        public const string IndmServiceRequestStatus_Finished = nameof(IndmServiceRequestStatus_Finished);
        public const string IndmServiceRequestStatus_Sent = nameof(IndmServiceRequestStatus_Sent);
        public const string IndmTimeSyncStatus_Failed = nameof(IndmTimeSyncStatus_Failed);
        public const string IndmTimeSyncStatus_Offline = nameof(IndmTimeSyncStatus_Offline);
        public const string IndmTimeSyncStatus_Processed = nameof(IndmTimeSyncStatus_Processed);
        public const string IndmTimeSyncStatus_Sent = nameof(IndmTimeSyncStatus_Sent);
        public const string IndmTimeType_CheckIn = nameof(IndmTimeType_CheckIn);
        public const string IndmTimeType_CheckOut = nameof(IndmTimeType_CheckOut);
        public const string IndmTimeType_PauseIndication = nameof(IndmTimeType_PauseIndication);
        public const string IndmUsageType_External = nameof(IndmUsageType_External);
        public const string IndmUsageType_Internal = nameof(IndmUsageType_Internal);
        public const string IndmUsageType_Personal = nameof(IndmUsageType_Personal);
        /// <summary>
        /// The vacation request state has six keys, and each one needs its own entry in the
        /// localization resources.
        /// </summary>
        public const string IndmVacationRequestState_Approved = nameof(IndmVacationRequestState_Approved);
        public const string IndmVacationRequestState_CancelRequested = nameof(IndmVacationRequestState_CancelRequested);
        public const string IndmVacationRequestState_Canceled = nameof(IndmVacationRequestState_Canceled);
        public const string IndmVacationRequestState_Created = nameof(IndmVacationRequestState_Created);
        public const string IndmVacationRequestState_Rejected = nameof(IndmVacationRequestState_Rejected);
        public const string IndmVacationRequestState_Sent = nameof(IndmVacationRequestState_Sent);
    }
}
