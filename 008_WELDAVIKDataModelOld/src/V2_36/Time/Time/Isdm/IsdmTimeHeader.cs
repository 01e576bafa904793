/*
 * Concrete time header that pairs the IsdmTime it heads with that entry's id string. Unlike the
 * vacation-request and activity headers, it declares no navigation rules.
 */
namespace WELDAVIK.DataModel.Old.V2_36.Time.Time.Isdm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_36.Time.Time.Indm;

    [Schema(ModuleEnum.Time)]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmTimeId { get; set; }


        public IsdmTime IsdmTime { get; set; }
    }
}
