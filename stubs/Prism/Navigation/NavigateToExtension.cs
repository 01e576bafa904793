// Stand-in for Prism.Navigation.Xaml's NavigateTo markup extension: a command that navigates from the page holding it.
using System;
using System.Windows.Input;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prism.Navigation.Xaml
{
    [ContentProperty(nameof(Name))]
    public class NavigateToExtension : IMarkupExtension<ICommand>, ICommand
    {
        private Element _targetElement;

        public string Name { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            _targetElement = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        public bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// The command parameter is ignored in this stub; Prism's NavigateTo turns it into
        /// navigation parameters for the target.
        /// </summary>
        public async void Execute(object parameter)
        {
            var navigationService = ContainerLocator.Container.Resolve<INavigationService>();
            if (navigationService is PageNavigationService pageNavigationService)
                pageNavigationService.Element = _targetElement;
            await navigationService.NavigateAsync(Name);
        }
    }
}
