/*
 * Keeps per-list sort settings: a set of named sort groups, each an ordered list of sort
 * definitions (property name, direction, active flag, sequence), stored in preferences and turned
 * into Syncfusion sort descriptors for list views. A group is stored as a small record holding its
 * title resource code and the ids of its definitions, and each definition is stored as its own
 * entry keyed by its id. Reading a group first looks for that stored record; when none exists it
 * builds the hard-coded defaults instead, without writing them. In both cases display texts are
 * localized on read. Saving clears those texts before writing. RestoreDefaults and ResetAsync
 * overwrite stored data with freshly built defaults for one group or for every predefined group.
 */
namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    #region

    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
    using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
    using ALTEVO.CALLAREL.Client.Interfaces.Settings;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Models.Settings;

    using Newtonsoft.Json;

    using Prism.Events;
    using Syncfusion.DataSource;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using SortDefinition = ALTEVO.CALLAREL.Client.Models.SortDefinition;
    using ListSortDirection = ALTEVO.CALLAREL.Client.Interfaces.Settings.ListSortDirection;

    #endregion

    /// <summary>
    /// Implements ISortSettings on top of BaseSettings, which receives the event aggregator and the
    /// lazily resolved app settings provider; ResetAsync is the override that base type calls for.
    /// </summary>
    public class SortSettings : BaseSettings, ISortSettings
    {
        #region Fields

        /// <summary>
        /// Key-value store used for both group records and individual sort definitions; group ids
        /// and definition ids share its key space.
        /// </summary>
        private readonly IPreferencesExtended _preferences;

        /// <summary>
        /// Turns resource codes into display text for group titles and definition names on every
        /// read.
        /// </summary>
        private readonly ILocalizer _localizer;

        #endregion

        #region Constructor

        /// <summary>
        /// The app settings provider arrives as Lazy and is handed to the base type unresolved.
        /// </summary>
        public SortSettings(IPreferencesExtended preferences, ILocalizer localizer, Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator)
            : base(eventAggregator, appSettingsProvider)
        {
            // Both guards run before any field is assigned, so a missing dependency fails at
            // construction rather than on first read or save.
            Ensure.NotNull(preferences);
            Ensure.NotNull(localizer);

            _preferences = preferences;
            _localizer = localizer;
        }

        #endregion

        #region Implementation of ISortSettings
        /// <summary>
        /// Builds a new list of the 19 group ids on every access. _GetDefault uses it as an
        /// allow-list, and _GetDefaultSortGroups iterates it in this order. Each id here has a
        /// matching branch in _GetDefault, so an id added here also needs a branch there to get
        /// defaults.
        /// </summary>
        public List<string> PredefinedSortDefinitionIds => new List<string>()
        {
            PredefinedSortGroup.SortGroupMyTasksId,
            PredefinedSortGroup.SortGroupAssistantTasksId,
            PredefinedSortGroup.SortGroupWorkingTimesId,
            PredefinedSortGroup.SortGroupMaterialsId,
            PredefinedSortGroup.SortGroupAttachmentsId,
            PredefinedSortGroup.SortGroupProtocolsId,
            PredefinedSortGroup.SortGroupContactsId,
            PredefinedSortGroup.SortGroupChecklistId,
            PredefinedSortGroup.SortGroupSystemDocumentsId,
            PredefinedSortGroup.SortGroupExpensesId,
            PredefinedSortGroup.SortGroupCoworkersId,
            PredefinedSortGroup.SortGroupServiceCodesId,
            PredefinedSortGroup.SortGroupServiceRequestsId,
            PredefinedSortGroup.SortGroupEmailTemplatesId,
            PredefinedSortGroup.SortGroupTemplatesId,
            PredefinedSortGroup.SortGroupStockListId,
            PredefinedSortGroup.SortGroupActivitiesId,
            PredefinedSortGroup.SortGroupServiceSystemsId,
            PredefinedSortGroup.SortGroupVacationsId,
        };

        /// <summary>
        /// Yields an empty list, never null, when the group id has neither stored data nor
        /// defaults, so callers can apply the result directly.
        /// </summary>
        public List<SortDescriptor> GetSfListSortDescriptors(string sortGroupId)
        {
            var result = new List<SortDescriptor>();
            var sortGroup = GetSortGroup(sortGroupId);

            if (sortGroup != null)
            {
                // Only active definitions become descriptors, ordered by Sequence. With the My
                // Tasks defaults, Sequence, Start and Name are active and Reference and Company
                // are not, giving three ascending descriptors in that order.
                foreach (var isd in sortGroup.SortDefinitions.Where(t => t.IsActive).OrderBy(x => x.Sequence))
                {
                    // The app's own direction enum is mapped by hand: Ascending stays ascending
                    // and every other value becomes Syncfusion Descending.
                    result.Add(new SortDescriptor
                    {
                        PropertyName = isd.PropertyName,
                        Direction = isd.SortDirection == ListSortDirection.Ascending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null only when nothing is stored under the id and _GetDefault has no defaults
        /// for it. A stored record always wins, so title codes or definitions added to the defaults
        /// later are not seen for that group until RestoreDefaults or ResetAsync rewrites it.
        /// </summary>
        public ISortGroup GetSortGroup(string sortGroupId)
        {
            // The group record is read under the group id itself, the same key SaveSortGroup
            // writes it to.
            var sortGroupDto = _preferences.GetObject<SortGroupDto>(sortGroupId);

            // A fresh result object, so callers can reorder or edit its list without touching
            // stored data until they call SaveSortGroup.
            SortGroup result = new SortGroup
            {
                Id = sortGroupId,
                SortDefinitions = new List<ISortDefinition>()
            };

            if (sortGroupDto == null)
            {
                // Defaults are only built here, not persisted; the group stays unstored until
                // something saves it.
                var dSortGroup = _GetDefault(sortGroupId);

                if (dSortGroup == null)
                {
                    return null;
                }

                result.TitleResxCode = dSortGroup.TitleResxCode;

                // Defaults come without display text, so names are localized here just as
                // _GetSortDefinition does on the stored path. The default objects are new on every
                // _GetDefault call, so setting the text does not leak into later calls.
                foreach (var sortDef in dSortGroup.SortDefinitions)
                {
                    sortDef.DisplayName = _GetSortDefinitionDisplayName(sortDef);
                }

                // OrderBy is stable, so definitions with equal Sequence keep their list order.
                result.SortDefinitions.AddRange(dSortGroup.SortDefinitions.OrderBy(t => t.Sequence));
            }
            else
            {
                result.TitleResxCode = sortGroupDto.TitleResxCode;

                // Definitions are resolved one by one from their own preference entries, in the
                // order of the stored id list.
                List<ISortDefinition> filterDefinitions = new List<ISortDefinition>();
                foreach (var sortDefinitionId in sortGroupDto.SortDefinitionsIds)
                {
                    var sortDefinition = _GetSortDefinition(sortDefinitionId);
                    // Ids whose entry is missing are skipped silently. A stored group whose ids
                    // all fail to resolve comes back with an empty list rather than null.
                    if (sortDefinition != null)
                    {
                        filterDefinitions.Add(sortDefinition);
                    }
                }

                // Sorted by Sequence; ties keep the order of the stored id list.
                result.SortDefinitions.AddRange(filterDefinitions.OrderBy(t => t.Sequence));
            }

            // Computed after both branches so stored and default groups get the same title
            // fallback.
            result.Title = _GetGroupTitle(result.TitleResxCode);

            return result;
        }

        /// <summary>
        /// Unknown or empty ids have no defaults and leave stored data unchanged. Known ids get
        /// their group record and every default definition overwritten. Entries for definition ids
        /// no longer in the defaults are not removed, but they stop being referenced.
        /// </summary>
        public void RestoreDefaults(string sortGroupId)
        {
            var defaultSortGroup = _GetDefault(sortGroupId);

            if (defaultSortGroup != null)
            {
                SaveSortGroup(defaultSortGroup);
            }
        }

        /// <summary>
        /// Writes defaults for every predefined group synchronously and returns an already
        /// completed task.
        /// </summary>
        public override Task ResetAsync()
        {
            foreach (var dFilterGroup in _GetDefaultSortGroups())
            {
                SaveSortGroup(dFilterGroup);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Persists the group record first, then each definition. The list order at call time
        /// becomes the stored id order, which GetSortGroup uses to break Sequence ties.
        /// </summary>
        public void SaveSortGroup(ISortGroup sortGroup)
        {
            Ensure.NotNull(sortGroup);
            Ensure.NotNull(sortGroup.SortDefinitions);

            // The record keeps only ids and the title code; definitions are written separately in
            // the loop below.
            var sortGroupDto = _GetSortGroupDto(sortGroup);
            _preferences.SetObject(sortGroupDto.Id, sortGroupDto);

            foreach (var sortDefinition in sortGroup.SortDefinitions)
            {
                // The localized name is cleared before writing so language-dependent text is never
                // stored; it is rebuilt from the resource code on each read. This also clears
                // DisplayName on the caller's own objects, so a group shown after saving needs to
                // be read again for its names.
                sortDefinition.DisplayName = null;
                // Each definition must be a concrete SortDefinition, or the cast throws
                // InvalidCastException. Groups from GetSortGroup or _GetDefault satisfy this
                // because both only create SortDefinition instances.
                _preferences.SetObject(sortDefinition.Id, (SortDefinition)sortDefinition);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Groups without a title resource code share the general title; most default groups set
        /// none and end up here.
        /// </summary>
        private string _GetGroupTitle(string resxCode)
        {
            if (!resxCode.IsNullOrEmpty())
            {
                return _localizer.GetText(resxCode);
            }
            
            return _localizer.GetText("Srt_GeneralTitle");
        }

        /// <summary>
        /// Falls back to the raw property name when there is no resource code, so a definition
        /// always has some text.
        /// </summary>
        private string _GetSortDefinitionDisplayName(ISortDefinition sd)
        {
            if (!sd.DisplayNameResxCode.IsNullOrEmpty())
            {
                return _localizer.GetText(sd.DisplayNameResxCode);
            }

            return sd.PropertyName;
        }

        /// <summary>
        /// Returns null when no entry exists for the id; GetSortGroup relies on that to skip it.
        /// </summary>
        private ISortDefinition _GetSortDefinition(string id)
        {
            var sortDefinition = _preferences.GetObject<SortDefinition>(id);

            if (sortDefinition != null)
            {
                // Localized at read time because SaveSortGroup stores definitions without their
                // display name.
                sortDefinition.DisplayName = _GetSortDefinitionDisplayName(sortDefinition);
            }

            return sortDefinition;
        }

        /// <summary>
        /// Builds the factory defaults for one group as new objects on every call. Definition ids
        /// follow the pattern groupId_n, so for group id G they are G_0, G_1 and so on, and those
        /// become the preference keys when saved. Ids not in PredefinedSortDefinitionIds return
        /// null before any branch is tried.
        /// </summary>
        private ISortGroup _GetDefault(string sortGroupId)
        {
            if (string.IsNullOrEmpty(sortGroupId)) return null;

            if (!PredefinedSortDefinitionIds.Contains(sortGroupId)) return null;

            if (sortGroupId == PredefinedSortGroup.SortGroupMyTasksId)
            {
                // This group and the assistant tasks group below use the same five properties,
                // resource codes, title code and active flags; they differ only in group id, which
                // keeps their stored definitions apart.
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupMyTasksId,
                    TitleResxCode = "Srt_TaskSortGroupTitle"
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Sequence", DisplayNameResxCode = "Srt_MyTaskSequence", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "Start", DisplayNameResxCode = "Srt_MyTaskStart", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "Name", DisplayNameResxCode = "Srt_MyTaskName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_3", GroupId = result.Id, Sequence = 3, PropertyName = "Reference", DisplayNameResxCode = "Srt_MyTaskReference", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_4", GroupId = result.Id, Sequence = 4, PropertyName = "Company", DisplayNameResxCode = "Srt_MyTaskCompany", SortDirection = ListSortDirection.Ascending, IsActive = false }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupAssistantTasksId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupAssistantTasksId,
                    TitleResxCode = "Srt_TaskSortGroupTitle"
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Sequence", DisplayNameResxCode = "Srt_MyTaskSequence", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "Start", DisplayNameResxCode = "Srt_MyTaskStart", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "Name", DisplayNameResxCode = "Srt_MyTaskName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_3", GroupId = result.Id, Sequence = 3, PropertyName = "Reference", DisplayNameResxCode = "Srt_MyTaskReference", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_4", GroupId = result.Id, Sequence = 4, PropertyName = "Company", DisplayNameResxCode = "Srt_MyTaskCompany", SortDirection = ListSortDirection.Ascending, IsActive = false }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupWorkingTimesId)
            {
                // No title code, so the group falls back to the general title. Only Start is
                // active by default.
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupWorkingTimesId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Start", DisplayNameResxCode = "Srt_WorkingTimeStart", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "Name", DisplayNameResxCode = "Srt_WorkingTimeName", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "TimeWorked", DisplayNameResxCode = "Srt_WorkingTimeTimeWorked", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_3", GroupId = result.Id, Sequence = 3, PropertyName = "DistanceTraveled", DisplayNameResxCode = "Srt_WorkingTimeDistanceTraveled", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_4", GroupId = result.Id, Sequence = 4, PropertyName = "PauseTime", DisplayNameResxCode = "Srt_WorkingTimePauseTime", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_5", GroupId = result.Id, Sequence = 5, PropertyName = "TotalExpenseAmount", DisplayNameResxCode = "Srt_WorkingTimeTotalExpenseAmount", SortDirection = ListSortDirection.Ascending, IsActive = false },
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupMaterialsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupMaterialsId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name", DisplayNameResxCode = "Srt_MaterialName", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupStockListId)
            {
                // Stock items sort on MaterialName and MaterialNumber but reuse the material
                // resource codes for their labels.
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupStockListId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "MaterialName", DisplayNameResxCode = "Srt_MaterialName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "MaterialNumber", DisplayNameResxCode = "Srt_MaterialNumber", SortDirection = ListSortDirection.Ascending, IsActive = false }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupProtocolsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupProtocolsId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name", DisplayNameResxCode = "Srt_ProtocolName", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupAttachmentsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupAttachmentsId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name", DisplayNameResxCode = "Srt_AttachmentName", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupTemplatesId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupTemplatesId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name", DisplayNameResxCode = "Srt_TemplateName", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupContactsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupContactsId,
                };

                // Only LastName is active by default; the other two can be switched on by the
                // user.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "LastName",  DisplayNameResxCode = "Srt_ContactLastName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "FirstName",  DisplayNameResxCode = "Srt_ContactFirstName", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "CompanyOrFullName", DisplayNameResxCode = "Srt_ContactDisplayName", SortDirection = ListSortDirection.Ascending, IsActive = false }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupChecklistId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupChecklistId,
                };

                // Both definitions are active, so checklist items sort by group name and then by
                // their own sort sequence within each group.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "GroupDisplayName",  DisplayNameResxCode = "Srt_ChecklistGroupName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "SortSequence",  DisplayNameResxCode = "Srt_ChecklistSortSequence", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupSystemDocumentsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupSystemDocumentsId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name",  DisplayNameResxCode = "Srt_SystemDocumentName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupExpensesId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupExpensesId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name",  DisplayNameResxCode = "Srt_ExpenseName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "Price",  DisplayNameResxCode = "Srt_ExpensePrice", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "CurrencyId",  DisplayNameResxCode = "Srt_ExpenseCurrency", SortDirection = ListSortDirection.Ascending, IsActive = false }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupCoworkersId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupCoworkersId,
                };

                // All three definitions are active by default, applied in Sequence order.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "EmployeeFullName",  DisplayNameResxCode = "Srt_CoworkerFullName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "ResourceAllocationStart",  DisplayNameResxCode = "Srt_CoworkerAllocationStart", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "AttachmentName",  DisplayNameResxCode = "Srt_CoworkerAttachmentName", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupServiceCodesId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupServiceCodesId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "ServiceCodeType",  DisplayNameResxCode = "Srt_ServiceCodeType", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "SortSequence",  DisplayNameResxCode = "Srt_ServiceCodeSortSequence", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupServiceRequestsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupServiceRequestsId,
                };

                // The two date definitions default to Descending, the only defaults that do, so an
                // active CreatedDate puts the newest requests first. Name and CustomerName then
                // break ties ascending.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "CreatedDate",  DisplayNameResxCode = "Srt_ServiceRequestCreatedDate", SortDirection = ListSortDirection.Descending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "SentDate",  DisplayNameResxCode = "Srt_ServiceRequestSentDate", SortDirection = ListSortDirection.Descending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "Name",  DisplayNameResxCode = "Srt_ServiceRequestName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_3", GroupId = result.Id, Sequence = 3, PropertyName = "CustomerName",  DisplayNameResxCode = "Srt_ServiceRequestCustomer", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_4", GroupId = result.Id, Sequence = 4, PropertyName = "SystemName",  DisplayNameResxCode = "Srt_ServiceRequestSystem", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_5", GroupId = result.Id, Sequence = 5, PropertyName = "OrderName",  DisplayNameResxCode = "Srt_ServiceRequestOrderName", SortDirection = ListSortDirection.Ascending, IsActive = false },
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupEmailTemplatesId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupEmailTemplatesId,
                };

                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name",  DisplayNameResxCode = "Srt_EmailTemplateName", SortDirection = ListSortDirection.Ascending, IsActive = true }
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupActivitiesId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupActivitiesId,
                    TitleResxCode = "Srt_ActivitiesSortGroupTitle"
                };

                // Labels here use Lbl_ resource codes rather than the Srt_ codes the other groups
                // use.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "ResubmissionDate",  DisplayNameResxCode = "Lbl_ActivityResubmissionDate", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "Name",  DisplayNameResxCode = "Lbl_ActivityName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "CustomerDisplayName",  DisplayNameResxCode = "Lbl_Customer", SortDirection = ListSortDirection.Ascending, IsActive = false },
                    };
                
                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupServiceSystemsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupServiceSystemsId,
                };

                // Both definitions carry Sequence 0, so their order after sorting comes from their
                // position in this list: Name, then Reference.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Name",  DisplayNameResxCode = "Srt_ServiceSystemName", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 0, PropertyName = "Reference",  DisplayNameResxCode = "Srt_ServiceSystemReference", SortDirection = ListSortDirection.Ascending, IsActive = true },
                    };

                return result;
            }

            if (sortGroupId == PredefinedSortGroup.SortGroupVacationsId)
            {
                SortGroup result = new SortGroup
                {
                    Id = PredefinedSortGroup.SortGroupVacationsId,
                    TitleResxCode = "Srt_VacationsSortGroupTitle"
                };

                // Only Start is active by default; the group has its own title code.
                result.SortDefinitions = new List<ISortDefinition>
                    {
                        new SortDefinition { Id = $"{result.Id}_0", GroupId = result.Id, Sequence = 0, PropertyName = "Start", DisplayNameResxCode = "Srt_VacationStart", SortDirection = ListSortDirection.Ascending, IsActive = true },
                        new SortDefinition { Id = $"{result.Id}_1", GroupId = result.Id, Sequence = 1, PropertyName = "End", DisplayNameResxCode = "Srt_VacationEnd", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_2", GroupId = result.Id, Sequence = 2, PropertyName = "State", DisplayNameResxCode = "Srt_VacationState", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_3", GroupId = result.Id, Sequence = 3, PropertyName = "VacationType", DisplayNameResxCode = "Srt_VacationType", SortDirection = ListSortDirection.Ascending, IsActive = false },
                        new SortDefinition { Id = $"{result.Id}_4", GroupId = result.Id, Sequence = 4, PropertyName = "DurationType", DisplayNameResxCode = "Srt_VacationDurationType", SortDirection = ListSortDirection.Ascending, IsActive = false },
                    };

                return result;
            }

            // Reached only for an allowed id that none of the branches above matches.
            return null;
        }

        /// <summary>
        /// Collects defaults in the order of PredefinedSortDefinitionIds and skips any id without
        /// defaults, so ResetAsync writes only groups that have them.
        /// </summary>
        private ICollection<ISortGroup> _GetDefaultSortGroups()
        {
            List<ISortGroup> result = new List<ISortGroup>();

            foreach (var sortDefinitionsId in PredefinedSortDefinitionIds)
            {
                var dSortGroup = _GetDefault(sortDefinitionsId);
                if (dSortGroup != null)
                {
                    result.Add(dSortGroup);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the group's title code and the ids of its definitions in their current list
        /// order, so the stored order mirrors the caller's list.
        /// </summary>
        private SortGroupDto _GetSortGroupDto(ISortGroup sortGroup)
        {
            var result = new SortGroupDto()
            {
                Id = sortGroup.Id,
                TitleResxCode = sortGroup.TitleResxCode,
                SortDefinitionsIds = new List<string>()
            };

            foreach (var sd in sortGroup.SortDefinitions)
            {
                result.SortDefinitionsIds.Add(sd.Id);
            }

            return result;
        }

        /// <summary>
        /// Stored shape of a group. It holds references to definition entries rather than the
        /// definitions themselves, so each definition can be read or rewritten under its own key.
        /// </summary>
        private class SortGroupDto
        {
            public string Id { get; set; }
            public string TitleResxCode { get; set; }
            /// <summary>
            /// Filled by _GetSortGroupDto and read back in order by GetSortGroup to resolve
            /// definitions.
            /// </summary>
            public ICollection<string> SortDefinitionsIds { get; set; }
        }

        #endregion
    }
}
