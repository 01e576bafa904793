/*
 * Subclasses Entry without adding any member, field or behaviour.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    public class CustomEntry : Entry
    {
    }
}
