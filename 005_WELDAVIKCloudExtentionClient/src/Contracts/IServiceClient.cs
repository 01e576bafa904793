/*
 * Exposes a service client's application id as a string through one method.
 */
namespace WELDAVIK.Cloud.Extention.Client.Contracts
{
    public interface IServiceClient
    {
        string GetApplicationId();
    }
}
