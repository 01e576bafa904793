/*
 * Declares media naming suffix kinds and media type categories.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public enum MediaNameSuffix
    {
        DateTime,
        IncrementedNumber
    }

    /// <summary>
    /// Image is the first member, so default(MediaTypeEnum) is Image, not Unknown.
    /// </summary>
    public enum MediaTypeEnum
    {
        Image,
        Video,
        Document,
        Pdf,
        Ppt,
        Txt,
        Audio,
        Xls,
        Other,
        Html,
        Unknown
    }
}
