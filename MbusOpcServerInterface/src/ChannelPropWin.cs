/*
 * A WPF window, hosted in AvalonDock panes, edits one channel's connection, timing and
 * initialization settings. The parameterless constructor prepares a new channel with default
 * values, and the other constructor fills the controls from an existing ChannelModel. Apply_Click
 * validates the fields, renames the channel in the root container when the name changed, and
 * writes the control values back to the model as coded strings. The first successful apply of a
 * new channel also records an undo entry. The window closes itself, shows help and reports status
 * only by sending actions to observers, so callers must register through addObserver first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using Velnoza.Wpf.Localization;
using AvalonDock;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for ChannelPropWin.xaml
    /// </summary>
    public partial class ChannelPropWin : Window
    {

        /// <summary>
        /// The model being edited; Apply_Click writes every control value into it, and the
        /// constructors read their initial values and the displayed defaults from it.
        /// </summary>
        private ChannelModel channel;

        /// <summary>
        /// True only for a window built by the parameterless constructor until its first successful
        /// apply; it selects the add path in Apply_Click (undo entry, OK button shown).
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Set only at the very end of Apply_Click, so any early return on a validation or name
        /// error leaves it false and Ok_Click keeps the window open.
        /// </summary>
        private bool applySuceeded = false;

        /// <summary>
        /// Receivers of every action this window raises; while it is empty, close, help and status
        /// requests have no effect.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();

        /// <summary>
        /// Help topic id sent with SHOW_HELP by both the F1 key handler and the help button.
        /// </summary>
        string helpid = "hm_ui_channel_properties";

        /// <summary>
        /// Reconnect time used for a new channel and whenever an edited channel's stored value is
        /// empty.
        /// </summary>
        string sReconnectDefault = "60000";

        public ChannelPropWin()
        {
            InitializeComponent();
            // A fresh model supplies the default values that the labels below show next to each
            // setting.
            channel = new ChannelModel();
            // UDP is the preselected communication mode for a new channel.
            udpSCRadioButton.IsChecked = true;
            reconnectTxtBox.Text = sReconnectDefault;

            TextBoxChannelName.Text = channel.genNextNewNr(ResourceLanguageHandler.getValue(568));
            this.Title = ResourceLanguageHandler.getValue(568);
            ApplyAddButton.Content = ResourceLanguageHandler.getValue(500);
            // Marks the add path; Apply_Click clears this after the first successful apply.
            isNew = true;

            // OK stays hidden until the channel has been added once, when Apply_Click makes it
            // visible.
            OkButton.Visibility = System.Windows.Visibility.Hidden;

            LiveTimeDefault.Content = "(" + channel.CacheLiveTimeDefault + ")";
            NrTelegramsDefault.Content = "(" + channel.NrOfTelegramsDefault + ")";
            // A new channel starts with the default initialization option, which Apply_Click
            // stores as an empty InitRead.
            InitReadDefault.IsChecked = true;
            InitReadDefault.Content = ResourceLanguageHandler.getValue(532);
            // Appends a summary of the default init code to the localized label. Codes 2 and 3
            // show SubCodeDefault, and codes 4 and 5 show InitSpecialDefault. For example, "2"
            // with SubCodeDefault "5" gives "... (App reset[5])", and an unknown code adds
            // nothing.
            switch (channel.InitReadDefault)
            {
                case "0":
                    InitReadDefault.Content += " (No Init)";
                    break;
                case "1":
                    InitReadDefault.Content += " (SND__NKE)";
                    break;
                case "2":
                    InitReadDefault.Content += " (App reset[" + channel.SubCodeDefault + "])";
                    break;
                case "3":
                    InitReadDefault.Content += " (SND__NKE + App reset[" + channel.SubCodeDefault + "])";
                    break;
                case "4":
                    InitReadDefault.Content += " (Man reset[" + channel.InitSpecialDefault + "])";
                    break;
                case "5":
                    InitReadDefault.Content += " (SND__NKE + Man reset[" + channel.InitSpecialDefault + "])";
                    break;
                case "6":
                    InitReadDefault.Content += " (Slave Select + SND__NKE)";
                    break;
                default:
                    InitReadDefault.Content += "";
                    break;
            }
            RetriesDefault.Content = "(" + channel.RetriesDefault + ")";
            TimeoutDefault.Content = "(" + channel.TimeoutDefault + ")";
            DelayDefault.Content = "(" + channel.DelayDefault + ")";
            RestartTimeDefault.Content = "(" + channel.RestartTimeDefault + ")";

            // Watches the AvalonDock State property on this window, so every docking state change
            // reaches observers as DOCKABLECONTENT_CHANGED.
            DependencyPropertyDescriptor prop = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));        
            prop.AddValueChanged(this, DockableWindowsStateChanged);
        }
        /// <summary>
        /// Forwards the state change without details; observers must query the window themselves.
        /// </summary>
        private void DockableWindowsStateChanged(object sender, EventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.DOCKABLECONTENT_CHANGED, null);
        }

        /// <summary>
        /// Loads an existing channel; each control is set from the model's coded strings, the
        /// reverse of the mapping in Apply_Click.
        /// </summary>
        public ChannelPropWin(ChannelModel channel)
        {
            DependencyPropertyDescriptor prop = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));
            prop.AddValueChanged(this, DockableWindowsStateChanged);

            this.channel = channel;
            InitializeComponent();

            Title = channel.ChannelName;

            TextBoxChannelName.Text = channel.ChannelName;
            TextBoxDescriptionName.Text = channel.Description;

            // An address that parses as an IP goes into the IP box and anything else into the DNS
            // box, so only one of the two is filled.
            if (InputValidator.ValidateIPString(channel.IpAddress, false))
            { 
                ipTxtBox.Text = channel.IpAddress;                      
            }
            else
            {
                dnsTxtBox.Text = channel.IpAddress;
            }
            portTxtBox.Text = channel.PortNumber;
            // An empty stored reconnect time is shown as the default, so the next apply saves the
            // default value.
            if (channel.ReconnectTime == "")
            {
                reconnectTxtBox.Text = sReconnectDefault;
            }
            else
            {
                reconnectTxtBox.Text = channel.ReconnectTime;
            }

            // Mode codes are "0" TCP, "2" UDP and "4" serial; any other value leaves no mode
            // button checked by this code.
            switch (channel.ComMode)
            {
                case "0":
                    tcpSCRadioButton.IsChecked = true;
                    break;
                case "2":
                    udpSCRadioButton.IsChecked = true;
                    break;
                case "4":
                    serialRadioButton.IsChecked = true;
                    break;
                default:
                    break;
            }
            try
            {
                // ComPort is 1-based and the list starts at COM1, so port 3 selects index 2.
                comPortComboBox.SelectedIndex = channel.ComPort - 1;
            }
            catch { }
            try
            {
                // The stored baudrate is a combo index written by Apply_Click (index 3 is stored
                // as "3"); a parse failure is swallowed and leaves the selection unchanged.
                baudrateComboBox.SelectedIndex = Int32.Parse(channel.Baudrate.ToString());
            }
            catch { }
            liveTimeTxtBox.Text = channel.CacheLiveTime;
            // An empty NrOfTelegrams means no manual count: the box stays disabled and the check
            // box unchecked.
            if (channel.NrOfTelegrams == "")
            {
                nrOfTelegramsTxtBox.IsEnabled = false;
                manualTelegramsCheckBox.IsChecked = false;
            }
            else
            {
                nrOfTelegramsTxtBox.IsEnabled = true;
                manualTelegramsCheckBox.IsChecked = true;
                nrOfTelegramsTxtBox.Text = channel.NrOfTelegrams;
            }
            

            // Both sub-controls start disabled and are enabled only for the init codes that use
            // them.
            sndnkeComboBox.IsEnabled = false;
            manResetTextBox.IsEnabled = false;
            switch (channel.InitRead)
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
                        // The combo index is SubCode plus one, so SubCode "4" selects index 5; an
                        // unparsable SubCode falls back to index 0.
                        sndnkeComboBox.SelectedIndex = Int32.Parse(channel.SubCode.ToString()) + 1;
                    }
                    catch 
                    {
                        sndnkeComboBox.SelectedIndex = 0;
                    }                   
                    break;
                case "3":
                    sndnkeAppResetRadioButton.IsChecked = true;
                    sndnkeComboBox.IsEnabled = true;
                    try
                    {
                        sndnkeComboBox.SelectedIndex = Int32.Parse(channel.SubCode.ToString()) + 1;
                    }
                    catch
                    {
                        sndnkeComboBox.SelectedIndex = 0;
                    }        
                    break;
                case "4":
                    manresetRadioButton.IsChecked = true;
                    manResetTextBox.IsEnabled = true;
                    // Codes 4 and 5 carry their reset text in InitSpecial, which
                    // validateInputFields later requires to be hex.
                    manResetTextBox.Text = channel.InitSpecial;
                    break;
                case "5":
                    sndnkeManResetRadioButton.IsChecked = true;
                    manResetTextBox.IsEnabled = true;
                    manResetTextBox.Text = channel.InitSpecial;
                    break;
                case "6":
                    slaveselectsndnkeRadioButton.IsChecked = true;
                    break;
                default:
                    // An empty or unknown InitRead selects the default option, which Apply_Click
                    // maps back to an empty string.
                    InitReadDefault.IsChecked = true;
                    break;
            }

            retriesTxtBox.Text = channel.Retries;
            timeOutTxtBox.Text = channel.Timeout;
            delayTxtBox.Text = channel.Delay;
            restartTxtBox.Text = channel.RestartTime;

            // These are the same default labels that the new-channel constructor builds.
            LiveTimeDefault.Content = "(" + channel.CacheLiveTimeDefault + ")";
            NrTelegramsDefault.Content = "(" + channel.NrOfTelegramsDefault + ")";
            InitReadDefault.Content = ResourceLanguageHandler.getValue(532);
            switch (channel.InitReadDefault)
            {
                case "0":
                    InitReadDefault.Content += " (No Init)";
                    break;
                case "1":
                    InitReadDefault.Content += " (SND__NKE)";
                    break;
                case "2":
                    InitReadDefault.Content += " (App reset[" + channel.SubCodeDefault + "])";
                    break;
                case "3":
                    InitReadDefault.Content += " (SND__NKE + App reset[" + channel.SubCodeDefault + "])";
                    break;
                case "4":
                    InitReadDefault.Content += " (Man reset[" + channel.InitSpecialDefault + "])";
                    break;
                case "5":
                    InitReadDefault.Content += " (SND__NKE + Man reset[" + channel.InitSpecialDefault + "])";
                    break;
                case "6":
                    InitReadDefault.Content += " (Slave Select + SND__NKE)";
                    break;
                default:
                    InitReadDefault.Content += ""; 
                    break;
            }
            RetriesDefault.Content = "(" + channel.RetriesDefault + ")";
            TimeoutDefault.Content = "(" + channel.TimeoutDefault + ")";
            DelayDefault.Content = "(" + channel.DelayDefault + ")";
            RestartTimeDefault.Content = "(" + channel.RestartTimeDefault + ")";      
        }

        /// <summary>
        /// Returns false without any message. The hex check on the manual-reset text applies only
        /// when one of the two manual-reset modes is selected; after that, every numeric box, the
        /// channel name, the IP box and the port must pass their validators.
        /// </summary>
        private bool validateInputFields()
        {
            if (sndnkeManResetRadioButton.IsChecked == true || manresetRadioButton.IsChecked == true)
            {
                if (!InputValidator.ValidateHexString(manResetTextBox.Text, false))
                { 
                    return false;
                }
            }

            if (InputValidator.ValidateInt(liveTimeTxtBox.Text) &&
                InputValidator.ValidateInt(nrOfTelegramsTxtBox.Text) &&
                InputValidator.ValidateInt(retriesTxtBox.Text) &&
                InputValidator.ValidateInt(delayTxtBox.Text) &&
                InputValidator.ValidateInt(timeOutTxtBox.Text) &&
                InputValidator.ValidateInt(restartTxtBox.Text) &&
                InputValidator.ValidateItemName(TextBoxChannelName.Text) &&
                InputValidator.ValidateIPString(ipTxtBox.Text, true) &&
                InputValidator.ValidateInt(portTxtBox.Text)
                    )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Parses the selected sndnke item's content as an integer and returns it re-formatted;
        /// non-numeric content returns "". A null or non-ComboBoxItem selection makes the cast
        /// throw, which both callers catch and store as "".
        /// </summary>
        private string getSubCodeString()
        {
            int value = 0;
            if (!Int32.TryParse(((ComboBoxItem)sndnkeComboBox.SelectedItem).Content.ToString(), out value))
            {
                return "";
            }

            return value.ToString(); 
        }

        /// <summary>
        /// Validates the input, applies a rename if needed, copies every control into the model,
        /// and handles the add path for new channels. Ok_Click reuses this method and relies on
        /// applySuceeded.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first so that a failed apply never leaves a true value from an earlier run.
            applySuceeded = false;
            if (validateInputFields() == false)
            {
                return;
            }
            ApplicationModel.IsModified = true;

            // A rename must be non-empty and unused in the root container. The entry is removed
            // under the old key and put back under the new one, so the container key keeps
            // matching ChannelName.
            if (channel.ChannelName != TextBoxChannelName.Text)
            {
               
                bool exist = ApplicationModel.MainContainer.Root.ContainsChannel(TextBoxChannelName.Text);

               


                if (TextBoxChannelName.Text == "" || exist==true)
                {
                    if (exist == true)
                    {
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(480) +" "+ TextBoxChannelName.Text + " " + ResourceLanguageHandler.getValue(481));
                    }
                    else
                    {
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(482));
                    }
                    return;
                }
                ApplicationModel.MainContainer.Root.RemoveChannel(channel.ChannelName);
                channel.ChannelName = TextBoxChannelName.Text;
                ApplicationModel.MainContainer.Root.PutChannel(channel.ChannelName, channel);
            }
            channel.Description = TextBoxDescriptionName.Text;
            // The IP box takes precedence over the DNS box, and an empty string is stored when
            // both are empty.
            if (ipTxtBox.Text.Length > 0)
                channel.IpAddress = ipTxtBox.Text;
            else if (dnsTxtBox.Text.Length > 0)
                channel.IpAddress = dnsTxtBox.Text;
            else
                channel.IpAddress = "";

            channel.PortNumber = portTxtBox.Text;
            channel.ReconnectTime = reconnectTxtBox.Text;
            // If no mode button is checked, ComMode keeps its previous value.
            if ((bool)tcpSCRadioButton.IsChecked)
            {
                channel.ComMode = "0";
            }
            else if ((bool)udpSCRadioButton.IsChecked)
            {
                channel.ComMode = "2";
            }
            else if ((bool)serialRadioButton.IsChecked)
            {
                channel.ComMode = "4";
            }
            // This is the inverse of the constructor mappings: combo index 0 becomes COM port 1,
            // and the baud index is stored as its decimal string.
            channel.ComPort = comPortComboBox.SelectedIndex + 1;
            channel.Baudrate = baudrateComboBox.SelectedIndex + "";
            channel.CacheLiveTime = liveTimeTxtBox.Text;
            channel.NrOfTelegrams = nrOfTelegramsTxtBox.Text;
            // Init codes "0" to "6" follow the radio buttons. SubCode is updated only for 2 and 3,
            // and InitSpecial only for 4 and 5; other modes leave those fields as they were.
            if ((bool)noInitRadioButton.IsChecked)
        	{
            	channel.InitRead = "0";
            }
            else if ((bool)sndnkeRadioButton.IsChecked)
            {
            	channel.InitRead = "1";
            }
            else if ((bool)appresetRadioButton.IsChecked)
            {
            	channel.InitRead = "2";
                try
                {
                    channel.SubCode = getSubCodeString();
                }
                catch
                {
                    channel.SubCode = "";
                }
            }
            else if ((bool)sndnkeAppResetRadioButton.IsChecked)
            {
                channel.InitRead = "3";
                try
                {
                    channel.SubCode = getSubCodeString();
                }
                catch
                {
                    channel.SubCode = "";
                }  
            }
            else if ((bool)manresetRadioButton.IsChecked)
            {
                channel.InitRead = "4";
                channel.InitSpecial = manResetTextBox.Text;
            }
            else if ((bool)sndnkeManResetRadioButton.IsChecked)
            {
                channel.InitRead = "5";
                channel.InitSpecial = manResetTextBox.Text;
            }
            else if ((bool)slaveselectsndnkeRadioButton.IsChecked)
            {
                channel.InitRead = "6";
            }
            else
            {
                channel.InitRead = "";
            }
            channel.Retries = retriesTxtBox.Text;
            channel.Timeout = timeOutTxtBox.Text;          
            channel.Delay = delayTxtBox.Text;
            channel.RestartTime = restartTxtBox.Text; 

            // On the first apply of a new channel, records an Added undo entry holding the
            // channel. It then sends UPDATE_VIEW, CLOSE_WINDOW with this window and a status-bar
            // message, in that order.
            if (isNew)
            {
                List<object> o = new List<object>();
                o.Add(channel);
                UndoObject undoEvent = new UndoObject(o,Actions.Added);
                ApplicationModel.AddUndoObject(undoEvent); 

                isNew = false;
                ApplyAddButton.Content = ResourceLanguageHandler.getValue(15);
                notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
                OkButton.Visibility = System.Windows.Visibility.Visible;
                notifyObservers(ApplicationModel.Actions.DISPLAY_IN_STATUSBAR, ResourceLanguageHandler.getValue(1530));
             }
            // Runs on every successful apply, including the first one, so a new channel receives
            // UPDATE_VIEW twice.
            isNew = false;
            ApplyAddButton.Content = ResourceLanguageHandler.getValue(15);
            notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
            channel.IsSelected = true;
            // Set last, so a true value means every step above completed.
            applySuceeded = true;
        }

        /// <summary>
        /// Hidden rather than collapsed, so both grids keep their layout space while one is shown.
        /// </summary>
        protected void ethernetClicked(Object o, RoutedEventArgs e)
        {
            ethernetGrid.Visibility = System.Windows.Visibility.Visible;
            serialGrid.Visibility = System.Windows.Visibility.Hidden;
        }

        protected void serialClicked(Object o, RoutedEventArgs e)
        {
            ethernetGrid.Visibility = System.Windows.Visibility.Hidden;
            serialGrid.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Calls observers in registration order, passing the action together with its optional
        /// payload.
        /// </summary>
        private void notifyObservers(ApplicationModel.Actions action, Object o)
        {
            foreach (IObserver obs in observers)
            {
                obs.update(action, o);
            }
        }

        /// <summary>
        /// The argument is cast to IObserver, so an object that does not implement it throws and is
        /// not added.
        /// </summary>
        public void addObserver(Object obs)
        {
            observers.Add((IObserver)obs);
        }

        /// <summary>
        /// Asks observers to close the window without applying any changes.
        /// </summary>
        private void close_click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this); 
        }

        private void manualTelegramsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            nrOfTelegramsTxtBox.IsEnabled = true;
        }

        /// <summary>
        /// Clears the text, so the next apply stores an empty NrOfTelegrams, which the constructor
        /// reads as no manual count.
        /// </summary>
        private void manualTelegramsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            nrOfTelegramsTxtBox.IsEnabled = false;
            nrOfTelegramsTxtBox.Text = "";
        }

        /// <summary>
        /// Enables the subcode combo while this init mode is selected.
        /// </summary>
        private void sndnkeAppResetRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            sndnkeComboBox.IsEnabled = true;
        }

        private void sndnkeAppResetRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            sndnkeComboBox.IsEnabled = false;
        }

        /// <summary>
        /// Enables the manual-reset text box while this init mode is selected; manresetRadioButton
        /// has the same pair of handlers.
        /// </summary>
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

        /// <summary>
        /// Closes the window only when the apply fully succeeded, then clears the flag for the next
        /// click.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Apply_Click(sender, e);
            if (applySuceeded)
            {
                 notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
            }
            applySuceeded = false;
        }

        /// <summary>
        /// F1 requests this window's help topic and is marked handled, so the key is not processed
        /// further.
        /// </summary>
        private void DockableContent_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);

                e.Handled = true;
            }
        }

        private void HelpButt_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }

        /// <summary>
        /// Attaches the F1 handler to the floating window when the pane floats and to the pane
        /// otherwise; nothing is attached unless the parent is a DockablePane.
        /// </summary>
        private void winLoaded(object sender, RoutedEventArgs e)
        {
            DockablePane pane = Parent as DockablePane;
            if (pane != null)
            {
                DockableFloatingWindow window = pane.Parent as DockableFloatingWindow;
                if (window != null)
                {
                    window.KeyDown += new KeyEventHandler(DockableContent_KeyDown);
                }
                else
                {
                    pane.KeyDown += new KeyEventHandler(DockableContent_KeyDown);
                }
            }
        }

        /// <summary>
        /// Runs the name check on every edit; Apply_Click checks the name again before saving.
        /// </summary>
        private void TextBoxChannelName_TextChanged(object sender, TextChangedEventArgs e)
        {
            InputValidator.ValidateItemName(TextBoxChannelName.Text);
        }

        /// <summary>
        /// The IP and DNS boxes exclude each other: text in one disables the other, and emptying it
        /// enables the other again.
        /// </summary>
        private void ipTxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ipTxtBox.Text.Length > 0)
            {
                dnsTxtBox.IsEnabled = false;
            }
            else
            {
                dnsTxtBox.IsEnabled = true;
            }
        }

        private void dnsTxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (dnsTxtBox.Text.Length > 0)
            {
                ipTxtBox.IsEnabled = false;
            }
            else
            {
                ipTxtBox.IsEnabled = true;
            }
        }
    }
}
