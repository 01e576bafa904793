/*
 * Holds three strings: a path, an image name and a file name.
 */
namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
	public class ImageEditorResult
	{
		public string Path { get; set; }
		public string ImageName { get; set; }
		public string FileName { get; set; }
	}
}
