/*
 * Decides whether QR code scanning can start: the media plugin must initialise, a camera must be
 * available and camera permission must be granted. The checks are chained with short-circuit &&,
 * so the permission request runs only after the first two succeed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using Plugin.Media;
using Xamarin.Essentials;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class CodeScanService : ICodeScanService
    {
        private readonly IPermissionsExt _permissions;

        public CodeScanService(IPermissionsExt permissions)
        {
            Ensure.NotNull(permissions);
            _permissions = permissions;
        }

        [SuppressMessage("Assertions", "Assert02:AssertFalse", Justification = "<Pending>")]
        [SuppressMessage("Assertions", "Assert01:AssertFalse", Justification = "<Pending>")]
        public async Task<bool> CanScanQrCodeAsync()
        {
            // Camera permission is checked and requested last, so no prompt appears on a device
            // without a usable camera.
            if (await CrossMedia.Current.Initialize() && CrossMedia.Current.IsCameraAvailable && await _IsPermissionGrantedAsync())
                return true;
            return false;
        }

        [SuppressMessage("Assertions", "Assert02:AssertFalse", Justification = "<Pending>")]
        private async Task<bool> _IsPermissionGrantedAsync()
        {
            // Any status other than Granted, such as Denied, gives false.
            var camerastatus = await _permissions.CheckAndRequestPermissionAsync(new Permissions.Camera());

            if (camerastatus == PermissionStatus.Granted)
                return true;

            return false;
        }
    }
}
