/*
 * XAML markup extension that turns its Key into a one-way binding on the localizer's string
 * indexer, so shown text updates whenever the localizer raises PropertyChanged. The parameterless
 * constructor, which XAML uses, resolves ILocalizer from the Prism container of the running
 * application.
 */
using Prism.DryIoc;
using Prism.Ioc;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Localization
{
    /// <summary>
    /// MarkupExtension to get transleted text from IResxLocalizer
    /// </summary>

    [ContentProperty(nameof(Key))]
    public sealed class LocalizeExtension : IMarkupExtension<BindingBase>
    {
        /// <summary>
        /// Key in IResxLocalizer
        /// </summary>
        public string Key { get; set; }
        private ILocalizer _localizer { get; }

        /// <summary>
        /// Ctor
        /// </summary>
        public LocalizeExtension() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        { }

        /// <summary>
        /// Ctor
        /// </summary>
        public LocalizeExtension(ILocalizer localizer)
        {
            _localizer = localizer;
        }


        /// <summary>
        /// The indexer path lets a culture change refresh the text, e.g. Key "Save" gives the path
        /// "[Save]" on the localizer.
        /// </summary>
        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding
            {
                Mode = BindingMode.OneWay,
                Path = "[" + Key + "]",
                Source = _localizer
            };
        }

        /// <summary>
        /// The non-generic interface forwards to the generic one, so both return the same binding.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return (this as IMarkupExtension<BindingBase>).ProvideValue(serviceProvider);
        }
    }
}
