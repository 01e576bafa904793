// Stand-in for Prism.Forms' page utilities: page creation by navigation name, the lifecycle calls on a page
// and its view model in Prism's order, destruction, and the page behaviours (appearing, active tab, system back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Forms
{
    internal static class PageUtilities
    {
        private static readonly Dictionary<string, Type> _pageTypes = new Dictionary<string, Type>();
        private static readonly HashSet<Page> _poppedByNavigationService = new HashSet<Page>();

        public static void RegisterPageType(string name, Type pageType)
        {
            lock (_pageTypes)
                _pageTypes[name] = pageType;
        }

        public static string GetNavigationName(Page page)
        {
            lock (_pageTypes)
                return _pageTypes.FirstOrDefault(p => p.Value == page.GetType()).Key ?? page.GetType().Name;
        }

        public static Type GetPageType(string name)
        {
            lock (_pageTypes)
                return _pageTypes.TryGetValue(name, out var type) ? type : null;
        }

        public static Page CreatePage(IContainerProvider container, string name)
        {
            if (GetPageType(name) == null)
                throw new InvalidOperationException($"No page is registered for navigation with the name '{name}'.");
            var page = (Page)container.Resolve(typeof(object), name);
            ConfigurePage(page);
            return page;
        }

        public static void ConfigurePage(Page page)
        {
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);

            page.Appearing += (s, e) => InvokeViewAndViewModelAction<IPageLifecycleAware>(page, a => a.OnAppearing());
            page.Disappearing += (s, e) => InvokeViewAndViewModelAction<IPageLifecycleAware>(page, a => a.OnDisappearing());

            if (page is TabbedPage tabbedPage)
            {
                foreach (var child in tabbedPage.Children)
                    ConfigurePage(child);
                var current = tabbedPage.CurrentPage;
                tabbedPage.CurrentPageChanged += (s, e) =>
                {
                    SetActive(current, false);
                    current = tabbedPage.CurrentPage;
                    SetActive(current, true);
                };
            }
            else if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += (s, e) => OnSystemGoBack(navigationPage, e.Page);
            }
        }

        public static void MarkPoppedByNavigationService(Page page)
        {
            lock (_poppedByNavigationService)
                _poppedByNavigationService.Add(page);
        }

        private static void OnSystemGoBack(NavigationPage navigationPage, Page poppedPage)
        {
            lock (_poppedByNavigationService)
            {
                if (_poppedByNavigationService.Remove(poppedPage))
                    return;
            }

            // A pop the navigation service did not make (the device's back button) gets the same calls as GoBackAsync.
            var parameters = new NavigationParameters();
            // The parameters here stay empty, while Prism's handling of a system back adds
            // NavigationMode.Back to them, so a view model that reads the navigation mode finds
            // none in this stub.
            OnNavigatedFrom(poppedPage, parameters);
            OnNavigatedTo(navigationPage.CurrentPage, parameters);
            DestroyPage(poppedPage);
        }

        private static void SetActive(Page page, bool isActive)
        {
            if (page != null)
                InvokeViewAndViewModelAction<IActiveAware>(page, a => a.IsActive = isActive);
        }

        public static void InvokeViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T viewAsT)
                action(viewAsT);
            if (GetOwnViewModel(view) is T viewModelAsT)
                action(viewModelAsT);
        }

        public static async Task InvokeViewAndViewModelActionAsync<T>(object view, Func<T, Task> action) where T : class
        {
            if (view is T viewAsT)
                await action(viewAsT);
            if (GetOwnViewModel(view) is T viewModelAsT)
                await action(viewModelAsT);
        }

        /// <summary>The view's BindingContext, unless it is only inherited from the parent (a page without a view model of its own).</summary>
        private static object GetOwnViewModel(object view)
        {
            // Unlike Prism, whose view and view model calls pass any BindingContext of the wanted
            // type, this stub skips two contexts: one that is the view itself, and one that is the
            // same object as the parent's BindingContext. A tab or stacked page that shares its
            // container's view model therefore gets no second call.
            if (!(view is BindableObject bindable) || bindable.BindingContext == null || ReferenceEquals(bindable.BindingContext, view))
                return null;
            if (view is Element element && element.Parent != null && ReferenceEquals(element.Parent.BindingContext, bindable.BindingContext))
                return null;
            return bindable.BindingContext;
        }

        public static async Task<bool> CanNavigateAsync(Page page, INavigationParameters parameters)
        {
            foreach (var target in new object[] { page, GetOwnViewModel(page) })
            {
                if (target is IConfirmNavigationAsync confirmAsync)
                    return await confirmAsync.CanNavigateAsync(parameters);
                if (target is IConfirmNavigation confirm)
                    return confirm.CanNavigate(parameters);
            }
            return true;
        }

        public static async Task InitializeAsync(Page page, INavigationParameters parameters)
        {
            InvokeViewAndViewModelAction<IInitialize>(page, i => i.Initialize(parameters));
            await InvokeViewAndViewModelActionAsync<IInitializeAsync>(page, i => i.InitializeAsync(parameters));

            // The tabs are initialized with the tabbed page; the selected one becomes active after that.
            if (page is TabbedPage tabbedPage)
            {
                foreach (var child in tabbedPage.Children)
                    await InitializeAsync(child, parameters);
                SetActive(tabbedPage.CurrentPage, true);
            }
        }

        public static void OnNavigatedFrom(Page page, INavigationParameters parameters)
        {
            if (page != null)
                InvokeViewAndViewModelAction<INavigatedAware>(page, a => a.OnNavigatedFrom(parameters));
        }

        public static void OnNavigatedTo(Page page, INavigationParameters parameters)
        {
            if (page != null)
                InvokeViewAndViewModelAction<INavigatedAware>(page, a => a.OnNavigatedTo(parameters));
        }

        public static void DestroyPage(Page page)
        {
            if (page == null)
                return;
            foreach (var child in GetChildPages(page).Reverse())
                DestroyPage(child);
            InvokeViewAndViewModelAction<IDestructible>(page, d => d.Destroy());
            // Prism also clears the page's Behaviors before it drops the BindingContext, but this
            // stub leaves them attached.
            page.BindingContext = null;
        }

        private static IEnumerable<Page> GetChildPages(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyoutPage:
                    return new[] { flyoutPage.Flyout, flyoutPage.Detail }.Where(p => p != null);
                case NavigationPage navigationPage:
                    return navigationPage.Navigation.NavigationStack;
                case TabbedPage tabbedPage:
                    return tabbedPage.Children;
                default:
                    return Enumerable.Empty<Page>();
            }
        }

        /// <summary>The page shown inside a container page (detail, current page of a stack or tab).</summary>
        public static Page GetInnerPage(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyoutPage:
                    return flyoutPage.Detail;
                case NavigationPage navigationPage:
                    return navigationPage.CurrentPage;
                case TabbedPage tabbedPage:
                    return tabbedPage.CurrentPage;
                default:
                    return null;
            }
        }

        public static Page GetLeafPage(Page page)
        {
            while (page != null && GetInnerPage(page) is Page inner)
                page = inner;
            return page;
        }

        public static void SendAppearing(Page page)
        {
            for (; page != null; page = GetInnerPage(page))
                page.SendAppearing();
        }

        public static void SendDisappearing(Page page)
        {
            for (; page != null; page = GetInnerPage(page))
                page.SendDisappearing();
        }
    }
}
