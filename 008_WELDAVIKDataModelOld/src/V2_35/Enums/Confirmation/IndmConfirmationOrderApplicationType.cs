/*
 * Order application kinds for a confirmation, with Description keys. Project is 0 and the default,
 * ServiceOrder is 1 and GoodsReceipt is 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation
{
    public enum IndmConfirmationOrderApplicationType
    {
        [Description("IndmConfirmationOrderApplicationType_Project")]
        Project,
        [Description("IndmConfirmationOrderApplicationType_ServiceOrder")]
        ServiceOrder,
        [Description("IndmConfirmationOrderApplicationType_GoodsReceipt")]
        GoodsReceipt
    }
}
