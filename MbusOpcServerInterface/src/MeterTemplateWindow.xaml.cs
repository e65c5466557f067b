/*
 * Window that manages meter templates stored as folders of groups under a templates path. With
 * import it also loads a selected template, and otherwise it offers saving a new template for the
 * device. The constructors set up a VmTemplateWindow and hide the tab that does not apply. Each
 * click handler looks up the "ViewModel" resource again and delegates the file work to it.
 * Observers added through addObserver are told about imports, status text and help requests. The
 * templates path is chosen with a folder dialog and stored in the application registry key.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;

namespace MbusOpcServerInterface
{
    public partial class MeterTemplateWindow : Window
    {
        
        /// <summary>
        /// Caches the last view model lookup; the handlers below fetch it from the "ViewModel"
        /// resource again before each use.
        /// </summary>
        private VmTemplateWindow _ViewModel;
        private ChannelModel _Channel;
        private GroupModel _Group;
        private DeviceModel _Device;
     

        /// <summary>
        /// Without a device, DataContext is bound to a new VmTemplateWindow rather than the
        /// "ViewModel" resource, and Init is not called.
        /// </summary>
        public MeterTemplateWindow()
        {
            InitializeComponent();
            _ViewModel = new VmTemplateWindow();
            this.DataContext = _ViewModel;
        }

        /// <summary>
        /// Initializes the resource view model with only the device; both tabs stay in place.
        /// </summary>
        public MeterTemplateWindow(DeviceModel device)
        {
            InitializeComponent();
            _Device = device;
            _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
            _ViewModel.Init(null, null, device);
        }

        public MeterTemplateWindow(bool import,ChannelModel channel, GroupModel group,DeviceModel device)
        {
            InitializeComponent();           
            _Channel = channel;
            _Group = group;
            _Device = device;
            _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
            _ViewModel.Init(_Channel, _Group, _Device);
            
            // The flag picks which tab stays: import removes the tab at index 1, otherwise
            // DevicePath is set to the device name and the tab at index 0 is removed.
            if (import) {
                MainTab.Items.RemoveAt(1);                
            } else {
                _ViewModel.DevicePath = device.DeviceName;
                MainTab.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Observers get UPDATE_VIEW, DISPLAY_IN_STATUSBAR and SHOW_HELP from the handlers below,
        /// in the order they were added; addObserver throws InvalidCastException for an object that
        /// is not an IObserver.
        /// </summary>
        List<IObserver> observers = new List<IObserver>();
        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver obs in observers)
            {
                obs.update(action, o);
            }
        }
        public void addObserver(Object obs)
        {
            observers.Add((IObserver)obs);
        }

        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;

            // Import runs before the notifications, so the refreshed view and the status text
            // built from SelectedTemplate reflect the imported template.
            _ViewModel.Import();
            notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
            notifyObservers(ApplicationModel.Actions.DISPLAY_IN_STATUSBAR, Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(1527) + _ViewModel.SelectedTemplate);
        }
        
        /// <summary>
        /// Topic id sent with SHOW_HELP when the help button is clicked.
        /// </summary>
        string helpid = "HM_UI_Menus_Template";
        private void AddGroupButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The folder name comes straight from the text box; CreateDirectory returns the
                // existing folder if it is already there, and an invalid name throws into the
                // catch below.
                var newGroupFolder = Directory.CreateDirectory(_ViewModel.PathTemplates + "\\" + NewGrupTextBox.Text.ToString());
                NewGrupTextBox.Clear();
                _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
                _ViewModel.ListAllGroups();

                // Groups is listed again first so that it contains the new folder; First throws
                // when no group name matches, which also ends in the error dialog.
                _ViewModel.SelectedGroup = _ViewModel.Groups.Where(g => g.Name == newGroupFolder.Name).First();


                GroupListBox.ScrollIntoView(_ViewModel.SelectedGroup);
                GroupListBox.SelectedItem = _ViewModel.SelectedGroup;
            }
            catch
            {
                Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(252));
            }
        }

        private void SaveNewTemplate_Click(object sender, RoutedEventArgs e)
        {
           // Null when nothing is selected or the item is not a DirectoryInfo; it is passed on
           // unchanged.
           DirectoryInfo groupFolder =  GroupListBox.SelectedItem as DirectoryInfo;

            _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
            _ViewModel.SaveNewTemplate(groupFolder);
        }

        private void HelpButt_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ClosePopup_Click(object sender, RoutedEventArgs e)
        {
            PopupTemplate.IsOpen = false;
        }

        private void ShowButton_Click(object sender, RoutedEventArgs e)
        {           
                PopupTemplate.IsOpen = true;
                _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
                _ViewModel.ShowTemplateData();            
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
            _ViewModel.DeleteTemplate();

        }

        private void ButtonSetTemplatePath_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey rK = null;
            try
            {

                _ViewModel = this.FindResource("ViewModel") as VmTemplateWindow;
                // Throws if PathTemplates does not exist, so the dialog is skipped and the error
                // goes to ErrorHandling.
                Directory.SetCurrentDirectory(_ViewModel.PathTemplates);
                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderDialog.Description = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(1231);
                folderDialog.ShowNewFolderButton = false;

                System.Windows.Forms.DialogResult resultDialog = folderDialog.ShowDialog();
                if (resultDialog == System.Windows.Forms.DialogResult.OK)
                {
                    // Only an OK result writes the PathTemplates registry value and updates the
                    // view model; Cancel leaves both unchanged.
                    rK = ApplicationModel.AppRegKey;
                    rK.SetValue("PathTemplates", folderDialog.SelectedPath);
                    _ViewModel.PathTemplates = folderDialog.SelectedPath;
                    
                    // Lists the groups again so the list shows the newly chosen folder.
                    _ViewModel.ListAllGroups();

                }
            }
            catch (Exception err)
            {
                ErrorHandling.HandleException(err);
            }
            finally
            {
                // Closes the key even when SetValue throws; rK stays null if the dialog was
                // cancelled or failed before it.
                if (rK != null)
                    rK.Close();
            }
        }
    }
}
