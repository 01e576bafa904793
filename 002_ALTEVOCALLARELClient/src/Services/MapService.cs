/*
 * Opens the device's maps app, either with driving directions to an address or with a search for
 * free text. On UWP both public methods build a bingmaps URI and hand it to the launcher, which
 * opens it only when the launcher reports that it can. On other platforms the text goes into a
 * Xamarin.Essentials placemark that is passed to the injected IMap. Both public methods branch on
 * Device.RuntimePlatform, so the URI builders are reached only on UWP.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class MapService : IMapService
    {
        //IMap-Provides options for opening the user's installed Maps app.
        public IMap Map { get; set; }
        public MapService(ILauncher launcher, IMap map)
        {
            Launcher = launcher;
            Map = map;
        }
        private ILauncher Launcher { get; }
        public async Task OpenDirectionsAsync(string destinationAddress)
        {

            if (Device.RuntimePlatform == "UWP")
            {
                // Commas are stripped before the URI is built, so "A, B" becomes "A B" and is then
                // escaped to "A%20B" in the rtp parameter.
                Uri uri = GetMapDirectionsUri(destinationAddress.Replace(",", ""));
                if (uri != null)
                {
                    // If the launcher reports that it cannot open the URI, the method returns
                    // without opening anything and without throwing.
                    if (await Launcher.CanOpenAsync(uri))
                    {
                        await Launcher.OpenAsync(uri);
                    }
                }
            }
            else
            {
                // The whole input text, commas included, goes into CountryName; no other placemark
                // field is set.
                var placemark = new Xamarin.Essentials.Placemark
                {

                    CountryName = destinationAddress
                };

                // Driving mode is requested only for directions; the search path calls OpenAsync
                // without options.
                var options = new Xamarin.Essentials.MapLaunchOptions {
                    NavigationMode = Xamarin.Essentials.NavigationMode.Driving
                };

                await Map.OpenAsync(placemark,options);
            }
        }

        public async Task SearchOnMapAsync(string searchText)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                Uri uri = GetSearchMapUri(searchText);
                if (uri != null)
                {
                    if (await Launcher.CanOpenAsync(uri))
                    {
                        await Launcher.OpenAsync(uri);
                    }
                }
            }
            else
            {
                var placemark = new Xamarin.Essentials.Placemark
                {

                    CountryName = searchText
                };
                await Map.OpenAsync(placemark);
            }
        }
        /// <summary>
        /// Returns null for platforms not listed; the text is escaped only for UWP.
        /// </summary>
        private Uri GetSearchMapUri(string searchText)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return new Uri($"geo:0,0?q={searchText}");
                case Device.iOS:
                    return new Uri($"http://maps.apple.com/?q={searchText}");
                case Device.UWP:
                    return new Uri($"bingmaps:?q={Uri.EscapeDataString(searchText)}");
            }
            return null;
        }

        private Uri GetMapDirectionsUri(string destinationAddress)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    //Wireless navigation
                    return new Uri($"google.navigation:q={destinationAddress}");
                case Device.iOS:
                    return new Uri($"http://maps.apple.com/?daddr={destinationAddress}");
                case Device.UWP:
                    return new Uri($"bingmaps:?rtp=~adr.{Uri.EscapeDataString(destinationAddress)}");
            }
            return null;
        }
    }
}
