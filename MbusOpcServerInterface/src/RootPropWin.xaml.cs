/*
 * Provides the dialog for editing the root settings held in ApplicationModel.MainContainer.Root:
 * cache live time, telegram count, initial read mode, retries, timeout, delay and restart time.
 * The constructor calls load to copy the root's string values into the controls, and Apply_Click
 * validates the controls and writes them back to the same root object. The initial read mode is
 * stored as a code from "0" to "6", with one radio button for each code. Codes "2" and "3" also
 * use the sub-code combo box, and codes "4" and "5" use the manual reset text. The window never
 * closes itself; close, help and docking-state requests go to the registered observers.
 */
using System.ComponentModel;

namespace MbusOpcServerInterface
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    using Velnoza.Wpf.Localization;
    using System.Windows.Controls.Primitives;
    using System.Threading;
    using AvalonDock;
    using MbusOpcServerInterface;

    /// <summary>
    /// Interaction logic for RootPropWin.xaml
    /// </summary>
    public partial class RootPropWin : Window
    {
        /// <summary>
        /// The root model being edited; load takes it from the main container and Apply_Click
        /// writes into it directly.
        /// </summary>
        RootModel _root;
        /// <summary>
        /// Set by Apply_Click so that Ok_Click can tell whether validation passed before asking
        /// observers to close the window.
        /// </summary>
        bool applySuceeded;

        /// <summary>
        /// Receives every close, help and docking notification, in the order the observers were
        /// added.
        /// </summary>
        List<IObserver> observers = new List<IObserver>();
        /// <summary>
        /// Help topic key sent with SHOW_HELP from both F1 and the help button.
        /// </summary>
        private string helpid = "hm_ui_root_properties";

        public RootPropWin()
        {
            InitializeComponent();
            // load needs InitializeComponent to run first because it writes into the named
            // controls.
            load();
            this.Title = ResourceLanguageHandler.getValue(651);
          
            // Listens for changes to the docking state property on this window and forwards each
            // change to the observers as DOCKABLECONTENT_CHANGED.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));
            dpd.AddValueChanged(this, this.DockableWindowsStateChanged);
        }       


        private void DockableWindowsStateChanged(object sender, EventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.DOCKABLECONTENT_CHANGED, null);
        }


        /// <summary>
        /// Loads the RootModel object from the MainContainer to this form
        /// </summary>
        public void load()
        {
            _root = ApplicationModel.MainContainer.Root;

            liveTimeTxtBox.Text = _root.CacheLiveTime;

            // An empty telegram count means the manual count is off; the text box is then left
            // disabled and its text untouched.
            if (_root.NrOfTelegrams == "")
            {
                nrOfTelegramsTxtBox.IsEnabled = false;
                manualTelegramsCheckBox.IsChecked = false;
            }
            else
            {
                nrOfTelegramsTxtBox.IsEnabled = true;
                manualTelegramsCheckBox.IsChecked = true;
                nrOfTelegramsTxtBox.Text = _root.NrOfTelegrams;
            }

            // Both optional inputs start disabled, and only the matching mode cases below
            // re-enable one of them; a code that matches no case leaves every radio button as it
            // was.
            sndnkeComboBox.IsEnabled = false;
            manResetTextBox.IsEnabled = false;
            switch (_root.InitRead)
            {
                case "0":
                    noInitRadioButton.IsChecked = true;
                    break;
                case "1":
                    sndnkeRadioButton.IsChecked = true;
                    break;
                case "2":
                    appresetRadioButton.IsChecked = true;
                    sndnkeComboBox.IsEnabled = true;
                    try
                    {
                        // The combo index is the stored sub code plus one, so sub code "3" selects
                        // index 4; a null or non-numeric sub code falls back to index 0.
                        this.sndnkeComboBox.SelectedIndex = int.Parse(_root.SubCode.ToString()) + 1;
                    }
                    catch
                    {
                        this.sndnkeComboBox.SelectedIndex = 0;
                    }

                    break;
                case "3":
                    sndnkeAppResetRadioButton.IsChecked = true;
                    sndnkeComboBox.IsEnabled = true;
                    try
                    {
                        // Same sub-code to index mapping as for code "2".
                        this.sndnkeComboBox.SelectedIndex = int.Parse(_root.SubCode.ToString()) + 1;
                    }
                    catch
                    {
                        this.sndnkeComboBox.SelectedIndex = 0;
                    }
                    break;
                case "4":
                    manresetRadioButton.IsChecked = true;
                    manResetTextBox.IsEnabled = true;
                    // The manual reset modes show the stored hex string for editing.
                    manResetTextBox.Text = _root.InitSpecial;
                    break;
                case "5":
                    sndnkeManResetRadioButton.IsChecked = true;
                    manResetTextBox.IsEnabled = true;
                    manResetTextBox.Text = _root.InitSpecial;
                    break;
                case "6":
                    slaveselectsndnkeRadioButton.IsChecked = true;
                    break;
            }
            retriesTxtBox.Text = _root.Retries;
            timeOutTxtBox.Text = _root.Timeout;
            delayTxtBox.Text = _root.Delay;
            restartTxtBox.Text = _root.RestartTime;
        }

        /// <summary>
        /// Validates the form input fields
        /// </summary>
        /// <returns></returns>
        private bool validateInputFields()
        {
            // The hex string is checked only when a manual reset mode is chosen, so other modes
            // accept any leftover text in that box.
            if (sndnkeManResetRadioButton.IsChecked == true || manresetRadioButton.IsChecked == true)
            {
                if (!InputValidator.ValidateHexString(manResetTextBox.Text, false))
                {
                    return false;
                }
            }

            // All six numeric boxes must pass, including the telegram count box whatever its
            // enabled state.
            if (InputValidator.ValidateInt(liveTimeTxtBox.Text) &&
                InputValidator.ValidateInt(nrOfTelegramsTxtBox.Text) &&
                InputValidator.ValidateInt(retriesTxtBox.Text) &&
                InputValidator.ValidateInt(delayTxtBox.Text) &&
                InputValidator.ValidateInt(timeOutTxtBox.Text) &&
                InputValidator.ValidateInt(restartTxtBox.Text))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the content of the subcode combobox as a string
        /// Call integer.tryParse on the returned string and check 
        /// if it returns true before use
        /// </summary>
        /// <returns></returns>
        private string getSubCodeString()
        {
            int subCode = 0;
            // Parses the selected item's content rather than its index; non-numeric content yields
            // an empty string. A null or non-ComboBoxItem selection throws, which Apply_Click
            // turns into an empty sub code.
            if (!Int32.TryParse(((ComboBoxItem)(sndnkeComboBox.SelectedItem)).Content.ToString(), out subCode))
            {
                return "";
            }
            return subCode.ToString();
        }


        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // The project is flagged as modified before validation, so even a rejected apply sets
            // the flag.
            ApplicationModel.IsModified = true;
            // On failure nothing is written to the root and applySuceeded stays false, which keeps
            // Ok_Click from closing the window.
            if (!validateInputFields())
            {
                applySuceeded = false;
                return;
            }
            applySuceeded = true;
            _root.CacheLiveTime = liveTimeTxtBox.Text;
            _root.NrOfTelegrams = nrOfTelegramsTxtBox.Text;

            // Codes "0", "1" and "6" change only InitRead, leaving any earlier SubCode and
            // InitSpecial on the root as they were.
            if (noInitRadioButton.IsChecked == true)
            {
                _root.InitRead = "0";
            }
            else if (sndnkeRadioButton.IsChecked == true)
            {
                _root.InitRead = "1";
            }
            else if (appresetRadioButton.IsChecked == true)
            {
                _root.InitRead = "2";
                try
                {
                    _root.SubCode = getSubCodeString();
                }
                catch
                {
                    _root.SubCode = "";
                }
            }
            else if (sndnkeAppResetRadioButton.IsChecked == true)
            {
                _root.InitRead = "3";
                try
                {
                    _root.SubCode = getSubCodeString();
                }
                catch
                {
                    _root.SubCode = "";
                }
            }
            else if (manresetRadioButton.IsChecked == true)
            {
                _root.InitRead = "4";
                _root.InitSpecial = manResetTextBox.Text;
            }
            else if (sndnkeManResetRadioButton.IsChecked == true)
            {
                _root.InitRead = "5";
                _root.InitSpecial = manResetTextBox.Text;
            }
            else if (slaveselectsndnkeRadioButton.IsChecked == true)
            {
                _root.InitRead = "6";
            }
            else
            {
                // With no radio button checked, an empty code is stored, which matches no case in
                // load.
                _root.InitRead = "";
            }
            _root.Retries = retriesTxtBox.Text;
            _root.Timeout =  timeOutTxtBox.Text;
            _root.Delay = delayTxtBox.Text;
            _root.RestartTime = restartTxtBox.Text;            
        }


        private void manualTelegramsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            nrOfTelegramsTxtBox.IsEnabled = true;
        }

        private void manualTelegramsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            nrOfTelegramsTxtBox.IsEnabled = false;
            // Clearing the text as well as disabling the box makes Apply store an empty count, the
            // value load treats as manual count off.
            nrOfTelegramsTxtBox.Text = "";
        }

        private void sndnkeAppResetRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The sub-code combo is usable only while a mode that reads it is selected.
            sndnkeComboBox.IsEnabled = true;
        }

        private void sndnkeAppResetRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            sndnkeComboBox.IsEnabled = false;
        }

        private void sndnkeManResetRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            manResetTextBox.IsEnabled = true;
        }

        private void sndnkeManResetRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            manResetTextBox.IsEnabled = false;
        }
        private void manresetRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            manResetTextBox.IsEnabled = true;
        }

        private void manresetRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            manResetTextBox.IsEnabled = false;
        }

        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            // With no observers registered every notification is dropped, so the window then
            // cannot close or show help through these handlers.
            foreach (IObserver observer in observers)
            {

                observer.update(action, o);
            }
        }

        public void addObserver(object obs)
        {
            // The argument is cast to IObserver, so passing any other object throws
            // InvalidCastException here rather than at notify time.
            observers.Add((IObserver)obs);
        }


        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Runs the full apply first; observers are asked to close the window only if
            // validation passed.
            Apply_Click(sender, e);
            if(applySuceeded)
            {
                notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
            }
            // The flag is cleared after every Ok, whether or not the window was closed.
            applySuceeded = false;
        }

        private void close_click(object sender, RoutedEventArgs e)
        {
            // Requests closing without calling Apply_Click, so edits that were not applied are not
            // written to the root.
            notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
        }

        private void DockableContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                // Marking the key as handled stops F1 from reaching other handlers along the
                // route.
                e.Handled = true;
            }
        }

        private void HelpButt_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }

    }

}
