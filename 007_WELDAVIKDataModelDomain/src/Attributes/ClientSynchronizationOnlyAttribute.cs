/*
 * Class marker with no data; it is inherited, and HasClientSynchronizationOnlyAttribute also
 * searches base classes.
 */
namespace WELDAVIK.DataModel.Domain.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public class ClientSynchronizationOnlyAttribute : System.Attribute
    {
        public ClientSynchronizationOnlyAttribute()
        {
        }
    }
}
