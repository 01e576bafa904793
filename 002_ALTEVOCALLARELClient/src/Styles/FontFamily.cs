/*
 * Icon font families: Material or Awesome, with Material as the default.
 */
namespace ALTEVO.CALLAREL.Client.Styles
{
    public enum FontFamily
    {
        Material, Awesome
    }
}
