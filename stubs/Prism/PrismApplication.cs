// Stand-in for Prism.Forms' PrismApplicationBase and Prism.DryIoc.Forms' PrismApplication: builds the container,
// registers Prism's services, runs the platform initializer's and the application's RegisterTypes, then OnInitialized.
using System;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        private readonly IPlatformInitializer _platformInitializer;
        private IContainerExtension _containerExtension;

        protected PrismApplicationBase(IPlatformInitializer platformInitializer = null)
        {
            _platformInitializer = platformInitializer;
            ConfigureViewModelLocator();
            Initialize();
            OnInitialized();
        }

        public static new PrismApplicationBase Current => (PrismApplicationBase)Application.Current;

        public IContainerProvider Container => _containerExtension;

        protected INavigationService NavigationService { get; set; }

        protected virtual void ConfigureViewModelLocator()
        {
            // A view model gets a navigation service that navigates from the page of its view.
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
            {
                var navigationService = Container.Resolve<INavigationService>();
                if (navigationService is PageNavigationService pageNavigationService)
                    pageNavigationService.Element = view as Element;
                return Container.Resolve(type, (typeof(INavigationService), navigationService));
            });
        }

        protected virtual void Initialize()
        {
            _containerExtension = CreateContainerExtension();
            ContainerLocator.Container = _containerExtension;
            RegisterRequiredTypes(_containerExtension);
            _platformInitializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            // Prism's Initialize also finalizes the container extension, resolves and configures
            // the module catalog, and initializes the modules. This stub does none of these, and
            // RegisterRequiredTypes registers no module services.
            NavigationService = Container.Resolve<INavigationService>();
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<IDeviceService, DeviceService>();
            containerRegistry.Register<INavigationService>(p => new PageNavigationService(p, null));
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null)
            : base(platformInitializer)
        {
        }

        protected override IContainerExtension CreateContainerExtension()
        {
            return new DryIocContainerExtension();
        }
    }
}

namespace Prism.Ioc
{
    using Prism.Forms;

    public static class NavigationRegistrationExtensions
    {
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null) where TView : Page
        {
            name = name ?? typeof(TView).Name;
            containerRegistry.Register(typeof(object), typeof(TView), name);
            PageUtilities.RegisterPageType(name, typeof(TView));
            return containerRegistry;
        }

        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null) where TView : Page
        {
            ViewModelLocationProvider.Register<TView, TViewModel>();
            return containerRegistry.RegisterForNavigation<TView>(name);
        }

        public static IContainerRegistry RegisterDialog<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null) where TViewModel : IDialogAware
        {
            containerRegistry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
            ViewModelLocationProvider.Register<TView, TViewModel>();
            return containerRegistry;
        }
    }
}

namespace Prism.Plugin.Popups
{
    using Rg.Plugins.Popup.Contracts;
    using Rg.Plugins.Popup.Services;

    public static class PopupRegistrationExtensions
    {
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IPopupNavigation>(PopupNavigation.Instance);
            return containerRegistry.Register<INavigationService>(p => new PageNavigationService(p, p.Resolve<IPopupNavigation>()));
        }

        public static IContainerRegistry RegisterPopupDialogService(this IContainerRegistry containerRegistry)
        {
            // Prism.Plugin.Popups registers its PopupDialogService here, which shows dialogs as
            // popup pages. This stub registers the plain DialogService instead.
            return containerRegistry.RegisterSingleton<IDialogService, DialogService>();
        }
    }
}

namespace Prism.Modularity
{
    // Holds the namespace that ServiceRequestListViewModel imports; nothing from it is used.
    internal interface IModule
    {
    }
}
