/*
 * Nineteen public string constants, one per built-in sort group, each equal to its constant's name
 * without the trailing Id. Because they are const, their values are copied into calling code when
 * that code compiles.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// Ids of the built-in sort groups; each id keys its stored sort definitions.
    /// </summary>
    public static class PredefinedSortGroup
    {
        /// <summary>
        /// Each value is the key that its group's sort definitions are stored under. Editing a text
        /// here would leave definitions saved under the old text unmatched, and a new group needs a
        /// value that no other constant uses.
        /// </summary>
        public const string SortGroupMyTasksId = "SortGroupMyTasks";
        public const string SortGroupAssistantTasksId = "SortGroupAssistantTasks";
        public const string SortGroupWorkingTimesId = "SortGroupWorkingTimes";
        public const string SortGroupMaterialsId = "SortGroupMaterials";
        public const string SortGroupAttachmentsId = "SortGroupAttachments";
        public const string SortGroupProtocolsId = "SortGroupProtocols";
        public const string SortGroupContactsId = "SortGroupContacts";
        public const string SortGroupChecklistId = "SortGroupChecklist";
        public const string SortGroupSystemDocumentsId = "SortGroupSystemDocuments";
        public const string SortGroupExpensesId = "SortGroupExpenses";
        public const string SortGroupCoworkersId = "SortGroupCoworkers";
        public const string SortGroupServiceCodesId = "SortGroupServiceCodes";
        public const string SortGroupServiceRequestsId = "SortGroupServiceRequests";
        public const string SortGroupEmailTemplatesId = "SortGroupEmailTemplates";
        public const string SortGroupTemplatesId = "SortGroupTemplates";
        public const string SortGroupStockListId = "SortGroupStockList";
        public const string SortGroupActivitiesId = "SortGroupActivities";
        public const string SortGroupServiceSystemsId = "SortGroupServiceSystems";
        public const string SortGroupVacationsId = "SortGroupVacations";
    }
}
