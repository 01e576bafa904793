/*
 * Header names; each member's ToString text becomes the request header key.
 */
namespace WELDAVIK.FileService.Client
{
    public enum HeaderKey
    {
        ScopeID = 0,
        ClientID = 1,
    }
}
