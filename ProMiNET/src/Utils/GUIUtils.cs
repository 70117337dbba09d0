using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace ProMiNET.Utils
{
    public class GUIUtils
    {
        /// <summary>
        /// Processes all UI messages currently in the message queue.
        /// </summary>
        public static void DoEvents()
        {
            if (Application.Current != null)
            {
                // Invoke is synchronous, so this returns only after all queued work of higher
                // priority than ApplicationIdle has run. Without a WPF Application it does
                // nothing.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(delegate { }));
            }
        }
        /// <summary>
        /// Returns a child of a WPF element of special type. Search is done recursive
        /// </summary>
        /// <typeparam name="TChildItem">Child item of WPF element</typeparam>
        /// <param name="pObj">the WPF element</param>
        /// <returns>the child item or null</returns>
        public static TChildItem FindVisualChild<TChildItem>(DependencyObject pObj) where TChildItem : DependencyObject
        {
            // The search is depth-first: a child's whole subtree is searched before its next
            // sibling, so a deep match can win over a shallower later one.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(pObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(pObj, i);
                if (child != null && child is TChildItem)
                    return (TChildItem)child;

                TChildItem childOfChild = FindVisualChild<TChildItem>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        /// <summary>
        /// Returns a direct child of a WPF element of special type with special index.
        /// </summary>
        /// <typeparam name="TChildItem">Child item of WPF element</typeparam>
        /// <param name="pObj">the WPF element</param>
        /// <param name="pIndex">the index of the child</param>
        /// <returns>the child item or null</returns>
        public static TChildItem FindVisualChild<TChildItem>(DependencyObject pObj, int pIndex) where TChildItem : DependencyObject
        {
            // An index at or beyond the child count returns null. With 3 children, index 3 gives
            // null.
            if (VisualTreeHelper.GetChildrenCount(pObj) <= pIndex)
            {
                return null;
            }

            DependencyObject child = VisualTreeHelper.GetChild(pObj, pIndex);
            // Only the child at pIndex is examined; if it has another type, the result is null.
            if (child != null && child is TChildItem)
                return (TChildItem)child;

            return null;
        }
    }
}
