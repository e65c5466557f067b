/*
 * Shows license details from three sources (a software license, a USB flash license and a Sentinel
 * dongle) and lets the user enter a registration code or a dongle upgrade code. setParameters
 * reads each source from LicenseHandler by numeric index and fills the labels. It runs at
 * construction and again after every register or upgrade attempt, so the window always shows the
 * state after the attempt. The registration code is stored in the RegistrationCode value of the
 * application registry key. F1 sends the help id to registered observers, and the shown values can
 * be copied to the clipboard as text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;

namespace MbusOpcServerInterface
{
	/// <summary>
	/// Interakční logika pro LicenseWindow.xaml
	/// </summary>
	public partial class LicenseWindow : Window
	{
        /// <summary>
        /// Receivers of window actions, added through addObserver; notifyObservers calls each one
        /// synchronously in the order it was added.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();

        // The help id. This help id must have a corresponding entry in the help file.
        private string helpid = "hm_ui_menus_tools_license";

		/// <summary>
		/// The labels are filled before the window is shown, so it opens with the current license
		/// state rather than the XAML defaults.
		/// </summary>
		public LicenseWindow()
		{
			this.InitializeComponent();
            setParameters();
		}

        private void notifyObservers(ApplicationModel.Actions action, Object o)
        {
            foreach (IObserver obs in observers)
                obs.update(action, o);
        }
        public void addObserver(Object obs)
        {
            // The argument is cast to IObserver here, so an object of any other type throws
            // InvalidCastException when it is added, not later when notified.
            observers.Add((IObserver)obs);
        }

        /// <summary>
        /// Fills every license label from LicenseHandler. Index 0 of each source decides presence:
        /// a zero shows "n/a" in all four fields. Otherwise indexes 1 to 4 give max version,
        /// channels, devices and demo time, and 100, 101 and 102 give the system id and serial
        /// numbers. Any exception shows error text 400 and closes the window.
        /// </summary>
        private void setParameters()
        {
            RegistryKey registryKey = null;
            try
            {
                if (LicenseHandler._ReadSoftwareLicense(0) == 0)
                {
                    this.MaxVersionSoftwareLabel.Content = "n/a";
                    this.MaxChannelsSoftwareLabel.Content = "n/a";
                    this.MaxDevicesSoftwareLabel.Content = "n/a";
                    this.DemoTimeSoftwareLabel.Content = "n/a";
                }
                else
                {
                    int maxVersion = LicenseHandler._ReadSoftwareLicense(1);
                    // A max version below 1 is shown as 1, so a reported 0 or a negative value
                    // reads as version 1.
                    this.MaxVersionSoftwareLabel.Content = (maxVersion < 1) ? 1 : maxVersion;
                    this.MaxChannelsSoftwareLabel.Content = LicenseHandler._ReadSoftwareLicense(2);
                    this.MaxDevicesSoftwareLabel.Content = LicenseHandler._ReadSoftwareLicense(3);
                    int demoTime = LicenseHandler._ReadSoftwareLicense(4);
                    // A demo time of 0 leaves the field empty and hides its prefix label; only a
                    // positive value shows the prefix, so a negative value appears without it.
                    this.DemoTimeSoftwareLabel.Content = (demoTime == 0) ? "" : demoTime.ToString();
                    this.DemoTimeSoftwareLabelPrefix.Visibility = (demoTime > 0) ? Visibility.Visible : Visibility.Hidden;
                    
                }
 
                if (LicenseHandler._ReadUSBFlashLicense(0) == 0)
                {
                    this.MaxVersionUSBLabel.Content = "n/a";
                    this.MaxChannelsUSBLabel.Content = "n/a";
                    this.MaxDevicesUSBLabel.Content = "n/a";
                    this.DemoTimeUSBLabel.Content = "n/a";
                }
                else
                {
                    // The value is cast to UInt32 and printed as eight hex digits with a dash
                    // after the fourth, e.g. 0x1A2B3C4D gives "1a2b-3c4d".
                    this.VolumeSerialNumberUSBLabel.Content = String.Format("{0:x8}", (UInt32)LicenseHandler._ReadUSBFlashLicense(101)).Insert(4,"-");
                    int maxVersion = LicenseHandler._ReadUSBFlashLicense(1);
                    this.MaxVersionUSBLabel.Content = (maxVersion < 1) ? 1 : maxVersion;
                    this.MaxChannelsUSBLabel.Content = LicenseHandler._ReadUSBFlashLicense(2);
                    this.MaxDevicesUSBLabel.Content = LicenseHandler._ReadUSBFlashLicense(3);
                    int demoTime = LicenseHandler._ReadUSBFlashLicense(4);
                    this.DemoTimeUSBLabel.Content = (demoTime == 0) ? "" : demoTime.ToString();
                    this.DemoTimeUSBLabelPrefix.Visibility = (demoTime > 0) ? Visibility.Visible : Visibility.Hidden;
                }
               
                    
                if (LicenseHandler._ReadSentinelLicense(0) == 0)
                {
                    this.MaxVersionSentinelLabel.Content = "n/a";
                    this.MaxChannelsSentinelLabel.Content = "n/a";
                    this.MaxDevicesSentinelLabel.Content = "n/a";
                    this.DemoTimeSentinelLabel.Content = "n/a";
                    // Without a dongle there is nothing to upgrade, so the upgrade button, its
                    // label and its text box are hidden.
                    this.UpgradeButton.Visibility = System.Windows.Visibility.Hidden;
                    this.UpgradeCodeLabel.Visibility = System.Windows.Visibility.Hidden;
                    this.UpgradeCodeTextBox.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    this.SerialNumberSentinelLabel.Content = LicenseHandler._ReadSentinelLicense(102);
                    int maxVersion = LicenseHandler._ReadSentinelLicense(1);
                    this.MaxVersionSentinelLabel.Content = (maxVersion < 1) ? 1 : maxVersion;
                    this.MaxChannelsSentinelLabel.Content = LicenseHandler._ReadSentinelLicense(2);
                    this.MaxDevicesSentinelLabel.Content = LicenseHandler._ReadSentinelLicense(3);
                    int demoTime = LicenseHandler._ReadSentinelLicense(4);
                    this.DemoTimeSentinelLabel.Content = (demoTime == 0) ? "" : demoTime.ToString();
                    this.DemoTimeSentinelPrefix.Visibility = (demoTime > 0) ? Visibility.Visible : Visibility.Hidden;
                    // The upgrade controls appear only while the dongle reports a max version
                    // below 2; the three controls share one visibility.
                    this.UpgradeButton.Visibility = LicenseHandler._ReadSentinelLicense(1) < 2 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                    this.UpgradeCodeLabel.Visibility = this.UpgradeButton.Visibility;
                    this.UpgradeCodeTextBox.Visibility = this.UpgradeButton.Visibility;
                }

                try
                {
                    // Eight hex digits with a dash after every two, e.g. 0x1A2B3C4D gives
                    // "1a"+"2b3c4d", then "1a-2b-3c4d", then "1a-2b-3c-4d". A failure here shows
                    // error text 712 but does not stop the rest of the method.
                    this.SystemIdSoftwareLabel.Content = String.Format("{0:x8}", LicenseHandler._ReadSoftwareLicense(100)).Insert(2, "-").Insert(5, "-").Insert(8, "-");
                }
                catch
                {
                    Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(712));
                }
                registryKey = ApplicationModel.AppRegKey;

                try
                {
                    // The value is created empty when missing, so GetValue below returns a string
                    // and ToString does not hit null.
                    if (registryKey.GetValue("RegistrationCode") == null)
                    {
                        registryKey.SetValue("RegistrationCode", "");
                    }
                }
                catch
                {
                    Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(713) + " RegistrationCode");
                    this.Close();
                }
                this.RegCodeTextBox.Text = registryKey.GetValue("RegistrationCode").ToString(); 
                registryKey.Close();
                // Lets the main window refresh its status bar license text from the state just
                // read.
                MainWindow.Instance.FindAndViewLicensInfoForStatusBar();
            }
            catch (Exception ex)
            {
                Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(400) + " " + ex.Message);
                this.Close();
             }
             finally
             {
              if (registryKey!=null)registryKey.Close();
             }
        }

        /// <summary>
        /// Removes tabs, line feeds, carriage returns and spaces from the entered code, stores it
        /// in the registry and rereads all licenses. If the software license is still absent and a
        /// code was entered, the cursor waits for three seconds before information text 722 is
        /// shown.
        /// </summary>
        private void registerButton_Click(object sender, RoutedEventArgs e)
        {
            RegistryKey registryKey = ApplicationModel.AppRegKey;
            this.RegCodeTextBox.Text = this.RegCodeTextBox.Text.Replace(((char)9).ToString(), "");
            this.RegCodeTextBox.Text = this.RegCodeTextBox.Text.Replace(((char)10).ToString(), "");
            this.RegCodeTextBox.Text = this.RegCodeTextBox.Text.Replace(((char)13).ToString(), "");
            this.RegCodeTextBox.Text = this.RegCodeTextBox.Text.Replace(" ", "");
            registryKey.SetValue("RegistrationCode", this.RegCodeTextBox.Text); 
            registryKey.Close();
            // Rereading after the registry write is what makes a newly valid code show up in the
            // labels and in the status bar.
            setParameters();

            if ((LicenseHandler._ReadSoftwareLicense(0) == 0) && RegCodeTextBox.Text.Length>0)
            {
                WaitAndLookLikeWeAreDoingSomething();
                Dialogs.ShowInformation(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(722));
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks the entered upgrade code against the dongle serial number and, on a match, writes
        /// the upgrade to the dongle. All labels are refreshed whatever the outcome.
        /// </summary>
        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the low byte of the serial is used. It is expanded to a 16-bit value as (0x100
            // - b) * 0x100 + b, e.g. b = 0x12 gives 0xEE * 0x100 + 0x12 = 0xEE12.
            int serialNumber = LicenseHandler._ReadSentinelLicense(102) & 0xFF;
            bool result = false;

            serialNumber = (0x100 - serialNumber) * 0x100 + serialNumber;

            this.UpgradeCodeTextBox.Text = this.UpgradeCodeTextBox.Text.Replace(((char)9).ToString(), "");
            this.UpgradeCodeTextBox.Text = this.UpgradeCodeTextBox.Text.Replace(((char)10).ToString(), "");
            this.UpgradeCodeTextBox.Text = this.UpgradeCodeTextBox.Text.Replace(((char)13).ToString(), "");
            this.UpgradeCodeTextBox.Text = this.UpgradeCodeTextBox.Text.Replace(" ", "");
            string[] arr = new string[] { "-" };
            // With a limit of 4, any further dashes remain inside the last part. The length check
            // of 19 matches four four-character groups with three dashes.
            string[] SplitStr = this.UpgradeCodeTextBox.Text.Split(arr, 4, StringSplitOptions.None);
            if (this.UpgradeCodeTextBox.Text.Length == 19 && SplitStr.GetLength(0) == 4)
            {
                try
                {
                    // Each group is parsed as hex and must equal the expanded serial XORed with
                    // its own fixed constant. All four must match before the dongle is written.
                    if (Int32.Parse(SplitStr[0], NumberStyles.HexNumber) == (serialNumber ^ 0x65A2) &&
                        Int32.Parse(SplitStr[1], NumberStyles.HexNumber) == (serialNumber ^ 0x4267) &&
                        Int32.Parse(SplitStr[2], NumberStyles.HexNumber) == (serialNumber ^ 0x1E1A) &&
                        Int32.Parse(SplitStr[3], NumberStyles.HexNumber) == (serialNumber ^ 0x7215))
                    {
                        // A nonzero return from the write counts as success; a zero leaves result
                        // false and leads to the error path.
                        if (LicenseHandler._WriteSentinelLicense(1, 2, 0x7474) != 0)
                            result = true;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            // After a successful write the dongle reports the new max version, and this refresh
            // hides the upgrade controls again.
            setParameters();

            if (result)
            {
                Dialogs.ShowInformation(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(720));
            }
            else
            {
                // A failed upgrade shows the wait cursor for three seconds before error text 719.
                WaitAndLookLikeWeAreDoingSomething();
                Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(719));
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                e.Handled = true;
            }
        }



        private void CopyLicenseToClipBoardButton_Click(object sender, RoutedEventArgs e)
        {
         Clipboard.Clear();
         // Builds the text from the label contents as they are shown, so "n/a", empty demo times
         // and any label that setParameters did not set appear as they stand. A null Content adds
         // nothing to the string.
         Clipboard.SetText("License info retrieved "+System.DateTime.Now.ToShortDateString()+" "+System.DateTime.Now.ToLongTimeString()+"\r\n"+
          "\r\n" + "Software License" +
          "\r\n" + "SystemId:\t" + this.SystemIdSoftwareLabel.Content +
          "\r\n" + "Max Version:\t" + this.MaxVersionSoftwareLabel.Content +
          "\r\n" + "Max Channels:\t" + this.MaxChannelsSoftwareLabel.Content +
          "\r\n" + "Max Devices:\t" + this.MaxDevicesSoftwareLabel.Content +
          "\r\n" + "DemoTime:\t" + this.DemoTimeSoftwareLabel.Content +
          "\r\n" +
          "\r\n" + "USB Flash License" +
          "\r\n" + "SerialNumber:\t" + this.VolumeSerialNumberUSBLabel.Content +
          "\r\n" + "Max Version:\t" + this.MaxVersionUSBLabel.Content +
          "\r\n" + "Max Channels:\t" + this.MaxChannelsUSBLabel.Content +
          "\r\n" + "Max Devices:\t" + this.MaxDevicesUSBLabel.Content +
          "\r\n" + "DemoTime:\t" + this.DemoTimeUSBLabel.Content +
          "\r\n" +
          "\r\n" + "Sentinel Dongle License" +
          "\r\n" + "SerialNumber:\t" + this.SerialNumberSentinelLabel.Content +
          "\r\n" + "Max Version:\t" + this.MaxVersionSentinelLabel.Content +
          "\r\n" + "Max Channels:\t" + this.MaxChannelsSentinelLabel.Content +
          "\r\n" + "Max Devices:\t" + this.MaxDevicesSentinelLabel.Content +
          "\r\n" + "DemoTime:\t" + this.DemoTimeSentinelLabel.Content +
          "\r\n");
        }

        /// <summary>
        /// Sets the wait cursor for the whole application and blocks the calling UI thread for 3000
        /// ms, so the window does not respond during that time; the override is cleared afterwards.
        /// </summary>
        private void WaitAndLookLikeWeAreDoingSomething()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            Thread.Sleep(3000);
            Mouse.OverrideCursor = null;
        }
	}
}
