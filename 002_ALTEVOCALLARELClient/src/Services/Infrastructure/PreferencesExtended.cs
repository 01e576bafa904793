using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services.Infrastructure;


public class PreferencesExtended : PreferencesImplementation, IPreferencesExtended
{
	private readonly IAnalyticLogger _logger;
	public PreferencesExtended(IAnalyticLogger logger)
	{
		_logger = logger ?? throw new ArgumentNullException(nameof(logger));
	}

	/// <summary>
	/// Provides method for getting PreferenceExtended value of given type
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="key"></param>
	/// <param name="value"></param>
	/// <returns></returns>
	public T? GetObject<T>(string key, T? value) where T : class
	{
		// An empty string marks a missing or cleared entry, matching how SetObject stores null.
		var objectToString = ((IPreferences)this).Get(key, string.Empty);
		if (objectToString == string.Empty)
			return value;
		try
		{
			// Deserializing may still yield null, for example when the stored JSON is "null"; that
			// null is returned rather than the fallback.
			return JsonConvert.DeserializeObject<T>(objectToString);
		}
		catch (Exception e)
		{
			// A stored value that cannot be parsed is logged and replaced by the caller's fallback
			// instead of throwing.
			_logger.Log(AnalyticsName.Serialization, "Serialization of T failed", e, LogPriority.Medium);
			return value;
		}
	}

	/// <summary>
	/// Provides method for saving ReferencesExtended object of type
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="key"></param>
	/// <param name="value"></param>
	public void SetObject<T>(string key, T? value) where T : class
	{
		// Null is stored as an empty string so GetObject later returns its fallback for this key.
		if (value == null)
		{
			((IPreferences)this).Set(key, string.Empty);
			return;
		}
		try
		{
			var objectToStore = JsonConvert.SerializeObject(value);
			((IPreferences)this).Set(key, objectToStore);
		}
		catch (Exception e)
		{
			// When serialization fails nothing is written, so the previously stored value stays in
			// place.
			_logger.Log(AnalyticsName.Deserialization, "Deserialization of T failed", e, LogPriority.Medium);
		}
	}
}
