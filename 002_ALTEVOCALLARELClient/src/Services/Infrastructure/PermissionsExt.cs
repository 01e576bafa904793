/*
 * Extends the Xamarin Essentials permissions implementation with one generic call. That call
 * checks a permission's status and prompts for it only when it is not already granted, then
 * returns the resulting status.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using static Xamarin.Essentials.Permissions;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services.Infrastructure;

public class PermissionsExt : PermissionsImplementation, IPermissionsExt
{
	/// <summary>
	/// Custom Xamarin Essentials Permission extension
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="permission"></param>
	/// <returns></returns>
	public async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
		where T : BasePermission
	{
		var status = await permission.CheckStatusAsync();
		// Any status other than Granted leads to a request, and the caller gets whatever status
		// the request returns.
		if (status != PermissionStatus.Granted)
		{
			status = await permission.RequestAsync();
		}
		return status;
	}
}
