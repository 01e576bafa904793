using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using CALLAREL.Host;
using Prism;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace Client.Tests
{
    [CollectionDefinition(nameof(PagesTests), DisableParallelization = true)]
    public class PagesCollection
    {
    }

    // Issue 11: every page registered for navigation opens with its view model.
    [Collection(nameof(PagesTests))]
    public class PagesTests
    {
        private readonly ITestOutputHelper _output;

        public PagesTests(ITestOutputHelper output)
        {
            _output = output;
        }

        [Fact]
        public void EveryRegisteredPageIsBuiltWithItsViewModel()
        {
            Environment.SetEnvironmentVariable(DataFolder.Variable, Fake.TempFolder());
            Preferences.Set("InitalModeSetUp", true);
            Preferences.Set(AppConstants.UseMockedServicesPreferencesKey, true);

            var prism = typeof(PrismApplicationBase).Assembly;
            var pageUtilities = prism.GetType("Prism.Forms.PageUtilities");
            var pageTypes = (Dictionary<string, Type>)pageUtilities.GetField("_pageTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var viewModelTypes = (Dictionary<string, Type>)prism.GetType("Prism.Mvvm.ViewModelLocationProvider")
                .GetField("_viewModelTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var createPage = pageUtilities.GetMethod("CreatePage");

            var failures = new List<string>();
            var built = 0;
            var names = new List<string>();
            var watch = Stopwatch.StartNew();
            var done = false;
            var loop = new MainLoop();
            HeadlessForms.Init(loop);
            loop.Post(async () =>
            {
                try
                {
                    var app = new App(new PlatformInitializer());
                    // The pages behind the login page open in a signed-in, initialized environment, as LoginPageViewModel leaves it.
                    var environments = app.Container.Resolve<ILocalEnvironmentService>();
                    var scope = (await environments.GetAllScopesAsync())[0];
                    await environments.LoginAsync(scope, (await environments.GetClientsAsync(scope))[0]);
                    await environments.InitializeEnvironment();
                    names.AddRange(pageTypes.Keys.OrderBy(n => n));
                    foreach (var name in names)
                    {
                        try
                        {
                            var page = (Page)createPage.Invoke(null, new object[] { app.Container, name });
                            if (viewModelTypes.TryGetValue(pageTypes[name].ToString(), out var viewModelType) && !viewModelType.IsInstanceOfType(page.BindingContext))
                                throw new InvalidOperationException($"BindingContext is {page.BindingContext?.GetType().Name ?? "null"}, not {viewModelType.Name}");
                            built++;
                        }
                        catch (Exception e)
                        {
                            var cause = e.GetBaseException();
                            failures.Add($"{name}: {cause.GetType().Name}: {cause.Message}");
                        }
                    }
                }
                finally
                {
                    done = true;
                }
            });
            loop.Run(() =>
            {
                if (done)
                    loop.Quit();
            });

            _output.WriteLine($"{built} of {names.Count} registered pages built in {watch.ElapsedMilliseconds} ms");
            failures.ForEach(_output.WriteLine);
            Assert.NotEmpty(names);
            Assert.Empty(failures);
        }
    }
}
