/*
 * Declares three Skype actions, namely call, chat, and call with video.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public enum SkypeActionTypeEnum
    {
        Call,
        Chat,
        CallAndVideo
    }
}
