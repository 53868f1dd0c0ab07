using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Extension helpers for walking up and down the logical and visual trees.
    /// </summary>
    public static class cTreeHelper
    {
        /// <summary>
        /// Tries to locate a given item within the visual tree, starting with the dependency object
        /// at a given position.
        /// </summary>
        /// <typeparam name="T">The type of the element to be found
        /// on the visual tree of the element at the given location.</typeparam>
        /// <param name="reference">The main element which is used to perform
        /// hit testing.</param>
        /// <param name="point">The position to perform hit testing against.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            // The point is in the reference element's coordinates. The result is null when nothing
            // hit-testable is there.
            DependencyObject element = reference.InputHitTest(point)
                                                as DependencyObject;
            if (element == null)
            {
                return default(T);
            }
            else if (element is T)
            {
                // The hit element itself counts as a match before any parent is checked.
                return (T)element;
            }
            else
            {
                return TryFindParent<T>(element);
            }
        }

        /// <summary>
        /// This method is an alternative to WPF's
        /// <see cref="VisualTreeHelper.GetParent"/> method, which also
        /// supports content elements. Use this method to traverse upwards
        /// the visual tree.
        /// </summary>
        /// <param name="oDependencyObjectChild"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DependencyObject GetParentObject(this DependencyObject oDependencyObjectChild)
        {
            if (null == oDependencyObjectChild) return null;

            // Content elements are not Visuals, and VisualTreeHelper.GetParent throws for them.
            // Their parent comes from ContentOperations, then from the logical parent.
            ContentElement objContentChildElement = oDependencyObjectChild as ContentElement;
            if (null != objContentChildElement)
            {
                DependencyObject objDependencyObjectParentContent = System.Windows.ContentOperations.GetParent(objContentChildElement);
                if (null != objDependencyObjectParentContent) return objDependencyObjectParentContent;

                FrameworkContentElement objFrameworkContentChildElement = objContentChildElement as FrameworkContentElement;
                // A content element with neither parent ends the walk with null and never reaches
                // VisualTreeHelper.
                return objFrameworkContentChildElement != null ? objFrameworkContentChildElement.Parent : null;
            }

            FrameworkElement oFEChild = oDependencyObjectChild as FrameworkElement;
            if (null != oFEChild)
            {

                // The logical parent wins. Elements inside a template have none and fall through
                // to the visual parent.
                DependencyObject objDependencyObjectParentFrameworkElement = oFEChild.Parent;
                if (null != objDependencyObjectParentFrameworkElement)
                {
                    return objDependencyObjectParentFrameworkElement;
                }
            }
            // Other objects reaching here must be a Visual or Visual3D, or this call throws.
            return VisualTreeHelper.GetParent(oDependencyObjectChild);
        }

        /// <summary>
        /// Tries to locate a given item within the visual tree, starting with the dependency object
        /// at a given position.
        /// </summary>
        /// <typeparam name="T">The type of the element to be found
        /// on the visual tree of the element at the given location.</typeparam>
        /// <param name="oDependencyObjectChild">an instance of <see cref="DependencyObject"/> to get the parent traverse from; cannot be 'null'</param>
        /// <returns>the instance of the found element, or 'null' if no element of the type specified can be found</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T TryFindParent<T>(this DependencyObject oDependencyObjectChild) where T : DependencyObject
        {
            //get parent item
            DependencyObject oDependencyObjectParent = GetParentObject(oDependencyObjectChild);

            //we've reached the end of the tree
            if (oDependencyObjectParent == null) return null;

            //check if the parent matches the type we're looking for
            T oParent = oDependencyObjectParent as T;
            // The search starts at the parent, so the starting object is never returned. A null
            // start returns null.
            if (oParent != null)
                return oParent;

            // Recursion depth equals the distance to the match or to the root.
            return TryFindParent<T>(oDependencyObjectParent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source) where T : DependencyObject
        {
            // Lazy, depth-first and pre-order. A match is yielded and then still searched, so
            // nested matches are returned too.
            if (source != null)
            {
                var childs = GetChildObjects(source);
                foreach (DependencyObject child in childs)
                {
                    //analyze if children match the requested type
                    if (child != null && child is T)
                        yield return (T)child;

                    //recurse tree
                    foreach (T descendant in FindChildren<T>(child))
                        yield return descendant;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent)
        {
            if (parent == null) yield break;

            // Framework and content elements use the logical tree, so parts created by their
            // templates are not visited.
            if (parent is ContentElement || parent is FrameworkElement)
            {
                //use the logical tree for content / framework elements
                foreach (object obj in LogicalTreeHelper.GetChildren(parent))
                {
                    var depObj = obj as DependencyObject;
                    // Logical children can be plain objects such as strings; only
                    // DependencyObjects are passed on.
                    if (depObj != null) yield return (DependencyObject)obj;
                }
            }
            else
            {
                //use the visual tree per default
                int count = VisualTreeHelper.GetChildrenCount(parent);
                // Other objects are walked through their visual children, in index order.
                for (int i = 0; i < count; i++)
                {
                    yield return VisualTreeHelper.GetChild(parent, i);
                }
            }
        }
    }
}
