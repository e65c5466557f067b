/*
 * A WPF form for creating or editing a DeviceModel: its address (primary or four-part secondary),
 * cache, telegram, retry, timeout, delay, restart and init-mode settings. The channel/group
 * constructor starts a new device with defaults, while the DeviceModel constructor and
 * SelectAdjacentDevice fill the controls from an existing device through
 * InitFormForExistingDevice. Apply_Click validates the controls, writes them back into the model
 * and re-registers it under its possibly new name in its group or channel. Ok_Click depends on the
 * applySuceeded flag that Apply_Click sets. Registered observers are told about view updates,
 * closing, help requests and docking-state changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

using AvalonDock;
using System.Linq;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
	public partial class DevicePropWin : Window
	{
		/// <summary>
		/// The model being edited. Most values are copied into it only by Apply_Click; the
		/// manual-telegram uncheck handler is the one place that changes it directly.
		/// </summary>
		private DeviceModel device;
		/// <summary>
		/// Set by InitFormForExistingDevice to the first channel in the main container whose name
		/// matches the device's channel.
		/// </summary>
		private Object parent;
		/// <summary>
		/// Receivers of every notification this form raises. They are filled through addObserver
		/// and called in the order they were added.
		/// </summary>
		private List<IObserver> observers = new List<IObserver>();
		private bool isNew;
		/// <summary>
		/// Set to true only at the very end of a successful Apply_Click. Ok_Click reads it to
		/// decide whether to close.
		/// </summary>
		private bool applySuceeded;
		/// <summary>
		/// Help identifier passed with SHOW_HELP by both the F1 key handler and the help button.
		/// </summary>
		string helpid = "hm_ui_device_properties";

		/// <summary>
		/// Builds the form for a device that does not exist yet. The name is generated from a
		/// localized base text, and the OK button stays hidden until the first successful apply.
		/// </summary>
		public DevicePropWin(string channelName,string groupName)
		{
			this.InitializeComponent();
			device = new DeviceModel();
			device.ChannelName = channelName;
			device.GroupName = groupName;

			PrimaryAddressRadioB.IsChecked = true;
			PrimaryAddressCBox.SelectedIndex = 0;
			TextBoxDeviceName.Text = device.genNextNewNr(ResourceLanguageHandler.getValue(608));
			TextBoxChannelName.Text = channelName;
			TextBoxGroupName.Text = groupName;
			Title = ResourceLanguageHandler.getValue(607);
			ApplyAddButton.Content = ResourceLanguageHandler.getValue(500);
			isNew = true;
			OkButton.Visibility = Visibility.Collapsed;

			// Each "Default" control shows the model's default value in parentheses next to its
			// input, for example "(3)" when RetriesDefault is "3".
			LiveTimeDefault.Content = "(" + device.CacheLiveTimeDefault + ")";
			NrTelegramsDefault.Content = "(" + device.NrOfTelegramsDefault + ")";
			InitReadDefault.Content = ResourceLanguageHandler.getValue(532);
			// Appends a readable label for the default init-mode code. The codes "0" to "6" match
			// the radio buttons handled in Apply_Click, and any other code adds nothing.
			switch (device.InitReadDefault)
			{
				case "0":
					InitReadDefault.Content += " (No Init)";
					break;
				case "1":
					InitReadDefault.Content += " (SND__NKE)";
					break;
				case "2":
					InitReadDefault.Content += " (App reset["+device.SubCodeDefault+"])";
					break;
				case "3":
					InitReadDefault.Content += " (SND__NKE + App reset[" + device.SubCodeDefault + "])";
					break;
				case "4":
					InitReadDefault.Content += " (Man reset[" + device.InitSpecialDefault + "])";
					break;
				case "5":
					InitReadDefault.Content += " (SND__NKE + Man reset[" + device.InitSpecialDefault + "])";
					break;
				case "6":
					InitReadDefault.Content += " (Slave Select + SND__NKE)";
					break;
				default:
					InitReadDefault.Content += "";
					break;
			}
			RetriesDefault.Content = "(" + device.RetriesDefault + ")";
			TimeoutDefault.Content = "(" + device.TimeoutDefault + ")";
			DelayDefault.Content = "(" + device.DelayDefault + ")";
			RestartTimeDefault.Content = "(" + device.RestartTimeDefault + ")";
			// Preselects "use default" for the init mode, since a new device has no explicit mode
			// yet.
			InitReadDefault.IsChecked = true;

			// Watches the dockable State property on this instance, so that docking, floating or
			// hiding the form is reported to observers as DOCKABLECONTENT_CHANGED.
			DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));
			descriptor.AddValueChanged(this, DockableWindowsStateChanged);
		}

		private void DockableWindowsStateChanged(object sender, EventArgs e)
		{
			notifyObservers(ApplicationModel.Actions.DOCKABLECONTENT_CHANGED, null);
		}

		/// <summary>
		/// Opens the form on an existing device. The state-change hook is attached before the
		/// controls are filled.
		/// </summary>
		public DevicePropWin(DeviceModel device)
		{

			DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));
			descriptor.AddValueChanged(this, DockableWindowsStateChanged);
			InitFormForExistingDevice(device);
		}

		/// <summary>
		/// Copies every device setting into the controls. It is also called again by
		/// SelectAdjacentDevice when the user steps to another device in the list.
		/// </summary>
		private void InitFormForExistingDevice(DeviceModel device) 
		{
			this.device = device;
			List<ChannelModel> channels = ApplicationModel.MainContainer.Root.Channels;
			// First() throws InvalidOperationException if no channel in the root has the device's
			// channel name, so the device's channel must already exist.
			parent = (from c in channels where c.ChannelName == device.ChannelName select c).First();
			InitializeComponent();
			Title = device.DeviceName;

			TextBoxChannelName.Text = device.ChannelName;
			TextBoxGroupName.Text = device.GroupName;
			TextBoxDeviceName.Text = device.DeviceName;
			TextBoxDescriptionName.Text = device.Description;

			
			String addr = device.DeviceAddress;
			// Addresses 4 to 23 characters long are treated as dotted secondary addresses. Shorter
			// ones, such as "5" or "254", go to the primary branch.
			if (addr.Length < 24 && addr.Length > 3)
			{
				// Each part is left-padded with 'F' to 8, 4, 2 and 2 characters. For example,
				// "12345.ABC.1.7" becomes "FFF12345", "FABC", "F1" and "F7".
				String[] addrArr = addr.Split(new char[] { '.' });
				String idStr = "";
				for (int i = 0; i < 8 - addrArr[0].Length; i++)
				{
					idStr = idStr + "F";
				}
				idStr = idStr + addrArr[0];

				String manufStr = "";
				for (int i = 0; i < 4 - addrArr[1].Length; i++)
				{
					manufStr = manufStr + "F";
				}
				manufStr = manufStr + addrArr[1];

				String verStr = "";
				for (int i = 0; i < 2 - addrArr[2].Length; i++)
				{
					verStr = verStr + "F";
				}
				verStr = verStr + addrArr[2];

				String medStr = "";
				for (int i = 0; i < 2 - addrArr[3].Length; i++)
				{
					medStr = medStr + "F";
				}
				medStr = medStr + addrArr[3];

				IdNrTextBox.Text = idStr;
				ManuTextBox.Text = manufStr;
				VersionTextBox.Text = verStr;
				MedTextBox.Text = medStr;
				SecondaryAddressB.IsChecked = true;
			}
			else
			{
				// If the primary address is not an integer, the parse exception is swallowed and
				// the combo box keeps its current selection.
				try
				{
					PrimaryAddressRadioB.IsChecked = true;
					PrimaryAddressCBox.SelectedValue = int.Parse(device.DeviceAddress); 
				}
				catch { };
			}

			int iopt;
			try
			{
				// Bit 0 of the numeric option value drives the private checkbox. An empty or
				// non-numeric option leaves the checkbox untouched.
				iopt = int.Parse(device.DeviceOption);
				if ((iopt & 1) == 1)
				{
					RvdPrivateCheckbox.IsChecked = true;
				}
			}
			catch { }

			liveTimeTxtBox.Text = device.CacheLiveTime;

			// An empty telegram count means the count is not set manually, so the input is
			// disabled and the manual checkbox is cleared.
			if (device.NrOfTelegrams == "")
			{
				nrOfTelegramsTxtBox.IsEnabled = false;
				manualTelegramsCheckBox.IsChecked = false;
			}
			else
			{
				nrOfTelegramsTxtBox.IsEnabled = true;
				manualTelegramsCheckBox.IsChecked = true;
				nrOfTelegramsTxtBox.Text = device.NrOfTelegrams;
			}


			// Both dependent inputs start disabled, and only the init modes that use them
			// re-enable them below.
			sndnkeComboBox.IsEnabled = false;
			manResetTextBox.IsEnabled = false;
			switch (device.InitRead)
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
						// Combo box indexes are offset by one from the sub code, so sub code 3
						// selects index 4. A sub code that does not parse falls back to index 0.
						sndnkeComboBox.SelectedIndex = (int.Parse(device.SubCode.ToString()) + 1);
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
						sndnkeComboBox.SelectedIndex = (int.Parse(device.SubCode.ToString()) + 1);
					}
					catch
					{
						sndnkeComboBox.SelectedIndex = 0;
					}			
					break;
				case "4":
					manresetRadioButton.IsChecked = true;
					manResetTextBox.IsEnabled = true;
					manResetTextBox.Text = device.InitSpecial;
					break;
				case "5":
					sndnkeManResetRadioButton.IsChecked = true;
					manResetTextBox.IsEnabled = true;
					manResetTextBox.Text = device.InitSpecial;
					break;
				case "6":
					slaveselectsndnkeRadioButton.IsChecked = true;
					break;
				default:
					// An unknown or empty init code selects "use default", which mirrors
					// Apply_Click storing "" when no explicit mode is checked.
					InitReadDefault.IsChecked = true;
					break;
			}

			retriesTxtBox.Text = device.Retries;
			timeOutTxtBox.Text = device.Timeout;
			delayTxtBox.Text = device.Delay;
			restartTxtBox.Text = device.RestartTime;

			// The default labels are rebuilt here in the same way as in the new-device
			// constructor.
			LiveTimeDefault.Content = "(" + device.CacheLiveTimeDefault + ")";
			NrTelegramsDefault.Content = "(" + device.NrOfTelegramsDefault + ")";
			InitReadDefault.Content = ResourceLanguageHandler.getValue(532);
			switch (device.InitReadDefault)
			{
				case "0":
					InitReadDefault.Content += " (No Init)";
					break;
				case "1":
					InitReadDefault.Content += " (SND__NKE)";
					break;
				case "2":
					InitReadDefault.Content += " (App reset[" + device.SubCodeDefault + "])";
					break;
				case "3":
					InitReadDefault.Content += " (SND__NKE + App reset[" + device.SubCodeDefault + "])";
					break;
				case "4":
					InitReadDefault.Content += " (Man reset[" + device.InitSpecialDefault + "])";
					break;
				case "5":
					InitReadDefault.Content += " (SND__NKE + Man reset[" + device.InitSpecialDefault + "])";
					break;
				case "6":
					InitReadDefault.Content += " (Slave Select + SND__NKE)";
					break;
				default:
					InitReadDefault.Content += "";
					break;
			}
			RetriesDefault.Content = "(" + device.RetriesDefault + ")";
			TimeoutDefault.Content = "(" + device.TimeoutDefault + ")";
			DelayDefault.Content = "(" + device.DelayDefault + ")";
			RestartTimeDefault.Content = "(" + device.RestartTimeDefault + ")";

		}

		/// <summary>
		/// Calls update on each observer in turn. An exception thrown by one observer stops the
		/// loop and reaches the caller.
		/// </summary>
		private void notifyObservers(ApplicationModel.Actions action, Object o)
		{
			foreach (IObserver ob in observers)
			{
				ob.update(action, o);
			}
		}

		/// <summary>
		/// The argument is cast to IObserver, so passing an object that does not implement it
		/// throws InvalidCastException.
		/// </summary>
		public void addObserver(Object obs)
		{
			observers.Add((IObserver)obs);
		}

		/// <summary>
		/// Returns true only when the chosen address kind is valid and every numeric field and the
		/// device name pass InputValidator. It stops at the first failure and shows nothing to the
		/// user.
		/// </summary>
		private Boolean validateInputFields()
		{
			Boolean addrOk = false;
			Boolean secAddrOk = false;
			// The manual-reset text is only checked as hex when one of the two manual-reset modes
			// is selected.
			if (sndnkeManResetRadioButton.IsChecked == true || manresetRadioButton.IsChecked == true)
			{
				if (!InputValidator.ValidateHexString(manResetTextBox.Text, false))
				{
					return false;
				}
			}
			// IsChecked.Value assumes the primary radio button is never in the indeterminate
			// (null) state.
			if (PrimaryAddressRadioB.IsChecked.Value)
			{
				if (PrimaryAddressCBox.Text != null && PrimaryAddressCBox.Text != "")
				{
					int i = 0;
					if (int.TryParse(PrimaryAddressCBox.Text, out i))
					{
						// Primary address 254 is accepted on its own. Any other value must pass
						// ValidateInt with bounds 0 and 251.
						if (i == 254) //254 is broadcast address
						{
							addrOk = true;
						}
						else if (InputValidator.ValidateInt(PrimaryAddressCBox.Text, 0, 251))
						{
							addrOk = true;
						}
					}
				}

				if (addrOk &&  //Validate both primary and numeric values
					InputValidator.ValidateInt(liveTimeTxtBox.Text) &&
					InputValidator.ValidateInt(nrOfTelegramsTxtBox.Text) &&
					InputValidator.ValidateInt(retriesTxtBox.Text) &&
					InputValidator.ValidateInt(delayTxtBox.Text) &&
					InputValidator.ValidateInt(timeOutTxtBox.Text) &&
					InputValidator.ValidateInt(restartTxtBox.Text) &&
					InputValidator.ValidateItemName(TextBoxDeviceName.Text)
				   )
				{
					return true;
				}
				else//not valid value in some field
				{
					return false;
				}
			}
			else //==> With secondary address, special case BCD 0-9 true
			{
				// The identification number must be BCD, while manufacturer, version and medium
				// must be hex.
				if (InputValidator.ValidateBCDString(IdNrTextBox.Text, false) &&
					InputValidator.ValidateHexString(ManuTextBox.Text, false) &&
					InputValidator.ValidateHexString(VersionTextBox.Text, false) &&
					InputValidator.ValidateHexString(MedTextBox.Text, false))
				{
					secAddrOk = true;
				}
				if (secAddrOk &&  //Validate both secondary and numeric values
					InputValidator.ValidateInt(liveTimeTxtBox.Text) &&
					InputValidator.ValidateInt(nrOfTelegramsTxtBox.Text) &&
					InputValidator.ValidateInt(retriesTxtBox.Text) &&
					InputValidator.ValidateInt(delayTxtBox.Text) &&
					InputValidator.ValidateInt(timeOutTxtBox.Text) &&
					InputValidator.ValidateInt(restartTxtBox.Text) &&
					InputValidator.ValidateItemName(TextBoxDeviceName.Text)
				   )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Reads the selected combo item's text as an integer and returns it unchanged, or "" if it
		/// is not numeric. A null selection throws, and Apply_Click catches that and stores "".
		/// </summary>
		private String getSubCodeString()
		{
			int val;
			if (!int.TryParse(((ComboBoxItem)sndnkeComboBox.SelectedItem).Content.ToString(), out val))
			{
				return "";
			}
			return val.ToString();
		}

		/// <summary>
		/// F1 is hooked on the floating window when the pane floats, otherwise on the pane, so the
		/// help key works wherever the form is hosted.
		/// </summary>
		private void winLoaded(object sender, RoutedEventArgs e) {

			DockablePane dockablePane = Parent as DockablePane;
			if (dockablePane != null) {

				DockableFloatingWindow window = dockablePane.Parent as DockableFloatingWindow;

				if (window != null) {
					window.KeyDown += new KeyEventHandler(this.DockableContent_KeyDown);
				} else {
					dockablePane.KeyDown += new KeyEventHandler(this.DockableContent_KeyDown);
				}
			}
		}


		/// <summary>
		/// IsModified is set before validation, so an apply that fails validation still marks the
		/// project as modified. Any failure returns before the model is touched and leaves
		/// applySuceeded false.
		/// </summary>
		void Apply_Click(object sender, RoutedEventArgs e)
		{
			ApplicationModel.IsModified = true;
			applySuceeded = false;
			if (!validateInputFields())
			{
				return;
			}
			// The same F-padding as on load is applied, so short input such as "1" in the version
			// box is stored as "F1" and the four parts are joined with dots.
			if (SecondaryAddressB.IsChecked == true)
			{
				//Check that each field got the correct nr of Fs
				String[] addrArr = new String[4];
				addrArr[0] = IdNrTextBox.Text;
				addrArr[1] = ManuTextBox.Text;
				addrArr[2] = VersionTextBox.Text;
				addrArr[3] = MedTextBox.Text;

				String idStr = "";
				for (int i = 0; i < 8 - addrArr[0].Length; i++)
				{
					idStr = idStr + "F";
				}
				idStr = idStr + addrArr[0];

				String manufStr = "";
				for (int i = 0; i < 4 - addrArr[1].Length; i++)
				{
					manufStr = manufStr + "F";
				}
				manufStr = manufStr + addrArr[1];

				String verStr = "";
				for (int i = 0; i < 2 - addrArr[2].Length; i++)
				{
					verStr = verStr + "F";
				}
				verStr = verStr + addrArr[2];

				String medStr = "";
				for (int i = 0; i < 2 - addrArr[3].Length; i++)
				{
					medStr = medStr + "F";
				}
				medStr = medStr + addrArr[3];

				device.DeviceAddress = idStr + "." + manufStr + "." + verStr + "." + medStr;
			}
			else
			{
				try
				{
					// If nothing is selected, the NullReferenceException is swallowed and the
					// previous address is kept.
					device.DeviceAddress = PrimaryAddressCBox.SelectedValue.ToString();
				}
				catch { };
			}

			// Only a rename is checked for duplicates. The name is looked up in the device's group
			// when that group exists in the channel, otherwise in the channel itself.
			if (device.DeviceName != TextBoxDeviceName.Text) {

				Boolean alreadyExist = false;

				if (device.GroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).ContainsGroup(device.GroupName)) {
					alreadyExist = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).GetGroup(device.GroupName).ContainsDevice(TextBoxDeviceName.Text);
				} else {
					alreadyExist = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).ContainsDevice(TextBoxDeviceName.Text);
				}

				if (TextBoxDeviceName.Text == "" || alreadyExist) {
					if (alreadyExist) {
						Dialogs.ShowError(ResourceLanguageHandler.getValue(483) + " " + TextBoxDeviceName.Text + " "+ResourceLanguageHandler.getValue(481));
						return;
					} else {
						Dialogs.ShowError(ResourceLanguageHandler.getValue(482));
						return;
					}
				}

				// Tags carry their owner's name, so each tag is renamed with the device to keep
				// them linked.
				foreach (TagModel tag in device.Tags)	{
					tag.DeviceName = TextBoxDeviceName.Text;
				}
			}

			// The entry is removed under the old name before DeviceName is reassigned and then
			// stored again under the new key. Reversing this order would leave the old key in the
			// container.
			if (device.GroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).ContainsGroup(device.GroupName)) {
				GroupModel g = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).GetGroup(device.GroupName);
				g.isExpanded = true;
				g.RemoveDevice(device.DeviceName);
				device.DeviceName = TextBoxDeviceName.Text;
				g.PutDevice(device.DeviceName, device);
			} else {
				ChannelModel c = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName);
				c.RemoveDevice(device.DeviceName);
				device.DeviceName = TextBoxDeviceName.Text;
				c.PutDevice(device.DeviceName, device);
			}

			device.ChannelName = TextBoxChannelName.Text;
			device.Description = TextBoxDescriptionName.Text;

			device.CacheLiveTime = liveTimeTxtBox.Text;
			device.NrOfTelegrams = nrOfTelegramsTxtBox.Text;

			// Maps the checked radio button to init codes "0" to "6". These are the same codes
			// read by the switch in InitFormForExistingDevice, and "" means use the default.
			if (noInitRadioButton.IsChecked == true)
			{
				device.InitRead = "0";
			}
			else if (sndnkeRadioButton.IsChecked == true)
			{
				device.InitRead = "1";
			} 
			else if (appresetRadioButton.IsChecked == true)
			{
				device.InitRead = "2";
				try
				{
					device.SubCode = getSubCodeString();
				}
				catch
				{
					device.SubCode = "";
				}
			}
			else if (sndnkeAppResetRadioButton.IsChecked == true)
			{
				device.InitRead = "3";
				try
				{
					device.SubCode = getSubCodeString();
				}
				catch
				{
					device.SubCode = "";
				}
			}
			else if (manresetRadioButton.IsChecked == true)
			{
				device.InitRead = "4";
				device.InitSpecial = manResetTextBox.Text;
			}
			else if (sndnkeManResetRadioButton.IsChecked == true)
			{
				device.InitRead = "5";
				device.InitSpecial = manResetTextBox.Text;
			}
			else if (slaveselectsndnkeRadioButton.IsChecked == true)
			{
				device.InitRead = "6";
			}
			else
			{
				device.InitRead = "";
			}

			device.Retries = retriesTxtBox.Text;
			device.Timeout = timeOutTxtBox.Text;
			device.Delay = delayTxtBox.Text;
			device.RestartTime = restartTxtBox.Text;

			// Options are stored as a bit mask string: "1" when the private box is checked,
			// otherwise "".
			try
			{
				int value = 0;
				if (RvdPrivateCheckbox.IsChecked.Value)
				{
					value += 0x0001;
				}
				if (value != 0)
				{
					device.DeviceOption = value.ToString();
				}
				else
				{
					device.DeviceOption = "";
				}
			}
			catch { }

			// On the first successful apply of a new device, an Added undo entry is recorded once,
			// observers are notified and the OK button is shown. The code then continues into the
			// common path below.
			if (isNew) 
			{ /* add to undo stack*/
				isNew = false;
				List<object> list = new List<object>();
				list.Add(device);
				UndoObject obj = new UndoObject(list, Actions.Added);
				ApplicationModel.AddUndoObject(obj);

				ApplyAddButton.Content = ResourceLanguageHandler.getValue(15);
				notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
				// The form itself is passed with CLOSE_WINDOW so observers can tell which window
				// is meant.
				notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
				OkButton.Visibility = Visibility.Visible;
				notifyObservers(ApplicationModel.Actions.DISPLAY_IN_STATUSBAR, ResourceLanguageHandler.getValue(1529));
			}
			isNew = false;
			ApplyAddButton.Content = ResourceLanguageHandler.getValue(15);
			notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
			// The saved device is marked as selected, and applySuceeded is set last so Ok_Click
			// only sees true after every step above has finished.
			device.IsSelected = true;
			applySuceeded = true;
		}

		protected void primaryClicked(Object o, RoutedEventArgs e)
		{
		}
		protected void secondaryClicked(Object o, RoutedEventArgs e)
		{
		}

		 void close_click(object sender, RoutedEventArgs e)
		{
			notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
		}
		/// <summary>
		/// Switching to primary addressing re-enables the combo box, resets it to its first entry
		/// and disables the secondary address panel.
		/// </summary>
		private void PrimaryAddressRadioB_Checked(object sender, RoutedEventArgs e)
		{
			PrimaryAddressCBox.IsEnabled = true;
			PrimaryAddressCBox.SelectedIndex = 0;
			SecAddressSP.IsEnabled = false;

		}
		private void SecondaryAddressB_Checked(object sender, RoutedEventArgs e)
		{
			PrimaryAddressCBox.IsEnabled = false;
			SecAddressSP.IsEnabled = true;
		}

		private void manualTelegramsCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			nrOfTelegramsTxtBox.IsEnabled = true;
		}
		/// <summary>
		/// Unchecking writes the telegram count of a fresh DeviceModel into the device straight
		/// away, without waiting for Apply.
		/// </summary>
		private void manualTelegramsCheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			nrOfTelegramsTxtBox.IsEnabled = false;
			nrOfTelegramsTxtBox.Text = "";
			device.NrOfTelegrams = new DeviceModel().NrOfTelegrams;
		}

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
		/// <summary>
		/// Reuses Apply_Click and closes only if that apply got through to its end. The flag is
		/// reset afterwards so the next click starts clean.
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
		/// Only F1 is handled. It is marked handled so the host does not also process it.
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
		/// Steps upward while the current index is above 0.
		/// </summary>
		private void DeviceDirectionUp_Click(object sender, RoutedEventArgs e)
		{
			SelectAdjacentDevice((MyListView lv) => lv.SelectedIndex > 0,-1);
		}

		private void DeviceDirectionDown_Click(object sender, RoutedEventArgs e)
		{
			// Steps downward while the current index is below the last item.
			SelectAdjacentDevice((MyListView lv) => lv.SelectedIndex < lv.Items.Count - 1,1);
		}

		/// <summary>
		/// Selects the next or previous device.
		/// </summary>
		/// <param name="moveCondition">The move condition.</param>
		/// <param name="direction">The direction.</param>
		private void SelectAdjacentDevice(Predicate<MyListView> moveCondition, int direction)
		{
			// Moves the list selection one item at a time in the given direction, skipping items
			// that are not DeviceModel, and loads the first device found into the form. For
			// example, going down from index 3 where item 4 is not a device and item 5 is, the
			// form loads item 5. If no device is found, the original selection is restored.
			// Exceptions are swallowed.
			int selIndex = -1;
			try
			{
				var deviceListView = DeviceWindow.DeviceListView;
				if (deviceListView != null)
				{
					selIndex = deviceListView.SelectedIndex;
					while (moveCondition(deviceListView))
					{
						deviceListView.SelectedIndex += direction;
						if (deviceListView.SelectedItem.GetType() == typeof(DeviceModel))
						{
							deviceListView.ScrollIntoView(deviceListView.SelectedItem);
							InitFormForExistingDevice((DeviceModel)deviceListView.SelectedItem);
							return;
						}
					}
					deviceListView.SelectedIndex = selIndex;
				}
			}
			catch (Exception) { };
		}

		private void TextBoxDeviceName_TextChanged(object sender, TextChangedEventArgs e)
		{
			InputValidator.ValidateItemName(TextBoxDeviceName.Text);
		}

	}
}
