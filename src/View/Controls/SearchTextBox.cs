using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TALREVIK.View.Controls
{
    /// <summary>
    /// A search box: raises Search as the text changes (Instant) or when Enter is pressed (Regular).
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public static readonly DependencyProperty SearchModeProperty =
            DependencyProperty.Register("SearchMode", typeof(SearchTextBoxMode), typeof(SearchTextBox), new PropertyMetadata(SearchTextBoxMode.Instant));

        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        public SearchTextBoxMode SearchMode
        {
            get { return (SearchTextBoxMode)GetValue(SearchModeProperty); }
            set { SetValue(SearchModeProperty, value); }
        }

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Instant mode raises Search on every change, including changes made from code.
            if (SearchMode == SearchTextBoxMode.Instant)
            {
                RaiseEvent(new RoutedEventArgs(SearchEvent));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // In Regular mode Enter raises Search and is marked handled, so the key stops routing
            // to parent handlers. In Instant mode Enter falls through to the base TextBox like any
            // other key.
            if (e.Key == Key.Enter && SearchMode == SearchTextBoxMode.Regular)
            {
                RaiseEvent(new RoutedEventArgs(SearchEvent));
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape always clears the text and is not marked handled. In Instant mode the
                // clear also raises Search through OnTextChanged.
                Text = string.Empty;
            }
            base.OnKeyDown(e);
        }
    }
}
