using ALTEVO.CALLAREL.Client.Services;
#if MERGED_ALT_ProtocolListContentView_ProtocolItemTemplate
using ALTEVO.CALLAREL.Client.Services.Interfaces;
using ALTEVO.ServiceCatalogue2;
using ALTEVO.ServiceCatalogue2.Attends;
#endif
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	public partial class ProtocolListContentView : ContentView, IDestructible
	{
        private sealed partial class ProtocolItemTemplate
        {
            internal ProtocolListContentView root;

            /// <summary>
            /// Builds one protocol row for the list: a content grid in row 0 and a one-unit divider
            /// in row 1. Each call returns a new visual tree, so every realized item gets its own
            /// controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemGrid = new Grid { RowSpacing = 0 };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The divider row is fixed at one unit high, and RowSpacing 0 keeps it directly
                // under the content.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var contentGrid = new Grid
                {
                    RowSpacing = 4,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 16, 16, 16)
                };
                Grid.SetRow(contentGrid, 0);
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Only column 2 is Star. Name, note, attachment info and signatures take the
                // remaining width, while the mark, media icon and status keep their natural size.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var checkLabel = new Label { Margin = new Thickness(10, 0, 0, 0) };
                Grid.SetColumn(checkLabel, 0);
                Grid.SetRow(checkLabel, 0);
                // The mark and media icon span rows 0 to 2 only. Row 3, holding the signatures,
                // sits under the text column without moving the icons.
                Grid.SetRowSpan(checkLabel, 3);
                // The mark is shown according to the list view's SelectionMode, not the item. Its
                // source is the named list view, while the text below binds to the item's
                // IsSelected.
                checkLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectionMode",
                    converter: (IValueConverter)FindResource("SelectionModeToVisibleConverter"),
                    source: root.FindByName("ProtocolListView")));
                checkLabel.Style = (Style)FindResource("CheckLabelInListStyle");
                checkLabel.SetBinding(Label.TextProperty, new Binding("IsSelected",
                    converter: (IValueConverter)FindResource("BoolToIsCheckedIconFontConverter")));
                contentGrid.Children.Add(checkLabel);

                var mediaTypeLabel = new Label
                {
                    Margin = new Thickness(8, 0, 10, 0),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(mediaTypeLabel, 1);
                Grid.SetRow(mediaTypeLabel, 0);
                Grid.SetRowSpan(mediaTypeLabel, 3);
                mediaTypeLabel.SetBinding(Label.TextProperty, new Binding("MediaType",
                    converter: (IValueConverter)FindResource("MediaTypeToIconFontConverter")));
                mediaTypeLabel.FontFamily = (OnPlatform<string>)FindResource("FontAwesome");
                mediaTypeLabel.SetBinding(Label.TextColorProperty, new Binding("MediaType",
                    converter: (IValueConverter)FindResource("MediaTypeToColorConverter")));
                mediaTypeLabel.FontSize = 24;
                contentGrid.Children.Add(mediaTypeLabel);

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                nameLabel.Style = (Style)FindResource("CardHeaderPrimaryLabelStyle");
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                contentGrid.Children.Add(nameLabel);

                var noteLabel = new Label();
                Grid.SetRow(noteLabel, 1);
                Grid.SetColumn(noteLabel, 2);
                noteLabel.SetBinding(Label.TextProperty, new Binding("Note",
                    converter: (IValueConverter)FindResource("StringToOneLineStringConverter")));
                // The note row is hidden when the note has no length. The Auto row then collapses,
                // and the attachment line moves up visually.
                noteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note",
                    converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                noteLabel.Style = (Style)FindResource("CardSmallContentSecondaryLabelStyle");
                contentGrid.Children.Add(noteLabel);

                var attachmentLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(attachmentLayout, 2);
                Grid.SetColumn(attachmentLayout, 2);

                var attachmentTypeLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The attachment type and its "•" separator are hidden together when the converter
                // reports no type. The AttachmentInfoStack stays visible either way.
                attachmentTypeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("AttachmentType",
                    converter: (IValueConverter)FindResource("AttachmentTypeToIsVisibleConverter")));

                var attachmentTypeLabel = new Label();
                attachmentTypeLabel.SetBinding(Label.TextProperty, new Binding("AttachmentType",
                    converter: (IValueConverter)FindResource("EnumToTranslatedDescriptionConverter")));
                attachmentTypeLabel.Style = (Style)FindResource("AttachmentInfoLabelStyle");
                attachmentTypeLayout.Children.Add(attachmentTypeLabel);

                var separatorLabel = new Label();
                separatorLabel.Style = (Style)FindResource("AttachmentInfoLabelStyle");
                separatorLabel.Text = "•";
                attachmentTypeLayout.Children.Add(separatorLabel);

                attachmentLayout.Children.Add(attachmentTypeLayout);
                attachmentLayout.Children.Add(new AttachmentInfoStack());
                contentGrid.Children.Add(attachmentLayout);

                var signaturesLayout = new StackLayout();
                Grid.SetRow(signaturesLayout, 3);
                Grid.SetColumn(signaturesLayout, 2);
                signaturesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Signatures"));
                signaturesLayout.Orientation = StackOrientation.Vertical;
                signaturesLayout.VerticalOptions = LayoutOptions.StartAndExpand;
                // Each signature is built from its own template. It is handed the same root so it
                // can resolve resources and named elements the same way.
