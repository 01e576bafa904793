/*
 * Declares low, medium and high video quality, each described by a resource key name taken with
 * nameof.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public enum VideoQualityType
    {
        [Description(nameof(AppResources.VideoQualityType_Low))]
        Low,
        [Description(nameof(AppResources.VideoQualityType_Medium))]
        Medium,
        [Description(nameof(AppResources.VideoQualityType_High))]
        High,
    }
}
