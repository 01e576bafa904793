// Stand-in for Prism.Regions (Forms): regions, the region manager, region navigation with its journal,
// region adapters and their mappings, and the XAML attached properties that create a region on a control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Forms;
using Prism.Regions.Navigation;
using Xamarin.Forms;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
    }

    /// <summary>
    /// This interface has fewer members than Prism's IRegion, which also offers Remove, RemoveAll
    /// and a RegionManager property.
    /// </summary>
    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        object Context { get; set; }

        IRegionNavigationService NavigationService { get; }

        void Add(object view);

        void Activate(object view);

        void Deactivate(object view);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool Remove(string regionName);

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        void RequestNavigate(string regionName, Uri target, INavigationParameters navigationParameters);
    }

    public interface IRegionBehaviorFactory
    {
    }

    /// <summary>
    /// This factory is empty, while Prism's RegionBehaviorFactory keeps the registered region
    /// behaviour types and creates them by key.
    /// </summary>
    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
    }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    internal class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }

    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();

        public Region()
        {
            NavigationService = new RegionNavigationService(this);
        }

        public string Name { get; set; }

        public IViewsCollection Views => _views;

        public IViewsCollection ActiveViews => _activeViews;

        public object Context { get; set; }

        public IRegionNavigationService NavigationService { get; }

        public void Add(object view)
        {
            if (_views.Contains(view))
                throw new InvalidOperationException("The view is already in the region.");
            _views.Add(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException("The view is not in the region.", nameof(view));
            if (_activeViews.Contains(view))
                return;
            _activeViews.Add(view);
            SetIsActive(view, true);
        }

        public void Deactivate(object view)
        {
            if (_activeViews.Remove(view))
                SetIsActive(view, false);
        }

        private static void SetIsActive(object view, bool isActive)
        {
            PageUtilities.InvokeViewAndViewModelAction<IActiveAware>(view, a => a.IsActive = isActive);
        }
    }

    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in ActiveViews.Where(v => v != view).ToList())
                Deactivate(active);
            base.Activate(view);
        }
    }

    internal class RegionCollection : IRegionCollection
    {
        private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();
        private readonly RegionManager _regionManager;

        public RegionCollection(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public IRegion this[string regionName] => _regions.TryGetValue(regionName, out var region)
            ? region
            : throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");

        public void Add(IRegion region)
        {
            if (_regions.ContainsKey(region.Name))
                throw new ArgumentException($"A region named '{region.Name}' is already registered.");
            _regions.Add(region.Name, region);
            _regionManager.PopulateRegion(region);
        }

        public bool Remove(string regionName)
        {
            return _regions.Remove(regionName);
        }

        public bool ContainsRegionWithName(string regionName)
        {
            return _regions.ContainsKey(regionName);
        }

        public IEnumerator<IRegion> GetEnumerator()
        {
            return _regions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RegionManager : IRegionManager
    {
        private readonly IContainerProvider _container;
        private readonly Dictionary<string, List<Type>> _registeredViews = new Dictionary<string, List<Type>>();

        public RegionManager(IContainerProvider container)
        {
            _container = container;
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (!_registeredViews.TryGetValue(regionName, out var viewTypes))
                _registeredViews[regionName] = viewTypes = new List<Type>();
            viewTypes.Add(viewType);
            if (Regions.ContainsRegionWithName(regionName))
                Regions[regionName].Add(CreateView(_container, viewType));
            return this;
        }

        public void RequestNavigate(string regionName, Uri target, INavigationParameters navigationParameters)
        {
            // A region name that is not registered throws KeyNotFoundException from the indexer.
            // Prism's RequestNavigate takes a callback and reports a missing region to it as a
            // failed NavigationResult, without throwing.
            Regions[regionName].NavigationService.RequestNavigate(target, navigationParameters);
        }

        internal void PopulateRegion(IRegion region)
        {
            if (_registeredViews.TryGetValue(region.Name, out var viewTypes))
            {
                foreach (var viewType in viewTypes)
                    region.Add(CreateView(_container, viewType));
            }
        }

        internal static object CreateView(IContainerProvider container, Type viewType)
        {
            return ConfigureView(container.Resolve(viewType));
        }

        internal static object ConfigureView(object view)
        {
            if (view is BindableObject bindable && ViewModelLocator.GetAutowireViewModel(bindable) == null)
                ViewModelLocator.SetAutowireViewModel(bindable, true);
            return view;
        }
    }

    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping<TControl, TAdapter>() where TAdapter : IRegionAdapter
        {
            _mappings[typeof(TControl)] = ContainerLocator.Container.Resolve<TAdapter>();
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (_mappings.TryGetValue(type, out var adapter))
                    return adapter;
            }
            throw new KeyNotFoundException($"No region adapter is registered for {controlType}.");
        }
    }

    public static class RegionExtensions
    {
        public static IContainerRegistry RegisterRegionServices(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<RegionAdapterMappings>();
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
            containerRegistry.Register<SingleActiveRegion>();
            return containerRegistry;
        }

        public static IContainerRegistry RegisterForRegionNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
        {
            name = name ?? typeof(TView).Name;
            containerRegistry.Register(typeof(object), typeof(TView), name);
            ViewModelLocationProvider.Register<TView, TViewModel>();
            return containerRegistry;
        }
    }
}

