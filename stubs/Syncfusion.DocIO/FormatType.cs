// Stand-in for Syncfusion.DocIO.FormatType (the document formats the code opens and saves; both are read and written as DOCX).
namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Automatic,
        Docx
    }
}
