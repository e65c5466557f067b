/*
 * Splash window that shows the assembly's file version, prefixed with "V ".
 */
using System.Windows;

namespace MbusOpcServerInterface
{
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
            textBlock2.Text = "V " + AssemblyInfo.FileVersion;
        }
    }
}
