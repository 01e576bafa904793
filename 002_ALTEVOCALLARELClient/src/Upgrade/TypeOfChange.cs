/*
 * Json.NET writes these as member names (Add, Change, Fix) through StringEnumConverter; each also
 * carries a Description key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Upgrade
{

    [JsonConverter(typeof(StringEnumConverter))]
    public enum TypeOfChange
    {
        [Description("Vri_Added")]
        Add,
        [Description("Vri_Change")]
        Change,        
        [Description("Vri_Fixed")]
        Fix
    }
}
