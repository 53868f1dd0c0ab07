using System.Windows;
using System.Windows.Controls.Primitives;

namespace TALREVIK.Views.Controls
{
    /// <summary>
    /// An on/off switch: a toggle button whose caption is OnLabel when checked and OffLabel otherwise (see OffOnConverter).
    /// </summary>
    public class ToggleSwitch : ToggleButton
    {
        /// <summary>
        /// Typed as object so the checked caption can be any content, not only text. It shows "ON"
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty OnLabelProperty =
            DependencyProperty.Register("OnLabel", typeof(object), typeof(ToggleSwitch), new PropertyMetadata("ON"));

        /// <summary>
        /// Caption shown while unchecked. It shows "OFF" until it is set and takes any content,
        /// like OnLabel.
        /// </summary>
        public static readonly DependencyProperty OffLabelProperty =
            DependencyProperty.Register("OffLabel", typeof(object), typeof(ToggleSwitch), new PropertyMetadata("OFF"));

        public object OnLabel
        {
            get { return GetValue(OnLabelProperty); }
            set { SetValue(OnLabelProperty, value); }
        }

        public object OffLabel
        {
            get { return GetValue(OffLabelProperty); }
            set { SetValue(OffLabelProperty, value); }
        }
    }
}
