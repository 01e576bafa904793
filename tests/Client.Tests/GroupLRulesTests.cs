using System;
using System.Linq;
using System.Reflection;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.Settings;
using ALTEVO.CALLAREL.Client.Views;
using CALLAREL.Host;
using Prism.Commands;
using Prism.Events;
using Prism.Services;
using Prism.Services.Dialogs;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials.Interfaces;
using Xunit;

namespace Client.Tests
{
    // Reordering the menu and the task tabs by dragging (jobs L13, L14): the grouped list shows its groups in key order
    // (here the home page's group before the main menu's) and counts their headers; a drop moves the entry by as many
    // places within its own group, never into another group. Device.BeginInvokeOnMainThread needs the headless platform,
    // hence the headless collection.
    [Collection(nameof(HeadlessForms))]
    public class GroupLRulesTests
    {
        private static BaseServices Services() => new BaseServices(Fake.Of<IPageDialogService>(), Fake.Of<INavigationManager>(), Fake.Of<ILocalizer>(),
            Fake.Of<IAnalyticLogger>(), Fake.Of<IEventAggregator>(), Fake.Of<IApplicationSettings>(), Fake.Of<IDialogService>(), Fake.Of<IConnectivity>());

        [Fact]
        public void AMenuEntryDraggedInItsGroupMovesThereAndOneDroppedOnAnotherGroupStaysFirstInItsOwn()
        {
            var viewModel = new SettingsMenuViewModel(Services(), Fake.Of<IMenuSettings>(), Fake.Of<IApplicationSettings>());
            var main = new[] { "m0", "m1", "m2" }.Select(id => new MenuItemConfig { Id = id, MenuGroup = MenuGroup.MainPageMenuGroup });
            var home = new[] { "h0", "h1", "h2" }.Select(id => new MenuItemConfig { Id = id, MenuGroup = MenuGroup.HomePageMenuGroup });
            viewModel.Items.Reset(main.Concat(home).ToList());

            // Shown: [home] h0 h1 h2 [main] m0 m1 m2. h2 goes onto h0; then m2 onto h1, three places past its group's start.
            Drop(viewModel.ItemDraggingCommand, viewModel.Items[5], 3, 1);
            Assert.Equal(new[] { "m0", "m1", "m2", "h2", "h0", "h1" }, viewModel.Items.Select(i => i.Id));
            Drop(viewModel.ItemDraggingCommand, viewModel.Items[2], 7, 3);
            Assert.Equal(new[] { "m2", "m0", "m1", "h2", "h0", "h1" }, viewModel.Items.Select(i => i.Id));
        }

        [Fact]
        public void ATaskTabDroppedOnAnotherPagesTabStaysFirstOfItsPage()
        {
            var viewModel = new SettingsTabsViewModel(Services(), Fake.Of<ITabSettings>(), Fake.Of<IApplicationSettings>());
            viewModel.Items.Add(new TabItemInfo { TabbedPage = typeof(AssistantTaskTabbedPage), TabTitle = "a0" });
            foreach (var title in new[] { "t0", "t1", "t2" })
                viewModel.Items.Add(new TabItemInfo { TabbedPage = typeof(MyTaskTabbedPage), TabTitle = title });

            // Shown: [assistant task] a0 [task] t0 t1 t2; t1 goes onto a0.
            Drop(viewModel.ItemDraggingCommand, viewModel.Items[2], 4, 1);
            Assert.Equal(new[] { "a0", "t1", "t0", "t2" }, viewModel.Items.Select(i => i.TabTitle));
        }

        private static void Drop(DelegateCommand<ItemDraggingEventArgs> command, object item, int oldIndex, int newIndex)
        {
            var args = (ItemDraggingEventArgs)Activator.CreateInstance(typeof(ItemDraggingEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { DragAction.Drop, item, oldIndex, newIndex }, null);
            var loop = new MainLoop();
            HeadlessForms.Init(loop);
            loop.Post(() =>
            {
                command.Execute(args);
                loop.Post(loop.Quit);
            });
            loop.Run(() => { });
        }
    }
}
