/*
 * Draws a ring-shaped progress indicator: a full ellipse for the track and an arc for the bar.
 * Render rebuilds both from ActualWidth, ActualHeight, StrokeThickness, StartAngle and Progress,
 * and writes the results into the Track, Bar and BarSegment elements. It is called from the
 * constructor, from the change callbacks of those three properties, and whenever the control's
 * actual size changes. The private fields only cache the geometry from the most recent successful
 * Render.
 */
using BelbeRio.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucProgressCircle.xaml
    /// </summary>
    public partial class ucProgressCircle : UserControl
    {
        #region ..Variable Declarations..

        private double _radiusX;
        private double _radiusY;
        private Point _center;
        private double _sweepAngle;
        private Point _start;
        private Point _end;

        #endregion

        #region ..Dependency Properties..

        /// <summary>
        /// Has no change callback, so setting it does not call Render.
        /// </summary>
        public static readonly DependencyProperty TrackColorProperty = DependencyProperty.Register("TrackColor", typeof(Brush), typeof(ucProgressCircle), new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// TrackColor [ Brush ] - Use to set Track Color
        /// </summary>
        public Brush TrackColor
        {
            get => (Brush)GetValue(TrackColorProperty);
            set => SetValue(TrackColorProperty, value);
        }

        public static readonly DependencyProperty BarColorProperty = DependencyProperty.Register("BarColor", typeof(Brush), typeof(ucProgressCircle), new PropertyMetadata(Brushes.Green));

        /// <summary>
        /// BarColor [ Brush ] - Use to set Bar Color
        /// </summary>
        public Brush BarColor
        {
            get => (Brush)GetValue(BarColorProperty);
            set => SetValue(BarColorProperty, value);
        }

        /// <summary>
        /// Changing the thickness re-renders, because the radii are reduced by half of it.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(ucProgressCircle), new PropertyMetadata(8.5, (sender, args) =>
        {
            (sender as ucProgressCircle).Render();
        }));

        /// <summary>
        /// StrokeThickness [ double ] - Use to set StrokeThickness of Track and Bar
        /// </summary>
        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        /// <summary>
        /// The coerce callback clamps the value to 0–360 before the change callback sees it, so -30
        /// becomes 0 and 400 becomes 360.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(ucProgressCircle), new PropertyMetadata(0.0, (sender, args) =>
        {
            (sender as ucProgressCircle).Render();
        }, (d, value) =>
        {
            double angle = (double)value;
            return angle < 0 ? 0 : angle > 360 ? 360 : angle;
        }));

        /// <summary>
        /// StartAngle [ double ] - Use to set StartAngle of Bar
        /// </summary>
        public double StartAngle
        {
            get => (double)GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        /// <summary>
        /// Defaults to 75 and is clamped to 0–100, so 120 is stored as 100 and -5 as 0.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(ucProgressCircle), new PropertyMetadata(75.0, (sender, args) =>
        {
            (sender as ucProgressCircle).Render();
        }, (d, value) =>
        {
            double progress = (double)value;
            return progress < 0 ? 0 : progress > 100 ? 100 : progress;
        }));

        /// <summary>
        /// Progress [ double ] - Use to set Progress of Bar
        /// </summary>
        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        #endregion

        #region ..Constructors..

        public ucProgressCircle()
        {
            InitializeComponent();
            // Before the first layout pass ActualWidth and ActualHeight are 0, so this call
            // returns early. The real drawing happens when OnPropertyChanged sees the size change.
            Render();
        }

        #endregion

        #region ..Events..

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // ActualWidth and ActualHeight are dependency properties, so layout changes arrive
            // here and keep the ring fitted to the control.
            if (e.Property.Name == nameof(ActualHeight) || e.Property.Name == nameof(ActualWidth))
            {
                Render();
            }
        }

        #endregion

        #region ..Methods..

        public void Render()
        {
            try
            {
                // A zero, negative, NaN or infinite size leaves the previous geometry in place.
                if (double.IsNaN(ActualHeight) || double.IsInfinity(ActualHeight) || ActualHeight <= 0 || double.IsNaN(ActualWidth) || double.IsInfinity(ActualWidth) || ActualWidth <= 0)
                    return;

                // Half the stroke is subtracted so the stroke stays inside the bounds: a width of
                // 100 with a stroke of 8.5 gives a radius of 50 - 4.25 = 45.75.
                _radiusX = (ActualWidth / 2) - (StrokeThickness / 2);
                _radiusY = (ActualHeight / 2) - (StrokeThickness / 2);
                _center = new Point(ActualWidth / 2, ActualHeight / 2);
                // A progress of 75 gives 270 degrees. A progress of 100 would give 360, but the
                // value is capped at 359.999 because an arc whose end point equals its start point
                // draws nothing.
                _sweepAngle = Math.Min((Progress * 360) / 100, 359.999);
                _start = PointOnEllipseFromAngle(_center, _radiusX, _radiusY, StartAngle);
                // The end angle can exceed 360 (a start of 300 plus a sweep of 270 gives 570);
                // PointOnEllipseFromAngle reduces it to 210.
                _end = PointOnEllipseFromAngle(_center, _radiusX, _radiusY, StartAngle + _sweepAngle);

                Track.Center = _center;
                Track.RadiusX = _radiusX;
                Track.RadiusY = _radiusY;

                Bar.StartPoint = _start;
                BarSegment.Point = _end;
                BarSegment.Size = new Size(_radiusX, _radiusY);
                // A large arc is needed once the sweep passes half the circle, for example at 270
                // degrees.
                BarSegment.IsLargeArc = _sweepAngle > 180;
            }
            catch (Exception eX)
            {
                // The exception is logged and swallowed, so the control keeps whatever geometry it
                // had before.
                GlobalObjects.AppLogger.LogException("TALREVIK -> Render -> ", eX);
            }
        }

        /// <summary>
        /// Returns Point from Center, RadiusX, RadiusY, Angle
        /// </summary>
        public static Point PointOnEllipseFromAngle(Point center, double radiusX, double radiusY, double angle)
        {
            // StartAngle is clamped to be non-negative, so the remainder falls in 0 to just under
            // 360.
            angle %= 360;
            var slope = Math.Abs(Math.Tan(angle * Math.PI / 180));
            // Intersects a line with slope |tan(angle)| with the ellipse: x = a·b / sqrt(b² +
            // a²·m²). The quadrant checks below then choose the signs.
            var x = Math.Sqrt(Math.Pow(radiusX, 2) * Math.Pow(radiusY, 2) / (Math.Pow(radiusY, 2) + Math.Pow(radiusX, 2) * Math.Pow(slope, 2)));
            var y = x * slope;

            // Screen Y grows downward, so angles run clockwise from the right. With center (50,50)
            // and radii 45.75, angle 0 gives (95.75,50), and angle 90 gives a slope near 1.6e16,
            // so x ≈ 0 and the point is (50,95.75), the bottom.
            if (angle >= 0 && angle < 90)
            {
                return new Point(center.X + x, center.Y + y);
            }
            else if (angle >= 90 && angle < 180)
            {
                return new Point(center.X - x, center.Y + y);
            }
            else if (angle >= 180 && angle < 270)
            {
                return new Point(center.X - x, center.Y - y);
            }
            // Covers 270 up to 360: right of center and above it.
            return new Point(center.X + x, center.Y - y);
        }

        #endregion
    }
}
