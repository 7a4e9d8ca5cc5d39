/*
 * Finds how deeply a TreeViewItem is nested. It walks up the visual tree to the nearest enclosing
 * TreeViewItem, then recurses from there, adding one per level.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DarkBlendTheme
{
    public static class TreeViewItemExtensions
    {
        public static int GetDepth(this TreeViewItem item)
        {
            TreeViewItem parent;
            // The loop body returns on its first pass, so it acts as a single test: an item with
            // no enclosing TreeViewItem has depth 0.
            while ((parent = GetParent(item)) != null)
            {
                return GetDepth(parent) + 1;
            }
            return 0;
        }

        private static TreeViewItem GetParent(TreeViewItem item)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(item);
            // The walk stops at the owning TreeView, so it never counts items outside this tree.
            while (!(parent is TreeViewItem || parent is TreeView))
            {
                if (parent == null) return null;
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as TreeViewItem;
        }
    }
}
