using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// A saved filter: its definition as JSON, keyed by the filtered entity type.
    /// </summary>
    public class LocalEntityFilter : EntityData
    {
        public string FilterType { get; set; }
        public string FilterName { get; set; }
        public bool IsActive { get; set; }
        public bool IsEditable { get; set; }
        public string SerializedDefinition { get; set; }
    }
}
