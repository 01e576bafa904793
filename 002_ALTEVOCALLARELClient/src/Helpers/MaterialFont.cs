namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// Glyphs of the FontMaterial icon font used by the XAML through x:Static.
    /// </summary>
    public static class MaterialFont
    {
        public const string menu_horizontal = "\uE5D3";
        public const string menu_vertical = "\uE5D4";
    }
}
