/*
 * Defines FluentResults error types whose messages are localized texts looked up by resource key.
 * Each type except DatabaseResetError has one constructor that takes an ILocalizer and a shorter
 * one that resolves the localizer from the running application's container. DatabaseResetError
 * sets no message.
 */
using ALTEVO.CALLAREL.Client.Upgrade;
using FluentResults;
using System;

namespace ALTEVO.CALLAREL.Client.Services.Infrastructure;

public class InitDataContextError : Error
{
	/// <summary>
	/// Resolves ILocalizer from the current application's container. The cast requires Current to
	/// be a Prism.DryIoc PrismApplication, so this constructor needs the running app.
	/// </summary>
	public InitDataContextError(VersionCode version) : this(Prism.Ioc.IContainerProviderExtensions.Resolve<ILocalizer>(((Prism.DryIoc.PrismApplication)Prism.PrismApplicationBase.Current).Container), version)
	{
	}

	public InitDataContextError(ILocalizer localizer, VersionCode version) : base(localizer.GetText("Err_InitDataContext", version.ToString()))
	{
	}
}

public class SyncError : Error
{
	public SyncError() : this(Prism.Ioc.IContainerProviderExtensions.Resolve<ILocalizer>(((Prism.DryIoc.PrismApplication)Prism.PrismApplicationBase.Current).Container))
	{
	}

	public SyncError(ILocalizer localizer) : base(localizer.GetText("Err_Sync", Array.Empty<object>()))
	{
	}
}
public class CleanEnvironmentError : Error
{
	public CleanEnvironmentError(string environment) : this(Prism.Ioc.IContainerProviderExtensions.Resolve<ILocalizer>(((Prism.DryIoc.PrismApplication)Prism.PrismApplicationBase.Current).Container), environment)
	{
	}

	public CleanEnvironmentError(ILocalizer localizer, string environment) : base(localizer.GetText("Err_CleanEnvironment", environment))
	{
	}
}
public class DatabaseResetError : Error
{
}
