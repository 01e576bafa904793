namespace ALTEVO.CALLAREL.Client.Authentication
{
    /// <summary>
    /// A signed-in account: the identity provider's access token and the backend session token.
    /// </summary>
    public interface IAccount
    {
        string AccessToken { get; set; }
        string MobileServiceClientToken { get; set; }
    }
}
