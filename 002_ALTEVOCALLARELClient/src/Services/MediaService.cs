/*
 * Wraps photo and video capture, gallery and file picking, permission checks and opening files
 * behind IMediaService, and returns IMediaInfo objects that carry a physical path plus a separate
 * display name. Each public pick or take method first runs a Can* check that may prompt the user
 * for permissions. It then calls a plugin (CrossMedia, MediaGallery, the file picker, or the lazy
 * media tools on UWP). Finally it passes the result through a _HandleCameraResult or
 * _HandlePickedFile overload, which renames, moves or copies the file under a GUID name chosen per
 * Device.RuntimePlatform. The only shared state is the injected dependencies.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using FluentResults;
using NativeMedia;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Extensions;
using PCLExt.FileStorage.Files;
using PCLExt.FileStorage.Folders;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ALTEVO.CALLAREL.Client.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Permissions = Xamarin.Essentials.Permissions;

namespace ALTEVO.CALLAREL.Client.Services
{
  public class MediaService : IMediaService
  {
    /// <summary>
    /// Lazy, so the media tools are created only on the first .Value access; the same Lazy instance
    /// is handed to every MediaInfo this service builds.
    /// </summary>
    private readonly Lazy<IMediaTools> _mediaToolsService;
    private readonly IMediaServiceSettings _mediaServiceSettings;
    private readonly IPermissionsExt _permissions;
    private readonly IFilePicker _filePicker;
    private readonly IFileNameService _fileNameService;

    public MediaService(Lazy<IMediaTools> mediaToolsService, IMediaServiceSettings mediaServiceSettings, IPermissionsExt permissions, IFilePicker filePicker, IFileNameService fileNameService)
    {
      Ensure.NotNull(mediaToolsService);
      Ensure.NotNull(mediaServiceSettings);
      Ensure.NotNull(permissions);
      Ensure.NotNull(filePicker);
      _fileNameService = Ensure.NotNull(fileNameService);

      _mediaToolsService = mediaToolsService;
      _mediaServiceSettings = mediaServiceSettings;
      _permissions = permissions;
      _filePicker = filePicker;
    }

    /// <summary>
    /// Wraps an existing path as-is, with no permission check, copy or rename.
    /// </summary>
    public IMediaInfo GetMediaInfo(string filePath, string displayFileName)
    {
      return new MediaInfo(filePath, _mediaToolsService, displayFileName);
    }

		public async Task<bool> CanPickPhotoAsync()
		{
      return await _IsPickFromLibraryGrantedAsync();
    }

    public async Task<bool> CanPickVideoAsync()
    {
      return await _IsPickFromLibraryGrantedAsync();
    }

    /// <summary>
    /// Initialize is awaited before IsCameraAvailable is read; with no camera the method returns
    /// false without asking for any permission.
    /// </summary>
    public async Task<bool> CanTakePhotoAsync()
    {
      await CrossMedia.Current.Initialize();

      if (!CrossMedia.Current.IsCameraAvailable)
        return false;

      return await _IsTakeGrantedAsync();
    }

    public async Task<bool> CanTakeVideoAsync()
    {
      await CrossMedia.Current.Initialize();

      if (!CrossMedia.Current.IsCameraAvailable)
        return false;

      return await _IsTakeGrantedAsync();
    }

    public async Task<bool> CanPickFileAsync()
    {
      return await _IsPickFileGrantedAsync();
    }

    /// <summary>
    /// CheckAndRequest can show a system prompt, so calling any Can* method may interrupt the user.
    /// </summary>
    private async Task<bool> _IsPickFromLibraryGrantedAsync()
    {
      var status = await _permissions.CheckAndRequestPermissionAsync(new Permissions.Media());
      return status == PermissionStatus.Granted;
    }

    private async Task<bool> _IsTakeGrantedAsync()
    {
      bool storageGranted;
      // On Android with major version 13 or higher, storage is treated as granted and never
      // requested; the camera permission is still required.
      if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 13)
      {
        storageGranted = true;
      }
      else
        storageGranted = await _IsStorageGranted();

      // The && short-circuits, so when storage is denied the camera permission is never requested.
      return storageGranted && await _IsCameraGranted();
    }

    private async Task<bool> _IsPickFileGrantedAsync()
    {
      if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 13)
      {
        return true;
      }

      return await _IsStorageGranted();
    }

    private async Task<bool> _IsStorageGranted()
    {
      // Read and write are requested one after the other, and both must come back Granted.
      var statusRead = await _permissions.CheckAndRequestPermissionAsync(new Permissions.StorageRead());
      var statusWrite = await _permissions.CheckAndRequestPermissionAsync(new Permissions.StorageWrite());

      return statusRead == PermissionStatus.Granted && statusWrite == PermissionStatus.Granted; 
    }

    private async Task<bool> _IsCameraGranted()
    {
      var status = await _permissions.CheckAndRequestPermissionAsync(new Permissions.Camera());
      return status == PermissionStatus.Granted;
    }

    /// <summary>
    /// Returns null both when permission is denied and when the user cancels; a null options
    /// argument falls back to the settings default.
    /// </summary>
    public async Task<IMediaInfo> PickPhotoAsync(PickMediaOptions options)
    {
      if (!await CanPickPhotoAsync())
        return null;

      var file = await CrossMedia.Current.PickPhotoAsync(options ?? _mediaServiceSettings.DefaultPickMediaOptions);
      if (file == null)
        return null;

      return await _HandlePickedFile(file);
    }

    /// <summary>
    /// Files are copied one at a time in picker order; on a platform the MediaFile overload does
    /// not handle, null entries are added to the list.
    /// </summary>
    public async Task<List<IMediaInfo>> PickPhotosAsync(PickMediaOptions options = null)
		{
			if (!await CanPickPhotoAsync())
				return new List<IMediaInfo>();

			var files = await CrossMedia.Current.PickPhotosAsync(options ?? _mediaServiceSettings.DefaultPickMediaOptions);
			if (files == null)
				return new List<IMediaInfo>();

      var results = new List<IMediaInfo>();
      foreach (var file in files)
         results.Add(await _HandlePickedFile(file));

      return results;
    }

    public async Task<IMediaInfo> PickVideoAsync()
		{
			if (!await CanPickVideoAsync())
				return null;

			var file = await CrossMedia.Current.PickVideoAsync();
			if (file == null)
				return null;

      return await _HandlePickedFile(file);
    }

    /// <summary>
    /// A denied permission or a cancelled capture yields Ok(null); only a MediaPermissionException
    /// on iOS or Android becomes a failed Result.
    /// </summary>
    public async Task<Result<IMediaInfo>> TakePhotoAsync(MediaNameOptions nameOptions, StoreCameraMediaOptions options)
    {
			if (!await CanTakePhotoAsync())
				return Result.Ok((IMediaInfo)null);

			// optionsCopy refers to the same object as options or the settings default, so setting
			// Name below changes that object for later callers.
			var optionsCopy = options ?? _mediaServiceSettings.DefaultStoreCameraOptions;
      var originalName = nameOptions.DisplayFileName.ToCleanFileName();
      // The plugin gets the cleaned name with dots replaced, while originalName keeps them for the
      // display name; for example "report.v2" is passed as "report_v2", and the display name
      // becomes "report.v2.jpg" once the camera file's extension is appended.
      optionsCopy.Name = originalName.Replace(".", "_");
			MediaInfo mediaInfo = null; 
      // On any platform other than iOS, Android or UWP, mediaInfo stays null and the method
      // returns Ok(null).
      if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
			{
        try
        {
          MediaFile result = await CrossMedia.Current.TakePhotoAsync(optionsCopy);
          if (result == null)
            return Result.Ok((IMediaInfo)null);

          result = await _HandleCameraResult(result, originalName);
          mediaInfo = new MediaInfo(result, _mediaToolsService, originalName + Path.GetExtension(result.Path));
        }
        catch (MediaPermissionException)
        {
          return Result.Fail(new MediaPermissionError());
        }
			}
			else if (Device.RuntimePlatform == Device.UWP)
			{
				var param = new MediaPickerOptions();
        param.Title = optionsCopy.Name;
        // The UWP path captures through the media tools; the result is handled by the FileResult
        // overloads and read through FullPath rather than Path.
        var result = await _mediaToolsService.Value.TakePhotoAsync();

        if (result == null)
          return Result.Ok((IMediaInfo)null);

				result = await _HandleCameraResult(result, originalName);
        mediaInfo = new MediaInfo(result, _mediaToolsService, originalName + Path.GetExtension(result.FullPath));
      }

			return Result.Ok<IMediaInfo>(mediaInfo);
		}

    public async Task<Result<List<IMediaInfo>>> TakePhotosAsync(int? limit, MediaNameOptions nameOptions, StoreCameraMediaOptions options)
    {
      // A null limit is not <= 0, so it passes this check and means no cap.
      if (!await CanTakePhotoAsync() || limit <= 0)
        return Result.Ok(new List<IMediaInfo>());

      var results = new List<IMediaInfo>();
      var isCamera = true;
      int picturesTaken = 0;

      // When the camera must not reopen after a shot, the loop runs at most once.
      if (!_mediaServiceSettings.ReopenCameraWhenPhotoTaken)
        limit = 1;

      // The loop stops when the user cancels (a null result) or the limit is reached; with limit 3
      // and a cancel on the second shot, one photo is returned.
      while (isCamera && (!limit.HasValue || picturesTaken < limit))
      {
        // CalculateCounter takes nameOptions by ref, so it can advance the counter between shots,
        // and the copy it returns names the current shot.
        var nameOptionsCpy = _fileNameService.CalculateCounter(ref nameOptions);
        var mediaInfoResult = await TakePhotoAsync(nameOptionsCpy, options);
        // A failure discards the photos already collected and returns only the errors.
        if (mediaInfoResult.IsFailed)
          return Result.Fail(mediaInfoResult.Errors);

        var mediaInfo = mediaInfoResult.Value;
        if (mediaInfo == null)
          isCamera = false;
        else
        {
          results.Add(mediaInfo);
          picturesTaken++;
        }
      }

      return Result.Ok(results);
    }

    public async Task<Result<List<IMediaInfo>>> TakePhotosAsync(MediaNameOptions nameOptions, StoreCameraMediaOptions options)
    {
      // No limit: keeps taking photos until the user cancels, or takes one if reopening is
      // disabled.
      return await TakePhotosAsync(null, nameOptions, options);
    }
    /// <summary>
    /// Mirrors TakePhotoAsync, using CaptureVideoAsync on UWP; the same shared-options and naming
    /// rules apply.
    /// </summary>
    public async Task<Result<IMediaInfo>> TakeVideoAsync(MediaNameOptions nameOptions, StoreVideoOptions options = null)
    {
      if (!await CanTakeVideoAsync())
        return Result.Ok((IMediaInfo)null);

      var optionsCopy = options ?? _mediaServiceSettings.DefaultStoreVideoOptions;
      var originalName = nameOptions.DisplayFileName.ToCleanFileName();
      optionsCopy.Name = originalName.Replace(".", "_");
			MediaInfo mediaInfo = null; 
      if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
			{
        try
        {
          MediaFile result = await CrossMedia.Current.TakeVideoAsync(optionsCopy);
          if (result == null)
            return Result.Ok((IMediaInfo)null);

          result = await _HandleCameraResult(result, originalName);
          mediaInfo = new MediaInfo(result, _mediaToolsService, originalName + Path.GetExtension(result.Path));
        }
        catch (MediaPermissionException)
        {
          return Result.Fail(new MediaPermissionError());
        }
			}
			else if (Device.RuntimePlatform == Device.UWP)
			{
				var param = new MediaPickerOptions();
        param.Title = optionsCopy.Name;
        var result = await _mediaToolsService.Value.CaptureVideoAsync();

        if (result == null)
          return Result.Ok((IMediaInfo)null);

				result = await _HandleCameraResult(result, originalName);
        mediaInfo = new MediaInfo(result, _mediaToolsService, originalName + Path.GetExtension(result.FullPath));
      }

			return Result.Ok<IMediaInfo>(mediaInfo);
		}

    public async Task<List<IMediaInfo>> PickMediaFilesAsync(MediaTypeEnum mediaType)
    {
      // Only Image and Video are accepted; any other value throws before any permission is
      // requested.
      if (mediaType != MediaTypeEnum.Image && mediaType != MediaTypeEnum.Video)
        throw new InvalidOperationException("Method can be used only for media type image/video");

      if (mediaType == MediaTypeEnum.Image && !await CanPickPhotoAsync())
        return new List<IMediaInfo>();
      else if (mediaType == MediaTypeEnum.Video && !await CanPickVideoAsync())
        return new List<IMediaInfo>();

			MediaPickResult result;

			// At most 10 items can be picked.
			result = await MediaGallery.PickAsync(10, (mediaType == MediaTypeEnum.Image ? MediaFileType.Image : MediaFileType.Video));
      if (result?.Files == null)
        return new List<IMediaInfo>();

      var results = new List<IMediaInfo>();
      // These are NativeMedia files, handled by the stream-based overload, which throws
      // InvalidOperationException on any platform other than iOS.
      foreach (var file in result.Files)
        results.Add(await _HandlePickedFile(file));

      return results;
		}

		public async Task<List<IMediaInfo>> PickFilesAsync()
		{
      if (!await CanPickFileAsync())
        return new List<IMediaInfo>();

      // Picker exceptions are wrapped in MediaServiceException; a null result yields an empty
      // list.
      IEnumerable<FileResult> result;
      try
      {
        result = await _filePicker.PickMultipleAsync();
      }
      catch (Exception e)
      {
        throw new MediaServiceException($"Pick of files failed", e);
      }

      var results = new List<IMediaInfo>();
			if (result != null)
				foreach (var file in result)
					results.Add(await _HandlePickedFile(file));

      return results;
    }

    public async Task<IMediaInfo> PickFileAsync()
    {
      if (!await CanPickFileAsync())
        return null;

      FileResult result;
      try
      {
        result = await _filePicker.PickAsync();
      }
      catch (Exception e)
      {
        throw new MediaServiceException($"Pick file failed", e);
      }

      // A null result or a missing FullPath is treated as a cancel.
      if (result?.FullPath == null)
        return null;
 
      return await _HandlePickedFile(result);
    }

    /// <summary>
    /// Copies the source into the temp root under destinationFileName, overwriting any existing
    /// file, and returns the new path; on an unknown platform the source path is returned and
    /// nothing is copied. Any exception, including a null or empty source, surfaces as
    /// MediaServiceException.
    /// </summary>
    public async Task<string> CopyToTempAsync(string sourcePath, string destinationFileName)
    {
      Ensure.NotNullOrEmpty(sourcePath);

      try
      {
        var platform = Device.RuntimePlatform;

        switch (platform)
        {
          case Device.iOS:
          {
            TempRootFolder tempFolderTarget = new TempRootFolder();
            var targetPath = Path.Combine(tempFolderTarget.Path, destinationFileName);
            File.Copy(sourcePath, targetPath, true);
            return targetPath;
          }

          case Device.Android:
          {
            var sourceFile = new FileFromPath(sourcePath);
            TempRootFolder tempFolderTarget = new TempRootFolder();

            var targetPath = Path.Combine(tempFolderTarget.Path, destinationFileName);
            var newCacheFile = await sourceFile.CopyAsync(targetPath, NameCollisionOption.ReplaceExisting);
            return newCacheFile.Path;
          }

          case Device.UWP:
          {
            var sourceFile = new FileFromPath(sourcePath);
            TempRootFolder tempFolderTarget = new TempRootFolder();

            // On UWP the target file is created first and the copy writes into it.
            var tmpFile = await tempFolderTarget.CreateFileAsync(destinationFileName, CreationCollisionOption.ReplaceExisting);
            await sourceFile.CopyAsync(tmpFile);

            return tmpFile.Path;
          }

          default:
            return sourcePath;
        }
      }
      catch (Exception e)
      {
        throw new MediaServiceException($"Copy of media file {sourcePath} to Temp folder failed", e);
      }
    }

    /// <summary>
    /// The logical name is rebuilt from name and extension, e.g. "IMG_1" with ".jpg" gives
    /// "IMG_1.jpg", while the physical name is a fresh GUID with the same extension. The stream is
    /// closed after the copy completes.
    /// </summary>
    private async Task<IMediaInfo> _HandlePickedFile(IMediaFile pickedFile)
    {
      var stream = await pickedFile.OpenReadAsync();
      var logicalFileName = Path.ChangeExtension(pickedFile.NameWithoutExtension, pickedFile.Extension);
      var physicalFileName = Path.ChangeExtension(Guid.NewGuid().ToString(), pickedFile.Extension);
      var result = await _HandlePickedFile(stream, physicalFileName, logicalFileName);
      stream.Close();
      return result;
    }

    /// <summary>
    /// iOS only: reads the whole stream into memory, saves it to the temp root under
    /// physicalFileName, replacing any existing file, and points the MediaInfo at that same path.
    /// </summary>
    private async Task<IMediaInfo> _HandlePickedFile(Stream pickedFileStream, string physicalFileName, string logicalFileName)
    {
      if (Device.RuntimePlatform == Device.iOS)
      {
        TempRootFolder tempFolderTarget = new TempRootFolder();
        var copyPath = Path.Combine(tempFolderTarget.Path, physicalFileName);

        await new MemoryStream(pickedFileStream.ToByteArray(true)).SaveTo(tempFolderTarget, physicalFileName, CreationCollisionOption.ReplaceExisting);
        return new MediaInfo(copyPath, _mediaToolsService, logicalFileName);
      }
      else
        throw new InvalidOperationException("This method can be used only on iOS"); 
    }

    /// <summary>
    /// The display name is the file name from the plugin path; the physical name is a new GUID plus
    /// the original extension.
    /// </summary>
    private async Task<IMediaInfo> _HandlePickedFile(MediaFile pickedFile)
    {
      var fullPath = pickedFile.Path;
      var originalFilename = Path.GetFileName(pickedFile.Path);
      var temporaryFilename = $"{Guid.NewGuid()}{Path.GetExtension(fullPath)}";

      return await _HandlePickedFile(fullPath, temporaryFilename, originalFilename);
    }

    /// <summary>
    /// Like the MediaFile overload, but the display name comes from FileResult.FileName.
    /// </summary>
    private async Task<MediaInfo> _HandlePickedFile(FileResult pickedFile)
    {
      var fullPath = pickedFile.FullPath;
      var originalFilename = pickedFile.FileName;
      var temporaryFilename = $"{Guid.NewGuid()}{Path.GetExtension(fullPath)}";

      return await _HandlePickedFile(fullPath, temporaryFilename, originalFilename);
    }

    /// <summary>
    /// Android moves the file in its own folder, so nothing remains at fullPath. iOS copies into
    /// the temp root without overwriting and relies on the GUID name being new. UWP goes through
    /// CopyToTempAsync. Any other platform returns null.
    /// </summary>
    private async Task<MediaInfo> _HandlePickedFile(string fullPath, string physicalFileName, string logicalFileName)
    {
      MediaInfo mediaFile;
      switch (Device.RuntimePlatform)
      {
        case Device.Android:
          var newPath = Path.Combine(Path.GetDirectoryName(fullPath), physicalFileName);
          File.Move(fullPath, newPath);
          mediaFile = new MediaInfo(newPath, _mediaToolsService, logicalFileName);
          break;

        case Device.iOS:
          TempRootFolder tempFolderTarget = new TempRootFolder();
          var copyPath = Path.Combine(tempFolderTarget.Path, physicalFileName);

          File.Copy(fullPath, copyPath);
          mediaFile = new MediaInfo(copyPath, _mediaToolsService, logicalFileName);
          break;

        case Device.UWP:
          var uwpCachePath = await CopyToTempAsync(fullPath, physicalFileName);
          mediaFile = new MediaInfo(uwpCachePath, _mediaToolsService, logicalFileName);
          break;

        default:
          mediaFile = null;
          break;
      }

      return mediaFile;
    }

    /// <summary>
    /// Opens the path directly, without copying.
    /// </summary>
    public async Task OpenTempFileAsync(string filePath)
    {
      await _mediaToolsService.Value.OpenFile(filePath);
    }

    /// <summary>
    /// Copies the file into the system temp folder under openAsFileName, overwriting any existing
    /// file, so it is opened under that name instead of its physical GUID name.
    /// </summary>
    public async Task OpenFileAsync(string filePath, string openAsFileName)
    {
      var copyPath = Path.Combine(Path.GetTempPath(), openAsFileName);
      File.Copy(filePath, copyPath, true);
      await _mediaToolsService.Value.OpenFile(copyPath);
    }

    /// <summary>
    /// Writes the text to a temp file named openAsFileName, overwriting any previous one, then
    /// opens it.
    /// </summary>
    public async Task OpenAsFile(string content, string openAsFileName)
    {
      var tempFile = Path.Combine(Path.GetTempPath(), openAsFileName);
      File.WriteAllText(tempFile, content);
      await _mediaToolsService.Value.OpenFile(tempFile);
    }

    private async Task<MediaFile> _HandleCameraResult(MediaFile result, string originalName)
    {
      // we need to rename file so we can delete the original file
      var extension = Path.GetExtension(result.Path);
      // The cache file always gets a new GUID name with its original extension.
      var renameTo = $"{Guid.NewGuid()}{extension}";
      MediaFile mediaFile;
      if (Device.RuntimePlatform == Device.UWP)
      {
        var newCacheFile = await _RenameFileAsync(result.Path, renameTo);
        IFile newAlbumPath = null;
        // On UWP a separate album copy is renamed to the display name, and AlbumPath falls back to
        // the renamed cache path when there is no such copy.
        if (result.AlbumPath != null && result.Path != result.AlbumPath)
          newAlbumPath = await _RenameFileAsync(result.AlbumPath, originalName + extension);

        mediaFile = new MediaFile(newCacheFile.Path, () => newCacheFile.Open(PCLExt.FileStorage.FileAccess.Read), null, newAlbumPath?.Path ?? newCacheFile.Path);
      }
      else
      {
        var newCacheFile = await _RenameFileAsync(result.Path, renameTo);
        // The stream factory reopens the renamed file for reading; on other platforms the album
        // path is passed through unchanged.
        mediaFile = new MediaFile(newCacheFile.Path, () => newCacheFile.Open(PCLExt.FileStorage.FileAccess.Read), null, result.AlbumPath);
      }

      return mediaFile;
    }

    private async Task<FileResult> _HandleCameraResult(FileResult result, string originalName)
    {
      // we need to rename file so we can delete the original file
      var extension = Path.GetExtension(result.FullPath);
      // Both platform branches rename the capture to a GUID name and wrap the new path with the
      // original ContentType.
      var renameTo = $"{Guid.NewGuid()}{extension}";
      FileResult mediaFile;
      if (Device.RuntimePlatform == Device.UWP)
      {
        var newCacheFile = await _RenameFileAsync(result.FullPath, renameTo);
        mediaFile = new FileResult(newCacheFile.Path, result.ContentType);
      }
      else
      {
        var newCacheFile = await _RenameFileAsync(result.FullPath, renameTo);
        mediaFile = new FileResult(newCacheFile.Path, result.ContentType);
      }

      return mediaFile;
    }

    /// <summary>
    /// Renames in place within the file's folder, cleaning the new name and replacing any file
    /// already there; failures are wrapped with both the source path and the target name.
    /// </summary>
    private async Task<IFile> _RenameFileAsync(string sourcePath, string destinationFileName)
    {
      Ensure.NotNullOrEmpty(sourcePath);

      try
      {
        var sourceFile = new FileFromPath(sourcePath);
        return await sourceFile.RenameAsync(destinationFileName.ToCleanFileName(), NameCollisionOption.ReplaceExisting);
      }
      catch (Exception e)
      {
        throw new MediaServiceException($"Rename of media file {sourcePath} to {destinationFileName} failed", e);
      }
    }
  }
}
