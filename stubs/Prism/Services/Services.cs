// Stand-in for Prism.Services (IPageDialogService, IDeviceService) and Prism.Services.Dialogs with
// Prism.Plugin.Popups' dialog service: a registered dialog view is shown as a popup page until its view model asks to close.
using System;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Forms;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
        }

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            return Application.Current.MainPage.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
        }
    }

    public interface IDeviceService
    {
        RuntimePlatform RuntimePlatform { get; }
    }

    public class DeviceService : IDeviceService
    {
        public RuntimePlatform RuntimePlatform =>
            Enum.TryParse<RuntimePlatform>(Device.RuntimePlatform, true, out var platform) ? platform : RuntimePlatform.Unknown;
    }
}

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters : IParameters
    {
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters()
        {
        }

        public DialogParameters(string query)
            : base(query)
        {
        }
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }

        Exception Exception { get; }
    }

    internal class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; set; }

        public Exception Exception { get; set; }
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);

        event Action<IDialogParameters> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public static class IDialogServiceExtensions
    {
        public static void ShowDialog(this IDialogService dialogService, string name, Action<IDialogResult> callback)
        {
            dialogService.ShowDialog(name, null, callback);
        }

        public static Task<IDialogResult> ShowDialogAsync(this IDialogService dialogService, string name, IDialogParameters parameters = null)
        {
            var completion = new TaskCompletionSource<IDialogResult>();
            dialogService.ShowDialog(name, parameters, result => completion.TrySetResult(result));
            return completion.Task;
        }
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerProvider _container;

        public DialogService(IContainerProvider container)
        {
            _container = container;
        }

        public async void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            try
            {
                parameters = UriParsingHelper.GetSegmentParameters(name, parameters);
                var view = (BindableObject)_container.Resolve(typeof(object), UriParsingHelper.GetSegmentName(name));
                if (ViewModelLocator.GetAutowireViewModel(view) == null)
                    ViewModelLocator.SetAutowireViewModel(view, true);
                if (!(view.BindingContext is IDialogAware dialogAware))
                    throw new InvalidOperationException($"The view model of the dialog '{name}' does not implement IDialogAware.");

                var popupPage = view as PopupPage ?? new PopupPage { Content = (View)view, CloseWhenBackgroundIsClicked = false };
                Action<IDialogParameters> requestClose = null;
                requestClose = async closeParameters =>
                {
                    try
                    {
                        if (!dialogAware.CanCloseDialog())
                            return;
                        dialogAware.RequestClose -= requestClose;
                        await PopupNavigation.Instance.RemovePageAsync(popupPage);
                        dialogAware.OnDialogClosed();
                        PageUtilities.InvokeViewAndViewModelAction<Navigation.IDestructible>(view, d => d.Destroy());
                        callback?.Invoke(new DialogResult { Parameters = closeParameters ?? new DialogParameters() });
                    }
                    catch (Exception ex)
                    {
                        callback?.Invoke(new DialogResult { Parameters = closeParameters ?? new DialogParameters(), Exception = ex });
                    }
                };
                dialogAware.RequestClose += requestClose;
                dialogAware.OnDialogOpened(parameters);
                await PopupNavigation.Instance.PushAsync(popupPage);
            }
            catch (Exception ex)
            {
                callback?.Invoke(new DialogResult { Parameters = new DialogParameters(), Exception = ex });
            }
        }
    }
}
