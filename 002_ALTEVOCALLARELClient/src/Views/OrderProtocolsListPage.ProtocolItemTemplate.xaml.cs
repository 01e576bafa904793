/*
 * Builds, in code, the view for one protocol entry. An outer grid stacks a content grid above a
 * 1-unit divider. The content grid has four columns: selection check, media icon, text and sync
 * status. Its four rows hold name, note, attachment info and signatures. Most labels bind to
 * properties of the inherited binding context (Name, Note, MediaType, AttachmentType, Signatures,
 * CloudStatus, IsSynchronizing); the check label instead binds to ProtocolListView. Every style
 * and converter is looked up through FindResourceValue, which checks page resources before
 * application resources.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels;
using FluentResults;
using Prism.Services;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class OrderProtocolsListPage : ContentPage, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Creates a fresh view tree on each call, so no element is shared between rows; bindings
        /// given only a path resolve against whatever binding context the returned grid receives.
        /// </summary>
        private View CreateProtocolItemView()
        {
            var itemGrid = new Grid
            {
                RowSpacing = 0
            };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Fixed 1-unit row for the divider; row 0 is Auto, so the row height follows the
            // content grid.
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            // The zero left margin leaves horizontal spacing to the check and media labels' own
            // margins.
            var contentGrid = new Grid
            {
                RowSpacing = 4,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 16, 16, 16)
            };
            Grid.SetRow(contentGrid, 0);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var checkLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(checkLabel, 0);
            Grid.SetRow(checkLabel, 0);
            // Spanning rows 0 to 2 centres the icon against the name, note and attachment lines
            // but not the signatures row below them.
            Grid.SetRowSpan(checkLabel, 3);
            // The source is the list view itself, not the item, so the check icon shows or hides
            // with the list's selection mode for all rows at once.
            checkLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectionMode",
                converter: FindResourceValue<IValueConverter>("SelectionModeToVisibleConverter"),
                source: ProtocolListView));
            checkLabel.Style = FindResourceValue<Style>("CheckLabelInListStyle");
            // No source is set, so this follows the item's own IsSelected and swaps the icon glyph
            // through the converter.
            checkLabel.SetBinding(Label.TextProperty, new Binding("IsSelected",
                converter: FindResourceValue<IValueConverter>("BoolToIsCheckedIconFontConverter")));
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
                converter: FindResourceValue<IValueConverter>("MediaTypeToIconFontConverter")));
            mediaTypeLabel.FontFamily = FindResourceValue<OnPlatform<string>>("FontAwesome");
            mediaTypeLabel.SetBinding(Label.TextColorProperty, new Binding("MediaType",
                converter: FindResourceValue<IValueConverter>("MediaTypeToColorConverter")));
            mediaTypeLabel.FontSize = 24;
            contentGrid.Children.Add(mediaTypeLabel);

            var nameLabel = new Label();
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 2);
            nameLabel.Style = FindResourceValue<Style>("CardHeaderPrimaryLabelStyle");
            nameLabel.SetBinding(Label.TextProperty, "Name");
            contentGrid.Children.Add(nameLabel);

            var noteLabel = new Label();
            Grid.SetRow(noteLabel, 1);
            Grid.SetColumn(noteLabel, 2);
            noteLabel.SetBinding(Label.TextProperty, new Binding("Note",
                converter: FindResourceValue<IValueConverter>("StringToOneLineStringConverter")));
            // Visibility is derived from Note through a converter, so a hidden note leaves its
            // Auto row with no content height, though the grid's 4-unit row spacing still applies.
            noteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note",
                converter: FindResourceValue<IValueConverter>("StringLengthToBoolConverter")));
            noteLabel.Style = FindResourceValue<Style>("CardSmallContentSecondaryLabelStyle");
            contentGrid.Children.Add(noteLabel);

            var attachmentStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(attachmentStack, 2);
            Grid.SetColumn(attachmentStack, 2);

            var attachmentTypeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // The type label and its bullet share one stack, so a single binding hides both
            // together and no stray separator remains.
            attachmentTypeStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("AttachmentType",
                converter: FindResourceValue<IValueConverter>("AttachmentTypeToIsVisibleConverter")));

            var attachmentTypeLabel = new Label();
            attachmentTypeLabel.SetBinding(Label.TextProperty, new Binding("AttachmentType",
                converter: FindResourceValue<IValueConverter>("EnumToTranslatedDescriptionConverter")));
            attachmentTypeLabel.Style = FindResourceValue<Style>("AttachmentInfoLabelStyle");
            attachmentTypeStack.Children.Add(attachmentTypeLabel);

            var separatorLabel = new Label
            {
                Style = FindResourceValue<Style>("AttachmentInfoLabelStyle"),
                Text = "•"
            };
            attachmentTypeStack.Children.Add(separatorLabel);

            attachmentStack.Children.Add(attachmentTypeStack);
            // The info stack comes after the bullet and inherits the row's binding context like
            // the other children.
            attachmentStack.Children.Add(new AttachmentInfoStack());
            contentGrid.Children.Add(attachmentStack);

            var signaturesStack = new StackLayout();
            Grid.SetRow(signaturesStack, 3);
            Grid.SetColumn(signaturesStack, 2);
            // BindableLayout adds one child per Signatures item from CreateSignerItemTemplate, so
            // row 3 grows with the number of signatures.
            signaturesStack.SetBinding(BindableLayout.ItemsSourceProperty, "Signatures");
            signaturesStack.Orientation = StackOrientation.Vertical;
            signaturesStack.VerticalOptions = LayoutOptions.StartAndExpand;
            BindableLayout.SetItemTemplate(signaturesStack, CreateSignerItemTemplate());
            contentGrid.Children.Add(signaturesStack);

            var cloudStatusLabel = new Label();
            Grid.SetRow(cloudStatusLabel, 0);
            Grid.SetColumn(cloudStatusLabel, 3);
            Grid.SetRowSpan(cloudStatusLabel, 3);
            cloudStatusLabel.Style = FindResourceValue<Style>("IconFontLabelStyle");
            // The label and busyIndicator occupy the same cell, and IsSynchronizing switches
            // between them: when it is true the inverse converter hides this label and the
            // indicator shows; when it is false only the cloud-status icon is visible.
            cloudStatusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSynchronizing",
                converter: FindResourceValue<IValueConverter>("InverseBoolConverter")));
            cloudStatusLabel.SetBinding(Label.TextProperty, new Binding("CloudStatus",
                converter: FindResourceValue<IValueConverter>("AttachmentCloudStatusToIconLabelConverter")));
            contentGrid.Children.Add(cloudStatusLabel);

            var busyIndicator = new SfBusyIndicator
            {
                HeightRequest = 22
            };
            Grid.SetRow(busyIndicator, 0);
            Grid.SetColumn(busyIndicator, 3);
            Grid.SetRowSpan(busyIndicator, 3);
            busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, "IsSynchronizing");
            // All three indicator properties follow IsSynchronizing, so when sync stops the
            // indicator stops, is disabled and is hidden together.
            busyIndicator.SetBinding(VisualElement.IsEnabledProperty, "IsSynchronizing");
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSynchronizing");
            busyIndicator.Style = FindResourceValue<Style>("ListViewItemBusyIndicatorStyle");
            busyIndicator.WidthRequest = 22;
            contentGrid.Children.Add(busyIndicator);

            itemGrid.Children.Add(contentGrid);

            var divider = new BoxView();
            // The outer grid has no column definitions, so the divider sits in its single column
            // and spans the full row width.
            Grid.SetRow(divider, 1);
            divider.Style = FindResourceValue<Style>("HorizontalDividerStyle");
            itemGrid.Children.Add(divider);

            return itemGrid;
        }

        /// <summary>
        /// Looks up the key in the page's Resources first, then in the application's, so a
        /// page-level key shadows an application-level one. A value whose type does not match T
        /// throws InvalidCastException on the cast.
        /// </summary>
        private T FindResourceValue<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;

            // A missing key yields null for reference types, so callers receive a Binding with no
            // converter or an element with no Style instead of an exception.
            return default(T);
        }
    }
}
