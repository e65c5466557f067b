using System.Windows.Controls;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// The row container of MyListView.
    /// </summary>
    public class MyListViewItem : ListViewItem
    {
    }
}
