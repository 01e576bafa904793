/*
 * Page contract with a settable back action and a read-only override flag.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Views.Interface
{
    public interface ISoftBackButtonHandlePage
    {
        Action CustomBackButtonAction { get; set; }

        bool NeedOverrideSoftBackButton { get; }
    }
}
