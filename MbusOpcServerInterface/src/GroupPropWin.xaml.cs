/*
 * Lets the user create a group under a channel or edit an existing GroupModel's communication
 * settings. The channel-name constructor builds a fresh model, proposes a name and hides OK so
 * that Apply acts as Add. The GroupModel constructor copies the model's values into the controls.
 * Both constructors show the model's defaults in parenthesised labels. Apply_Click validates the
 * fields, renames the group in its channel if needed and writes the controls back into the same
 * model instance; Ok_Click closes only when that succeeded. Closing, help, status text and view
 * refreshes are not done here but sent as actions to the observers registered through addObserver.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.ComponentModel;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Properties and window for a group
    /// </summary>
    public partial class GroupPropWin : Window
    {
        /// <summary>
        /// Receivers of every action this window raises; without at least one registered observer,
        /// Close, OK, F1 and Help have no visible effect.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();
        /// <summary>
        /// The model being edited; Apply writes control values straight into this instance rather
        /// than into a copy.
        /// </summary>
        private GroupModel _group;
        /// <summary>
        /// True only for a window built from a channel name, and cleared by the first successful
        /// Apply, so only one undo entry of kind Added is recorded per new group.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Set true only at the very end of Apply_Click; Ok_Click reads it to decide whether to
        /// close and then resets it.
        /// </summary>
        private bool applySuceeded;
        /// <summary>
        /// Help topic key sent with SHOW_HELP by both F1 and the help button.
        /// </summary>
        private string helpid = "hm_ui_group_properties";
        
        /// <summary>
        /// Constructor for a new group
        /// </summary>
        /// <param name="channelName"></param>
        public GroupPropWin(string channelName)
        {
            // Must run before any control field is touched, since the named controls are created
            // here.
            InitializeComponent();
            _group = new GroupModel();
            _group.ChannelName = channelName;
            // genNextNewNr receives localized text 590, and its result becomes the proposed group
            // name.
            this.TextBoxGroupName.Text = _group.genNextNewNr(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(590));         
            TextBoxChannelName.Text = channelName;
            this.Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(590);
            this.ApplyAddButton.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(500);
            isNew = true;
            // OK stays hidden until the first Apply succeeds, because until then the Apply button
            // does the adding.
            this.OkButton.Visibility = Visibility.Hidden;
            this.LiveTimeDefault.Content = "(" + _group.CacheLiveTimeDefault + ")";
            this.NrTelegramsDefault.Content = "(" + _group.NrOfTelegramsDefault + ")";

            // A new group starts on the default init mode, which Apply stores as an empty
            // InitRead.
            this.InitReadDefault.IsChecked = true;
            this.InitReadDefault.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(532);

            // Appends the model's default init mode to the label. For example, InitReadDefault "3"
            // with SubCodeDefault "5" adds " (SND__NKE + App reset[5])". A value outside "0" to
            // "6" leaves only the localized text.
            switch (_group.InitReadDefault)
            {
                case "0":
                    this.InitReadDefault.Content += " (No Init)";
                    break;
                case "1":
                    this.InitReadDefault.Content += " (SND__NKE)";
                    break;
                case "2":
                    this.InitReadDefault.Content += " (App reset[" + _group.SubCodeDefault + "])"; 
                    break;
                case "3":
                    this.InitReadDefault.Content += " (SND__NKE + App reset[" + _group.SubCodeDefault + "])";
                    break;
                case "4":
                    this.InitReadDefault.Content += " (Man reset[" + _group.InitSpecialDefault + "])"; 
                    break;
                case "5":
                    this.InitReadDefault.Content += " (SND__NKE + Man reset[" + _group.InitSpecialDefault + "])"; 
                    break;
                case "6":
                    this.InitReadDefault.Content += " (Slave Select + SND__NKE)";
                    break;
            }

            this.RetriesDefault.Content = "("+_group.RetriesDefault+")";
            this.TimeoutDefault.Content = "("+_group.TimeoutDefault+")";
            this.DelayDefault.Content = "("+_group.DelayDefault+")";
            this.RestartTimeDefault.Content = "("+_group.RestartTimeDefault+")";

            // Watches the docking state property of this instance, so that any dock, float or hide
            // change is forwarded to observers as DOCKABLECONTENT_CHANGED.
            DependencyPropertyDescriptor dependencyProp = DependencyPropertyDescriptor.FromProperty(AvalonDock.DockableContent.StatePropertyKey.DependencyProperty, typeof(AvalonDock.DockableContent));
            dependencyProp.AddValueChanged(this, DockableWindowsStateChanged);
        }

        private void DockableWindowsStateChanged(object sender, EventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.DOCKABLECONTENT_CHANGED, null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_group"></param>
        public GroupPropWin(GroupModel _group)
        {

            // Same docking-state hook as the other constructor; here it is registered before the
            // controls are created.
            DependencyPropertyDescriptor dependencyProp = DependencyPropertyDescriptor.FromProperty(AvalonDock.DockableContent.StatePropertyKey.DependencyProperty, typeof(AvalonDock.DockableContent));
            dependencyProp.AddValueChanged(this, DockableWindowsStateChanged);

            this._group = _group;
            InitializeComponent();
            this.Title = _group.GroupName;
            TextBoxChannelName.Text = _group.ChannelName;
            TextBoxGroupName.Text = _group.GroupName;
            TextBoxDescriptionName.Text = _group.Description;
            liveTimeTxtBox.Text = _group.CacheLiveTime;
            // An empty NrOfTelegrams means no manual telegram count. Apply stores an empty text
            // when the manual box is unchecked, so the two sides round-trip.
            if (_group.NrOfTelegrams == "")
            {
                nrOfTelegramsTxtBox.IsEnabled = false;
                manualTelegramsCheckBox.IsChecked = false;          
            }
            else
            {
                nrOfTelegramsTxtBox.IsEnabled = true;
                manualTelegramsCheckBox.IsChecked = true;
                nrOfTelegramsTxtBox.Text = _group.NrOfTelegrams;
            }

            // Both extra inputs start disabled and are enabled below only for the modes that use
            // them: the combo box for "2" and "3", the hex text box for "4" and "5".
            sndnkeComboBox.IsEnabled = false;
            manResetTextBox.IsEnabled = false;

            switch (_group.InitRead)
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
                        // The combo index is the SubCode plus one, so SubCode "3" selects index 4.
                        // A SubCode that does not parse as an integer, including an empty one,
                        // falls to index 0.
                        sndnkeComboBox.SelectedIndex = int.Parse(_group.SubCode.ToString()) + 1;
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
                        sndnkeComboBox.SelectedIndex = int.Parse(_group.SubCode.ToString()) + 1;
                    }
                    catch
                    {
                        sndnkeComboBox.SelectedIndex = 0;
                    }
                    break;
                case "4":
                    manresetRadioButton.IsChecked = true;
                    manResetTextBox.IsEnabled = true;
                    manResetTextBox.Text = _group.InitSpecial;
                    break;
                case "5":
                    sndnkeManResetRadioButton.IsChecked = true;
                    manResetTextBox.IsEnabled = true;
                    manResetTextBox.Text = _group.InitSpecial;
                    break;
                case "6":
                    slaveselectsndnkeRadioButton.IsChecked = true;
                    break;
                // Any other InitRead, such as the empty value Apply writes when no specific mode
                // is chosen, selects the default mode.
                default:
                    this.InitReadDefault.IsChecked = true;
                    break;
            }

            retriesTxtBox.Text = _group.Retries;
            timeOutTxtBox.Text = _group.Timeout;
            delayTxtBox.Text = _group.Delay;
            restartTxtBox.Text = _group.RestartTime;

            this.LiveTimeDefault.Content = "(" + _group.CacheLiveTimeDefault + ")";
            this.NrTelegramsDefault.Content = "(" + _group.NrOfTelegramsDefault + ")";
            // Rebuilds the default-mode label exactly as the new-group constructor does.
            this.InitReadDefault.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(532);

            switch (_group.InitReadDefault)
            {
                case "0":
                    this.InitReadDefault.Content += " (No Init)";
                    break;
                case "1":
                    this.InitReadDefault.Content += " (SND__NKE)";
                    break;
                case "2":
                    this.InitReadDefault.Content += " (App reset[" + _group.SubCodeDefault + "])"; 
                    break;
                case "3":
                    this.InitReadDefault.Content += " (SND__NKE + App reset[" + _group.SubCodeDefault + "])";
                    break;
                case "4":
                    this.InitReadDefault.Content += " (Man reset[" + _group.InitSpecialDefault + "])"; 
                    break;
                case "5":
                    this.InitReadDefault.Content += " (SND__NKE + Man reset[" + _group.InitSpecialDefault + "])"; 
                    break;
                case "6":
                    this.InitReadDefault.Content += " (Slave Select + SND__NKE)";
                    break;
            }

            this.RetriesDefault.Content = "(" + _group.RetriesDefault + ")";
            this.TimeoutDefault.Content = "(" + _group.TimeoutDefault + ")";
            this.DelayDefault.Content = "(" + _group.DelayDefault + ")";
            this.RestartTimeDefault.Content = "(" + _group.RestartTimeDefault + ")";

        }

        /// <summary>
        /// Calls each observer's update synchronously, in the order the observers were added.
        /// </summary>
        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver observer in observers)
                observer.update(action, o);
        }

        /// <summary>
        /// The argument must implement IObserver; otherwise the cast throws InvalidCastException.
        /// </summary>
        public void addObserver(object obs)
        {
            this.observers.Add((IObserver)obs);
        }

        /// <summary>
        /// Validatie van invoervelden
        /// </summary>
        /// <returns></returns>
        private bool validateInputFields()
        {
            // The manual-reset text is checked as hex only when one of the two manual-reset modes
            // is selected; otherwise its content is ignored.
            if ((bool)sndnkeManResetRadioButton.IsChecked || (bool)manresetRadioButton.IsChecked)
            {
                if (!InputValidator.ValidateHexString(manResetTextBox.Text, false))
                    return false;
            }

            // Every numeric box and the group name must pass; any single failure makes Apply
            // return silently without showing a message here.
            if (InputValidator.ValidateInt(this.liveTimeTxtBox.Text) &&
                InputValidator.ValidateInt(this.nrOfTelegramsTxtBox.Text) &&
                InputValidator.ValidateInt(this.retriesTxtBox.Text) &&
                InputValidator.ValidateInt(this.delayTxtBox.Text) &&
                InputValidator.ValidateInt(this.timeOutTxtBox.Text) &&
                InputValidator.ValidateInt(this.restartTxtBox.Text) &&
                InputValidator.ValidateItemName(this.TextBoxGroupName.Text))
                return true;
            else
                return false;  
        }

        /// <summary>
        /// Apply instellingen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Set before validation, so even an Apply that is then rejected marks the application
            // as modified.
            ApplicationModel.IsModified = true;

            // Ok_Click reads this flag. It stays false if the fields are invalid or the rename
            // below is rejected, so the window is not closed.
            applySuceeded = false;

            //Invoervelden controle
            if (!validateInputFields()) return;     
            
            //Wijzigt de naam als dat is gebeurd
            if (_group.GroupName != TextBoxGroupName.Text)
            {
                // A rename is checked against the groups of the owning channel. An empty name or
                // an existing name shows an error and returns before any field is written.
                bool alreadyExist = ApplicationModel.MainContainer.Root.GetChannel(_group.ChannelName).ContainsGroup(TextBoxGroupName.Text);
                if (TextBoxGroupName.Text == "" || alreadyExist)
                {
                    if (alreadyExist)
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(484) + " " + TextBoxGroupName.Text + " " + Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(481));
                    else
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(482));
                    return;
                }
                // The old name must be removed before GroupName is overwritten; the group is then
                // stored again under the new name, so the channel's entry matches the model.
                ApplicationModel.MainContainer.Root.GetChannel(_group.ChannelName).RemoveGroup(_group.GroupName);
                _group.GroupName = TextBoxGroupName.Text;
                ApplicationModel.MainContainer.Root.GetChannel(_group.ChannelName).PutGroup(_group.GroupName, _group);

            }

            // The channel name is taken from the text box, while the rename lookups above use the
            // channel name the model held before.
            _group.ChannelName = TextBoxChannelName.Text;
            _group.Description = TextBoxDescriptionName.Text;
            _group.CacheLiveTime = liveTimeTxtBox.Text;

            //Het aantal telegrammen instellen
            _group.NrOfTelegrams = nrOfTelegramsTxtBox.Text;

            //InitRead instellen
            if ((bool)noInitRadioButton.IsChecked)
                _group.InitRead = "0";
            else if ((bool)sndnkeRadioButton.IsChecked)
                _group.InitRead = "1";
            else if ((bool)appresetRadioButton.IsChecked)
            {
                _group.InitRead = "2";
                try
                {
                    // getSubCodeString throws when no ComboBoxItem is selected; the catch then
                    // stores an empty SubCode.
                    _group.SubCode = getSubCodeString();
                }
                catch
                {
                    _group.SubCode = "";
                }
            }
            else if ((bool)sndnkeAppResetRadioButton.IsChecked)
            {
                _group.InitRead = "3";
                try
                {
                    _group.SubCode = getSubCodeString();
                }
                catch
                {
                    _group.SubCode = "";
                }
            }
            else if ((bool)manresetRadioButton.IsChecked)
            {
                _group.InitRead = "4";
                // Only the manual-reset modes write InitSpecial. Other modes leave the previous
                // InitSpecial and SubCode values in the model.
                _group.InitSpecial = manResetTextBox.Text;
            }
            else if ((bool)sndnkeManResetRadioButton.IsChecked)
            {
                _group.InitRead = "5";
                _group.InitSpecial = manResetTextBox.Text;
            }
            else if ((bool)slaveselectsndnkeRadioButton.IsChecked)
            {
                _group.InitRead = "6";
            }
            else
            {
                // Reached when the default radio is chosen; the empty value makes the edit
                // constructor reselect the default mode.
                _group.InitRead = "";
            }

            _group.Retries = retriesTxtBox.Text;
            _group.Timeout = timeOutTxtBox.Text;
            _group.Delay = delayTxtBox.Text;
            _group.RestartTime = restartTxtBox.Text;
            // A first Apply on a new group records an undo entry of kind Added, shows status text
            // 1531, asks observers to close this window and reveals OK.
            if (isNew)
            {
                List<Object> list = new List<Object>();
                list.Add(_group);
                UndoObject undoObject = new UndoObject(list, Actions.Added);
                ApplicationModel.AddUndoObject(undoObject);
                isNew = false;
                this.ApplyAddButton.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(15);
                notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
                notifyObservers(ApplicationModel.Actions.DISPLAY_IN_STATUSBAR, Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(1531));
                this.OkButton.Visibility = Visibility.Visible;
            }
            isNew = false;
            this.ApplyAddButton.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(15);
            notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
            // Marks the group as selected after the update, presumably so that views bound to
            // IsSelected can highlight it.
            _group.IsSelected = true;
          
            applySuceeded = true;
              
        }
        /// <summary>
        /// Parses the selected item's content as an integer and returns its normalized text. For
        /// example, content "07" returns "7" and non-numeric content returns "". A missing or
        /// non-ComboBoxItem selection throws instead, which both callers catch.
        /// </summary>
        private string getSubCodeString()
        {
            int input;
            if (!int.TryParse(((System.Windows.Controls.ComboBoxItem)this.sndnkeComboBox.SelectedItem).Content.ToString(), out input))
                return "";
            else
                return input.ToString();
        }

        /// <summary>
        /// Sluit dit window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void close_click(object sender, RoutedEventArgs e)
        {
            // Closing is left to the observers; this handler only asks for it.
            notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
        }

        #region Checkbox and radiobutton events
        /// <summary>
        /// Manueel aantal ingeven
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manualTelegramsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            nrOfTelegramsTxtBox.IsEnabled = true;
        }

        /// <summary>
        /// Manueel aantal disabelen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manualTelegramsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clearing the text here is what makes Apply store an empty count when the manual
            // option is turned off.
            nrOfTelegramsTxtBox.IsEnabled = false;
            nrOfTelegramsTxtBox.Text = "";
        }

        /// <summary>
        /// The checked and unchecked handlers below keep each extra input enabled only while a mode
        /// that uses it is selected.
        /// </summary>
        private void sndnkeAppResetRadioButton_Checked(object sender, RoutedEventArgs e)
        {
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
        #endregion

        /// <summary>
        /// Reuses Apply for validation and saving, and closes only when Apply reached its end. The
        /// flag is reset afterwards so that later clicks start from false.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Apply_Click(sender, e);
            if (applySuceeded)
                notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
            applySuceeded = false;
        }

        /// <summary>
        /// Keys are caught on the floating window when the content floats, and on the pane
        /// otherwise. Nothing is hooked when the parent is not a DockablePane.
        /// </summary>
        private void winLoaded(object sender, RoutedEventArgs e)
        {
            AvalonDock.DockablePane pane = this.Parent as AvalonDock.DockablePane;
            if (pane != null)
            {
                AvalonDock.DockableFloatingWindow floatingWind = pane.Parent as AvalonDock.DockableFloatingWindow;
                if (floatingWind != null)
                {
                    floatingWind.KeyDown += new System.Windows.Input.KeyEventHandler(DockableContent_KeyDown);
                }
                else
                {
                    pane.KeyDown += new System.Windows.Input.KeyEventHandler(DockableContent_KeyDown);
                }
            }
        }

        private void DockableContent_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F1 requests this window's help topic; marking the event handled keeps it from
            // routing further.
            if (e.Key == System.Windows.Input.Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                e.Handled = true;
            }
        }

        private void HelpButt_Click(object sender, RoutedEventArgs e)
        {
            // Same request as F1, so both paths open the same help topic.
            notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }

        private void TextBoxGroupName_TextChanged(object sender, TextChangedEventArgs e)
        {
            InputValidator.ValidateItemName(TextBoxGroupName.Text);
        }
    }
}
