#pragma warning disable 1591

using System.Linq;
using System.Reflection;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ProtocolTemplateListPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Ancestors of the row, nearest first, appended after each element's own parents.
            /// Resource and reference lookups walk this chain up to the page, so its order matters.
            /// </summary>
            internal object[] parentValues;
            internal ProtocolTemplateListPage root;

            /// <summary>
            /// Each prefix maps to a CLR namespace and assembly. The type resolver uses them to
            /// turn prefixed type names into types during lookups.
            /// </summary>
            private static global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver CreateNamespaceResolver()
            {
                var resolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                resolver.Add("", "http://xamarin.com/schemas/2014/forms");
                resolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                resolver.Add("i18n", "clr-namespace:ALTEVO.CALLAREL.Client.Localization;assembly=ALTEVO.CALLAREL.Client");
                resolver.Add("icons", "clr-namespace:ALTEVO.CALLAREL.Client.Helpers;assembly=ALTEVO.CALLAREL.Client");
                resolver.Add("sf", "clr-namespace:Syncfusion.ListView.XForms;assembly=Syncfusion.SfListView.XForms");
                resolver.Add("sfbusy", "clr-namespace:Syncfusion.SfBusyIndicator.XForms;assembly=Syncfusion.SfBusyIndicator.XForms");
                resolver.Add("customControls", "clr-namespace:ALTEVO.CALLAREL.Client.Views.CustomControls;assembly=ALTEVO.CALLAREL.Client");
                resolver.Add("sfbuttons", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                resolver.Add("prism", "http://prismlibrary.com");
                resolver.Add("ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core");
                return resolver;
            }

            /// <summary>
            /// Builds one list row per call. The grid has three columns (name, cloud status icon,
            /// open button) and two rows (54 units of content, then a 1 unit divider). With no
            /// vertical margin, one row is 55 units tall.
            /// </summary>
            internal object LoadDataTemplate() 
            {global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension1 = new global::Xamarin.Forms.Xaml.BindingExtension();
#line 121 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
// Each RegisterSourceInfo call only records where an object is declared in markup, for
// diagnostics. It does not change layout or bindings.
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 121, 35);
#line default
global::Xamarin.Forms.ColumnDefinition __ColumnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
#line 123 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__ColumnDefinition1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 123, 38);
#line default
global::Xamarin.Forms.ColumnDefinition __ColumnDefinition2 = new global::Xamarin.Forms.ColumnDefinition();
#line 124 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__ColumnDefinition2, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 124, 38);
#line default
global::Xamarin.Forms.ColumnDefinition __ColumnDefinition3 = new global::Xamarin.Forms.ColumnDefinition();
#line 125 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__ColumnDefinition3, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 125, 38);
#line default
global::Xamarin.Forms.RowDefinition __RowDefinition1 = new global::Xamarin.Forms.RowDefinition();
#line 128 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__RowDefinition1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 128, 38);
#line default
global::Xamarin.Forms.RowDefinition __RowDefinition2 = new global::Xamarin.Forms.RowDefinition();
#line 129 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__RowDefinition2, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 129, 38);
#line default
global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension2 = new global::Xamarin.Forms.Xaml.BindingExtension();
#line 134 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension2, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 134, 40);
#line default
global::Xamarin.Forms.Xaml.StaticResourceExtension __StaticResourceExtension1 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
#line 136 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 136, 40);
#line default
global::Xamarin.Forms.Label __Label1 = new global::Xamarin.Forms.Label();
#line 132 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Label1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 132, 34);
#line default
global::Xamarin.Forms.Xaml.StaticResourceExtension __StaticResourceExtension2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
#line 141 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension2, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 141, 40);
#line default
global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension3 = new global::Xamarin.Forms.Xaml.BindingExtension();
#line 141 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension3, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 141, 40);
#line default
global::Xamarin.Forms.Xaml.StaticResourceExtension __StaticResourceExtension3 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
#line 142 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension3, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 142, 40);
#line default
global::Xamarin.Forms.Label __Label2 = new global::Xamarin.Forms.Label();
#line 138 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Label2, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 138, 34);
#line default
global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension4 = new global::Xamarin.Forms.Xaml.BindingExtension();
#line 146 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension4, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 146, 53);
#line default
global::Xamarin.Forms.Xaml.ReferenceExtension __ReferenceExtension1 = new global::Xamarin.Forms.Xaml.ReferenceExtension();
#line 147 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__ReferenceExtension1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 147, 53);
#line default
global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension5 = new global::Xamarin.Forms.Xaml.BindingExtension();
#line 147 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension5, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 147, 53);
#line default
global::Xamarin.Forms.Xaml.BindingExtension __BindingExtension6 = new global::Xamarin.Forms.Xaml.BindingExtension();
#line 148 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension6, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 148, 53);
#line default
global::Xamarin.Forms.Xaml.StaticResourceExtension __StaticResourceExtension4 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
#line 150 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension4, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 150, 53);
#line default
// This is a plain glyph string despite its name, not a binding. It is set as the button text
// further down.
string __TypedBinding_Text8 = "\uE89E";global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__TypedBinding_Text8, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 151, 53);
#line default
global::Syncfusion.XForms.Buttons.SfButton __SfButton1 = new global::Syncfusion.XForms.Buttons.SfButton();
#line 144 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__SfButton1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 144, 34);
#line default
global::Xamarin.Forms.Xaml.StaticResourceExtension __StaticResourceExtension5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
#line 155 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension5, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 155, 42);
#line default
global::Xamarin.Forms.BoxView __BoxView1 = new global::Xamarin.Forms.BoxView();
#line 152 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BoxView1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 152, 34);
#line default
global::Xamarin.Forms.Grid __Grid1 = new global::Xamarin.Forms.Grid();
#line 118 "Views\\Protocols\\ProtocolTemplateListPage.xaml"
global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Grid1, new global::System.Uri(@"Views\Protocols\ProtocolTemplateListPage.xaml"+";assembly=ALTEVO.CALLAREL.Client", global::System.UriKind.RelativeOrAbsolute), 118, 30);
#line default
    // Each row gets its own name scope, so names inside the template do not clash with the page or
    // with other rows.
    global::Xamarin.Forms.Internals.NameScope scope9 = new global::Xamarin.Forms.Internals.NameScope();
    global::Xamarin.Forms.Internals.NameScope.SetNameScope(__Grid1, (global::Xamarin.Forms.Internals.INameScope)scope9);
