/*
 * Data objects pairing a file name with its content hash text; the subclass adds error text.
 */
namespace WELDAVIK.Cloud.FileService.Shared.Dto
{
    public class FileHashDto : FileHashInDto
    {
        public string Error { get; set; }
    }

    public class FileHashInDto
    {
        public string FileName { get; set; }
        public string ContentMd5 { get; set; }
    }
}
