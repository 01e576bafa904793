
/*
 * Plain data holder that pairs an application identifier with a URI string.
 */
namespace ALTEVO.CALLAREL.Client.Models
{
    public class LocalDiscoveryApplication
    {
        public string AppId { get; set; }
        public string URI { get; set; }
    }
}
