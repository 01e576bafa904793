/*
 * Groups a list of sort definitions under an Id, keeping TitleResxCode alongside a plain Title
 * string.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    public class SortGroup : ISortGroup
    {
        public string Id { get; set; }
        public string TitleResxCode { get; set; }
        public string Title { get; set; }
        public List<ISortDefinition> SortDefinitions { get; set; }
    }
}
