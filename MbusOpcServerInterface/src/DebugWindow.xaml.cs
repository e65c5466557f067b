/*
 * A dialog for choosing where the trace log is written and how detailed it is. Both choices are
 * stored as TraceFilePath and TraceFileLevel under ApplicationModel.AppRegKey. The constructor
 * loads the stored values into the text box and three radio buttons. The OK handler writes them
 * back and switches the main view model's DebugActive flag. F1 is passed to registered observers
 * as a help request.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
    public partial class DebugWindow : Window
    {
        /// <summary>
        /// Receivers of notifyObservers, filled only through addObserver.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();
        public DebugWindow()
        {
            InitializeComponent();
            Microsoft.Win32.RegistryKey myKey = null;

            try
            {
                myKey = ApplicationModel.AppRegKey;
                // Without a stored TraceFilePath, the box defaults to the machine-wide application
                // data folder.
                if (myKey.GetValue("TraceFilePath") == null)
                {
                    textBox1.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                }
                else
                {
                    textBox1.Text = myKey.GetValue("TraceFilePath").ToString();
                }
                if (myKey.GetValue("TraceFileLevel") != null)
                {
                    // Stored level 1 selects radioButton1 and 2 selects radioButton2. Any other
                    // number, or a missing value, selects radioButton0. A value that is not an
                    // integer makes int.Parse throw into the catch below.
                    if (int.Parse(myKey.GetValue("TraceFileLevel").ToString()) == 1)
                    {
                        radioButton1.IsChecked = true;
                    }
                    else if (int.Parse(myKey.GetValue("TraceFileLevel").ToString()) == 2)
                    {
                        radioButton2.IsChecked = true;
                    }
                    else
                    {
                        radioButton0.IsChecked = true;
                    }
                }
                else
                {
                    radioButton0.IsChecked = true;
                }
            }
            catch
            {
                // A registry or parse error leaves the remaining controls as they were, and the
                // window still opens.
                return;
            }
            finally
            {
                // Runs on both the normal and the error path, so the key is closed after every
                // read.
                if (myKey != null) myKey.Close();
            }

        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey myKey = null;

            try
            {
                myKey = ApplicationModel.AppRegKey;
                // An empty box keeps the previously stored path instead of overwriting it with an
                // empty one.
                if (textBox1.Text != "")
                {
                    myKey.SetValue("TraceFilePath", textBox1.Text);
                }

                // The stored level and DebugActive stay in step: level 1 or 2 turns tracing on,
                // and level 0 turns it off.
                if (radioButton1.IsChecked.Value)
                {
                    myKey.SetValue("TraceFileLevel", 1);
                    MainWindow.Instance.ViewModel.DebugActive = true;
                }
                else if (radioButton2.IsChecked.Value)
                {
                    myKey.SetValue("TraceFileLevel", 2);
                    MainWindow.Instance.ViewModel.DebugActive = true;
                }
                else
                {
                    myKey.SetValue("TraceFileLevel", 0);
                    MainWindow.Instance.ViewModel.DebugActive = false;
                }
            }
            catch
            {
                // On failure the early return skips this.Close, so the dialog stays open; the
                // finally block still closes the key.
                return;
            }
            finally
            {
                if( myKey !=null) myKey.Close();
            }
            this.Close();
        }

        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            // A save dialog lets the user name a log file that does not exist yet. The chosen path
            // only goes into the text box and is stored when OK is pressed.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Loggfiles | *.log";
            saveFileDialog.Title = ResourceLanguageHandler.getValue(2105);
            // ShowDialog returns a nullable bool, and only an explicit true copies the file name.
            if (saveFileDialog.ShowDialog().Value == true)
            {
                textBox1.Text = saveFileDialog.FileName;
            }

        }
        private void notifyObservers(ApplicationModel.Actions action, Object o)
        {
            foreach (IObserver observer in observers)
            {
                observer.update(action, o);

            }

        }
        /// <summary>
        /// Add observer to the observer list
        /// </summary>
        /// <param name="obs">Object used as an observer</param>
        public void addObserver(Object obs)
        {
            // The cast throws InvalidCastException when obs does not implement IObserver, and
            // nothing is added in that case.
            observers.Add((IObserver)obs);
        }

        /// <summary>
        /// Help topic key sent with SHOW_HELP when F1 is pressed in this window.
        /// </summary>
        private string helpid = "hm_ui_menus_tools_logfile";
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
            }

        }

    }
}
