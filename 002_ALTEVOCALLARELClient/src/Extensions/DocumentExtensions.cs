using System.IO;
using System.Threading.Tasks;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Extensions;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    /// <summary>
    /// Saving Word and PDF documents into files of the app's storage.
    /// </summary>
    public static class DocumentExtensions
    {
        public static async Task<IFile> SaveAs(this WordDocument document, IFolder folder, string fileName, FormatType formatType = FormatType.Docx, CreationCollisionOption option = CreationCollisionOption.ReplaceExisting)
        {
            using (var stream = new MemoryStream())
            {
                document.Save(stream, formatType);
                // Save leaves the position at the end; rewinding lets the copy start at the first
                // byte instead of writing an empty file.
                stream.Position = 0;
                return await stream.SaveTo(folder, fileName, option);
            }
        }

        public static async Task<IFile> SaveAsPdf(this WordDocument document, IFolder folder, string fileName, CreationCollisionOption option = CreationCollisionOption.ReplaceExisting)
        {
            using (var renderer = new DocIORenderer())
            using (var stream = new MemoryStream())
            {
                renderer.ConvertToPDF(document).Save(stream);
                stream.Position = 0;
                return await stream.SaveTo(folder, fileName, option);
            }
        }

        public static Task SaveTo(this WordDocument document, IFile file, FormatType formatType = FormatType.Docx)
            => _WriteAsync(file, stream => document.Save(stream, formatType));

        public static Task SaveTo(this PdfDocument document, IFile file) => _WriteAsync(file, document.Save);

        public static Task SaveTo(this PdfLoadedDocument document, IFile file) => _WriteAsync(file, document.Save);

        /// <summary>
        /// Overwrites the given file in place; it must already exist, as nothing here creates it.
        /// </summary>
        private static async Task _WriteAsync(IFile file, System.Action<Stream> write)
        {
            using (var stream = await file.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
            {
                // Opening does not truncate; without this, a shorter new document would keep the
                // old file's tail and be corrupt.
                stream.SetLength(0);
                write(stream);
            }
        }
    }
}
