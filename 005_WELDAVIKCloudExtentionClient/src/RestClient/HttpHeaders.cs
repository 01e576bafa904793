using System.Collections.Generic;

namespace WELDAVIK.Cloud.Extention.Client.RestClient
{
    /// <summary>
    /// Header name and value pairs; a name may appear more than once.
    /// </summary>
    public class HttpHeaders : List<KeyValuePair<string, string>>
    {
    }
}
