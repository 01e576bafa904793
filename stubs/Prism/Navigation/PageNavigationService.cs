// Stand-in for Prism.Forms' PageNavigationService (with Prism.Plugin.Popups' popup handling): URI navigation.
// An absolute URI replaces the root, a relative one goes on from the page the service belongs to
// ("../" removes pages), FlyoutPage and NavigationPage are filled from the following segments, popup pages go on the popup stack.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Forms;
using Prism.Ioc;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        private const string UseModalNavigationParameter = "useModalNavigation";

        private readonly IContainerProvider _container;
        private readonly IPopupNavigation _popupNavigation;

        public PageNavigationService(IContainerProvider container, IPopupNavigation popupNavigation)
        {
            _container = container;
            _popupNavigation = popupNavigation;
        }

        /// <summary>The page (or a view on it) this service navigates from; null for the application's service.</summary>
        internal Element Element { get; set; }

        private Page BoundPage
        {
            get
            {
                var element = Element;
                while (element != null && !(element is Page))
                    element = element.Parent;
                return (Page)element;
            }
        }

        private static Application App => Application.Current;

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                // Prism's NavigateAsync marks the parameters with NavigationMode.New before
                // passing them on; this method adds no mode itself.
                parameters = parameters ?? new NavigationParameters();
                var fromPage = UriParsingHelper.IsAbsolute(name) ? GetCurrentPage() : BoundPage ?? GetCurrentPage();
                if (fromPage != null && !await PageUtilities.CanNavigateAsync(fromPage, parameters))
                    return Failed(new InvalidOperationException("The navigation was refused by IConfirmNavigation."));

                var segments = UriParsingHelper.GetUriSegments(name);
                if (UriParsingHelper.IsAbsolute(name))
                    await NavigateFromRootAsync(segments, parameters, fromPage, animated);
                else
                    await NavigateFromPageAsync(fromPage, segments, parameters, useModalNavigation, animated);
                Trace.TraceInformation($"Navigated to {name}");
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Failed(ex);
            }
        }

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var page = BoundPage ?? GetCurrentPage();
                if (!await PageUtilities.CanNavigateAsync(page, parameters))
                    return Failed(new InvalidOperationException("The navigation was refused by IConfirmNavigation."));

                var popped = await PopAsync(page, useModalNavigation, animated);
                if (popped == null)
                    return Failed(new InvalidOperationException("There is no page to go back to."));

                // Prism's GoBackAsync marks the parameters with NavigationMode.Back before these
                // notifications; this method adds no mode itself.
                PageUtilities.OnNavigatedFrom(page, parameters);
                PageUtilities.OnNavigatedTo(GetCurrentPage(), parameters);
                PageUtilities.DestroyPage(popped);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Failed(ex);
            }
        }

        public async Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var page = BoundPage ?? GetCurrentPage();
                if (!(StackPage(page)?.Parent is NavigationPage navigationPage))
                    return Failed(new InvalidOperationException("The page is not in a NavigationPage."));
                if (!await PageUtilities.CanNavigateAsync(page, parameters))
                    return Failed(new InvalidOperationException("The navigation was refused by IConfirmNavigation."));

                var removed = navigationPage.Navigation.NavigationStack.Skip(1).ToList();
                PageUtilities.SendDisappearing(navigationPage.CurrentPage);
                await navigationPage.PopToRootAsync(false);
                PageUtilities.SendAppearing(navigationPage.CurrentPage);

                PageUtilities.OnNavigatedFrom(page, parameters);
                PageUtilities.OnNavigatedTo(navigationPage.RootPage, parameters);
                foreach (var removedPage in removed)
                    PageUtilities.DestroyPage(removedPage);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Failed(ex);
            }
        }

        public string GetNavigationUriPath()
        {
            var path = new StringBuilder();
            AppendPath(path, App?.MainPage, string.Empty);
            foreach (var modalPage in ModalStack)
                AppendPath(path, modalPage, "?" + UseModalNavigationParameter + "=true");
            return path.ToString();
        }

        private static void AppendPath(StringBuilder path, Page page, string query)
        {
            for (; page != null; page = PageUtilities.GetInnerPage(page), query = string.Empty)
            {
                path.Append('/').Append(PageUtilities.GetNavigationName(page)).Append(query);
                if (page is NavigationPage navigationPage)
                {
                    foreach (var stackPage in navigationPage.Navigation.NavigationStack.Take(navigationPage.Navigation.NavigationStack.Count - 1))
                        path.Append('/').Append(PageUtilities.GetNavigationName(stackPage));
                }
            }
        }

        private IReadOnlyList<Page> ModalStack => App?.MainPage?.Navigation.ModalStack ?? (IReadOnlyList<Page>)Array.Empty<Page>();

        private Page GetCurrentPage()
        {
            if (_popupNavigation != null && _popupNavigation.PopupStack.Count > 0)
                return _popupNavigation.PopupStack[_popupNavigation.PopupStack.Count - 1];
            return PageUtilities.GetLeafPage(ModalStack.Count > 0 ? ModalStack[ModalStack.Count - 1] : App?.MainPage);
        }

        private async Task NavigateFromRootAsync(Queue<string> segments, INavigationParameters parameters, Page fromPage, bool animated)
        {
            var created = await CreatePagesAsync(segments, parameters);
            var root = created[0].Page;
            for (int i = 1; i < created.Count; i++)
                await PlaceAfterAsync(created[i - 1].Page, created[i].Page);

            var oldRoot = App.MainPage;
            var oldModals = ModalStack.ToList();
            foreach (var popup in _popupNavigation?.PopupStack.ToList() ?? new List<PopupPage>())
            {
                await _popupNavigation.RemovePageAsync(popup, false);
                PageUtilities.DestroyPage(popup);
            }
            foreach (var modal in oldModals)
                PageUtilities.SendDisappearing(modal);
            PageUtilities.SendDisappearing(oldRoot);
            for (int i = oldModals.Count; i > 0; i--)
                await oldRoot.Navigation.PopModalAsync(false);

            App.MainPage = root;
            PageUtilities.SendAppearing(root);

            PageUtilities.OnNavigatedFrom(fromPage, created[0].Parameters);
            NavigatedTo(created);
            foreach (var modal in oldModals)
                PageUtilities.DestroyPage(modal);
            PageUtilities.DestroyPage(oldRoot);
        }

        private async Task NavigateFromPageAsync(Page fromPage, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var removedPages = new List<Page>();
            var container = fromPage;
            if (fromPage is PopupPage && segments.Count > 0 && segments.Peek() != "..")
                container = PageUtilities.GetLeafPage(ModalStack.Count > 0 ? ModalStack[ModalStack.Count - 1] : App.MainPage);

            // "../" removes the current page (and one more per repetition) from its NavigationPage.
            int removeCount = 0;
            while (segments.Count > 0 && segments.Peek() == "..")
            {
                segments.Dequeue();
                removeCount++;
            }
            if (removeCount > 0 && segments.Count == 0)
            {
                await GoBackManyAsync(fromPage, removeCount, parameters, animated);
                return;
            }
            if (removeCount > 0)
            {
                var stack = (StackPage(fromPage).Parent as NavigationPage)?.Navigation.NavigationStack
                    ?? throw new InvalidOperationException("'../' needs the page to be in a NavigationPage.");
                removedPages.AddRange(stack.Skip(Math.Max(0, stack.Count - removeCount)));
            }

            var created = await CreatePagesAsync(segments, parameters);
            await AttachAsync(container, created[0].Page, created[0].Parameters, useModalNavigation, animated, removedPages);
            for (int i = 1; i < created.Count; i++)
            {
                var previous = created[i - 1].Page;
                if (IsContainer(previous))
                    await PlaceInsideAsync(previous, created[i].Page);
                else
                    await AttachAsync(previous, created[i].Page, created[i].Parameters, useModalNavigation, animated, removedPages);
            }
            if (IsContainer(created[0].Page))
                PageUtilities.SendAppearing(created[0].Page);
            PageUtilities.OnNavigatedFrom(fromPage, created[0].Parameters);
            NavigatedTo(created);

            foreach (var removedPage in removedPages)
            {
                if (removedPage.Parent is NavigationPage navigationPage)
                    navigationPage.Navigation.RemovePage(removedPage);
                PageUtilities.DestroyPage(removedPage);
            }
        }

        private async Task GoBackManyAsync(Page page, int count, INavigationParameters parameters, bool animated)
        {
            var removed = new List<Page>();
            if (count > 1)
            {
                var navigationPage = StackPage(page).Parent as NavigationPage;
                if (navigationPage == null || navigationPage.CurrentPage != StackPage(page) || navigationPage.Navigation.NavigationStack.Count <= count)
                    throw new InvalidOperationException("There are not enough pages to go back to.");
                var stack = navigationPage.Navigation.NavigationStack;
                removed.AddRange(stack.Skip(stack.Count - count).Take(count - 1));
                foreach (var removedPage in removed)
                    navigationPage.Navigation.RemovePage(removedPage);
            }
            var popped = await PopAsync(page, null, animated) ?? throw new InvalidOperationException("There is no page to go back to.");
            removed.Add(popped);

            PageUtilities.OnNavigatedFrom(page, parameters);
            PageUtilities.OnNavigatedTo(GetCurrentPage(), parameters);
            foreach (var removedPage in removed)
                PageUtilities.DestroyPage(removedPage);
        }

        /// <summary>Creates and initializes the page of each segment, before any of them is shown.</summary>
        private async Task<List<(Page Page, INavigationParameters Parameters)>> CreatePagesAsync(Queue<string> segments, INavigationParameters parameters)
        {
            var created = new List<(Page Page, INavigationParameters Parameters)>();
            foreach (var segment in segments)
            {
                var segmentParameters = UriParsingHelper.GetSegmentParameters(segment, parameters);
                var page = PageUtilities.CreatePage(_container, UriParsingHelper.GetSegmentName(segment));
                await PageUtilities.InitializeAsync(page, segmentParameters);
                created.Add((page, segmentParameters));
            }
            return created;
        }

        /// <summary>The page that stands in a navigation stack for the given one (a tab's tabbed page).</summary>
        private static Page StackPage(Page page)
        {
            while (page?.Parent is TabbedPage tabbedPage)
                page = tabbedPage;
            return page;
        }

        private static bool IsContainer(Page page)
        {
            return page is NavigationPage || page is FlyoutPage;
        }

        /// <summary>Puts the next page of a root being built after the previous one: inside it, or on its NavigationPage.</summary>
        private async Task PlaceAfterAsync(Page previous, Page page)
        {
            if (IsContainer(previous))
                await PlaceInsideAsync(previous, page);
            else if (previous.Parent is NavigationPage navigationPage)
                await navigationPage.PushAsync(page, false);
            else
                throw new InvalidOperationException($"{page.GetType().Name} cannot follow {previous.GetType().Name} in an absolute URI.");
        }

        /// <summary>Puts a page being built into its container page, before the container is shown.</summary>
        private async Task PlaceInsideAsync(Page container, Page page)
        {
            switch (container)
            {
                case FlyoutPage flyoutPage:
                    flyoutPage.Detail = page;
                    break;
                case NavigationPage navigationPage:
                    await navigationPage.PushAsync(page, false);
                    break;
                default:
                    throw new InvalidOperationException($"{page.GetType().Name} cannot be placed in {container.GetType().Name}.");
            }
        }

        /// <summary>Shows a new page from the current one: root, detail, tab, push, modal or popup.</summary>
        private async Task AttachAsync(Page container, Page page, INavigationParameters parameters, bool? useModalNavigation, bool animated, List<Page> removedPages)
        {
            if (parameters.TryGetValue<bool>(UseModalNavigationParameter, out var segmentModal))
                useModalNavigation = segmentModal;

            if (page is PopupPage popupPage && _popupNavigation != null)
            {
                await _popupNavigation.PushAsync(popupPage, animated);
                return;
            }
            if (container == null)
            {
                App.MainPage = page;
                PageUtilities.SendAppearing(page);
                return;
            }
            if (container is FlyoutPage flyoutPage && useModalNavigation != true)
            {
                var oldDetail = flyoutPage.Detail;
                PageUtilities.SendDisappearing(oldDetail);
                flyoutPage.Detail = page;
                flyoutPage.IsPresented = false;
                PageUtilities.SendAppearing(page);
                if (oldDetail != null)
                    removedPages.Add(oldDetail);
                return;
            }

            var navigationPage = container as NavigationPage ?? StackPage(container).Parent as NavigationPage;
            bool canPush = navigationPage != null && !(page is NavigationPage) && !(page is FlyoutPage);
            if (useModalNavigation != true && canPush)
            {
                var previous = navigationPage.CurrentPage;
                var clearStack = container == navigationPage && navigationPage.Navigation.NavigationStack.Count > 0
                    && (!(navigationPage is INavigationPageOptions options) || options.ClearNavigationStackOnNavigation);
                PageUtilities.SendDisappearing(previous);
                await navigationPage.PushAsync(page, animated);
                PageUtilities.SendAppearing(page);
                if (clearStack)
                    removedPages.AddRange(navigationPage.Navigation.NavigationStack.Where(p => p != page));
                return;
            }

            PageUtilities.SendDisappearing(GetCurrentPage());
            await App.MainPage.Navigation.PushModalAsync(page, animated);
            PageUtilities.SendAppearing(page);
        }

        /// <summary>Removes the page from what shows it (popup stack, NavigationPage or modal stack).</summary>
        private async Task<Page> PopAsync(Page page, bool? useModalNavigation, bool animated)
        {
            if (page == null)
                return null;
            page = StackPage(page);
            if (page is PopupPage popupPage && _popupNavigation != null && _popupNavigation.PopupStack.Contains(popupPage))
            {
                await _popupNavigation.RemovePageAsync(popupPage, animated);
                return popupPage;
            }

            if (useModalNavigation != true && page.Parent is NavigationPage navigationPage
                && navigationPage.Navigation.NavigationStack.Count > 1 && navigationPage.CurrentPage == page)
            {
                PageUtilities.SendDisappearing(page);
                PageUtilities.MarkPoppedByNavigationService(page);
                await navigationPage.PopAsync(animated);
                PageUtilities.SendAppearing(navigationPage.CurrentPage);
                return page;
            }

            var modal = ModalStack.LastOrDefault();
            if (modal != null && (modal == page || PageUtilities.GetLeafPage(modal) == page || page.Parent == modal))
            {
                PageUtilities.SendDisappearing(modal);
                await App.MainPage.Navigation.PopModalAsync(animated);
                PageUtilities.SendAppearing(GetCurrentPage());
                return modal;
            }
            return null;
        }

        /// <summary>A failed navigation is also traced, as the platform's log would show it.</summary>
        private static INavigationResult Failed(Exception exception)
        {
            Trace.TraceError($"Navigation failed: {exception}");
            return new NavigationResult { Exception = exception };
        }

        private static void NavigatedTo(List<(Page Page, INavigationParameters Parameters)> created)
        {
            // The innermost page is told first, as Prism does while it walks the segments back out.
            for (int i = created.Count - 1; i >= 0; i--)
            {
                PageUtilities.OnNavigatedTo(created[i].Page, created[i].Parameters);
                if (created[i].Page is TabbedPage tabbedPage)
                    PageUtilities.OnNavigatedTo(tabbedPage.CurrentPage, created[i].Parameters);
            }
        }
    }
}
