/*
 * Resource application kinds for a confirmation, with Description keys. Person is 0 and the
 * default, Article is 1 and Costs is 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation
{
    public enum IndmConfirmationResourceApplicationType
    {
        [Description("IndmConfirmationResourceApplicationType_Person")]
        Person,
        [Description("IndmConfirmationResourceApplicationType_Article")]
        Article,
        [Description("IndmConfirmationResourceApplicationType_Costs")]
        Costs
    }
}
