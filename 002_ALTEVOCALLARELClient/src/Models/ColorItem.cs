/*
 * Bindable color option that keeps one color in three forms, as a Xamarin.Forms color, hex text
 * and a System.Drawing color, along with a selection flag. Each constructor fills all three forms
 * from a single source.
 */
using Prism.Mvvm;
using System.Drawing;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ColorItem : BindableBase
    {
        private Xamarin.Forms.Color _color;

        public Xamarin.Forms.Color Color
        {
            get { return this._color; }
            set { SetProperty(ref this._color, value); }
        }

        private string _colorhex;

        public string ColorHex
        {
            get { return _colorhex; }
            set { SetProperty(ref _colorhex, value); }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return this._isSelected; }
            set { SetProperty(ref this._isSelected, value); }
        }

        private System.Drawing.Color _systemColor;

        public System.Drawing.Color SystemColor
        {
            get { return this._systemColor; }
            set { SetProperty(ref this._systemColor, value); }
        }

        /// <summary>
        /// The hex text is parsed once by each color library. ColorHex keeps the caller's text
        /// exactly as it was passed.
        /// </summary>
        public ColorItem(string colorhex, bool isSelected = false)
        {
            Color = Xamarin.Forms.Color.FromHex(colorhex);
            ColorHex = colorhex;
            IsSelected = isSelected;
            SystemColor = ColorConverters.FromHex(colorhex);
        }

        public ColorItem(System.Drawing.Color systemColor, bool isSelected = false)
        {
            SystemColor = systemColor;
            // The byte channels are passed as ints, so each channel stays on the 0–255 scale, with
            // alpha last.
            Color = Xamarin.Forms.Color.FromRgba(systemColor.R, systemColor.G, systemColor.B, systemColor.A);
            // Here the hex text is produced by the Xamarin color just built, not supplied by the
            // caller.
            ColorHex = Color.ToHex();
            IsSelected = isSelected;
        }
    }
}
