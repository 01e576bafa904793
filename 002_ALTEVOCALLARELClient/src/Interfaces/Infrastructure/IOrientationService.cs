/*
 * Reads the device orientation and locks or unlocks it. DeviceOrientations values are distinct
 * bits 1, 2, 4 and 8, with Undefined as 0.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Infrastructure
{
    public enum DeviceOrientations : uint
    {
        Undefined = 0,
        Landscape = 1,
        Portrait = 2,
        LandscapeFlipped = 4,
        PortraitFlipped = 8
    }

    public interface IOrientationService
    {
        DeviceOrientations CurrentOrientation { get; }

        void LockOrientation(DeviceOrientations orientation);

        void UnlockOrientation();
    }
}
