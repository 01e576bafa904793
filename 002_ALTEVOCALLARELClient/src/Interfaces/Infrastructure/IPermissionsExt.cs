/*
 * Extends the Xamarin.Essentials IPermissions with one generic call that checks and requests a
 * BasePermission subtype and returns its PermissionStatus.
 */
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Interfaces.Infrastructure
{
    public interface IPermissionsExt : IPermissions
    {
        Task<Xamarin.Essentials.PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission) where T : Xamarin.Essentials.Permissions.BasePermission;
    }
}
