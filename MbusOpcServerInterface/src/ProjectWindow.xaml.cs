using System;
using System.Windows;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Project > Properties: the project's name, type, version, dates, files and contents over a
    /// VmProjectWindow, the version changed through ChangeVersionWin, and for a Modbus project the
    /// shift of every tag's register between a zero-based and a one-based numbering.
    /// </summary>
    public partial class ProjectWindow : Window
    {
        public ProjectWindow()
        {
            InitializeComponent();
            load();
        }

        /// <summary>
        /// VmProjectWindow reads the project on each get and raises no change, so a new one is
        /// bound to show a change.
        /// </summary>
        private void load()
        {
            this.DataContext = new VmProjectWindow();
            TypeLabel.Content = ApplicationModel.CurrentProjectTypeString;
        }

        private void ChangeVersionButton_Click(object sender, RoutedEventArgs e)
        {
            ChangeVersionWin win = new ChangeVersionWin();
            win.Owner = this;
            win.ShowDialog();
            load();
        }

        private void OneBasedButton_Click(object sender, RoutedEventArgs e)
        {
            ApplicationModel.MainContainer.SetOneBasedModbus();
            modbusBaseChanged();
        }

        private void ZeroBasedButton_Click(object sender, RoutedEventArgs e)
        {
            ApplicationModel.MainContainer.SetZeroBasedModbus();
            modbusBaseChanged();
        }

        private void modbusBaseChanged()
        {
            ApplicationModel.IsModified = true;
            ApplicationModel.NotifyMainWindow(ApplicationModel.Actions.MODBUS_BASE_CHANGED, null);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
