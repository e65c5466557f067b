/*
 * Dialog that edits the main project's version text: one button writes it back and marks the
 * project modified, the other closes without changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for ChangeVersionWin.xaml
    /// </summary>
    public partial class ChangeVersionWin : Window
    {
        public ChangeVersionWin()
        {
            InitializeComponent();
            textBox1.Text = ApplicationModel.MainProject.Version;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ApplicationModel.MainProject.Version = textBox1.Text;
            ApplicationModel.IsModified = true;
            this.Close();
        }

        /// <summary>
        /// Closes without writing the text back, so the project's modified flag is left as it was.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
