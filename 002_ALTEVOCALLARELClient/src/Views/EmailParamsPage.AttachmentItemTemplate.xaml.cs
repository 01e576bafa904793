/*
 * Builds in code the row shown for one attachment: a horizontal stack with a dash label and a
 * label showing the item, both coloured from theme resources.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using FluentResults;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class EmailParamsPage : ContentPage
    {
        object LoadAttachmentItemTemplate()
        {
            var dashLabel = new Label()
            {
                Text = "-"
            };
            // A dynamic resource, unlike a fixed colour, follows later changes to the
            // "SecondaryTextColor" resource.
            dashLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");

            var valueLabel = new Label()
            {
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The "." path binds to the item itself, so its text form is shown.
            valueLabel.SetBinding(Label.TextProperty, new Binding("."));
            valueLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                              dashLabel,
                              valueLabel
                          }
            };
        }
    }
}
