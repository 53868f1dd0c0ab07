using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TALREVIK.ViewModel.CustomControls
{
    /// <summary>
    /// One wedge of a pie (or doughnut, with InnerRadius) chart: WedgeAngle degrees starting RotationAngle degrees
    /// clockwise from twelve o'clock around (CentreX, CentreY), moved PushOut outwards along its middle.
    /// </summary>
    public class PiePiece : Shape
    {
        /// <summary>
        /// Each shape property is registered with AffectsMeasure and AffectsRender, so any change
        /// relayouts and redraws the wedge.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register("InnerRadius", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty PushOutProperty = DependencyProperty.Register("PushOut", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty WedgeAngleProperty = DependencyProperty.Register("WedgeAngle", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty CentreXProperty = DependencyProperty.Register("CentreX", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty CentreYProperty = DependencyProperty.Register("CentreY", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// PieceValue has no Affects flags because it plays no part in the drawn shape.
        /// </summary>
        public static readonly DependencyProperty PieceValueProperty = DependencyProperty.Register("PieceValue", typeof(double), typeof(PiePiece),
            new FrameworkPropertyMetadata(0.0));

        public double Radius { get { return (double)GetValue(RadiusProperty); } set { SetValue(RadiusProperty, value); } }

        public double InnerRadius { get { return (double)GetValue(InnerRadiusProperty); } set { SetValue(InnerRadiusProperty, value); } }

        public double PushOut { get { return (double)GetValue(PushOutProperty); } set { SetValue(PushOutProperty, value); } }

        public double WedgeAngle { get { return (double)GetValue(WedgeAngleProperty); } set { SetValue(WedgeAngleProperty, value); } }

        public double RotationAngle { get { return (double)GetValue(RotationAngleProperty); } set { SetValue(RotationAngleProperty, value); } }

        public double CentreX { get { return (double)GetValue(CentreXProperty); } set { SetValue(CentreXProperty, value); } }

        public double CentreY { get { return (double)GetValue(CentreYProperty); } set { SetValue(CentreYProperty, value); } }

        /// <summary>The value (percent) this wedge stands for.</summary>
        public double PieceValue { get { return (double)GetValue(PieceValueProperty); } set { SetValue(PieceValueProperty, value); } }

        /// <summary>
        /// Converts a polar position to a point. Angles are in degrees, clockwise from twelve
        /// o'clock. Y grows downward, hence the minus on cosine. Example: centre (50,50), angle 90,
        /// radius 10, PushOut 0 gives (60,50).
        /// </summary>
        private Point PointAt(double dAngle, double dRadius)
        {
            double dRad = dAngle * Math.PI / 180.0;
            double dPush = PushOut;
            // The push offset uses the wedge's middle angle and is the same for every point, so
            // the whole wedge moves outward without changing shape.
            double dMid = (RotationAngle + WedgeAngle / 2.0) * Math.PI / 180.0;
            return new Point(CentreX + dRadius * Math.Sin(dRad) + dPush * Math.Sin(dMid),
                             CentreY - dRadius * Math.Cos(dRad) - dPush * Math.Cos(dMid));
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                StreamGeometry oGeometry = new StreamGeometry();
                oGeometry.FillRule = FillRule.EvenOdd;
                double dStart = RotationAngle;
                double dEnd = RotationAngle + WedgeAngle;
                // ArcTo needs the large-arc flag whenever the sweep is over 180 degrees. For
                // example, a 270 degree wedge would otherwise draw its short 90 degree arc.
                bool bIsLarge = WedgeAngle > 180.0;
                using (StreamGeometryContext oContext = oGeometry.Open())
                {
                    // The outline runs from the inner start to the outer start, then clockwise
                    // along the outer arc to the outer end, then to the inner end, then
                    // counterclockwise back. With InnerRadius 0 both inner points fall on the
                    // centre, which gives a plain pie slice.
                    oContext.BeginFigure(PointAt(dStart, InnerRadius), true, true);
                    oContext.LineTo(PointAt(dStart, Radius), true, true);
                    oContext.ArcTo(PointAt(dEnd, Radius), new Size(Radius, Radius), 0, bIsLarge, SweepDirection.Clockwise, true, true);
                    oContext.LineTo(PointAt(dEnd, InnerRadius), true, true);
                    oContext.ArcTo(PointAt(dStart, InnerRadius), new Size(InnerRadius, InnerRadius), 0, bIsLarge, SweepDirection.Counterclockwise, true, true);
                }
                // The geometry is rebuilt on every read, so freezing it loses nothing and removes
                // change tracking.
                oGeometry.Freeze();
                return oGeometry;
            }
        }
    }
}
