/*
 * Material settings holding one flag for showing empty batches.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public interface IMaterialSettings : IBaseSettings
    {
        bool CanShowEmptyBatches { get; set; }
    }
}
