namespace ALTEVO.CALLAREL.Client.Authentication
{
    /// <summary>
    /// Credentials object sent as the body of a custom backend login.
    /// </summary>
    public class User
    {
    }
}
