// Stand-in for Syncfusion.Licensing: the licence check stays in force. No key is a valid licence here, so every
// key is refused and the refusal is written to standard error, as the library reports an invalid licence.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
            Console.Error.WriteLine("Syncfusion license: the registered key is not a valid license.");
        }
    }
}
