/*
 * Sort configuration: ISortDefinition entries, each with a property, direction, active flag and
 * sequence, are gathered into ISortGroup by id. ISortSettings loads, saves and restores a group by
 * id and turns it into Syncfusion SortDescriptor lists.
 */
using Syncfusion.DataSource;
using System.Collections.Generic;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public interface ISortDefinition
    {
        string Id { get; set; }

        string GroupId { get; set; }

        string PropertyName { get; set; }

        string DisplayNameResxCode { get; set; }

        string DisplayName { get; set; }

        /// <summary>
        /// This resolves to this namespace's own ListSortDirection, which has Unspecified, and not
        /// to System.ComponentModel's, because types in the enclosing namespace win over using
        /// imports.
        /// </summary>
        ListSortDirection SortDirection { get; set; }

        bool IsActive { get; set; }

        int Sequence { get; set; }
    }

    public interface ISortGroup
    {
        string Id { get; set; }

        string TitleResxCode { get; set; }

        string Title { get; set; }

        List<ISortDefinition> SortDefinitions { get; set; }
    }

    public interface ISortSettings : IBaseSettings
    {
        List<string> PredefinedSortDefinitionIds { get; }

        ISortGroup GetSortGroup(string sortGroupId);

        void SaveSortGroup(ISortGroup sortGroup);

        void RestoreDefaults(string sortGroupId);

        List<SortDescriptor> GetSfListSortDescriptors(string sortGroupId);
    }
}