namespace Prism.Regions.Adapters
{
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        /// <summary>
        /// The behaviour factory argument is ignored here. Prism's RegionAdapterBase keeps it and
        /// uses it to attach the default region behaviours to each region it creates.
        /// </summary>
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
        }

        public IRegion Initialize(object regionTarget, string regionName)
        {
            var target = regionTarget as T ?? throw new InvalidOperationException($"The adapter of {typeof(T).Name} cannot adapt {regionTarget.GetType().Name}.");
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, target);
            return region;
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }
}

namespace Prism.Regions.Navigation
{
    public interface INavigationContext
    {
        IRegionNavigationService NavigationService { get; }

        Uri Uri { get; }

        INavigationParameters Parameters { get; }
    }

    public interface IRegionAware
    {
        bool IsNavigationTarget(INavigationContext navigationContext);

        void OnNavigatedFrom(INavigationContext navigationContext);

        void OnNavigatedTo(INavigationContext navigationContext);
    }

    public interface IRegionNavigationJournalEntry
    {
        Uri Uri { get; }
    }

    /// <summary>
    /// This journal exposes only the current entry. Prism's journal also keeps back and forward
    /// history, with CanGoBack, GoBack, CanGoForward and GoForward.
    /// </summary>
    public interface IRegionNavigationJournal
    {
        IRegionNavigationJournalEntry CurrentEntry { get; }
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }

        IRegionNavigationJournal Journal { get; }

