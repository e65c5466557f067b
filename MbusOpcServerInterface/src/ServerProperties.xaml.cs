using System.Windows.Controls;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for ServerProperties.xaml
    /// </summary>
    public partial class ServerProperties : AvalonDock.DockableContent
    {

        /// <summary>
        /// Dockable pane whose content comes entirely from its XAML.
        /// </summary>
        public ServerProperties()
        {
            InitializeComponent();
        }
    }
}
