using System.Windows.Controls;
using System.Windows;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// This creates a listview with own containers for the items, in this case the own type is MyListViewItem
    /// </summary>
    public class MyListView : ListView
    {
        /// <summary>
        /// Every row of this list is created as a MyListViewItem and not as the default
        /// ListViewItem.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MyListViewItem();
        }
    }
}