#pragma warning disable 0618
    // Horizontal padding only: 16 on the left and right, 0 on the top and bottom.
    __Grid1.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(16.0, 0.0, 16.0, 0.0));
    __Grid1.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 8.0);
    __Grid1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
    // The automation id is formatted from the item's Id, e.g. Id 7 gives
    // "Auto_Itm_ProtocoTemplate_7". UI tests depend on this exact text.
    __BindingExtension1.StringFormat = @"Auto_Itm_ProtocoTemplate_{0}";
    __BindingExtension1.Path = @"Id";
    // A plain binding needs no service provider, so none is passed. Only the static resource and
    // reference lookups below build one.
    global::Xamarin.Forms.BindingBase __Binding1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension1).ProvideValue(default(global::System.IServiceProvider));
    __Grid1.SetBinding(global::Xamarin.Forms.Element.AutomationIdProperty, __Binding1);
    // The star column takes the width left over, so the name shrinks while the status icon and
    // button keep their measured widths.
    __ColumnDefinition1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString(@"*"));
    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(((global::Xamarin.Forms.BindableObject)__Grid1).GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(__ColumnDefinition1);
    __ColumnDefinition2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString(@"Auto"));
    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(((global::Xamarin.Forms.BindableObject)__Grid1).GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(__ColumnDefinition2);
    __ColumnDefinition3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString(@"Auto"));
    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(((global::Xamarin.Forms.BindableObject)__Grid1).GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(__ColumnDefinition3);
    // Fixed heights: the content row is always 54, whatever the label sizes, and the divider row
    // is 1.
    __RowDefinition1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString(@"54"));
    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(((global::Xamarin.Forms.BindableObject)__Grid1).GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__RowDefinition1);
    __RowDefinition2.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString(@"1"));
    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(((global::Xamarin.Forms.BindableObject)__Grid1).GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__RowDefinition2);
    __Label1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
    __Label1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
    __BindingExtension2.Path = @"Name";
    global::Xamarin.Forms.BindingBase __Binding2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension2).ProvideValue(default(global::System.IServiceProvider));
    __Label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, __Binding2);
    // Long names are cut at the end on a single line, so they never grow the fixed-height row.
    __Label1.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
    __StaticResourceExtension1.Key = @"OneLineListItemLabelStyle";
    global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresourceextension10 = __StaticResourceExtension1;
    var xamlServiceProvider11 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
      // The parent chain is the label, then the row grid, then parentValues. The style lookup
      // searches these in order, then the application resources. The target property is Style.
      xamlServiceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __Label1, __Grid1, }.Concat(parentValues).ToArray(), global::Xamarin.Forms.VisualElement.StyleProperty, scope9));
      // The same provider also serves as the reference provider, so name lookups follow the same
      // parent chain.
      xamlServiceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), ((global::Xamarin.Forms.Xaml.IProvideValueTarget)xamlServiceProvider11.GetService(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget))));
      // A fresh resolver and this loader's assembly are used to resolve prefixed type names.
      xamlServiceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(CreateNamespaceResolver(), typeof(ProtocolTemplateListPage.ItemTemplateLoader).GetTypeInfo().Assembly));
      // This position is only reported in the error raised when the key cannot be found.
      xamlServiceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(136, 40)));
    // A missing "OneLineListItemLabelStyle" key makes this throw while the row is being built, not
    // when the page loads.
    object __value11 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__staticresourceextension10).ProvideValue(xamlServiceProvider11);
    ((global::Xamarin.Forms.NavigableElement)__Label1).Style = (global::Xamarin.Forms.Style)__value11;
    ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(__Grid1.Children)).Add(__Label1);
    __Label2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
    __Label2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
    // The status icon sits against the right edge of its auto column.
    __Label2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
    __StaticResourceExtension2.Key = @"AttachmentCloudStatusToIconLabelConverter";
    global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresourceextension11 = __StaticResourceExtension2;
    var xamlServiceProvider12 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
      // The chain starts with the binding extension, because the target here is its Converter
      // property rather than a view property.
      xamlServiceProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __BindingExtension3, __Label2, __Grid1, }.Concat(parentValues).ToArray(), typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Converter"), scope9));
      xamlServiceProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), ((global::Xamarin.Forms.Xaml.IProvideValueTarget)xamlServiceProvider12.GetService(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget))));
      xamlServiceProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(CreateNamespaceResolver(), typeof(ProtocolTemplateListPage.ItemTemplateLoader).GetTypeInfo().Assembly));
      xamlServiceProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(141, 40)));
    object __value12 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__staticresourceextension11).ProvideValue(xamlServiceProvider12);
    // Converter and Path must be set before ProvideValue creates the binding. Values assigned to
    // the extension afterwards do not reach the binding already applied.
    __BindingExtension3.Converter = (global::Xamarin.Forms.IValueConverter)__value12;
    __BindingExtension3.Path = @"CloudStatus";
    // CloudStatus is shown only through the converter's output. The label text depends entirely on
    // that converter.
    global::Xamarin.Forms.BindingBase __Binding3 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension3).ProvideValue(default(global::System.IServiceProvider));
    __Label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, __Binding3);
    __StaticResourceExtension3.Key = @"IconFontLabelStyle";
    var xamlServiceProvider13 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
      xamlServiceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __Label2, __Grid1, }.Concat(parentValues).ToArray(), global::Xamarin.Forms.VisualElement.StyleProperty, scope9));
      xamlServiceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), ((global::Xamarin.Forms.Xaml.IProvideValueTarget)xamlServiceProvider13.GetService(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget))));
      xamlServiceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(CreateNamespaceResolver(), typeof(ProtocolTemplateListPage.ItemTemplateLoader).GetTypeInfo().Assembly));
      xamlServiceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(142, 40)));
    object __value13 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__StaticResourceExtension3).ProvideValue(xamlServiceProvider13);
    ((global::Xamarin.Forms.NavigableElement)__Label2).Style = (global::Xamarin.Forms.Style)__value13;
    ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(__Grid1.Children)).Add(__Label2);
    // The open button goes in column 2, the rightmost auto column.
    __SfButton1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
    __SfButton1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
    // For example, Id 7 gives "Auto_Itm_ProtocoTemplateOpen_7".
    __BindingExtension4.StringFormat = @"Auto_Itm_ProtocoTemplateOpen_{0}";
    __BindingExtension4.Path = @"Id";
    global::Xamarin.Forms.BindingBase __Binding4 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension4).ProvideValue(default(global::System.IServiceProvider));
    __SfButton1.SetBinding(global::Xamarin.Forms.Element.AutomationIdProperty, __Binding4);
    // The row's binding context is the list item, so the command is reached through the named list
    // view's BindingContext. That name must be findable by walking up from this row through
    // parentValues.
    __ReferenceExtension1.Name = "ProtocolTemplateListView";
    global::Xamarin.Forms.Xaml.ReferenceExtension __referenceextension3 = __ReferenceExtension1;
    var xamlServiceProvider14 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
      // The target is the binding's Source property, so the extension is first in the parent
      // chain.
      xamlServiceProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __BindingExtension5, __SfButton1, __Grid1, }.Concat(parentValues).ToArray(), typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Source"), scope9));
      xamlServiceProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), ((global::Xamarin.Forms.Xaml.IProvideValueTarget)xamlServiceProvider14.GetService(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget))));
      xamlServiceProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(CreateNamespaceResolver(), typeof(ProtocolTemplateListPage.ItemTemplateLoader).GetTypeInfo().Assembly));
      xamlServiceProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(147, 53)));
    // If no object up the chain knows "ProtocolTemplateListView", the command binding has no
    // source.
    object __value14 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__referenceextension3).ProvideValue(xamlServiceProvider14);
    __BindingExtension5.Source = __value14;
    // The path is resolved on the list view, so renaming the command on the view model breaks the
    // button without a build error.
    __BindingExtension5.Path = @"BindingContext.ViewProtocolTemplateCommand";
    global::Xamarin.Forms.BindingBase __Binding5 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension5).ProvideValue(default(global::System.IServiceProvider));
    __SfButton1.SetBinding(global::Syncfusion.XForms.Buttons.SfButton.CommandProperty, __Binding5);
    // Path "." passes the whole item as the command parameter, not one of its properties.
    __BindingExtension6.Path = @".";
    global::Xamarin.Forms.BindingBase __Binding6 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__BindingExtension6).ProvideValue(default(global::System.IServiceProvider));
    __SfButton1.SetBinding(global::Syncfusion.XForms.Buttons.SfButton.CommandParameterProperty, __Binding6);
    // End alignment keeps the button at the right even if the auto column is wider than the
    // button.
    __SfButton1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
    __StaticResourceExtension4.Key = @"IconButtonStyle";
    global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresourceextension12 = __StaticResourceExtension4;
    var xamlServiceProvider15 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
      xamlServiceProvider15.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __SfButton1, __Grid1, }.Concat(parentValues).ToArray(), global::Xamarin.Forms.VisualElement.StyleProperty, scope9));
      xamlServiceProvider15.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), ((global::Xamarin.Forms.Xaml.IProvideValueTarget)xamlServiceProvider15.GetService(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget))));
      xamlServiceProvider15.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(CreateNamespaceResolver(), typeof(ProtocolTemplateListPage.ItemTemplateLoader).GetTypeInfo().Assembly));
      xamlServiceProvider15.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(150, 53)));
    object __value15 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__staticresourceextension12).ProvideValue(xamlServiceProvider15);
    ((global::Xamarin.Forms.NavigableElement)__SfButton1).Style = (global::Xamarin.Forms.Style)__value15;
    // The button shows the glyph as its text. The font that renders it has to come from elsewhere,
    // since nothing here sets one.
    __SfButton1.SetValue(global::Syncfusion.XForms.Buttons.SfButton.TextProperty, __TypedBinding_Text8);
    ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(__Grid1.Children)).Add(__SfButton1);
    // The divider spans all three columns in row 1, so it runs the full width between the
    // horizontal margins.
    __BoxView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
    __BoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
    __BoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
    __StaticResourceExtension5.Key = @"HorizontalDividerStyle";
    global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresourceextension13 = __StaticResourceExtension5;
    var xamlServiceProvider16 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
      // Same lookup rules as above; a missing "HorizontalDividerStyle" throws while the row is
      // built.
      xamlServiceProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __BoxView1, __Grid1, }.Concat(parentValues).ToArray(), global::Xamarin.Forms.VisualElement.StyleProperty, scope9));
      xamlServiceProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), ((global::Xamarin.Forms.Xaml.IProvideValueTarget)xamlServiceProvider16.GetService(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget))));
      xamlServiceProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(CreateNamespaceResolver(), typeof(ProtocolTemplateListPage.ItemTemplateLoader).GetTypeInfo().Assembly));
      xamlServiceProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(155, 42)));
    object __value16 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__staticresourceextension13).ProvideValue(xamlServiceProvider16);
    ((global::Xamarin.Forms.NavigableElement)__BoxView1).Style = (global::Xamarin.Forms.Style)__value16;
    ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(__Grid1.Children)).Add(__BoxView1);
#pragma warning restore 0618
    // Every call returns a new grid with new children, so rows never share view instances.
    return __Grid1;
            }
        }
    }
}
#pragma warning restore 1591
