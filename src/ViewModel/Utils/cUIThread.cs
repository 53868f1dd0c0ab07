using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.ViewModel.Utils
{
    public static class cUIThread
    {
        /// <summary>
        /// Runs the specified method in the Dispatchers thread synchronously.
        /// </summary>
        /// <param name="oDispatcher">The Dispatcher to invoke.</param>
        /// <param name="oAction">The method to be run.</param>
        public static void UIThread(this System.Windows.Threading.Dispatcher oDispatcher, Action oAction)
        {
            if (oDispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                // If we're on the UI thread already, just execute the code
                oAction();
            }
            else
            {
                // Invoke the code using the dispatcher
                oDispatcher.Invoke(oAction);
            }
        }

        /// <summary>
        /// Runs the specified method in the Dispatchers thread asynchronously.
        /// </summary>
        /// <param name="oDispatcher">The Dispatcher to invoke.</param>
        /// <param name="oAction">The method to be run.</param>
        public static void UIThreadAsync(this System.Windows.Threading.Dispatcher oDispatcher, Action oAction)
        {
            if (oDispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                // If we're on the UI thread already, just execute the code
                oAction();
            }
            else
            {
                // Invoke the code using the dispatcher
                oDispatcher.BeginInvoke(oAction);
            }
        }

        /// <summary>
        /// Runs the specified method in the control's Dispatcher thread synchronously.
        /// </summary>
        /// <param name="oDispatcher">The control whose Dispatcher is invoked.</param>
        /// <param name="oAction">The method to be run.</param>
        public static void UIThread(this System.Windows.Controls.Control oDispatcher, Action oAction)
        {
            if (oDispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                // If we're on the UI thread already, just execute the code
                oAction();
            }
            else
            {
                // Invoke the code using the dispatcher
                oDispatcher.Dispatcher.Invoke(oAction);
            }
        }
        public static void BringToFront(this FrameworkElement element)
        {
            if (element == null)
                return;

            Panel parent = element.Parent as Panel;
            if (parent == null) return;

            var maxZ = parent.Children.OfType<UIElement>()
                .Where(x => x != element)
                .Select(x => Panel.GetZIndex(x))
                .DefaultIfEmpty()
                .Max();

            Panel.SetZIndex(element, maxZ + 1);
        }

    }
}
