/*
 * Exposes media capture settings: file name prefixes, document file name templates, photo size and
 * compression, video quality and library copying. Each is stored in the app settings provider
 * under the property's own name, with built-in fallbacks assigned once in the static constructor.
 * The camera and video option objects are static and shared. Each read of
 * DefaultStoreCameraOptions or DefaultStoreVideoOptions rewrites them from the current settings
 * and runtime platform, then returns the same instance. ResetAsync writes all fourteen stored
 * settings back through their setters.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Services.Settings;
using Plugin.Media.Abstractions;
using Prism.Events;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services.Media;

public class MediaServiceSettings : BaseSettings, IMediaServiceSettings
{
	/// <summary>
	/// Directory name given to both the camera and the video option objects.
	/// </summary>
	private const string CallarelAlbumName = "CALLAREL";
	private static readonly PickMediaOptions _defaultPickMediaOptions;
	/// <summary>
	/// Static and shared by every instance; the getters below change these objects in place, so all
	/// callers hold one object and see each later rewrite.
	/// </summary>
	private static readonly StoreCameraMediaOptions _defaultStoreCameraOptions;
	private static readonly StoreVideoOptions _defaultStoreVideoOptions;
	private static readonly string _defaultPhotoFileNamePrefix;
	private static readonly string _defaultVideoFileNamePrefix;
	private static readonly string _defaultAudioFileNamePrefix;
	private static readonly string _defaultDocumentFileNamePrefix;
	/// <summary>
	/// Fallback for both TaskDocumentFileNameFormatString and ExpenseDocumentFileNameFormatString.
	/// </summary>
	private static readonly string _defaultDocumentFileNameFormatString;
	private static readonly string _defaultCheckListItemDocumentFileNameFormatString;
	private static readonly string _defaultServiceRequestDocumentFileNameFormatString;
	private static readonly string _defaultActivityDocumentFileNameFormatString;

	public MediaServiceSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator)
		: base(eventAggregator, appSettingsProvider)
	{
	}

	public string PhotoFileNamePrefix
	{
		// The property name is the storage key, so renaming a property leaves values saved under
		// the old name unread.
		get => AppSettingsProvider.GetSettingValue(nameof(PhotoFileNamePrefix), _defaultPhotoFileNamePrefix);
		set => AppSettingsProvider.SetSettingValue(nameof(PhotoFileNamePrefix), value);
	}

	public string VideoFileNamePrefix
	{
		get => AppSettingsProvider.GetSettingValue(nameof(VideoFileNamePrefix), _defaultVideoFileNamePrefix);
		set => AppSettingsProvider.SetSettingValue(nameof(VideoFileNamePrefix), value);
	}

	public string AudioFileNamePrefix
	{
		get => AppSettingsProvider.GetSettingValue(nameof(AudioFileNamePrefix), _defaultAudioFileNamePrefix);
		set => AppSettingsProvider.SetSettingValue(nameof(AudioFileNamePrefix), value);
	}

	public string DocumentFileNamePrefix
	{
		get => AppSettingsProvider.GetSettingValue(nameof(DocumentFileNamePrefix), _defaultDocumentFileNamePrefix);
		set => AppSettingsProvider.SetSettingValue(nameof(DocumentFileNamePrefix), value);
	}

	public bool ReopenCameraWhenPhotoTaken
	{
		// Boolean settings in this class fall back to false.
		get => AppSettingsProvider.GetSettingValue(nameof(ReopenCameraWhenPhotoTaken), false);
		set => AppSettingsProvider.SetSettingValue(nameof(ReopenCameraWhenPhotoTaken), value);
	}

	public string TaskDocumentFileNameFormatString
	{
		get => AppSettingsProvider.GetSettingValue(nameof(TaskDocumentFileNameFormatString), _defaultDocumentFileNameFormatString);
		set => AppSettingsProvider.SetSettingValue(nameof(TaskDocumentFileNameFormatString), value);
	}

	public string CheckListItemDocumentFileNameFormatString
	{
		get => AppSettingsProvider.GetSettingValue(nameof(CheckListItemDocumentFileNameFormatString), _defaultCheckListItemDocumentFileNameFormatString);
		set => AppSettingsProvider.SetSettingValue(nameof(CheckListItemDocumentFileNameFormatString), value);
	}

	public string ExpenseDocumentFileNameFormatString
	{
		// Shares the same built-in template as the task document setting.
		get => AppSettingsProvider.GetSettingValue(nameof(ExpenseDocumentFileNameFormatString), _defaultDocumentFileNameFormatString);
		set => AppSettingsProvider.SetSettingValue(nameof(ExpenseDocumentFileNameFormatString), value);
	}

	public string ServiceRequestDocumentFileNameFormatString
	{
		get => AppSettingsProvider.GetSettingValue(nameof(ServiceRequestDocumentFileNameFormatString), _defaultServiceRequestDocumentFileNameFormatString);
		set => AppSettingsProvider.SetSettingValue(nameof(ServiceRequestDocumentFileNameFormatString), value);
	}

	public string ActivityDocumentFileNameFormatString
	{
		get => AppSettingsProvider.GetSettingValue(nameof(ActivityDocumentFileNameFormatString), _defaultActivityDocumentFileNameFormatString);
		set => AppSettingsProvider.SetSettingValue(nameof(ActivityDocumentFileNameFormatString), value);
	}

	public bool CopyMediaToLibrary
	{
		get => AppSettingsProvider.GetSettingValue(nameof(CopyMediaToLibrary), false);
		set => AppSettingsProvider.SetSettingValue(nameof(CopyMediaToLibrary), value);
	}

	public int PhotoCompressionQualityPercent
	{
		// Percentage copied as-is into the camera options' CompressionQuality, replacing the 90
		// set in the static constructor; falls back to 100.
		get => AppSettingsProvider.GetSettingValue(nameof(PhotoCompressionQualityPercent), 100);
		set => AppSettingsProvider.SetSettingValue(nameof(PhotoCompressionQualityPercent), value);
	}

	public int PhotoSizePercent
	{
		// Percentage copied into CustomPhotoSize; for example, 50 gives CustomPhotoSize 50 with
		// PhotoSize set to Custom.
		get => AppSettingsProvider.GetSettingValue(nameof(PhotoSizePercent), 100);
		set => AppSettingsProvider.SetSettingValue(nameof(PhotoSizePercent), value);
	}

	public VideoQualityType VideoCustomQuality
	{
		// Falls back to High; MapFrom also turns any value it does not list into High.
		get => AppSettingsProvider.GetSettingValue(nameof(VideoCustomQuality), VideoQualityType.High);
		set => AppSettingsProvider.SetSettingValue(nameof(VideoCustomQuality), value);
	}

	/// <summary>
	/// Returns the shared static instance, built with medium photo size; a caller's changes to it
	/// affect every later read.
	/// </summary>
	public PickMediaOptions DefaultPickMediaOptions => _defaultPickMediaOptions;

	public StoreCameraMediaOptions DefaultStoreCameraOptions
	{
		get
		{
			// On UWP, photos are never saved to the album. For example, with CopyMediaToLibrary
			// true, UWP gets SaveToAlbum false while other platforms get true.
			if (Device.RuntimePlatform == Device.UWP)
			{
				_defaultStoreCameraOptions.SaveToAlbum = false;
				_defaultStoreCameraOptions.CustomPhotoSize = PhotoSizePercent;
				// PhotoSize must be Custom for the plugin to apply the CustomPhotoSize percentage.
				_defaultStoreCameraOptions.PhotoSize = PhotoSize.Custom;
				_defaultStoreCameraOptions.CompressionQuality = PhotoCompressionQualityPercent;
			}
			else
			{
				_defaultStoreCameraOptions.SaveToAlbum = CopyMediaToLibrary;

				_defaultStoreCameraOptions.CustomPhotoSize = PhotoSizePercent;
				_defaultStoreCameraOptions.PhotoSize = PhotoSize.Custom;
				_defaultStoreCameraOptions.CompressionQuality = PhotoCompressionQualityPercent;

				// AllowCropping starts as true from the static constructor and is turned off only
				// here. On every other platform, UWP included, it stays true.
				if (Device.RuntimePlatform == Device.iOS)
					_defaultStoreCameraOptions.AllowCropping = false;
			}

			return _defaultStoreCameraOptions;
		}
	}

	public StoreVideoOptions DefaultStoreVideoOptions
	{
		get
		{
			// As with photos, UWP never saves video to the album; both branches take quality from
			// VideoCustomQuality.
			if (Device.RuntimePlatform == Device.UWP)
			{
				_defaultStoreVideoOptions.SaveToAlbum = false;

				_defaultStoreVideoOptions.Quality = MapFrom(VideoCustomQuality);
			}
			else
			{
				_defaultStoreVideoOptions.SaveToAlbum = CopyMediaToLibrary;
				_defaultStoreVideoOptions.Quality = MapFrom(VideoCustomQuality);
			}

			return _defaultStoreVideoOptions;
		}
	}

	/// <summary>
	/// Maps the settings enum onto the plugin's VideoQuality. A stored value matching no listed
	/// member, such as an out-of-range integer, falls to High.
	/// </summary>
	private static VideoQuality MapFrom(VideoQualityType videoQualityType)
	{
		return videoQualityType switch
		{
			VideoQualityType.Low => VideoQuality.Low,
			VideoQualityType.Medium => VideoQuality.Medium,
			VideoQualityType.High => VideoQuality.High,
			_ => VideoQuality.High,
		};
	}

	/// <summary>
	/// Runs once before the type is first used, so the option objects and default strings exist
	/// before any getter reads them.
	/// </summary>
	static MediaServiceSettings()
	{
		_defaultPickMediaOptions = new PickMediaOptions
		{
			PhotoSize = PhotoSize.Medium
		};

		_defaultStoreCameraOptions = new StoreCameraMediaOptions
		{
			AllowCropping = true,
			CompressionQuality = 90,
			Directory = CallarelAlbumName,
			SaveToAlbum = false
		};

		// SaveToAlbum true here is overwritten on every read of DefaultStoreVideoOptions, so it
		// holds only until the first read.
		_defaultStoreVideoOptions = new StoreVideoOptions
		{
			Directory = CallarelAlbumName,
			SaveToAlbum = true,
		};

		_defaultPhotoFileNamePrefix = "IMG";
		_defaultVideoFileNamePrefix = "VID";
		_defaultAudioFileNamePrefix = "AF";
		_defaultDocumentFileNamePrefix = "DOC";
		_defaultDocumentFileNameFormatString = "<AttType>_<Date>_<Time>";
		_defaultCheckListItemDocumentFileNameFormatString = "<GroupDescription>_<SortSequence>_<Counter>";
		_defaultServiceRequestDocumentFileNameFormatString = "<AttType>_<Date>_<Time>";
		_defaultActivityDocumentFileNameFormatString = "<AttType>_<Date>_<Time>";
	}

	/// <summary>
	/// Each value goes through its property setter, so it is written to the provider under the same
	/// key and with the same built-in fallback the getter uses.
	/// </summary>
	public override Task ResetAsync()
	{
		PhotoFileNamePrefix = AppSettingsProvider.GetSettingDefaultValue(nameof(PhotoFileNamePrefix), _defaultPhotoFileNamePrefix);
		VideoFileNamePrefix = AppSettingsProvider.GetSettingDefaultValue(nameof(VideoFileNamePrefix), _defaultVideoFileNamePrefix);
		AudioFileNamePrefix = AppSettingsProvider.GetSettingDefaultValue(nameof(AudioFileNamePrefix), _defaultAudioFileNamePrefix);
		DocumentFileNamePrefix = AppSettingsProvider.GetSettingDefaultValue(nameof(DocumentFileNamePrefix), _defaultDocumentFileNamePrefix);
		TaskDocumentFileNameFormatString = AppSettingsProvider.GetSettingDefaultValue(nameof(TaskDocumentFileNameFormatString), _defaultDocumentFileNameFormatString);
		CheckListItemDocumentFileNameFormatString = AppSettingsProvider.GetSettingDefaultValue(nameof(CheckListItemDocumentFileNameFormatString), _defaultCheckListItemDocumentFileNameFormatString);
		ExpenseDocumentFileNameFormatString = AppSettingsProvider.GetSettingDefaultValue(nameof(ExpenseDocumentFileNameFormatString), _defaultDocumentFileNameFormatString);
		ServiceRequestDocumentFileNameFormatString = AppSettingsProvider.GetSettingDefaultValue(nameof(ServiceRequestDocumentFileNameFormatString), _defaultServiceRequestDocumentFileNameFormatString);
		ActivityDocumentFileNameFormatString = AppSettingsProvider.GetSettingDefaultValue(nameof(ActivityDocumentFileNameFormatString), _defaultActivityDocumentFileNameFormatString);
		ReopenCameraWhenPhotoTaken = AppSettingsProvider.GetSettingDefaultValue(nameof(ReopenCameraWhenPhotoTaken), false);
		CopyMediaToLibrary = AppSettingsProvider.GetSettingDefaultValue(nameof(CopyMediaToLibrary), false);
		PhotoCompressionQualityPercent = AppSettingsProvider.GetSettingDefaultValue(nameof(PhotoCompressionQualityPercent), 100);
		PhotoSizePercent = AppSettingsProvider.GetSettingDefaultValue(nameof(PhotoSizePercent), 100);
		VideoCustomQuality = AppSettingsProvider.GetSettingDefaultValue(nameof(VideoCustomQuality), VideoQualityType.High);

		// All work is synchronous, so a completed task satisfies the async override.
		return Task.CompletedTask;
	}
}