#if MERGED_ALT_ProtocolListContentView_ProtocolItemTemplate
                var signatureTemplate = new SignatureItemTemplate();
                signatureTemplate.root = root;
                // The template is given as a factory delegate, so LoadDataTemplate runs once per
                // signature rather than sharing one view.
                BindableLayout.SetItemTemplate(signaturesLayout, new DataTemplate(signatureTemplate.LoadDataTemplate));
#endif
                BindableLayout.SetItemTemplate(signaturesLayout, root.CreateSignerTemplate());
                contentGrid.Children.Add(signaturesLayout);

                var cloudStatusLabel = new Label();
                Grid.SetRow(cloudStatusLabel, 0);
                // Column 3 is Auto, so its width comes from the visible status element. The 22 by
                // 22 spinner keeps that width close to the icon's while syncing.
                Grid.SetColumn(cloudStatusLabel, 3);
                Grid.SetRowSpan(cloudStatusLabel, 3);
                cloudStatusLabel.Style = (Style)FindResource("IconFontLabelStyle");
                // The cloud icon and the busy indicator share the same cell. They are switched in
                // opposite directions by IsSynchronizing, so exactly one of them is visible at a
                // time.
                cloudStatusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSynchronizing",
                    converter: (IValueConverter)FindResource("InverseBoolConverter")));
                cloudStatusLabel.SetBinding(Label.TextProperty, new Binding("CloudStatus",
                    converter: (IValueConverter)FindResource("AttachmentCloudStatusToIconLabelConverter")));
                contentGrid.Children.Add(cloudStatusLabel);

                var busyIndicator = new SfBusyIndicator();
                Grid.SetRow(busyIndicator, 0);
                Grid.SetColumn(busyIndicator, 3);
                Grid.SetRowSpan(busyIndicator, 3);
                busyIndicator.HeightRequest = 22;
                // IsBusy, IsEnabled and IsVisible all follow IsSynchronizing, so the spinner only
                // runs and takes space while the entry synchronizes.
                busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, new Binding("IsSynchronizing"));
                busyIndicator.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSynchronizing"));
                busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSynchronizing"));
                busyIndicator.Style = (Style)FindResource("ListViewItemBusyIndicatorStyle");
                busyIndicator.WidthRequest = 22;
                contentGrid.Children.Add(busyIndicator);

                itemGrid.Children.Add(contentGrid);

                var divider = new BoxView();
                Grid.SetRow(divider, 1);
                divider.Style = (Style)FindResource("HorizontalDividerStyle");
                itemGrid.Children.Add(divider);

                return itemGrid;
            }

            private object FindResource(string key)
            {
                // Resources on the root view take precedence over application resources for the
                // same key. A key found in neither throws from the application dictionary indexer
                // rather than returning null, so a misspelled key fails at template creation.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }
        }
	}
}