        void RequestNavigate(Uri target, INavigationParameters navigationParameters);
    }

    public static class NavigationContextExtensions
    {
        public static string NavigatedName(this INavigationContext context)
        {
            return UriParsingHelper.GetSegmentName(context.Uri.OriginalString.Trim('/').Split('/').Last());
        }
    }

    internal class NavigationContext : INavigationContext
    {
        public IRegionNavigationService NavigationService { get; set; }

        public Uri Uri { get; set; }

        public INavigationParameters Parameters { get; set; }
    }

    internal class RegionNavigationJournalEntry : IRegionNavigationJournalEntry
    {
        public Uri Uri { get; set; }
    }

    internal class RegionNavigationJournal : IRegionNavigationJournal
    {
        /// <summary>
        /// The entry is replaced on each navigation, so no earlier entries are kept to go back to.
        /// </summary>
        public IRegionNavigationJournalEntry CurrentEntry { get; set; }
    }

    internal class RegionNavigationService : IRegionNavigationService
    {
        private readonly RegionNavigationJournal _journal = new RegionNavigationJournal();

        public RegionNavigationService(IRegion region)
        {
            Region = region;
        }

        public IRegion Region { get; }

        public IRegionNavigationJournal Journal => _journal;

        public void RequestNavigate(Uri target, INavigationParameters navigationParameters)
        {
            var name = UriParsingHelper.GetSegmentName(target.OriginalString.Trim('/').Split('/').Last());
            var context = new NavigationContext
            {
                NavigationService = this,
                Uri = target,
                Parameters = UriParsingHelper.GetSegmentParameters(target.OriginalString, navigationParameters)
            };

            // An existing view of that name that accepts the navigation is reused; otherwise a new one is added.
            var view = Region.Views.FirstOrDefault(v => v.GetType().Name == name && IsNavigationTarget(v, context));
            if (view == null)
            {
                view = RegionManager.ConfigureView(ContainerLocator.Container.Resolve(typeof(object), name));
                Region.Add(view);
            }

            // Prism first lets an active view or view model that implements
            // IConfirmRegionNavigationRequest refuse the request. This stub asks no confirmation
            // and always goes on to OnNavigatedFrom and activation.
            foreach (var active in Region.ActiveViews.ToList())
                PageUtilities.InvokeViewAndViewModelAction<IRegionAware>(active, a => a.OnNavigatedFrom(context));
            Region.Activate(view);
            _journal.CurrentEntry = new RegionNavigationJournalEntry { Uri = target };
            PageUtilities.InvokeViewAndViewModelAction<IRegionAware>(view, a => a.OnNavigatedTo(context));
        }

        private static bool IsNavigationTarget(object view, INavigationContext context)
        {
            bool isTarget = true;
            PageUtilities.InvokeViewAndViewModelAction<IRegionAware>(view, a => isTarget &= a.IsNavigationTarget(context));
            return isTarget;
        }
    }
}

namespace Prism.Regions.Behaviors
{
    /// <summary>Creates the region of a control once it has both a region name and a region manager (its own or a parent's).</summary>
    internal static class RegionCreationBehavior
    {
        private static readonly ConditionalWeakTable<BindableObject, IRegion> _createdRegions = new ConditionalWeakTable<BindableObject, IRegion>();

        public static void TryCreateRegion(BindableObject target)
        {
            var regionName = Xaml.RegionManager.GetRegionName(target);
            var regionManager = FindRegionManager(target);
            if (string.IsNullOrEmpty(regionName) || regionManager == null || _createdRegions.TryGetValue(target, out _))
                return;

            var adapter = ContainerLocator.Container.Resolve<RegionAdapterMappings>().GetMapping(target.GetType());
            var region = adapter.Initialize(target, regionName);
            _createdRegions.Add(target, region);
            regionManager.Regions.Add(region);
        }

        private static IRegionManager FindRegionManager(BindableObject target)
        {
            for (var current = target; current != null; current = (current as Element)?.Parent)
            {
                if (Xaml.RegionManager.GetRegionManager(current) is IRegionManager regionManager)
                    return regionManager;
            }
            return null;
        }
    }
}

namespace Prism.Regions.Xaml
{
    using Prism.Regions.Behaviors;

    public static class RegionManager
    {
        public static readonly BindableProperty RegionNameProperty =
            BindableProperty.CreateAttached("RegionName", typeof(string), typeof(RegionManager), null, propertyChanged: OnRegionPropertyChanged);

        public static readonly BindableProperty RegionManagerProperty =
            BindableProperty.CreateAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), null, propertyChanged: OnRegionPropertyChanged);

        public static string GetRegionName(BindableObject target)
        {
            return (string)target.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(BindableObject target, string regionName)
        {
            target.SetValue(RegionNameProperty, regionName);
        }

        public static IRegionManager GetRegionManager(BindableObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(BindableObject target, IRegionManager regionManager)
        {
            target.SetValue(RegionManagerProperty, regionManager);
        }

        private static void OnRegionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RegionCreationBehavior.TryCreateRegion(bindable);
        }
    }
}
