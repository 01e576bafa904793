/*
 * Code-behind for the unplanned task edit page: it loads the XAML, sends the soft back button to
 * the bound view model's back command, and opens or closes the Mandanten combo box popup on focus.
 * LoadArticleItemTemplate builds an article item view in code with a bold name row above a row of
 * reference and serial number details. Each detail caption is shown only when the converter found
 * by FindConverter turns the bound value into true. FindConverter checks the page resources before
 * the application resources.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Modules.MyTask.ViewModels;
using ALTEVO.CALLAREL.Client.Views.Interface;
using Prism.Navigation;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TouchHandling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnplannedTaskEditPage : ContentPage, ISoftBackButtonHandlePage
    {
        public UnplannedTaskEditPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts BindingContext to IHaveBackCommand. When the context does not implement it, no
        /// command runs, yet the method still returns true in every case.
        /// </summary>
        bool ISoftBackButtonHandlePage.OnSoftBackButtonPressed()
        {
            var vViewModel = (BindingContext as IHaveBackCommand);
            // The null-conditional guards only the view model; BackCommand itself is dereferenced
            // without a check.
            vViewModel?.BackCommand.Execute();

            return true;
        }

        /// <summary>
        /// Gaining focus while the popup is open closes it, and gaining focus while it is closed
        /// opens it. Losing focus changes nothing.
        /// </summary>
        private void ComboBoxMandanten_FocusChanged(object sender, SfComboBoxFocusChangedEventArgs e)
        {
            if (e.IsFocus && ComboBoxMandanten.IsPopupOpen)
            {
                ComboBoxMandanten.ClosePopup();
            }
            else if (e.IsFocus)
                ComboBoxMandanten.OpenPopup();
        }

        private object LoadArticleItemTemplate()
        {
            // A single star column makes the inner grid take the full item width.
            var vOuterGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // Row 0 holds the name and row 1 the details, both in the auto-width column 0. The
            // star column 1 gets no children.
            var vInnerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var vNameLabel = new Label
            {
                Margin = new Thickness(6, 6, 6, 0),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(vNameLabel, 0);
            Grid.SetColumn(vNameLabel, 0);
            // Binding paths resolve against each item's BindingContext. A dynamic resource lets
            // the color follow resource changes at runtime.
            vNameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            vNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            vInnerGrid.Children.Add(vNameLabel);

            var vDetailStack = new StackLayout
            {
                Margin = new Thickness(6, 2, 6, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(vDetailStack, 1);
            Grid.SetColumn(vDetailStack, 0);

            // This is looked up once and shared by both caption bindings. It is null when neither
            // resource dictionary has the key.
            var vConverter = FindConverter("StringLengthToBoolConverter");

            var vReferenceCaption = new Label
            {
                FontSize = 10,
                Text = "Art."
            };
            // Only the "Art." caption's visibility depends on Reference through the converter. The
            // reference value label next to it is always visible.
            vReferenceCaption.SetBinding(IsVisibleProperty, new Binding("Reference", converter: vConverter));
            vReferenceCaption.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            vDetailStack.Children.Add(vReferenceCaption);

            var vReferenceLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            vReferenceLabel.SetBinding(Label.TextProperty, new Binding("Reference"));
            vReferenceLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            vDetailStack.Children.Add(vReferenceLabel);

            var vSerialCaption = new Label
            {
                FontSize = 10,
                Text = "S/N."
            };
            // Same pattern as the reference caption, but driven by SerialNumber.
            vSerialCaption.SetBinding(IsVisibleProperty, new Binding("SerialNumber", converter: vConverter));
            vSerialCaption.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            vDetailStack.Children.Add(vSerialCaption);

            var vSerialLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            vSerialLabel.SetBinding(Label.TextProperty, new Binding("SerialNumber"));
            vSerialLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            vDetailStack.Children.Add(vSerialLabel);

            vInnerGrid.Children.Add(vDetailStack);
            vOuterGrid.Children.Add(vInnerGrid);

            return vOuterGrid;
        }

        private IValueConverter FindConverter(string aKey)
        {
            // Page resources win over application resources with the same key. A value found here
            // that is not an IValueConverter gives null and does not fall through to the
            // application lookup.
            if (Resources != null && Resources.TryGetValue(aKey, out var vValue))
                return vValue as IValueConverter;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(aKey, out vValue))
                return vValue as IValueConverter;

            // Reached when neither the page nor the current application holds the key, or when no
            // application is current.
            return null;
        }
    }
}
