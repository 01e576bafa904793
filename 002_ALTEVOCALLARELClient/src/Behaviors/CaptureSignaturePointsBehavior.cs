/*
 * Keeps a SignaturePadView's strokes and a bindable Points property in step in both directions.
 * When attached, it subscribes to the pad's stroke-completed, cleared and binding-context events.
 * It also copies the pad's binding context, so a Points binding on the behavior resolves against
 * the same view model as the pad. A finished stroke or a clearing pushes the pad's points into
 * Points, and a Points value coming from the source is drawn on the pad. The _isCapturing flag
 * keeps these two directions from feeding each other.
 */
using System.Collections.Generic;
using SignaturePad.Forms;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Behaviors
{
    /// <summary>
    /// Binds the strokes of a signature pad: each completed stroke or clearing writes the pad's points to Points,
    /// and points set from the source are drawn on the pad.
    /// </summary>
    public class CaptureSignaturePointsBehavior : Behavior<SignaturePadView>
    {
        /// <summary>
        /// The default mode is TwoWay, so captured strokes flow back to the bound source without
        /// Mode being set in XAML.
        /// </summary>
        public static readonly BindableProperty PointsProperty =
            BindableProperty.Create(nameof(Points), typeof(IEnumerable<Point>), typeof(CaptureSignaturePointsBehavior), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CaptureSignaturePointsBehavior)b).OnPointsChanged((IEnumerable<Point>)n));

        private SignaturePadView _signaturePad;
        private bool _isCapturing;

        public IEnumerable<Point> Points
        {
            get => (IEnumerable<Point>)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        protected override void OnAttachedTo(SignaturePadView bindable)
        {
            base.OnAttachedTo(bindable);
            _signaturePad = bindable;
            bindable.BindingContextChanged += OnSignaturePadBindingContextChanged;
            bindable.StrokeCompleted += OnSignatureChanged;
            bindable.Cleared += OnSignatureChanged;
            BindingContext = bindable.BindingContext;
        }

        protected override void OnDetachingFrom(SignaturePadView bindable)
        {
            bindable.BindingContextChanged -= OnSignaturePadBindingContextChanged;
            bindable.StrokeCompleted -= OnSignatureChanged;
            bindable.Cleared -= OnSignatureChanged;
            _signaturePad = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnSignaturePadBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = _signaturePad.BindingContext;
        }

        private void OnSignatureChanged(object sender, System.EventArgs e)
        {
            // The flag is raised while Points is written, so the property-changed callback does
            // not push the same points back onto the pad.
            _isCapturing = true;
            Points = _signaturePad.Points;
            _isCapturing = false;
        }

        private void OnPointsChanged(IEnumerable<Point> points)
        {
            // _signaturePad is null before attach and after detach, so a value bound then is
            // ignored.
            if (_signaturePad != null && !_isCapturing)
            {
                _signaturePad.Points = points;
            }
        }
    }
}
