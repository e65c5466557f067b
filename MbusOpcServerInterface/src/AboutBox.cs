using System.Windows;
using System.Windows.Controls;
using Velnoza.Wpf.Localization;
namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();
            textBlock2.Text = "V " + AssemblyInfo.FileVersion; 
            copyrightl.Content = AssemblyInfo.Copyright;
            // The version appears twice: bare with a "V " prefix in textBlock2, and after the
            // localized caption in versionl.
            versionl.Content = ResourceLanguageHandler.getValue(ResourceConstants.ABOUTBOXVER) + " " + AssemblyInfo.FileVersion ;
            webpagel.Content = ResourceLanguageHandler.getValue(ResourceConstants.ABOUTBOXWEB);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
