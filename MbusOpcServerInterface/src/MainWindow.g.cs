using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AvalonDock;
using Microsoft.Win32;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public class MainWindow : System.Windows.Window, IObserver, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {

        public static MainWindow Instance;
        private ServerBrowser serverBrowser;
        private TagWindow tagWindow;
        private DeviceWindow deviceWindow;
        private ChannelWindow channelWindow;
        private ProjectProperties propsWin;
        private RegisterHandler regH;
        private DockableContent LastActiveExplorer;
        internal TagReader tagReader;
        private Thread ServerPrMonThread;
        private bool mouseOverButton;
        private int nrUndos;
        private int nrRedos;
        private bool ViewReseted;
        private VmMainWindow _ViewModel;

        internal MainWindow MainWin;
        internal System.Windows.Controls.Grid MainGrid;
        internal System.Windows.Controls.Menu mainMenu;
        internal System.Windows.Controls.MenuItem menu_file;
        internal System.Windows.Controls.MenuItem menu_file_new;
        internal System.Windows.Controls.MenuItem menu_file_new_mbus;
        internal System.Windows.Controls.MenuItem menu_file_new_modbus;
        internal System.Windows.Controls.MenuItem menu_file_new_mbus_ascii;
        internal System.Windows.Controls.MenuItem menu_file_open;
        internal System.Windows.Controls.MenuItem menu_file_save;
        internal System.Windows.Controls.MenuItem menu_file_saveAs;
        internal System.Windows.Controls.MenuItem menu_file_getActive;
        internal System.Windows.Controls.MenuItem menu_file_setActive;
        internal System.Windows.Controls.MenuItem menu_file_exit;
        internal System.Windows.Controls.MenuItem menu_edit;
        internal System.Windows.Controls.MenuItem menu_edit_undo;
        internal System.Windows.Controls.MenuItem menu_edit_redo;
        internal System.Windows.Controls.MenuItem menu_edit_cut;
        internal System.Windows.Controls.MenuItem menu_edit_copy;
        internal System.Windows.Controls.MenuItem menu_edit_paste;
        internal System.Windows.Controls.MenuItem menu_edit_find;
        internal System.Windows.Controls.MenuItem menu_project;
        internal System.Windows.Controls.MenuItem menu_insert_channel;
        internal System.Windows.Controls.MenuItem menu_insert_group;
        internal System.Windows.Controls.MenuItem menu_insert_device;
        internal System.Windows.Controls.MenuItem menu_insert_tag;
        internal System.Windows.Controls.MenuItem menu_project_importcsv;
        internal System.Windows.Controls.MenuItem menu_project_exportcsv;
        internal System.Windows.Controls.MenuItem menu_project_rootsettings;
        internal System.Windows.Controls.MenuItem menu_project_properties;
        internal System.Windows.Controls.MenuItem menu_template;
        internal System.Windows.Controls.MenuItem tools_importtemplate;
        internal System.Windows.Controls.MenuItem tools_savetemplate;
        internal System.Windows.Controls.MenuItem menu_tools;
        internal System.Windows.Controls.MenuItem tools_license;
        internal System.Windows.Controls.MenuItem tools_language;
        internal System.Windows.Controls.MenuItem tools_registers;
        internal System.Windows.Controls.MenuItem tools_logfile;
        internal System.Windows.Controls.MenuItem tools_monitor;
        internal System.Windows.Controls.MenuItem tools_stopmonitor;
        internal System.Windows.Controls.MenuItem tools_stopServerProcess;
        internal System.Windows.Controls.MenuItem tools_BackupRestore;
        internal System.Windows.Controls.MenuItem tools_enableQuickWrite;
        internal System.Windows.Controls.MenuItem menu_view;
        internal System.Windows.Controls.MenuItem menu_view_statTags;
        internal System.Windows.Controls.MenuItem menu_view_windows;
        internal System.Windows.Controls.MenuItem menu_view_windows_serverbrowser;
        internal System.Windows.Controls.MenuItem menu_view_windows_explorerwin;
        internal System.Windows.Controls.MenuItem menu_view_windows_projectprops;
        internal System.Windows.Controls.MenuItem menu_view_windows_resetview;
        internal System.Windows.Controls.MenuItem menu_help;
        internal System.Windows.Controls.MenuItem menu_help_help;
        internal System.Windows.Controls.MenuItem menu_help_about;
        internal System.Windows.Controls.ToolBar MainToolBar;
        internal System.Windows.Controls.Button newProjBut;
        internal System.Windows.Controls.Primitives.Popup popup1;
        internal System.Windows.Controls.ListBox list1;
        internal System.Windows.Controls.Label toolbar_project_mbus;
        internal System.Windows.Controls.Label toolbar_project_modbus;
        internal System.Windows.Controls.Label toolbar_project_mbus_ascii;
        internal System.Windows.Controls.Button openProjBut;
        internal System.Windows.Controls.Button saveProjBut;
        internal System.Windows.Controls.Button saveProjAsBut;
        internal System.Windows.Controls.Button delBut;
        internal System.Windows.Controls.Button undoBut;
        internal System.Windows.Controls.Button redoBut;
        internal System.Windows.Controls.Button searchButton;
        internal System.Windows.Controls.Button cutBut;
        internal System.Windows.Controls.Button copyBut;
        internal System.Windows.Controls.Button pasteBut;
        internal System.Windows.Controls.Button propertiesBut;
        internal System.Windows.Controls.Button channelBut;
        internal System.Windows.Controls.Button groupBut;
        internal System.Windows.Controls.Button deviceBut;
        internal System.Windows.Controls.Button tagBut;
        internal System.Windows.Controls.Primitives.ToggleButton stattagBut;
        internal System.Windows.Controls.Image stattagButImg;
        internal System.Windows.Controls.Button playBut;
        internal System.Windows.Controls.Button stopBut;
        internal System.Windows.Controls.Button helpBut;
        internal System.Windows.Controls.DockPanel ToolbarWrite;
        internal System.Windows.Controls.Button TagWriteButton;
        internal System.Windows.Controls.TextBox TextWriteData;
        internal System.Windows.Controls.Label dataType;
        internal System.Windows.Controls.Label itemId;
        internal System.Windows.Controls.Primitives.StatusBar statusBar;
        internal System.Windows.Controls.Border ServerRect;
        internal System.Windows.Controls.TextBlock serverProcessLabel;
        internal System.Windows.Controls.Border MonitorRect;
        internal System.Windows.Controls.TextBlock monitorLabel;
        internal System.Windows.Controls.Border ActiveRect;
        internal System.Windows.Controls.TextBlock statusBarLabel;
        internal AvalonDock.DockingManager dockingManager;
        internal AvalonDock.ResizingPanel MainResizePanel;
        internal AvalonDock.ResizingPanel centerResizePanel;
        internal AvalonDock.DockablePane Browser;
        internal AvalonDock.DockablePane Properties;
        internal AvalonDock.DockablePane ExplorerWin;
        internal AvalonDock.DocumentPane DummyPane;

        private bool _contentLoaded;

        public VmMainWindow ViewModel {
            get { return _ViewModel; }
            set { _ViewModel = value; }
        }

        private int channelWinwidth = 420;
        private int channelWinheight = 515;
        private int deviceWinwidth = 420;
        private int deviceWinheight = 590;
        private int groupWinwidth = 425;
        private int groupWinheight = 560;
        private int tagWinwidth = 450;
        private int tagWinheight = 550;
        private int rootWinheight = 430;
        private int rootWinwidth = 470;
        private string currentStatusbarMessage = "";
        private string prevStatusbarMessage = "";
        private bool startingUp = true;
        private string winWidthName = "WINWIDTH";
        private string winHeightName = "WINHEIGHT";
        private string softwareName = "VelnoZa M-Bus Explorer";

        public MainWindow() {
            Instance = this;
            SplashDisplayer();
            ApplicationModel.MainWindowHandle = this;
            RegistryKey regKey = null;
            string savedLanguage = "";
            try {
                regKey = ApplicationModel.AppRegKey;
                try {
                    if (regKey.GetValue("Language") != null) {
                        savedLanguage = regKey.GetValue("Language").ToString();
                    }
                } catch (Exception) {
                    regKey.SetValue("Language", ResourceLanguageHandler.DefaultLanguageName);
                }
                string languageToInit = "";
                if (savedLanguage == "") {
                    languageToInit = "English (English)";
                } else {
                    languageToInit = savedLanguage;
                }
                ResourceLanguageHandler.InitLanguageHandler(languageToInit);
                if (ResourceLanguageHandler.AvailableLanguages.Count <= 0) {
                    MessageBox.Show("The system couldn't find any language files and can not continue!\nPlease try to reinstall the application again...", "Critical error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Application.Current.Shutdown();
                }
                if (savedLanguage == "" || !ResourceLanguageHandler.AvailableLanguages.Contains(savedLanguage)) {
                    LanguageWindow languageWindow = new LanguageWindow();
                    languageWindow.addObserver(this);
                    languageWindow.ShowDialog();
                    if (CultureManager.CurrentLanguageName == "") {
                        CultureManager.CurrentLanguageName = ResourceLanguageHandler.DefaultLanguageName;
                    }
                    ResourceLanguageHandler.SetLanguage(CultureManager.CurrentLanguageName);
                } else {
                    CultureManager.CurrentLanguageName = savedLanguage;
                }
            } catch (Exception) {
            }
            ProjectHandler project = new ProjectHandler();
            project.addObserver(this);
            ApplicationModel.MainProject = project;
            InitializeComponent();
            _ViewModel = new VmMainWindow();
            this.DataContext = _ViewModel;
            Commands.BindCommandsToWindow(this);
            try {
                try {
                    double height = double.Parse(regKey.GetValue(winHeightName).ToString());
                    double width = double.Parse(regKey.GetValue(winWidthName).ToString());
                    if (height > 0d) {
                        WindowState = WindowState.Normal;
                        this.Height = height;
                        this.Width = width;
                    }
                } catch {
                }
            } finally {
                if (regKey != null) {
                    regKey.Close();
                }
            }
            serverBrowser = new ServerBrowser();
            serverBrowser.addObserver(this);
            tagWindow = new TagWindow();
            tagWindow.addObserver(this);
            deviceWindow = new DeviceWindow();
            deviceWindow.addObserver(this);
            channelWindow = new ChannelWindow();
            channelWindow.addObserver(this);
            Browser.Items.Clear();
            ExplorerWin.Items.Clear();
            this.Properties.Items.Clear();
            ResizingPanel.SetResizeHeight(this.Properties, new GridLength(0.32, GridUnitType.Star));
            ResizingPanel.SetResizeWidth(centerResizePanel, new GridLength(0.32, GridUnitType.Star));
            Browser.Items.Add(serverBrowser);
            ExplorerWin.Items.Add(tagWindow);
            regH = new RegisterHandler();
            ExplorerWin.KeyDown += new KeyEventHandler(tagWindow.DockableContent_KeyDown);
            ExplorerWin.KeyDown += new KeyEventHandler(deviceWindow.DockableContent_KeyDown);
            ExplorerWin.KeyDown += new KeyEventHandler(channelWindow.DockableContent_KeyDown);
            propsWin = new ProjectProperties();
            propsWin.addObserver(this);
            NewProjectPropWin(propsWin);
            this.Properties.Items.Add(propsWin);
            updateLanguage();
            ServerPrMonThread = new Thread(new ThreadStart(StartServerProcessMonitorThread));
            ServerPrMonThread.IsBackground = true;
            ServerPrMonThread.Start();
            Thread licenseThread = new Thread(new ThreadStart(ReadLicensInfoThread));
            licenseThread.Start();
            startingUp = false;
            DynamicNotifier notifier = new DynamicNotifier();
            notifier.addObserver(this);
            ApplicationModel.DynamicObservable = notifier;
            UpdateUndo();
            UpdateRedo();
            DependencyPropertyDescriptor stateDescriptor = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));
            stateDescriptor.AddValueChanged(serverBrowser, new EventHandler(DockableWindowsStateChanged));
            stateDescriptor.AddValueChanged(propsWin, new EventHandler(DockableWindowsStateChanged));
            stateDescriptor.AddValueChanged(tagWindow, new EventHandler(DockableWindowsStateChanged));
            stateDescriptor.AddValueChanged(deviceWindow, new EventHandler(DockableWindowsStateChanged));
            stateDescriptor.AddValueChanged(channelWindow, new EventHandler(DockableWindowsStateChanged));
            stateDescriptor.AddValueChanged(regH, new EventHandler(DockableWindowsStateChanged));
            try {
                DependencyPropertyDescriptor windowStateDescriptor = DependencyPropertyDescriptor.FromProperty(Window.WindowStateProperty, typeof(Window));
                windowStateDescriptor.AddValueChanged(this, new EventHandler(MainWin_SizeChanged));
            } catch {
            }
            DependencyPropertyDescriptor widthDescriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.WidthProperty, typeof(DocumentPane));
            widthDescriptor.AddValueChanged(DummyPane, new EventHandler(DummyPane_WidthChanged));
            Title = ApplicationModel.MainProject.ProjectName + " - " + softwareName;
            InitProjectTypes();
        }

        private void InitProjectTypes() {
            menu_file_new_mbus.Tag = ProjectType.MbusOPC;
            menu_file_new_modbus.Tag = ProjectType.Modbus;
            menu_file_new_mbus_ascii.Tag = ProjectType.MbusAscii;
        }

        public void update(ApplicationModel.Actions action, object o) {
            switch (action) {
            case ApplicationModel.Actions.DEVICE_SELECTED:
                tagWindow.ListTagsOnDevice((DeviceModel)o);
                LastActiveExplorer = tagWindow;
                ShowExplorerWin(tagWindow);
                if (tagReader != null && tagReader.IsReading) {
                    tagReader.beginMonitor((DeviceModel)o);
                }
                DeviceModel selectedDevice = (DeviceModel)o;
                serverBrowser.TryToSelectDevice(selectedDevice);
                if (!serverBrowser.RootItem.IsExpanded) {
                    serverBrowser.RootItem.IsExpanded = true;
                    serverBrowser.RootItem.IsSelected = false;
                }
                break;
            case ApplicationModel.Actions.UPDATE_TAGLIST:
                tagWindow.UpdateList();
                propsWin.load();
                if (regH != null) {
                    Window registerHost = Window.GetWindow(regH);
                    if (registerHost != null) {
                        regH.Update();
                    }
                }
                break;
            case ApplicationModel.Actions.CHANNEL_SELECTED:
                if (!serverBrowser.RootItem.IsExpanded) {
                    serverBrowser.RootItem.IsExpanded = true;
                    serverBrowser.RootItem.IsSelected = false;
                }
                tagWindow.ClearTagWin();
                deviceWindow.ClearDeviceWin();
                channelWindow.ClearChannelWin();
                deviceWindow.ListDevicesOnChannel((ChannelModel)o);
                ShowExplorerWin(deviceWindow);
                LastActiveExplorer = deviceWindow;
                serverBrowser.TryToSelectChannel((ChannelModel)o);
                break;
            case ApplicationModel.Actions.GROUP_SELECTED:
                if (!serverBrowser.RootItem.IsExpanded) {
                    serverBrowser.RootItem.IsExpanded = true;
                    serverBrowser.RootItem.IsSelected = false;
                }
                tagWindow.ClearTagWin();
                deviceWindow.ClearDeviceWin();
                deviceWindow.ListDevicesInGroup((GroupModel)o);
                channelWindow.ClearChannelWin();
                ShowExplorerWin(deviceWindow);
                LastActiveExplorer = deviceWindow;
                serverBrowser.TryToSelectGroup((GroupModel)o);
                break;
            case ApplicationModel.Actions.PROJECT_SELECTED:
                tagWindow.ClearTagWin();
                deviceWindow.ClearDeviceWin();
                channelWindow.ClearChannelWin();
                channelWindow.ListChannelsInProject();
                LastActiveExplorer = channelWindow;
                ShowExplorerWin(channelWindow);
                break;
            case ApplicationModel.Actions.LANGUAGE_SELECTED:
                string languageName = o.ToString();
                CultureManager.CurrentLanguageName = languageName;
                ResourceLanguageHandler.SetLanguage(languageName);
                if (!startingUp) {
                    updateLanguage();
                }
                break;
            case ApplicationModel.Actions.UPDATE_VIEW:
                serverBrowser.updateTreeView();
                tagWindow.UpdateList();
                deviceWindow.UpdateList();
                channelWindow.UpdateList();
                if (regH != null) {
                    Window registerWindow = Window.GetWindow(regH);
                    if (registerWindow != null) {
                        regH.Update();
                    }
                }
                FocusManager.SetFocusedElement(this, MainToolBar);
                propsWin.load();
                break;
            case ApplicationModel.Actions.CHANNEL_DOUBLECLICKED:
                ChannelPropWin channelPropWin = new ChannelPropWin((ChannelModel)o);
                ShowPropWin(channelPropWin, channelWinheight, channelWinwidth);
                break;
            case ApplicationModel.Actions.DEVICE_DOUBLECLICKED:
                DevicePropWin devicePropWin = new DevicePropWin((DeviceModel)o);
                ShowPropWin(devicePropWin, deviceWinheight, deviceWinwidth);
                break;
            case ApplicationModel.Actions.GROUP_DOUBLECLICKED:
                GroupPropWin groupPropWin = new GroupPropWin((GroupModel)o);
                ShowPropWin(groupPropWin, groupWinheight, groupWinwidth);
                break;
            case ApplicationModel.Actions.ROOT_DOUBLECLICKED:
                RootPropWin rootPropWin = new RootPropWin();
                ShowPropWin(rootPropWin, rootWinheight, rootWinwidth);
                break;
            case ApplicationModel.Actions.CLOSE_WINDOW:
                if (o is DockableContent) {
                    HideWindow((DockableContent)o);
                } else {
                    HideWindow((Window)o);
                }
                FocusManager.SetFocusedElement(this, MainToolBar);
                break;
            case ApplicationModel.Actions.TAG_DOUBLECLICKED:
                TagPropWin tagPropWin = new TagPropWin((TagModel)o);
                ShowPropWin(tagPropWin, tagWinheight, tagWinwidth);
                break;
            case ApplicationModel.Actions.ITEMS_DROPPED:
                ApplicationModel.IsModified = true;
                DropPerformed(o);
                break;
            case ApplicationModel.Actions.NEW_CHANNEL:
                newChannel();
                break;
            case ApplicationModel.Actions.NEW_GROUP:
                newGroup();
                break;
            case ApplicationModel.Actions.NEW_DEVICE:
                newDevice();
                break;
            case ApplicationModel.Actions.NEW_TAG:
                newTag();
                break;
            case ApplicationModel.Actions.LOAD_TEMPLATE:
                MeterTemplateWindow templateWindow = new MeterTemplateWindow(true, (ChannelModel)((object[])o)[0], ((object[])o)[1] as GroupModel, null);
                templateWindow.Owner = this;
                templateWindow.addObserver(this);
                templateWindow.ShowDialog();
                break;
            case ApplicationModel.Actions.COPY:
                copy(o as List<object>);
                break;
            case ApplicationModel.Actions.CUT:
                cut(o as List<object>);
                break;
            case ApplicationModel.Actions.PASTE:
                ApplicationModel.IsModified = true;
                object[] pasteArgs = (object[])o;
                paste(pasteArgs[0], pasteArgs[1] as ChannelModel, pasteArgs[2] as GroupModel, pasteArgs[3] as DeviceModel);
                update(ApplicationModel.Actions.UPDATE_VIEW, null);
                break;
            case ApplicationModel.Actions.DISPLAY_IN_STATUSBAR:
                displayInStatusBar(o.ToString());
                break;
            case ApplicationModel.Actions.WINDOW_HAS_BEEN_CLOSED:
                WindowHasBeenClosed((DockableContent)o);
                break;
            case ApplicationModel.Actions.UNDO_OBJECT_ADDED:
                ApplicationModel.IsModified = true;
                nrUndos++;
                UpdateUndo();
                break;
            case ApplicationModel.Actions.UNDO_PERFORMED:
                ApplicationModel.IsModified = true;
                nrUndos--;
                nrRedos++;
                UpdateRedo();
                UpdateUndo();
                break;
            case ApplicationModel.Actions.REDO_PERFORMED:
                ApplicationModel.IsModified = true;
                nrRedos--;
                UpdateRedo();
                break;
            case ApplicationModel.Actions.CLEAR_REDO:
                nrRedos = 0;
                UpdateRedo();
                break;
            case ApplicationModel.Actions.MODIFIED:
                if (!Title.Contains("*")) {
                    int insertIndex = Title.Length - (" - " + softwareName).Length;
                    Title = Title.Insert(insertIndex, "*");
                }
                break;
            case ApplicationModel.Actions.NOT_MODIFIED:
                Title = Title.Replace("*", "");
                break;
            case ApplicationModel.Actions.NEW_PROJECT_NAME:
                Title = ApplicationModel.MainProject.ProjectName + " - " + softwareName;
                break;
            case ApplicationModel.Actions.MODBUS_BASE_CHANGED:
                propsWin.UpdateProjectValues();
                break;
            case ApplicationModel.Actions.UPDATE_PROJECT:
                propsWin.UpdateProjectValues();
                break;
            case ApplicationModel.Actions.SHOW_HELP:
                StartHelp(o.ToString());
                break;
            case ApplicationModel.Actions.DOCKABLECONTENT_CHANGED:
                DockableWindowsStateChanged(new object(), new EventArgs());
                break;
            case ApplicationModel.Actions.REGISTER_UPDATED:
                if (regH != null) {
                    Window registerOwner = Window.GetWindow(regH);
                    if (registerOwner != null) {
                        regH.Update();
                    }
                }
                break;
            case ApplicationModel.Actions.ISMODBUS_CHANGED:
                tools_registers.IsEnabled = ApplicationModel.IsModBus;
                break;
            default:
                break;
            }
        }

        private void DockableWindowsStateChanged(object sender, EventArgs e) {
            object dummyParent = DummyPane.Parent;
            if (dummyParent != null && dummyParent.GetType() == typeof(ResizingPanel)) {
                ((ResizingPanel)dummyParent).Children.Remove(DummyPane);
                dockingManager.Anchor(DummyPane, AnchorStyle.Right);
            }
            ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
        }

        private void DummyPane_WidthChanged(object sender, EventArgs e) {
            ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
        }

        private void tools_language_Click(object sender, RoutedEventArgs e) {
            foreach (Window window in Application.Current.Windows) {
                if (window.GetType() == typeof(LanguageWindow)) {
                    window.Focus();
                    return;
                }
            }
            LanguageWindow languageWindow = new LanguageWindow();
            languageWindow.Owner = this;
            languageWindow.addObserver(this);
            languageWindow.ShowDialog();
        }

        private void menu_file_save_Click(object sender, RoutedEventArgs e) {
            SaveProject();
        }

        public void menu_file_open_Click(object sender, RoutedEventArgs e) {
            OpenProject();
        }

        private void tools_registers_Click(object sender, RoutedEventArgs e) {
            if (regH == null) {
                regH = new RegisterHandler();
            } else {
                regH.Update();
            }
            Window registerWindow = Window.GetWindow(regH);
            if (registerWindow == null) {
                dockingManager.Show(regH, DockableContentState.DockableWindow);
                return;
            }
            registerWindow.Focus();
        }

        public void menu_file_saveAs_Click(object sender, RoutedEventArgs e) {
            if (!ApplicationModel.ProjectExists) {
                SaveProject();
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\VelnoZa\\MBus OPC Server";
            Directory.CreateDirectory(dialog.InitialDirectory);
            dialog.Title = ResourceLanguageHandler.getValue(250);
            dialog.Filter = ResourceLanguageHandler.getValue(210);
            if (dialog.ShowDialog().Value) {
                if (ApplicationModel.IsModBus || ApplicationModel.IsMBusAscii) {
                    string projectName = dialog.SafeFileName.Replace(".xml", "");
                    if (!InputValidator.ValidateFilename900(projectName)) {
                        return;
                    }
                }
                ApplicationModel.MainProject.ProjectPath = dialog.FileName;
                string csvPath = dialog.FileName.Replace(".xml", ".csv");
                string csvTempPath = dialog.FileName.Replace(".xml", ".tmp");
                string modbusPath = dialog.FileName.Replace(".xml", "") + "_Mbus2Modbus.csv";
                string modbusTempPath = modbusPath.Replace(".csv", ".tmp");
                if (File.Exists(csvPath)) {
                    string csvBackupPath = dialog.FileName.Replace(".xml", ".bak");
                    if (File.Exists(csvBackupPath)) {
                        if (File.Exists(csvTempPath)) {
                            File.Delete(csvTempPath);
                        }
                        RenameFile(csvBackupPath, csvTempPath);
                        RenameFile(csvPath, csvBackupPath);
                    } else {
                        RenameFile(csvPath, csvBackupPath);
                    }
                }
                if (ApplicationModel.IsModBus) {
                    if (File.Exists(modbusPath)) {
                        string modbusBackupPath = modbusPath.Replace(".csv", ".bak");
                        if (File.Exists(modbusBackupPath)) {
                            if (File.Exists(modbusTempPath)) {
                                File.Delete(modbusTempPath);
                            }
                            RenameFile(modbusBackupPath, modbusTempPath);
                            RenameFile(modbusPath, modbusBackupPath);
                        } else {
                            RenameFile(modbusPath, modbusBackupPath);
                        }
                    }
                    ApplicationModel.MainProject.ModBusPath = modbusPath;
                }
                ApplicationModel.MainProject.CsvPath = csvPath;
                ApplicationModel.ProjectExists = true;
                ApplicationModel.MainProject.ProjectName = ProjectHandler.convertFromPathToName(dialog.FileName);
                ApplicationModel.MainProject.Save();
                _ViewModel.PathWorkingProject = dialog.FileName;
                if (File.Exists(csvPath) && File.Exists(csvTempPath)) {
                    File.Delete(csvTempPath);
                }
                if (File.Exists(modbusPath) && File.Exists(modbusTempPath)) {
                    File.Delete(modbusTempPath);
                }
                displayInStatusBar(ResourceLanguageHandler.getValue(1532) + dialog.FileName);
                ApplicationModel.IsModified = false;
                ApplicationModel.MainProject.Modified = DateTime.Now.ToString();
                propsWin.UpdateProjectValues();
            }
        }

        public void menu_file_getActive_Click(object sender, RoutedEventArgs e) {
            if (ApplicationModel.MainContainer.Root.Channels.Count != 0 && Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(496), ResourceLanguageHandler.getValue(460)) != MessageBoxResult.Yes) {
                return;
            }
            if (!CloseCurrentProject()) {
                return;
            }
            ClearUndoAndRedo();
            ApplicationModel.IsModified = false;
            string configurationFile = "";
            string projectXmlPath = "";
            RegistryKey regKey = null;
            try {
                regKey = ApplicationModel.AppRegKey;
                configurationFile = (string)regKey.GetValue("Configurationfilename");
                projectXmlPath = (string)regKey.GetValue("ProjectXmlFilePath");
                regKey.Close();
                if (configurationFile == "" || configurationFile == null) {
                    throw new Exception(ResourceLanguageHandler.getValue(327));
                }
                if (!File.Exists(configurationFile)) {
                    throw new Exception("File not found!");
                }
            } catch (Exception ex) {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(400) + " " + ex.Message);
                if (regKey != null) {
                    regKey.Close();
                }
                return;
            }
            if (configurationFile == null) {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(326));
                return;
            }
            NewEmptyProject();
            if (ProjectHandler.ValidateCsv(projectXmlPath, configurationFile)) {
                ApplicationModel.ProjectExists = true;
                ApplicationModel.MainProject.ProjectName = ProjectHandler.convertFromPathToName(projectXmlPath);
                ApplicationModel.MainProject.Load(projectXmlPath);
                ApplicationModel.MainContainer.LoadFromCSV();
                if (!ApplicationModel.MainContainer.ReadSucess) {
                    NewEmptyProject();
                    return;
                }
                propsWin.load();
                propsWin.UpdateProjectValues();
                serverBrowser.updateTreeView();
                _ViewModel.PathWorkingProject = projectXmlPath;
                _ViewModel.PathActiveProject = projectXmlPath;
                displayInStatusBar(ResourceLanguageHandler.getValue(1532) + projectXmlPath);
            } else {
                importCsvFile(configurationFile);
            }
            if (ApplicationModel.IsModBus) {
                ApplicationModel.MainContainer.LoadFromModBusCSV();
            }
            tagWindow.UpdateModbusColumn();
            Dialogs.ShowInformation(ResourceLanguageHandler.getValue(461));
        }

        public void menu_file_setActive_Click(object sender, RoutedEventArgs e) {
            if (ApplicationModel.ProjectExists) {
                RegistryKey regKey = ApplicationModel.AppRegKey;
                string configurationFile = (string)regKey.GetValue("Configurationfilename");
                if (configurationFile != null && configurationFile.ToString() != "" && ApplicationModel.MainContainer.Root.Channels.Count == 0) {
                    MessageBoxResult answer = Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(495), ResourceLanguageHandler.getValue(460));
                    if (answer != MessageBoxResult.Yes) {
                        return;
                    }
                }
                regKey.SetValue("Configurationfilename", ApplicationModel.MainProject.CsvPath);
                regKey.SetValue("ProjectXmlFilePath", ApplicationModel.MainProject.ProjectPath);
                regKey.Close();
                _ViewModel.PathActiveProject = ApplicationModel.MainProject.ProjectPath;
                Dialogs.ShowInformation(ResourceLanguageHandler.getValue(325) + ApplicationModel.MainProject.CsvPath);
                displayInStatusBar(ResourceLanguageHandler.getValue(1557) + ApplicationModel.MainProject.CsvPath);
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(332));
        }

        public void menu_file_exit_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        public void newProjBut_Click(object sender, RoutedEventArgs e) {
            popup1.IsOpen = !popup1.IsOpen;
        }

        public void newMbusBut_Click(object sender, RoutedEventArgs e) {
            if (!CheckIfShouldSave()) {
                return;
            }
            popup1.IsOpen = false;
            ApplicationModel.IsModBus = false;
            ApplicationModel.IsMBusAscii = false;
            ApplicationModel.CurrentProjectType = ProjectType.MbusOPC;
            NewEmptyProject();
            NewProjectCreated();
        }

        public static void RenameFile(string originalname, string newName) {
            File.Move(originalname, newName);
        }

        private bool CheckIfShouldSave() {
            if (ApplicationModel.IsModified) {
                MessageBoxResult answer = Dialogs.ShowYesNoCancel(ResourceLanguageHandler.getValue(497), ResourceLanguageHandler.getValue(460));
                if (answer == MessageBoxResult.Cancel) {
                    return false;
                }
                if (answer == MessageBoxResult.Yes) {
                    SaveProject();
                    return true;
                }
            }
            return true;
        }

        private void MainWin_MouseDown(object sender, MouseButtonEventArgs e) {
            popup1.IsOpen = false;
        }

        public void newModbusBut_Click(object sender, RoutedEventArgs e) {
            if (!CheckIfShouldSave()) {
                return;
            }
            popup1.IsOpen = false;
            ApplicationModel.IsModBus = true;
            ApplicationModel.IsMBusAscii = false;
            ApplicationModel.CurrentProjectType = ProjectType.Modbus;
            NewEmptyProject();
            NewProjectCreated();
        }

        private void newMbusAsciiBut_Click(object sender, MouseButtonEventArgs e) {
            if (!CheckIfShouldSave()) {
                return;
            }
            popup1.IsOpen = false;
            ApplicationModel.IsModBus = false;
            ApplicationModel.IsMBusAscii = true;
            ApplicationModel.CurrentProjectType = ProjectType.MbusAscii;
            NewEmptyProject();
            NewProjectCreated();
        }

        public void openProjBut_Click(object sender, RoutedEventArgs e) {
            OpenProject();
        }

        public void saveProjBut_Click(object sender, RoutedEventArgs e) {
            SaveProject();
        }

        public void delBut_Click(object sender, RoutedEventArgs e) {
            if (dockingManager.ActiveContent == null) {
                return;
            }
            List<object> selection = new List<object>();
            if (dockingManager.ActiveContent.GetType() == typeof(TagWindow)) {
                selection = tagWindow.getSelectedTagsAsObjects();
            } else if (dockingManager.ActiveContent.GetType() == typeof(DeviceWindow)) {
                selection = deviceWindow.getSelectedDevicesAndGroups();
            } else if (dockingManager.ActiveContent.GetType() == typeof(ChannelWindow)) {
                selection = channelWindow.getSelectedChannels();
            } else if (dockingManager.ActiveContent.GetType() == typeof(ServerBrowser)) {
                selection.Add(serverBrowser.GetSelectedItem());
            }
            List<object> deleted = new List<object>();
            foreach (object item in selection) {
                if (MessageBoxResult.Yes == Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(465) + " " + item.ToString() + "?", ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE))) {
                    if (item.GetType() == typeof(ChannelModel)) {
                        ApplicationModel.MainContainer.Root.RemoveChannel(((ChannelModel)item).ChannelName);
                    } else if (item.GetType() == typeof(DeviceModel)) {
                        string deviceName = ((DeviceModel)item).DeviceName;
                        string channelName = ((DeviceModel)item).ChannelName;
                        string groupName = ((DeviceModel)item).GroupName;
                        if (groupName != "" && ApplicationModel.MainContainer.Root.GetChannel(channelName).ContainsGroup(groupName)) {
                            ApplicationModel.MainContainer.Root.GetChannel(channelName).GetGroup(groupName).RemoveDevice(deviceName);
                        } else {
                            ApplicationModel.MainContainer.Root.GetChannel(channelName).RemoveDevice(deviceName);
                        }
                    } else if (item.GetType() == typeof(GroupModel)) {
                        ApplicationModel.MainContainer.Root.GetChannel(((GroupModel)item).ChannelName).RemoveGroup(((GroupModel)item).GroupName);
                    } else if (item.GetType() == typeof(TagModel)) {
                        string tagDeviceName = ((TagModel)item).DeviceName;
                        string tagChannelName = ((TagModel)item).ChannelName;
                        string tagGroupName = ((TagModel)item).GroupName;
                        string tagName = ((TagModel)item).TagName;
                        if (tagGroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(tagChannelName).ContainsGroup(tagGroupName)) {
                            ApplicationModel.MainContainer.Root.GetChannel(tagChannelName).GetGroup(tagGroupName).GetDevice(tagDeviceName).RemoveTag(tagName);
                        } else {
                            ApplicationModel.MainContainer.Root.GetChannel(tagChannelName).GetDevice(tagDeviceName).RemoveTag(tagName);
                        }
                    }
                    deleted.Add(item);
                }
            }
            UndoObject undoObject = new UndoObject(deleted, Actions.Delete);
            ApplicationModel.AddUndoObject(undoObject);
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        public void channelBut_Click(object sender, RoutedEventArgs e) {
            newChannel();
        }

        public void deviceBut_Click(object sender, RoutedEventArgs e) {
            newDevice();
        }

        public void tagBut_Click(object sender, RoutedEventArgs e) {
            newTag();
        }

        public void playBut_Click(object sender, RoutedEventArgs e) {
            startMonitor();
        }

        public void stopBut_Click(object sender, RoutedEventArgs e) {
            stopMonitor();
        }

        public void helpBut_Click(object sender, RoutedEventArgs e) {
            StartHelp("");
        }

        private void tools_license_Click(object sender, RoutedEventArgs e) {
            foreach (Window window in Application.Current.Windows) {
                if (window.GetType() == typeof(LicenseWindow)) {
                    window.Focus();
                    return;
                }
            }
            LicenseWindow licenseWindow = new LicenseWindow();
            licenseWindow.Owner = this;
            licenseWindow.addObserver(this);
            licenseWindow.ShowDialog();
        }

        private void menu_project_new_Click(object sender, RoutedEventArgs e) {
            if (!CheckIfShouldSave()) {
                return;
            }
            MenuItem menuItem = e.OriginalSource as MenuItem;
            ProjectType projectType = (ProjectType)menuItem.Tag;
            ApplicationModel.CurrentProjectType = projectType;
            switch (projectType) {
            case ProjectType.Modbus:
                ApplicationModel.IsModBus = true;
                ApplicationModel.IsMBusAscii = false;
                break;
            case ProjectType.MbusOPC:
                ApplicationModel.IsModBus = false;
                ApplicationModel.IsMBusAscii = false;
                break;
            case ProjectType.MbusAscii:
                ApplicationModel.IsMBusAscii = true;
                ApplicationModel.IsModBus = false;
                break;
            }
            NewEmptyProject();
            NewProjectCreated();
        }

        private void menu_project_importcsv_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = ResourceLanguageHandler.getValue(230);
            dialog.Title = ResourceLanguageHandler.getValue(220);
            if (dialog.ShowDialog().Value) {
                importCsvFile(dialog.FileName);
            }
        }

        private void menu_project_exportcsv_Click(object sender, RoutedEventArgs e) {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.Title = ResourceLanguageHandler.getValue(251);
            dialog.Filter = ResourceLanguageHandler.getValue(230);
            if (dialog.ShowDialog().Value) {
                ApplicationModel.MainContainer.SaveCSVtoPath(dialog.FileName);
            }
        }

        private void menu_help_help_Click(object sender, RoutedEventArgs e) {
            StartHelp("");
        }

        private void menu_help_about_Click(object sender, RoutedEventArgs e) {
            foreach (Window window in Application.Current.Windows) {
                if (window.GetType() == typeof(AboutBox)) {
                    window.Focus();
                    return;
                }
            }
            new AboutBox { Owner = this }.ShowDialog();
        }

        private void groupBut_Click(object sender, RoutedEventArgs e) {
            newGroup();
        }

        private void menu_insert_channel_Click(object sender, RoutedEventArgs e) {
            newChannel();
        }

        private void menu_insert_device_Click(object sender, RoutedEventArgs e) {
            newDevice();
        }

        private void menu_insert_tag_Click(object sender, RoutedEventArgs e) {
            newTag();
        }

        private void menu_insert_group_Click(object sender, RoutedEventArgs e) {
            newGroup();
        }

        private void menu_edit_paste_Click(object sender, RoutedEventArgs e) {
            if (dockingManager.ActiveContent == null) {
                return;
            }
            object target = null;
            ChannelModel selectedChannel = null;
            GroupModel selectedGroup = null;
            DeviceModel selectedDevice = null;
            if (dockingManager.ActiveContent.GetType() == typeof(TagWindow)) {
                target = tagWindow.ActiveDevice;
                selectedDevice = tagWindow.ActiveDevice;
            } else if (dockingManager.ActiveContent.GetType() == typeof(DeviceWindow)) {
                List<object> selectedItems = new List<object>();
                foreach (object item in deviceWindow.getSelectedDevicesAndGroups()) {
                    selectedItems.Add(item);
                }
                if (selectedItems.Count == 0) {
                    if (deviceWindow.ActiveGroup != null) {
                        target = deviceWindow.ActiveGroup;
                        selectedGroup = deviceWindow.ActiveGroup;
                        selectedChannel = deviceWindow.ActiveChannel;
                    } else {
                        target = deviceWindow.ActiveChannel;
                        selectedChannel = deviceWindow.ActiveChannel;
                    }
                } else if (selectedItems.Count == 1) {
                    target = selectedItems.Single();
                    selectedGroup = deviceWindow.ActiveGroup;
                    selectedChannel = deviceWindow.ActiveChannel;
                }
            } else if (dockingManager.ActiveContent.GetType() == typeof(ChannelWindow)) {
                List<object> selectedChannels = channelWindow.getSelectedChannels();
                if (selectedChannels.Count == 0) {
                    target = channelWindow.ActiveChannel;
                    selectedChannel = channelWindow.ActiveChannel;
                } else if (selectedChannels.Count == 1) {
                    target = selectedChannels.Single();
                }
            } else {
                selectedDevice = serverBrowser.getSelectedDevice();
                selectedGroup = serverBrowser.getSelectedGroup();
                selectedChannel = serverBrowser.getSelectedChannel();
                if (selectedDevice != null) {
                    target = selectedDevice;
                } else if (selectedGroup != null) {
                    target = selectedGroup;
                } else {
                    target = selectedChannel;
                }
            }
            if (target != null) {
                paste(target, selectedChannel, selectedGroup, selectedDevice);
                update(ApplicationModel.Actions.UPDATE_VIEW, null);
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(259));
        }

        private void menu_edit_copy_Click(object sender, RoutedEventArgs e) {
            if (dockingManager.ActiveContent == null) {
                return;
            }
            List<object> selection = new List<object>();
            if (dockingManager.ActiveContent.GetType() == typeof(TagWindow)) {
                selection = tagWindow.getSelectedTagsAsObjects();
            } else if (dockingManager.ActiveContent.GetType() == typeof(DeviceWindow)) {
                selection = deviceWindow.getSelectedDevicesAndGroups();
            } else if (dockingManager.ActiveContent.GetType() == typeof(ChannelWindow)) {
                selection = channelWindow.getSelectedChannels();
            } else if (dockingManager.ActiveContent.GetType() == typeof(ServerBrowser)) {
                selection.Add(serverBrowser.GetSelectedItem());
            }
            copy(selection);
        }

        private void menu_edit_cut_Click(object sender, RoutedEventArgs e) {
            if (dockingManager.ActiveContent == null) {
                return;
            }
            List<object> selection = new List<object>();
            if (dockingManager.ActiveContent.GetType() == typeof(TagWindow)) {
                selection = tagWindow.getSelectedTagsAsObjects();
            } else if (dockingManager.ActiveContent.GetType() == typeof(DeviceWindow)) {
                selection = deviceWindow.getSelectedDevicesAndGroups();
            } else if (dockingManager.ActiveContent.GetType() == typeof(ChannelWindow)) {
                selection = channelWindow.getSelectedChannels();
            } else if (dockingManager.ActiveContent.GetType() == typeof(ServerBrowser)) {
                selection.Add(serverBrowser.GetSelectedItem());
            }
            cut(selection);
        }

        private void menu_edit_properties_Click(object sender, RoutedEventArgs e) {
            ShowPropertiesForSelectedObject();
        }

        private void mainMenu_MouseEnter(object sender, MouseEventArgs e) {
            if (e.OriginalSource.GetType() == typeof(Label)) {
                list1.SelectedItem = ((Label)e.OriginalSource).Parent;
            }
            if (!mouseOverButton) {
                prevStatusbarMessage = currentStatusbarMessage;
            }
            mouseOverButton = true;
            int textId = 0;
            try {
                if (sender.GetType() == typeof(MenuItem)) {
                    textId = int.Parse((sender as MenuItem).Tag.ToString());
                } else if (sender.GetType() == typeof(Button)) {
                    textId = int.Parse((sender as Button).Tag.ToString());
                } else if (sender.GetType() == typeof(System.Windows.Controls.Primitives.ToggleButton)) {
                    textId = int.Parse((sender as System.Windows.Controls.Primitives.ToggleButton).Tag.ToString());
                } else {
                    return;
                }
            } catch {
                return;
            }
            displayInStatusBarButton(ResourceLanguageHandler.getValue(textId));
        }

        private void mainMenu_MouseLeave(object sender, MouseEventArgs e) {
            mouseOverButton = false;
            currentStatusbarMessage = prevStatusbarMessage;
            displayInStatusBar(currentStatusbarMessage);
        }

        private void menu_view_statTags_Checked(object sender, RoutedEventArgs e) {
            ApplicationModel.DisplayStatTags = true;
            stattagBut.IsChecked = true;
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void menu_view_statTags_Unchecked(object sender, RoutedEventArgs e) {
            ApplicationModel.DisplayStatTags = false;
            stattagBut.IsChecked = false;
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void tools_stopServerProcess_Click(object sender, RoutedEventArgs e) {
            StopServerProcess();
        }

        internal void StopServerProcess() {
            ServiceController service = new ServiceController();
            service.MachineName = ".";
            service.ServiceName = "MBus";
            try {
                service.Stop();
            } catch {
            }
            Process[] processes = Process.GetProcessesByName("MBusOPC");
            foreach (Process process in processes) {
                process.Kill();
            }
        }

        private void tools_tools_importtemplate_Click(object sender, RoutedEventArgs e) {
            ChannelModel channel = serverBrowser.getSelectedChannel();
            GroupModel group = serverBrowser.getSelectedGroup();
            DeviceModel device = serverBrowser.getSelectedDevice();
            if (channel != null) {
                MeterTemplateWindow templateWindow = new MeterTemplateWindow(true, channel, group, device);
                templateWindow.Owner = this;
                templateWindow.addObserver(this);
                templateWindow.ShowDialog();
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(1901));
        }

        private void tools_savetemplate_Click(object sender, RoutedEventArgs e) {
            ChannelModel channel = serverBrowser.getSelectedChannel();
            GroupModel group = serverBrowser.getSelectedGroup();
            DeviceModel device = serverBrowser.getSelectedDevice();
            if (device != null) {
                MeterTemplateWindow templateWindow = new MeterTemplateWindow(false, channel, group, device);
                templateWindow.Owner = this;
                templateWindow.addObserver(this);
                templateWindow.ShowDialog();
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(1902));
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            if (!CloseCurrentProject()) {
                e.Cancel = true;
                return;
            }
            SaveWindowSettings();
            finalizeApplication();
        }

        private void menu_view_windows_serverbrowser_Checked(object sender, RoutedEventArgs e) {
            if (ViewReseted) {
                return;
            }
            if (!startingUp) {
                Browser.Items.Add(serverBrowser);
                dockingManager.Anchor(Browser, AnchorStyle.Bottom);
                if (propsWin.State != DockableContentState.Hidden && propsWin.State != DockableContentState.FloatingWindow && propsWin.Parent != null) {
                    dockingManager.Hide(propsWin);
                    dockingManager.Show(propsWin, DockableContentState.None, AnchorStyle.Left);
                    ResizingPanel.SetResizeHeight((DockablePane)propsWin.Parent, new GridLength(0.32, GridUnitType.Star));
                    ResizingPanel.SetResizeWidth((DockablePane)propsWin.Parent, new GridLength(1d, GridUnitType.Star));
                }
                if (tagWindow.State != DockableContentState.Hidden && tagWindow.State != DockableContentState.FloatingWindow && tagWindow.Parent != null) {
                    dockingManager.Hide(tagWindow);
                    dockingManager.Show(tagWindow, DockableContentState.None, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else if (deviceWindow.State != DockableContentState.Hidden && deviceWindow.State != DockableContentState.FloatingWindow && deviceWindow.Parent != null) {
                    dockingManager.Hide(deviceWindow);
                    dockingManager.Show(deviceWindow, DockableContentState.None, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)deviceWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else if (channelWindow.State != DockableContentState.Hidden && channelWindow.State != DockableContentState.FloatingWindow && channelWindow.Parent != null) {
                    dockingManager.Hide(channelWindow);
                    dockingManager.Show(channelWindow, DockableContentState.None, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)channelWindow.Parent, new GridLength(3d, GridUnitType.Star));
                }
                ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                if (ApplicationModel.ProjectPropertiesLoaded && propsWin.DockableStyle == DockableStyle.Dockable) {
                    ResizingPanel.SetResizeHeight(serverBrowser.Parent as DockablePane, new GridLength(0.32, GridUnitType.Star));
                }
                object dummyParent = DummyPane.Parent;
                if (dummyParent != null && dummyParent.GetType() == typeof(ResizingPanel)) {
                    ((ResizingPanel)dummyParent).Children.Remove(DummyPane);
                    dockingManager.Anchor(DummyPane, AnchorStyle.Right);
                }
                ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
                ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                ApplicationModel.ProjectPropertiesLoaded = true;
            }
        }

        private void menu_view_windows_serverbrowser_Unchecked(object sender, RoutedEventArgs e) {
            if (!startingUp) {
                dockingManager.Hide(serverBrowser);
                ApplicationModel.ServerBrowserLoaded = false;
            }
        }

        private void menu_view_windows_explorerwin_Checked(object sender, RoutedEventArgs e) {
            if (ViewReseted) {
                return;
            }
            if (!startingUp) {
                if (serverBrowser.State != DockableContentState.Hidden && serverBrowser.State != DockableContentState.FloatingWindow && serverBrowser.Parent != null) {
                    dockingManager.Hide(serverBrowser);
                    dockingManager.Show(serverBrowser, DockableContentState.None, AnchorStyle.Bottom);
                    ResizingPanel.SetResizeHeight((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                    ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                }
                if (propsWin.State != DockableContentState.Hidden && propsWin.State != DockableContentState.FloatingWindow && propsWin.Parent != null) {
                    dockingManager.Hide(propsWin);
                    dockingManager.Show(propsWin, DockableContentState.None, AnchorStyle.Left);
                    ResizingPanel.SetResizeHeight((DockablePane)propsWin.Parent, new GridLength(0.32, GridUnitType.Star));
                    ResizingPanel.SetResizeWidth((DockablePane)propsWin.Parent, new GridLength(1d, GridUnitType.Star));
                }
                if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(TagWindow)) {
                    ExplorerWin.Items.Add(tagWindow);
                    dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(DeviceWindow)) {
                    ExplorerWin.Items.Add(deviceWindow);
                    dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)deviceWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(ChannelWindow)) {
                    ExplorerWin.Items.Add(channelWindow);
                    dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)channelWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else {
                    ExplorerWin.Items.Add(tagWindow);
                    dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
                }
                if (serverBrowser.Parent != null) {
                    ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                }
                if (ApplicationModel.ProjectPropertiesLoaded && propsWin.DockableStyle == DockableStyle.Dockable) {
                    ResizingPanel.SetResizeHeight(propsWin.Parent as DockablePane, new GridLength(0.32, GridUnitType.Star));
                }
                object dummyParent = DummyPane.Parent;
                if (dummyParent != null && dummyParent.GetType() == typeof(ResizingPanel)) {
                    ((ResizingPanel)dummyParent).Children.Remove(DummyPane);
                    dockingManager.Anchor(DummyPane, AnchorStyle.Right);
                }
                ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
                if (serverBrowser.Parent != null) {
                    ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(0.32, GridUnitType.Star));
                }
                ApplicationModel.ProjectPropertiesLoaded = true;
            }
            ApplicationModel.ExplorerLoaded = true;
        }

        private void menu_view_windows_explorerwin_Unchecked(object sender, RoutedEventArgs e) {
            if (!startingUp) {
                if (LastActiveExplorer != null) {
                    if (LastActiveExplorer.GetType() == typeof(TagWindow)) {
                        dockingManager.Hide(tagWindow);
                    } else if (LastActiveExplorer.GetType() == typeof(DeviceWindow)) {
                        dockingManager.Hide(deviceWindow);
                    } else if (LastActiveExplorer.GetType() == typeof(ChannelWindow)) {
                        dockingManager.Hide(channelWindow);
                    }
                } else {
                    dockingManager.Hide(tagWindow);
                }
            }
            ApplicationModel.ExplorerLoaded = false;
        }

        private void menu_view_windows_projectprops_Checked(object sender, RoutedEventArgs e) {
            if (ViewReseted) {
                return;
            }
            if (!startingUp) {
                if (serverBrowser.State != DockableContentState.Hidden && serverBrowser.State != DockableContentState.FloatingWindow && serverBrowser.Parent != null) {
                    dockingManager.Hide(serverBrowser);
                    dockingManager.Show(serverBrowser, DockableContentState.None, AnchorStyle.Bottom);
                    ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                }
                this.Properties.Items.Add(propsWin);
                dockingManager.Anchor(this.Properties, AnchorStyle.Left);
                ResizingPanel.SetResizeWidth((DockablePane)propsWin.Parent, new GridLength(1d, GridUnitType.Star));
                if (tagWindow.State != DockableContentState.Hidden && tagWindow.State != DockableContentState.FloatingWindow && tagWindow.Parent != null) {
                    dockingManager.Hide(tagWindow);
                    dockingManager.Show(tagWindow, DockableContentState.None, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else if (deviceWindow.State != DockableContentState.Hidden && deviceWindow.State != DockableContentState.FloatingWindow && deviceWindow.Parent != null) {
                    dockingManager.Hide(deviceWindow);
                    dockingManager.Show(deviceWindow, DockableContentState.None, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)deviceWindow.Parent, new GridLength(3d, GridUnitType.Star));
                } else if (channelWindow.State != DockableContentState.Hidden && channelWindow.State != DockableContentState.FloatingWindow && channelWindow.Parent != null) {
                    dockingManager.Hide(channelWindow);
                    dockingManager.Show(channelWindow, DockableContentState.None, AnchorStyle.Right);
                    ResizingPanel.SetResizeWidth((DockablePane)channelWindow.Parent, new GridLength(3d, GridUnitType.Star));
                }
                if (serverBrowser.Parent != null) {
                    ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(3d, GridUnitType.Star));
                    ResizingPanel.SetResizeHeight((DockablePane)serverBrowser.Parent, new GridLength(0.32, GridUnitType.Star));
                }
                if (propsWin.Parent != null && propsWin.DockableStyle == DockableStyle.Dockable) {
                    ResizingPanel.SetResizeHeight(propsWin.Parent as DockablePane, new GridLength(0.32, GridUnitType.Star));
                    ResizingPanel.SetResizeWidth(propsWin.Parent as DockablePane, new GridLength(0.32, GridUnitType.Star));
                }
                object dummyParent = DummyPane.Parent;
                if (dummyParent != null && dummyParent.GetType() == typeof(ResizingPanel)) {
                    ((ResizingPanel)dummyParent).Children.Remove(DummyPane);
                    dockingManager.Anchor(DummyPane, AnchorStyle.Right);
                }
                ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
                if (serverBrowser.Parent != null) {
                    ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                }
                ApplicationModel.ProjectPropertiesLoaded = true;
            }
        }

        private void menu_view_windows_projectprops_Unchecked(object sender, RoutedEventArgs e) {
            if (!startingUp && propsWin != null) {
                dockingManager.Hide(propsWin);
                ApplicationModel.ProjectPropertiesLoaded = false;
            }
        }

        public void menu_view_windows_resetview_Click(object sender, RoutedEventArgs e) {
            if (ApplicationModel.ServerBrowserLoaded || serverBrowser.Parent != null) {
                dockingManager.Hide(serverBrowser);
            }
            Browser.Items.Add(serverBrowser);
            dockingManager.Anchor(Browser, AnchorStyle.Top);
            if (ApplicationModel.ProjectPropertiesLoaded || propsWin.Parent != null) {
                dockingManager.Hide(propsWin);
            }
            this.Properties.Items.Add(propsWin);
            dockingManager.Anchor(this.Properties, AnchorStyle.Left);
            if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(TagWindow)) {
                if (tagWindow.Parent != null) {
                    dockingManager.Hide(tagWindow);
                }
                ExplorerWin.Items.Add(tagWindow);
                dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
            } else if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(DeviceWindow)) {
                if (deviceWindow.Parent != null) {
                    dockingManager.Hide(deviceWindow);
                }
                ExplorerWin.Items.Add(deviceWindow);
                dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                ResizingPanel.SetResizeWidth((DockablePane)deviceWindow.Parent, new GridLength(3d, GridUnitType.Star));
            } else if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(ChannelWindow)) {
                if (channelWindow.Parent != null) {
                    dockingManager.Hide(channelWindow);
                }
                ExplorerWin.Items.Add(channelWindow);
                dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                ResizingPanel.SetResizeWidth((DockablePane)channelWindow.Parent, new GridLength(3d, GridUnitType.Star));
            } else {
                if (tagWindow.Parent != null) {
                    dockingManager.Hide(tagWindow);
                }
                ExplorerWin.Items.Add(tagWindow);
                dockingManager.Anchor(ExplorerWin, AnchorStyle.Right);
                ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
            }
            ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(0.32, GridUnitType.Star));
            object dummyParent = DummyPane.Parent;
            if (dummyParent != null && dummyParent.GetType() == typeof(ResizingPanel)) {
                ((ResizingPanel)dummyParent).Children.Remove(DummyPane);
                dockingManager.Anchor(DummyPane, AnchorStyle.Right);
            }
            ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
            ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(0.32, GridUnitType.Star));
            ApplicationModel.ProjectPropertiesLoaded = true;
            ApplicationModel.ExplorerLoaded = true;
            ApplicationModel.ServerBrowserLoaded = true;
            ViewReseted = true;
            menu_view_windows_explorerwin.IsChecked = true;
            menu_view_windows_projectprops.IsChecked = true;
            menu_view_windows_serverbrowser.IsChecked = true;
            ViewReseted = false;
            ResizingPanel.SetResizeHeight((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
            ResizingPanel.SetResizeWidth((DockablePane)propsWin.Parent, new GridLength(0.32, GridUnitType.Star));
            ResizingPanel.SetResizeHeight((DockablePane)propsWin.Parent, new GridLength(0.32, GridUnitType.Star));
        }

        private void menu_project_rootsettings_Click(object sender, RoutedEventArgs e) {
            ShowPropWin(new RootPropWin(), rootWinheight, rootWinwidth);
        }

        private void tools_logfile_Click(object sender, RoutedEventArgs e) {
            foreach (Window window in Application.Current.Windows) {
                if (window.GetType() == typeof(DebugWindow)) {
                    window.Focus();
                    return;
                }
            }
            DebugWindow debugWindow = new DebugWindow();
            debugWindow.Owner = this;
            debugWindow.addObserver(this);
            debugWindow.ShowDialog();
        }

        private void tools_BackupRestore_Click(object sender, RoutedEventArgs e) {
            new BackupRestoreWindow { Owner = this }.ShowDialog();
        }

        private void menu_edit_undo_Click(object sender, RoutedEventArgs e) {
            ApplicationModel.Undo();
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void menu_edit_redo_Click(object sender, RoutedEventArgs e) {
            ApplicationModel.Redo();
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void undoBut_Click(object sender, RoutedEventArgs e) {
            ApplicationModel.Undo();
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void redoBut_Click(object sender, RoutedEventArgs e) {
            ApplicationModel.Redo();
            update(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void stattagBut_Click(object sender, RoutedEventArgs e) {
            if (stattagBut.IsChecked.Value) {
                menu_view_statTags.IsChecked = true;
                return;
            }
            menu_view_statTags.IsChecked = false;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e) {
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.S) {
                SaveProject();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.O) {
                OpenProject();
            }
            if (e.Key == Key.F1) {
                StartHelp("");
            }
        }

        private void MainWin_SizeChanged(object sender, EventArgs e) {
            if (ApplicationModel.ServerBrowserLoaded || ApplicationModel.ProjectPropertiesLoaded) {
                if (ApplicationModel.ExplorerLoaded) {
                    if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(DeviceWindow)) {
                        if (WindowState == WindowState.Maximized) {
                            ResizingPanel.SetResizeWidth((DockablePane)deviceWindow.Parent, new GridLength(3d, GridUnitType.Star));
                        } else {
                            ResizingPanel.SetResizeWidth((DockablePane)deviceWindow.Parent, new GridLength(3d, GridUnitType.Star));
                        }
                    } else if (LastActiveExplorer != null && LastActiveExplorer.GetType() == typeof(ChannelWindow)) {
                        if (WindowState == WindowState.Maximized) {
                            ResizingPanel.SetResizeWidth((DockablePane)channelWindow.Parent, new GridLength(3d, GridUnitType.Star));
                        } else {
                            ResizingPanel.SetResizeWidth((DockablePane)channelWindow.Parent, new GridLength(3d, GridUnitType.Star));
                        }
                    } else if (WindowState == WindowState.Maximized) {
                        ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
                    } else {
                        ResizingPanel.SetResizeWidth((DockablePane)tagWindow.Parent, new GridLength(3d, GridUnitType.Star));
                    }
                    if (serverBrowser.Parent != null) {
                        ResizingPanel.SetResizeWidth((DockablePane)serverBrowser.Parent, new GridLength(1d, GridUnitType.Star));
                    }
                    if (propsWin.Parent != null) {
                        ResizingPanel.SetResizeWidth((DockablePane)propsWin.Parent, new GridLength(1d, GridUnitType.Star));
                    }
                }
            }
            if (ApplicationModel.ProjectPropertiesLoaded && propsWin.Parent != null && WindowState == WindowState.Maximized) {
                ResizingPanel.SetResizeHeight((DockablePane)propsWin.Parent, new GridLength(0.32, GridUnitType.Star));
            }
            ResizingPanel.SetResizeWidth(DummyPane, new GridLength(0.1));
        }

        private void menu_edit_find_Click(object sender, RoutedEventArgs e) {
            new SearchWindow { Owner = this, ShowInTaskbar = false, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
        }

        private void menu_project_properties_Click(object sender, RoutedEventArgs e) {
            new ProjectWindow { Owner = this, ShowInTaskbar = false, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
        }

        public void UpdateUndo() {
            undoBut.IsEnabled = nrUndos != 0;
            menu_edit_undo.IsEnabled = nrUndos != 0;
        }

        private void ClearUndoAndRedo() {
            ApplicationModel.ClearUndoObjects();
            nrUndos = 0;
            nrRedos = 0;
            UpdateRedo();
            UpdateUndo();
        }

        public void UpdateRedo() {
            redoBut.IsEnabled = nrRedos != 0;
            menu_edit_redo.IsEnabled = nrRedos != 0;
        }

        private void SaveWindowSettings() {
            RegistryKey regKey = ApplicationModel.AppRegKey;
            if (WindowState != WindowState.Maximized) {
                regKey.SetValue(winWidthName, this.ActualWidth);
                regKey.SetValue(winHeightName, this.ActualHeight);
            } else {
                regKey.SetValue(winWidthName, 0, RegistryValueKind.DWord);
                regKey.SetValue(winHeightName, 0, RegistryValueKind.DWord);
            }
            regKey.Close();
        }

        private void ShowPropertiesForSelectedObject() {
            object selected = GetSelectedItem();
            if (selected != null) {
                if (selected.GetType() == typeof(ChannelModel)) {
                    ShowPropWin(new ChannelPropWin(selected as ChannelModel), channelWinheight, channelWinwidth);
                    return;
                }
                if (selected.GetType() == typeof(TagModel)) {
                    ShowPropWin(new TagPropWin(selected as TagModel), tagWinheight, tagWinwidth);
                    return;
                }
                if (selected.GetType() == typeof(DeviceModel)) {
                    ShowPropWin(new DevicePropWin(selected as DeviceModel), deviceWinheight, deviceWinwidth);
                    return;
                }
                if (selected.GetType() == typeof(GroupModel)) {
                    ShowPropWin(new GroupPropWin(selected as GroupModel), groupWinheight, groupWinwidth);
                    return;
                }
                ShowPropWin(new RootPropWin(), rootWinheight, rootWinwidth);
                return;
            }
            ShowPropWin(new RootPropWin(), rootWinheight, rootWinwidth);
        }

        private object GetSelectedItem() {
            object selected = null;
            if (serverBrowser.IsActiveContent) {
                selected = serverBrowser.GetSelectedItem();
            } else if (LastActiveExplorer != null) {
                if (LastActiveExplorer.GetType() == typeof(ChannelWindow) && channelWindow.getSelectedChannels().Count > 0) {
                    selected = channelWindow.getSelectedChannels().First();
                } else if (LastActiveExplorer.GetType() == typeof(TagWindow) && tagWindow.getSelectedTags().Count > 0) {
                    selected = tagWindow.getSelectedTags().First();
                } else if (LastActiveExplorer.GetType() == typeof(DeviceWindow) && deviceWindow.getSelectedDevicesAndGroups().Count > 0) {
                    IList devicesAndGroups = deviceWindow.getSelectedDevicesAndGroups() as IList;
                    if (devicesAndGroups.Count > 0) {
                        selected = devicesAndGroups[0];
                    }
                }
            }
            return selected;
        }

        private void StartHelp(string page) {
            string topic = "";
            try {
                if (page != null && page != "") {
                    topic = page + ".htm";
                } else {
                    topic = "hm_userinterface.htm";
                }
                System.Windows.Forms.HelpProvider helpProvider = new System.Windows.Forms.HelpProvider();
                helpProvider.HelpNamespace = ApplicationModel.AppPath + "\\garvolio.chm";
                System.Windows.Forms.Help.ShowHelp(null, helpProvider.HelpNamespace, System.Windows.Forms.HelpNavigator.Topic, topic);
            } catch (Exception ex) {
                ErrorHandling.HandleException(ex);
            }
        }

        private void finalizeApplication() {
            try {
                bool monitorStopped = false;
                if (tagReader != null && tagReader.IsReading) {
                    monitorStopped = true;
                    tagReader.stopMonitor(monitorStopped);
                }
                if (ServerPrMonThread != null && ServerPrMonThread.IsAlive) {
                    if (!monitorStopped) {
                        monitorStopped = true;
                        tagReader.stopMonitor(monitorStopped);
                    }
                    ServerPrMonThread.Abort();
                }
            } catch {
            }
            RegistryKey regKey = null;
            try {
                try {
                    regKey = ApplicationModel.AppRegKey;
                    regKey.SetValue("Language", CultureManager.CurrentLanguageName);
                } catch {
                }
            } finally {
                regKey.Close();
            }
        }

        public void importCsvFile(string fileName) {
            string previousCsvPath = ApplicationModel.MainProject.CsvPath;
            ApplicationModel.MainProject.CsvPath = fileName;
            ApplicationModel.MainContainer.LoadFromCSV();
            if (!ApplicationModel.MainContainer.ReadSucess) {
                if (previousCsvPath != "") {
                    ApplicationModel.MainProject.CsvPath = previousCsvPath;
                    ApplicationModel.MainContainer.LoadFromCSV();
                    if (!ApplicationModel.MainContainer.ReadSucess) {
                        NewEmptyProject();
                    }
                }
            } else {
                displayInStatusBar(ResourceLanguageHandler.getValue(1526) + fileName);
            }
            ApplicationModel.IsModified = true;
            serverBrowser.updateTreeView();
            propsWin.UpdateProjectValues();
        }

        internal void stopMonitor() {
            if (tagReader != null) {
                tagReader.stopMonitor(false);
                Storyboard storyboard = (Storyboard)this.FindResource("StoryboardMonitor");
                if (storyboard != null) {
                    storyboard.Stop();
                }
            }
        }

        internal void startMonitor() {
            RegistryKey regKey = ApplicationModel.AppRegKey;
            string configurationFile = (string)regKey.GetValue("Configurationfilename");
            string projectXmlPath = (string)regKey.GetValue("ProjectXmlFilePath");
            regKey.Close();
            if (ApplicationModel.IsModified || !ApplicationModel.ProjectExists) {
                Dialogs.ShowWarning(ResourceLanguageHandler.getValue(486));
                return;
            }
            if (configurationFile != ApplicationModel.MainProject.CsvPath || projectXmlPath != ApplicationModel.MainProject.ProjectPath) {
                Dialogs.ShowWarning(ResourceLanguageHandler.getValue(487));
                return;
            }
            try {
                if (tagReader != null) {
                    if (!tagReader.IsReading) {
                        tagReader.beginMonitor(tagWindow.ActiveDevice);
                        new Thread(new ThreadStart(StartMonitorMonitorThread)) { IsBackground = true }.Start();
                    }
                } else {
                    tagReader = new TagReader();
                    tagReader.beginMonitor(tagWindow.ActiveDevice);
                    new Thread(new ThreadStart(StartMonitorMonitorThread)) { IsBackground = true }.Start();
                }
                Storyboard storyboard = (Storyboard)this.FindResource("StoryboardMonitor");
                if (storyboard != null) {
                    storyboard.Begin();
                }
            } catch (Exception ex) {
                StreamWriter writer = new StreamWriter(File.OpenWrite(ApplicationModel.AppPath + "\\..\\out.txt"));
                writer.Write("MESSAGE: " + ex.Message + "\n\r");
                writer.Write("STACK TRACE: " + ex.StackTrace);
                writer.Close();
                Dialogs.ShowWarning(ex.Message);
            }
        }

        private void DropPerformed(object o) {
            if (o.GetType() == typeof(DeviceModel)) {
                if (tagWindow.Parent == null) {
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(479) + " " + ((DeviceModel)o).DeviceName);
                    return;
                }
                addTagsToDevice((DeviceModel)o, tagWindow.getSelectedTags());
                return;
            }
            if (o.GetType() == typeof(GroupModel)) {
                if (deviceWindow.Parent == null) {
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(403) + " " + ((GroupModel)o).GroupName);
                    return;
                }
                addDevicesToGroup((GroupModel)o, deviceWindow.getSelectedDevices());
                return;
            }
            if (o.GetType() == typeof(ChannelModel)) {
                if (deviceWindow.Parent == null) {
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(404) + " " + ((ChannelModel)o).ChannelName);
                    return;
                }
                addGroupsAndDevicesToChannel((ChannelModel)o, deviceWindow.getSelectedDevicesAndGroups());
            }
        }

        private void addTagsToDevice(DeviceModel device, List<TagModel> tagsToAdd) {
            List<object> addedTags = new List<object>();
            foreach (TagModel tag in tagsToAdd) {
                if (device.ContainsTag(tag.TagName)) {
                    Dialogs.ShowError(device.DeviceName + " " + ResourceLanguageHandler.getValue(475) + " " + tag.TagName + ".");
                } else {
                    TagModel newTag = (TagModel)tag.Clone();
                    newTag.ChannelName = device.ChannelName;
                    newTag.GroupName = device.GroupName;
                    newTag.DeviceName = device.DeviceName;
                    device.PutTag(newTag.TagName, newTag);
                    addedTags.Add(newTag);
                }
            }
            UndoObject undoObject = new UndoObject(addedTags, Actions.CopyPaste);
            ApplicationModel.AddUndoObject(undoObject);
        }

        private void addDevicesToGroup(GroupModel _group, List<DeviceModel> devicesToAdd) {
            List<object> addedDevices = new List<object>();
            foreach (DeviceModel device in devicesToAdd) {
                if (_group.ContainsDevice(device.DeviceName)) {
                    Dialogs.ShowError(_group.GroupName + " " + ResourceLanguageHandler.getValue(475) + " " + device.DeviceName + ".");
                } else {
                    DeviceModel newDevice = (DeviceModel)device.Clone();
                    newDevice.ChannelName = _group.ChannelName;
                    newDevice.GroupName = _group.GroupName;
                    _group.PutDevice(newDevice.DeviceName, newDevice);
                    addedDevices.Add(newDevice);
                }
            }
            UndoObject undoObject = new UndoObject(addedDevices, Actions.CopyPaste);
            ApplicationModel.AddUndoObject(undoObject);
        }

        private void addGroupsAndDevicesToChannel(ChannelModel channel, ICollection groupsAndDevicesToAdd) {
            List<object> addedItems = new List<object>();
            foreach (object item in groupsAndDevicesToAdd) {
                if (item.GetType() == typeof(DeviceModel)) {
                    bool deviceExists = channel.ContainsDevice(((DeviceModel)item).DeviceName);
                    if (deviceExists) {
                        Dialogs.ShowError(channel.ChannelName + " " + ResourceLanguageHandler.getValue(476) + " " + ((DeviceModel)item).DeviceName + ".");
                    } else {
                        DeviceModel newDevice = (DeviceModel)((DeviceModel)item).Clone();
                        newDevice.ChannelName = channel.ChannelName;
                        newDevice.GroupName = "";
                        channel.PutDevice(newDevice.DeviceName, newDevice);
                        addedItems.Add(newDevice);
                    }
                } else if (item.GetType() == typeof(GroupModel)) {
                    bool groupExists = channel.ContainsGroup(((GroupModel)item).GroupName);
                    if (groupExists) {
                        Dialogs.ShowError(channel.ChannelName + " " + ResourceLanguageHandler.getValue(477) + " " + ((GroupModel)item).GroupName + ".");
                    } else {
                        GroupModel newGroup = (GroupModel)((GroupModel)item).Clone();
                        newGroup.ChannelName = channel.ChannelName;
                        channel.PutGroup(newGroup.GroupName, newGroup);
                        addedItems.Add(newGroup);
                    }
                }
            }
            UndoObject undoObject = new UndoObject(addedItems, Actions.CopyPaste);
            ApplicationModel.AddUndoObject(undoObject);
        }

        public void updateLanguage() {
            serverBrowser.updateLanguage();
            tagWindow.updateLanguage();
            deviceWindow.updateLanguage();
            channelWindow.updateLanguage();
            propsWin.updateLanguage();
        }

        public void updateMenuLanguage(MenuItem i) {
            try {
                System.Windows.Data.Binding binding = i.GetBindingExpression(HeaderedItemsControl.HeaderProperty).ParentBinding;
                System.Windows.Data.ObjectDataProvider provider = (System.Windows.Data.ObjectDataProvider)binding.Source;
                provider.Refresh();
                foreach (object item in i.Items) {
                    if (item.GetType() == typeof(MenuItem)) {
                        MenuItem subItem = (MenuItem)item;
                        updateMenuLanguage(subItem);
                    }
                }
            } catch (Exception) {
            }
        }

        public void OpenProject() {
            if (!CloseCurrentProject()) {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = ResourceLanguageHandler.getValue(210);
            dialog.Title = ResourceLanguageHandler.getValue(240);
            if (dialog.ShowDialog().Value) {
                NewEmptyProject();
                ApplicationModel.ProjectExists = true;
                ApplicationModel.MainProject.ProjectName = ProjectHandler.convertFromPathToName(dialog.FileName);
                ApplicationModel.MainProject.Load(dialog.FileName);
                ApplicationModel.MainContainer.LoadFromCSV();
                if (ApplicationModel.IsModBus) {
                    ApplicationModel.MainContainer.LoadFromModBusCSV();
                } else if (regH != null && regH.IsLoaded) {
                    dockingManager.Hide(regH);
                }
                propsWin.load();
                propsWin.UpdateProjectValues();
                serverBrowser.updateTreeView();
                _ViewModel.PathWorkingProject = dialog.FileName;
                displayInStatusBar(ResourceLanguageHandler.getValue(1532) + dialog.FileName);
                tagWindow.UpdateModbusColumn();
                ClearUndoAndRedo();
                ApplicationModel.IsModified = false;
            }
        }

        public void NewEmptyProject() {
            ApplicationModel.ProjectExists = false;
            ProjectHandler project = new ProjectHandler();
            project.addObserver(this);
            ApplicationModel.MainProject = project;
            ApplicationModel.MainProjectName = ResourceLanguageHandler.getValue(301);
            ProjectProperties projectProperties = new ProjectProperties();
            projectProperties.addObserver(this);
            projectProperties.updateLanguage();
            propsWin = projectProperties;
            NewProjectPropWin(propsWin);
            ApplicationModel.MainContainer.Clear();
            ApplicationModel.ClearUndoObjects();
            nrRedos = 0;
            nrUndos = 0;
            serverBrowser.updateTreeView();
            tagWindow.ClearTagWin();
            deviceWindow.ClearDeviceWin();
            channelWindow.ClearChannelWin();
            tagWindow.UpdateModbusColumn();
        }

        public void SaveProject() {
            try {
                if (ApplicationModel.MainProject.IsActiveProject()) {
                    MessageBoxResult answer = Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(494), ResourceLanguageHandler.getValue(460));
                    if (answer != MessageBoxResult.Yes) {
                        return;
                    }
                }
                if (!ApplicationModel.ProjectExists) {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\VelnoZa\\MBus OPC Server";
                    Directory.CreateDirectory(dialog.InitialDirectory);
                    dialog.Title = ResourceLanguageHandler.getValue(200);
                    dialog.FileName = ApplicationModel.MainProject.ProjectName;
                    dialog.Filter = ResourceLanguageHandler.getValue(210);
                    if (dialog.ShowDialog().Value) {
                        if (ApplicationModel.IsModBus || ApplicationModel.IsMBusAscii) {
                            string projectName = dialog.SafeFileName.Replace(".xml", "");
                            if (!InputValidator.ValidateFilename900(projectName)) {
                                return;
                            }
                        }
                        ApplicationModel.MainProject.ProjectPath = dialog.FileName;
                        ApplicationModel.MainProject.Created = DateTime.Now.ToString();
                        ApplicationModel.MainProject.Modified = DateTime.Now.ToString();
                        if (ApplicationModel.MainProject.CsvPath == null || ApplicationModel.MainProject.CsvPath == "") {
                            ApplicationModel.MainProject.CsvPath = dialog.FileName.Replace(".xml", ".csv");
                        }
                        if (ApplicationModel.IsModBus) {
                            if (ApplicationModel.MainProject.ModBusPath == null || ApplicationModel.MainProject.ModBusPath == "") {
                                ApplicationModel.MainProject.ModBusPath = dialog.FileName.Replace(".xml", "") + "_Mbus2Modbus.csv";
                            }
                        }
                        ApplicationModel.ProjectExists = true;
                        ApplicationModel.MainProject.ProjectName = ProjectHandler.convertFromPathToName(dialog.FileName);
                        ApplicationModel.MainProject.Save();
                        _ViewModel.PathWorkingProject = dialog.FileName;
                        displayInStatusBar(ResourceLanguageHandler.getValue(1539));
                    }
                } else {
                    if (ApplicationModel.MainProject.CsvPath == null || ApplicationModel.MainProject.CsvPath == "") {
                        ApplicationModel.MainProject.CsvPath = ApplicationModel.MainProject.ProjectPath.Replace(".xml", ".csv");
                    }
                    string expectedCsvPath = ApplicationModel.MainProject.ProjectPath.Replace(".xml", ".csv");
                    if (ApplicationModel.MainProject.CsvPath != expectedCsvPath) {
                        MessageBoxResult renameAnswer = Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(420), ResourceLanguageHandler.getValue(460));
                        if (renameAnswer != MessageBoxResult.Yes) {
                            return;
                        }
                        ApplicationModel.MainProject.CsvPath = expectedCsvPath;
                    }
                    if (ApplicationModel.IsModBus || ApplicationModel.IsMBusAscii) {
                        string fileName = Path.GetFileNameWithoutExtension(ApplicationModel.MainProject.ProjectPath);
                        if (!InputValidator.ValidateFilename900(fileName)) {
                            return;
                        }
                        fileName = Path.GetFileNameWithoutExtension(ApplicationModel.MainProject.CsvPath);
                        if (!InputValidator.ValidateFilename900(fileName)) {
                            return;
                        }
                    }
                    string csvTempPath = "";
                    string modbusTempPath = "";
                    if (File.Exists(ApplicationModel.MainProject.CsvPath)) {
                        string csvBackupPath = ApplicationModel.MainProject.ProjectPath.Replace(".xml", ".bak");
                        csvTempPath = ApplicationModel.MainProject.ProjectPath.Replace(".xml", ".tmp");
                        if (File.Exists(csvBackupPath)) {
                            if (File.Exists(csvTempPath)) {
                                File.Delete(csvTempPath);
                            }
                            RenameFile(csvBackupPath, csvTempPath);
                            RenameFile(ApplicationModel.MainProject.CsvPath, csvBackupPath);
                        } else {
                            RenameFile(ApplicationModel.MainProject.CsvPath, csvBackupPath);
                        }
                    }
                    if (ApplicationModel.IsModBus) {
                        if (ApplicationModel.MainProject.ModBusPath == null || ApplicationModel.MainProject.ModBusPath == "") {
                            ApplicationModel.MainProject.ModBusPath = ApplicationModel.MainProject.ProjectPath.Replace(".xml", "") + "_Mbus2Modbus.csv";
                        }
                        if (File.Exists(ApplicationModel.MainProject.ModBusPath)) {
                            string modbusBackupPath = ApplicationModel.MainProject.ModBusPath.Replace(".csv", ".bak");
                            modbusTempPath = ApplicationModel.MainProject.ModBusPath.Replace(".csv", ".tmp");
                            if (File.Exists(modbusBackupPath)) {
                                if (File.Exists(modbusTempPath)) {
                                    File.Delete(modbusTempPath);
                                }
                                RenameFile(modbusBackupPath, modbusTempPath);
                                RenameFile(ApplicationModel.MainProject.ModBusPath, modbusBackupPath);
                            } else {
                                RenameFile(ApplicationModel.MainProject.ModBusPath, modbusBackupPath);
                            }
                        }
                    }
                    ApplicationModel.MainProject.Modified = DateTime.Now.ToString();
                    ApplicationModel.MainProject.Save();
                    displayInStatusBar(ResourceLanguageHandler.getValue(1539));
                    if (File.Exists(ApplicationModel.MainProject.CsvPath) && File.Exists(csvTempPath)) {
                        File.Delete(csvTempPath);
                    }
                    if (File.Exists(ApplicationModel.MainProject.ModBusPath) && File.Exists(modbusTempPath)) {
                        File.Delete(modbusTempPath);
                    }
                }
                ApplicationModel.IsModified = false;
                propsWin.UpdateProjectValues();
            } catch (Exception ex) {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(400) + " " + ex.Message);
            }
        }

        private void displayInStatusBar(string message) {
            if (mouseOverButton) {
                prevStatusbarMessage = message;
                return;
            }
            currentStatusbarMessage = message;
            statusBarLabel.Text = message;
        }

        private void displayInStatusBarButton(string message) {
            statusBarLabel.Text = message;
        }

        private void StartServerProcessMonitorThread() {
            try {
                while (true) {
                    Process[] processes = Process.GetProcessesByName("MBusOPC");
                    if (processes.Length != 0) {
                        _ViewModel.ServerRunning = true;
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                            serverProcessLabel.Text = ResourceLanguageHandler.getValue(1701);
                        }));
                    } else {
                        _ViewModel.ServerRunning = false;
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                            serverProcessLabel.Text = ResourceLanguageHandler.getValue(1701);
                        }));
                    }
                    Thread.Sleep(500);
                }
            } catch (Exception) {
            }
        }

        private void NewProjectCreated() {
            switch (ApplicationModel.CurrentProjectType) {
            case ProjectType.Modbus:
                Dialogs.ShowInformation(ResourceLanguageHandler.getValue(1541));
                displayInStatusBar(ResourceLanguageHandler.getValue(1541));
                break;
            case ProjectType.MbusOPC:
                if (regH != null && regH.IsLoaded) {
                    dockingManager.Hide(regH);
                }
                Dialogs.ShowInformation(ResourceLanguageHandler.getValue(1540));
                displayInStatusBar(ResourceLanguageHandler.getValue(1540));
                break;
            case ProjectType.MbusAscii:
                Dialogs.ShowInformation(ResourceLanguageHandler.getValue(1556));
                displayInStatusBar(ResourceLanguageHandler.getValue(1556));
                break;
            }
            if (tagWindow != null) {
                tagWindow.UpdateModbusColumn();
            }
        }

        private void StartMonitorMonitorThread() {
            try {
                int waitCount = 0;
                while (waitCount < 100 && !tagReader.IsReading) {
                    waitCount++;
                    Thread.Sleep(100);
                }
                while (tagReader.IsReading) {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        ApplicationModel.MonitorRunning = true;
                    }));
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        monitorLabel.Text = ResourceLanguageHandler.getValue(1700);
                    }));
                    Thread.Sleep(500);
                }
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                    ApplicationModel.MonitorRunning = false;
                }));
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                    monitorLabel.Text = ResourceLanguageHandler.getValue(1700);
                }));
            } catch (Exception ex) {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                    Dialogs.ShowError(ex.Message);
                }));
            }
        }

        private void ReadLicensInfoThread() {
            try {
                bool noLicense;
                int highestLevel = 0;
                if (LicenseHandler._ReadSoftwareLicense(0) == 0 && LicenseHandler._ReadUSBFlashLicense(0) == 0 && LicenseHandler._ReadSentinelLicense(0) == 0) {
                    noLicense = true;
                } else {
                    int softwareLevel = LicenseHandler._ReadSoftwareLicense(1);
                    int usbFlashLevel = LicenseHandler._ReadUSBFlashLicense(1);
                    int sentinelLevel = LicenseHandler._ReadSentinelLicense(1);
                    highestLevel = softwareLevel > highestLevel ? softwareLevel : highestLevel;
                    highestLevel = usbFlashLevel > highestLevel ? usbFlashLevel : highestLevel;
                    highestLevel = sentinelLevel > highestLevel ? sentinelLevel : highestLevel;
                    noLicense = false;
                }
                if (noLicense) {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        ApplicationModel.IsDemo = true;
                    }));
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        Dialogs.ShowWarning(ResourceLanguageHandler.getValue(717) + "\r\n\r\n" + ResourceLanguageHandler.getValue(489) + " " + 30 + " " + ResourceLanguageHandler.getValue(490) + " " + 1 + " " + ResourceLanguageHandler.getValue(491) + " " + 5 + " " + ResourceLanguageHandler.getValue(468));
                    }));
                } else if (highestLevel < 2) {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        ApplicationModel.IsDemo = true;
                    }));
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        Dialogs.ShowWarning(ResourceLanguageHandler.getValue(716));
                    }));
                }
                FindAndViewLicensInfoForStatusBar();
            } catch (Exception ex) {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                    Dialogs.ShowError(ex.Message);
                }));
            }
        }

        public void FindAndViewLicensInfoForStatusBar() {
            int level = 0;
            if (LicenseHandler._ReadSoftwareLicense(0) == 0 && LicenseHandler._ReadUSBFlashLicense(0) == 0 && LicenseHandler._ReadSentinelLicense(0) == 0) {
                _ViewModel.License = ResourceLanguageHandler.getValue(723);
                _ViewModel.TotChannels = 1;
                _ViewModel.TotDevices = 5;
                return;
            }
            int softwareLevel = 0;
            int usbFlashLevel = 0;
            int sentinelLevel = 0;
            if (LicenseHandler._ReadSoftwareLicense(0) != 0) {
                level = LicenseHandler._ReadSoftwareLicense(1);
                softwareLevel = level < 1 ? 1 : level;
            }
            if (LicenseHandler._ReadUSBFlashLicense(0) != 0) {
                level = LicenseHandler._ReadUSBFlashLicense(1);
                usbFlashLevel = level < 1 ? 1 : level;
            }
            if (LicenseHandler._ReadSentinelLicense(0) != 0) {
                level = LicenseHandler._ReadSentinelLicense(1);
                sentinelLevel = level < 1 ? 1 : level;
            }
            level = 2;
            level = softwareLevel > 0 && softwareLevel < level ? softwareLevel : level;
            level = usbFlashLevel > 0 && usbFlashLevel < level ? usbFlashLevel : level;
            level = sentinelLevel > 0 && sentinelLevel < level ? sentinelLevel : level;
            if (level < 2) {
                _ViewModel.License = ResourceLanguageHandler.getValue(724) + "?";
            } else {
                _ViewModel.License = ResourceLanguageHandler.getValue(724);
            }
            _ViewModel.TotChannels = LicenseHandler._ReadSoftwareLicense(2) + LicenseHandler._ReadUSBFlashLicense(2) + LicenseHandler._ReadSentinelLicense(2);
            _ViewModel.TotDevices = LicenseHandler._ReadSoftwareLicense(3) + LicenseHandler._ReadUSBFlashLicense(3) + LicenseHandler._ReadSentinelLicense(3);
        }

        private bool CloseCurrentProject() {
            if (ApplicationModel.IsModified) {
                MessageBoxResult answer = Dialogs.ShowYesNoCancel(ResourceLanguageHandler.getValue(497), ResourceLanguageHandler.getValue(460));
                if (answer == MessageBoxResult.Yes) {
                    SaveProject();
                    return true;
                }
                if (answer == MessageBoxResult.Cancel) {
                    return false;
                }
            }
            return true;
        }

        private void SplashDisplayer() {
            Window splash = new SplashScreen();
            splash.Show();
            Thread splashThread = new Thread(new ParameterizedThreadStart(SplashWaiter));
            splashThread.Start(splash);
        }

        private void SplashWaiter(object w) {
            Thread.Sleep(3000);
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                ((Window)w).Close();
            }));
        }

        private void WindowHasBeenClosed(DockableContent dc) {
            foreach (DockableContent content in dockingManager.DockableContents) {
                if (dc == content) {
                    if (content.GetType() == typeof(TagWindow) || content.GetType() == typeof(DeviceWindow) || content.GetType() == typeof(ChannelWindow)) {
                        ApplicationModel.ExplorerLoaded = false;
                        menu_view_windows_explorerwin.IsChecked = false;
                    } else if (content.GetType() == typeof(ServerBrowser)) {
                        ApplicationModel.ServerBrowserLoaded = false;
                        menu_view_windows_serverbrowser.IsChecked = false;
                    } else if (content.GetType() == typeof(ProjectProperties)) {
                        ApplicationModel.ProjectPropertiesLoaded = false;
                        menu_view_windows_projectprops.IsChecked = false;
                    }
                }
            }
        }

        private void HideWindow(Window window) {
            window.Close();
        }

        private void HideWindow(DockableContent win) {
            if (dockingManager.ActiveContent != null) {
                DockableContent active = dockingManager.ActiveContent as DockableContent;
                if (active.Parent != null && active == win && ((DockablePane)active.Parent).Parent != null) {
                    DockablePane pane = (DockablePane)active.Parent;
                    if (pane.Parent.GetType() == typeof(DockableFloatingWindow)) {
                        ((DockableFloatingWindow)pane.Parent).Close();
                    } else if (pane.Parent.GetType() == typeof(ResizingPanel)) {
                        ((ResizingPanel)pane.Parent).Children.Remove(pane);
                    } else if (pane.Parent.GetType() == typeof(DocumentPaneResizingPanel)) {
                        ((DocumentPaneResizingPanel)pane.Parent).Children.Remove(pane);
                    }
                }
            } else {
                foreach (DockableContent content in dockingManager.DockableContents) {
                    if (content.Parent != null && content == win && ((DockablePane)content.Parent).Parent != null) {
                        DockablePane pane = (DockablePane)content.Parent;
                        if (pane.Parent.GetType() == typeof(DockableFloatingWindow)) {
                            ((DockableFloatingWindow)pane.Parent).Close();
                        } else if (pane.Parent.GetType() == typeof(ResizingPanel)) {
                            ((ResizingPanel)pane.Parent).Children.Remove(pane);
                        } else if (pane.Parent.GetType() == typeof(DocumentPaneResizingPanel)) {
                            ((DocumentPaneResizingPanel)pane.Parent).Children.Remove(pane);
                        }
                    }
                }
            }
            this.Focus();
        }

        private void ShowExplorerWin(DockableContent explrWin) {
            foreach (DockableContent content in dockingManager.DockableContents) {
                if (content.GetType() == typeof(ChannelWindow) || content.GetType() == typeof(DeviceWindow) || content.GetType() == typeof(TagWindow)) {
                    if (content.Parent != null) {
                        DockablePane pane = (DockablePane)content.Parent;
                        pane.Items.Clear();
                        pane.Items.Add(explrWin);
                    }
                }
            }
        }

        private void ShowPropWin(Window propWin, int height, int width) {
            propWin.Owner = this;
            propWin.ShowInTaskbar = false;
            propWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (propWin.GetType() == typeof(TagPropWin)) {
                ((TagPropWin)propWin).addObserver(this);
            } else if (propWin.GetType() == typeof(DevicePropWin)) {
                ((DevicePropWin)propWin).addObserver(this);
            } else if (propWin.GetType() == typeof(GroupPropWin)) {
                ((GroupPropWin)propWin).addObserver(this);
            } else if (propWin.GetType() == typeof(ChannelPropWin)) {
                ((ChannelPropWin)propWin).addObserver(this);
            } else if (propWin.GetType() == typeof(RootPropWin)) {
                ((RootPropWin)propWin).addObserver(this);
            }
            propWin.ShowDialog();
        }

        private void NewProjectPropWin(ProjectProperties propWin) {
            foreach (DockableContent content in dockingManager.DockableContents) {
                if (content.GetType() == typeof(ProjectProperties)) {
                    DockablePane oldPane = (DockablePane)propWin.Parent;
                    if (oldPane != null) {
                        oldPane.Items.Clear();
                    }
                    DockablePane pane = (DockablePane)content.Parent;
                    if (pane != null) {
                        pane.Items.Clear();
                        pane.Items.Add(propWin);
                        break;
                    }
                }
            }
            propWin.UpdateProjectValues();
        }

        private void newChannel() {
            if (ApplicationModel.CurrentProjectType == ProjectType.Unspecified) {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(405));
                return;
            }
            ChannelPropWin channelPropWin = new ChannelPropWin();
            ShowPropWin(channelPropWin, channelWinheight, channelWinwidth);
        }

        private void newTag() {
            DeviceModel device = tagWindow.ActiveDevice;
            if (device != null) {
                TagPropWin tagPropWin = new TagPropWin(device.ChannelName, device.GroupName, device.DeviceName);
                ShowPropWin(tagPropWin, tagWinheight, tagWinwidth);
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(463));
        }

        private void newGroup() {
            ChannelModel channel = serverBrowser.getSelectedChannel();
            if (channel != null) {
                GroupPropWin groupPropWin = new GroupPropWin(channel.ChannelName);
                ShowPropWin(groupPropWin, groupWinheight, groupWinwidth);
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(464));
        }

        private void newDevice() {
            ChannelModel channel = serverBrowser.getSelectedChannel();
            GroupModel group = serverBrowser.getSelectedGroup();
            if (channel != null) {
                DevicePropWin devicePropWin;
                if (group != null) {
                    devicePropWin = new DevicePropWin(channel.ChannelName, group.GroupName);
                } else {
                    devicePropWin = new DevicePropWin(channel.ChannelName, "");
                }
                ShowPropWin(devicePropWin, deviceWinheight, deviceWinwidth);
                return;
            }
            Dialogs.ShowError(ResourceLanguageHandler.getValue(462));
        }

        private void copy(List<object> copyList) {
            ApplicationModel.IsCut = false;
            ApplicationModel.ObjectsToCopy = copyList;
            displayInStatusBar(ApplicationModel.ObjectsToCopy.Count + " " + ResourceLanguageHandler.getValue(1525));
        }

        private void paste(object target, ChannelModel selectedChannel, GroupModel selectedGroup, DeviceModel selectedDevice) {
            List<object> cutObjects = new List<object>();
            List<object> pastedObjects = new List<object>();
            foreach (object item in ApplicationModel.ObjectsToCopy) {
                if (item.GetType() == typeof(DeviceModel)) {
                    DeviceModel device = item as DeviceModel;
                    if (target != null && target.GetType() == typeof(ChannelModel)) {
                        if (ApplicationModel.IsCut) {
                            pastedObjects.Add(device.Clone());
                            ApplicationModel.MainContainer.CutAndPasteDevice(device, (ChannelModel)target, null);
                            cutObjects.Add(device);
                            continue;
                        }
                        pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteDevice(device, (ChannelModel)target, null));
                        continue;
                    }
                    if (target != null && target.GetType() == typeof(GroupModel)) {
                        GroupModel targetGroup = target as GroupModel;
                        ChannelModel groupChannel = ApplicationModel.MainContainer.Root.GetChannel(targetGroup.ChannelName);
                        if (ApplicationModel.IsCut) {
                            pastedObjects.Add(device.Clone());
                            ApplicationModel.MainContainer.CutAndPasteDevice(device, groupChannel, targetGroup);
                            cutObjects.Add(device);
                            continue;
                        }
                        pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteDevice(device, groupChannel, targetGroup));
                        continue;
                    }
                    if (target != null && target.GetType() == typeof(DeviceModel)) {
                        GroupModel parentGroup = selectedGroup;
                        if (parentGroup != null) {
                            ChannelModel parentChannel = ApplicationModel.MainContainer.Root.GetChannel(parentGroup.ChannelName);
                            if (ApplicationModel.IsCut) {
                                pastedObjects.Add(device.Clone());
                                ApplicationModel.MainContainer.CutAndPasteDevice(device, parentChannel, parentGroup);
                                cutObjects.Add(device);
                                continue;
                            }
                            pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteDevice(device, parentChannel, parentGroup));
                            continue;
                        }
                        ChannelModel channel = selectedChannel;
                        if (ApplicationModel.IsCut) {
                            pastedObjects.Add(device.Clone());
                            ApplicationModel.MainContainer.CutAndPasteDevice(device, channel, null);
                            cutObjects.Add(device);
                            continue;
                        }
                        pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteDevice(device, channel, null));
                        continue;
                    }
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(401) + " " + item.ToString() + " " + ResourceLanguageHandler.getValue(402) + " " + target.ToString() + ".");
                    ApplicationModel.IsCut = false;
                    return;
                }
                if (item.GetType() == typeof(GroupModel)) {
                    if (target.GetType() == typeof(ChannelModel)) {
                        if (ApplicationModel.IsCut) {
                            pastedObjects.Add(((GroupModel)item).Clone());
                            ApplicationModel.MainContainer.CutAndPasteGroup(item as GroupModel, (ChannelModel)target);
                            cutObjects.Add(item);
                        } else {
                            pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteGroup(item as GroupModel, (ChannelModel)target));
                        }
                    } else if (target.GetType() == typeof(DeviceModel) || target.GetType() == typeof(GroupModel)) {
                        if (ApplicationModel.IsCut) {
                            pastedObjects.Add(((GroupModel)item).Clone());
                            ApplicationModel.MainContainer.CutAndPasteGroup(item as GroupModel, selectedChannel);
                            cutObjects.Add(item);
                        } else {
                            pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteGroup(item as GroupModel, selectedChannel));
                        }
                    }
                } else if (item.GetType() == typeof(TagModel)) {
                    if (target.GetType() == typeof(DeviceModel)) {
                        if (ApplicationModel.IsCut) {
                            pastedObjects.Add(((TagModel)item).Clone());
                            ApplicationModel.MainContainer.CutAndPasteTag(item as TagModel, (DeviceModel)target);
                            cutObjects.Add(item);
                            continue;
                        }
                        pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteTag(item as TagModel, (DeviceModel)target));
                        continue;
                    }
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(401) + " " + item.ToString() + " " + ResourceLanguageHandler.getValue(402) + " " + target.ToString() + ".");
                    ApplicationModel.IsCut = false;
                    return;
                } else if (item.GetType() == typeof(ChannelModel)) {
                    if (ApplicationModel.IsCut) {
                        pastedObjects.Add(((ChannelModel)item).Clone());
                        ApplicationModel.MainContainer.CutAndPasteChannel((ChannelModel)item);
                        cutObjects.Add(item);
                    } else {
                        pastedObjects.Add(ApplicationModel.MainContainer.CopyAndPasteChannel((ChannelModel)item));
                    }
                }
            }
            UndoObject undoObject = new UndoObject(pastedObjects, cutObjects, ApplicationModel.IsCut ? Actions.CutPaste : Actions.CopyPaste);
            ApplicationModel.AddUndoObject(undoObject);
            displayInStatusBar(ApplicationModel.ObjectsToCopy.Count + " " + ResourceLanguageHandler.getValue(1523));
            ApplicationModel.IsCut = false;
        }

        private void cut(List<object> cutList) {
            ApplicationModel.IsCut = false;
            ApplicationModel.ObjectsToCopy = cutList;
            ApplicationModel.IsCut = true;
            displayInStatusBar(ApplicationModel.ObjectsToCopy.Count + " " + ResourceLanguageHandler.getValue(1524));
        }

        private void TagWriteButton_Click(object sender, RoutedEventArgs e) {
            TagModel tag = TagWindow.Instance.TagPropertiesList.SelectedItem as TagModel;
            if (tag != null) {
                tag.Write(TextWriteData.Text);
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GarvoLio;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MainWin = ((MbusOpcServerInterface.MainWindow)(target));
            
            #line 13 "..\..\MainWindow.xaml"
            this.MainWin.KeyDown += new System.Windows.Input.KeyEventHandler(this.Window_KeyDown);
            
            #line default
            #line hidden
            
            #line 13 "..\..\MainWindow.xaml"
            this.MainWin.AddHandler(System.Windows.Input.Mouse.MouseDownEvent, new System.Windows.Input.MouseButtonEventHandler(this.MainWin_MouseDown));
            
            #line default
            #line hidden
            
            #line 13 "..\..\MainWindow.xaml"
            this.MainWin.Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);
            
            #line default
            #line hidden
            return;
            case 2:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.mainMenu = ((System.Windows.Controls.Menu)(target));
            return;
            case 5:
            this.menu_file = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 6:
            this.menu_file_new = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 7:
            this.menu_file_new_mbus = ((System.Windows.Controls.MenuItem)(target));
            
            #line 201 "..\..\MainWindow.xaml"
            this.menu_file_new_mbus.Click += new System.Windows.RoutedEventHandler(this.menu_project_new_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            this.menu_file_new_modbus = ((System.Windows.Controls.MenuItem)(target));
            
            #line 203 "..\..\MainWindow.xaml"
            this.menu_file_new_modbus.Click += new System.Windows.RoutedEventHandler(this.menu_project_new_Click);
            
            #line default
            #line hidden
            return;
            case 9:
            this.menu_file_new_mbus_ascii = ((System.Windows.Controls.MenuItem)(target));
            
            #line 205 "..\..\MainWindow.xaml"
            this.menu_file_new_mbus_ascii.Click += new System.Windows.RoutedEventHandler(this.menu_project_new_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.menu_file_open = ((System.Windows.Controls.MenuItem)(target));
            
            #line 209 "..\..\MainWindow.xaml"
            this.menu_file_open.Click += new System.Windows.RoutedEventHandler(this.menu_file_open_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            this.menu_file_save = ((System.Windows.Controls.MenuItem)(target));
            
            #line 211 "..\..\MainWindow.xaml"
            this.menu_file_save.Click += new System.Windows.RoutedEventHandler(this.menu_file_save_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            this.menu_file_saveAs = ((System.Windows.Controls.MenuItem)(target));
            
            #line 214 "..\..\MainWindow.xaml"
            this.menu_file_saveAs.Click += new System.Windows.RoutedEventHandler(this.menu_file_saveAs_Click);
            
            #line default
            #line hidden
            return;
            case 13:
            this.menu_file_getActive = ((System.Windows.Controls.MenuItem)(target));
            
            #line 217 "..\..\MainWindow.xaml"
            this.menu_file_getActive.Click += new System.Windows.RoutedEventHandler(this.menu_file_getActive_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            this.menu_file_setActive = ((System.Windows.Controls.MenuItem)(target));
            
            #line 219 "..\..\MainWindow.xaml"
            this.menu_file_setActive.Click += new System.Windows.RoutedEventHandler(this.menu_file_setActive_Click);
            
            #line default
            #line hidden
            return;
            case 15:
            this.menu_file_exit = ((System.Windows.Controls.MenuItem)(target));
            
            #line 221 "..\..\MainWindow.xaml"
            this.menu_file_exit.Click += new System.Windows.RoutedEventHandler(this.menu_file_exit_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            this.menu_edit = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 17:
            this.menu_edit_undo = ((System.Windows.Controls.MenuItem)(target));
            
            #line 226 "..\..\MainWindow.xaml"
            this.menu_edit_undo.Click += new System.Windows.RoutedEventHandler(this.menu_edit_undo_Click);
            
            #line default
            #line hidden
            return;
            case 18:
            this.menu_edit_redo = ((System.Windows.Controls.MenuItem)(target));
            
            #line 228 "..\..\MainWindow.xaml"
            this.menu_edit_redo.Click += new System.Windows.RoutedEventHandler(this.menu_edit_redo_Click);
            
            #line default
            #line hidden
            return;
            case 19:
            this.menu_edit_cut = ((System.Windows.Controls.MenuItem)(target));
            
            #line 230 "..\..\MainWindow.xaml"
            this.menu_edit_cut.Click += new System.Windows.RoutedEventHandler(this.menu_edit_cut_Click);
            
            #line default
            #line hidden
            return;
            case 20:
            this.menu_edit_copy = ((System.Windows.Controls.MenuItem)(target));
            
            #line 232 "..\..\MainWindow.xaml"
            this.menu_edit_copy.Click += new System.Windows.RoutedEventHandler(this.menu_edit_copy_Click);
            
            #line default
            #line hidden
            return;
            case 21:
            this.menu_edit_paste = ((System.Windows.Controls.MenuItem)(target));
            
            #line 234 "..\..\MainWindow.xaml"
            this.menu_edit_paste.Click += new System.Windows.RoutedEventHandler(this.menu_edit_paste_Click);
            
            #line default
            #line hidden
            return;
            case 22:
            this.menu_edit_find = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 23:
            this.menu_project = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 24:
            this.menu_insert_channel = ((System.Windows.Controls.MenuItem)(target));
            
            #line 241 "..\..\MainWindow.xaml"
            this.menu_insert_channel.Click += new System.Windows.RoutedEventHandler(this.menu_insert_channel_Click);
            
            #line default
            #line hidden
            return;
            case 25:
            this.menu_insert_group = ((System.Windows.Controls.MenuItem)(target));
            
            #line 243 "..\..\MainWindow.xaml"
            this.menu_insert_group.Click += new System.Windows.RoutedEventHandler(this.menu_insert_group_Click);
            
            #line default
            #line hidden
            return;
            case 26:
            this.menu_insert_device = ((System.Windows.Controls.MenuItem)(target));
            
            #line 245 "..\..\MainWindow.xaml"
            this.menu_insert_device.Click += new System.Windows.RoutedEventHandler(this.menu_insert_device_Click);
            
            #line default
            #line hidden
            return;
            case 27:
            this.menu_insert_tag = ((System.Windows.Controls.MenuItem)(target));
            
            #line 247 "..\..\MainWindow.xaml"
            this.menu_insert_tag.Click += new System.Windows.RoutedEventHandler(this.menu_insert_tag_Click);
            
            #line default
            #line hidden
            return;
            case 28:
            this.menu_project_importcsv = ((System.Windows.Controls.MenuItem)(target));
            
            #line 250 "..\..\MainWindow.xaml"
            this.menu_project_importcsv.Click += new System.Windows.RoutedEventHandler(this.menu_project_importcsv_Click);
            
            #line default
            #line hidden
            return;
            case 29:
            this.menu_project_exportcsv = ((System.Windows.Controls.MenuItem)(target));
            
            #line 252 "..\..\MainWindow.xaml"
            this.menu_project_exportcsv.Click += new System.Windows.RoutedEventHandler(this.menu_project_exportcsv_Click);
            
            #line default
            #line hidden
            return;
            case 30:
            this.menu_project_rootsettings = ((System.Windows.Controls.MenuItem)(target));
            
            #line 254 "..\..\MainWindow.xaml"
            this.menu_project_rootsettings.Click += new System.Windows.RoutedEventHandler(this.menu_project_rootsettings_Click);
            
            #line default
            #line hidden
            return;
            case 31:
            this.menu_project_properties = ((System.Windows.Controls.MenuItem)(target));
            
            #line 256 "..\..\MainWindow.xaml"
            this.menu_project_properties.Click += new System.Windows.RoutedEventHandler(this.menu_project_properties_Click);
            
            #line default
            #line hidden
            return;
            case 32:
            this.menu_template = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 33:
            this.tools_importtemplate = ((System.Windows.Controls.MenuItem)(target));
            
            #line 263 "..\..\MainWindow.xaml"
            this.tools_importtemplate.Click += new System.Windows.RoutedEventHandler(this.tools_tools_importtemplate_Click);
            
            #line default
            #line hidden
            return;
            case 34:
            this.tools_savetemplate = ((System.Windows.Controls.MenuItem)(target));
            
            #line 265 "..\..\MainWindow.xaml"
            this.tools_savetemplate.Click += new System.Windows.RoutedEventHandler(this.tools_savetemplate_Click);
            
            #line default
            #line hidden
            return;
            case 35:
            this.menu_tools = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 36:
            this.tools_license = ((System.Windows.Controls.MenuItem)(target));
            
            #line 272 "..\..\MainWindow.xaml"
            this.tools_license.Click += new System.Windows.RoutedEventHandler(this.tools_license_Click);
            
            #line default
            #line hidden
            return;
            case 37:
            this.tools_language = ((System.Windows.Controls.MenuItem)(target));
            
            #line 274 "..\..\MainWindow.xaml"
            this.tools_language.Click += new System.Windows.RoutedEventHandler(this.tools_language_Click);
            
            #line default
            #line hidden
            return;
            case 38:
            this.tools_registers = ((System.Windows.Controls.MenuItem)(target));
            
            #line 276 "..\..\MainWindow.xaml"
            this.tools_registers.Click += new System.Windows.RoutedEventHandler(this.tools_registers_Click);
            
            #line default
            #line hidden
            return;
            case 39:
            this.tools_logfile = ((System.Windows.Controls.MenuItem)(target));
            
            #line 279 "..\..\MainWindow.xaml"
            this.tools_logfile.Click += new System.Windows.RoutedEventHandler(this.tools_logfile_Click);
            
            #line default
            #line hidden
            return;
            case 40:
            this.tools_monitor = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 41:
            this.tools_stopmonitor = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 42:
            this.tools_stopServerProcess = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 43:
            this.tools_BackupRestore = ((System.Windows.Controls.MenuItem)(target));
            
            #line 286 "..\..\MainWindow.xaml"
            this.tools_BackupRestore.Click += new System.Windows.RoutedEventHandler(this.tools_BackupRestore_Click);
            
            #line default
            #line hidden
            return;
            case 44:
            this.tools_enableQuickWrite = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 45:
            this.menu_view = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 46:
            this.menu_view_statTags = ((System.Windows.Controls.MenuItem)(target));
            
            #line 297 "..\..\MainWindow.xaml"
            this.menu_view_statTags.Checked += new System.Windows.RoutedEventHandler(this.menu_view_statTags_Checked);
            
            #line default
            #line hidden
            
            #line 298 "..\..\MainWindow.xaml"
            this.menu_view_statTags.Unchecked += new System.Windows.RoutedEventHandler(this.menu_view_statTags_Unchecked);
            
            #line default
            #line hidden
            return;
            case 47:
            this.menu_view_windows = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 48:
            this.menu_view_windows_serverbrowser = ((System.Windows.Controls.MenuItem)(target));
            
            #line 301 "..\..\MainWindow.xaml"
            this.menu_view_windows_serverbrowser.Checked += new System.Windows.RoutedEventHandler(this.menu_view_windows_serverbrowser_Checked);
            
            #line default
            #line hidden
            
            #line 302 "..\..\MainWindow.xaml"
            this.menu_view_windows_serverbrowser.Unchecked += new System.Windows.RoutedEventHandler(this.menu_view_windows_serverbrowser_Unchecked);
            
            #line default
            #line hidden
            return;
            case 49:
            this.menu_view_windows_explorerwin = ((System.Windows.Controls.MenuItem)(target));
            
            #line 305 "..\..\MainWindow.xaml"
            this.menu_view_windows_explorerwin.Checked += new System.Windows.RoutedEventHandler(this.menu_view_windows_explorerwin_Checked);
            
            #line default
            #line hidden
            
            #line 306 "..\..\MainWindow.xaml"
            this.menu_view_windows_explorerwin.Unchecked += new System.Windows.RoutedEventHandler(this.menu_view_windows_explorerwin_Unchecked);
            
            #line default
            #line hidden
            return;
            case 50:
            this.menu_view_windows_projectprops = ((System.Windows.Controls.MenuItem)(target));
            
            #line 309 "..\..\MainWindow.xaml"
            this.menu_view_windows_projectprops.Checked += new System.Windows.RoutedEventHandler(this.menu_view_windows_projectprops_Checked);
            
            #line default
            #line hidden
            
            #line 310 "..\..\MainWindow.xaml"
            this.menu_view_windows_projectprops.Unchecked += new System.Windows.RoutedEventHandler(this.menu_view_windows_projectprops_Unchecked);
            
            #line default
            #line hidden
            return;
            case 51:
            this.menu_view_windows_resetview = ((System.Windows.Controls.MenuItem)(target));
            
            #line 312 "..\..\MainWindow.xaml"
            this.menu_view_windows_resetview.Click += new System.Windows.RoutedEventHandler(this.menu_view_windows_resetview_Click);
            
            #line default
            #line hidden
            return;
            case 52:
            this.menu_help = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 53:
            this.menu_help_help = ((System.Windows.Controls.MenuItem)(target));
            
            #line 317 "..\..\MainWindow.xaml"
            this.menu_help_help.Click += new System.Windows.RoutedEventHandler(this.menu_help_help_Click);
            
            #line default
            #line hidden
            return;
            case 54:
            this.menu_help_about = ((System.Windows.Controls.MenuItem)(target));
            
            #line 319 "..\..\MainWindow.xaml"
            this.menu_help_about.Click += new System.Windows.RoutedEventHandler(this.menu_help_about_Click);
            
            #line default
            #line hidden
            return;
            case 55:
            this.MainToolBar = ((System.Windows.Controls.ToolBar)(target));
            return;
            case 56:
            this.newProjBut = ((System.Windows.Controls.Button)(target));
            
            #line 326 "..\..\MainWindow.xaml"
            this.newProjBut.Click += new System.Windows.RoutedEventHandler(this.newProjBut_Click);
            
            #line default
            #line hidden
            
            #line 327 "..\..\MainWindow.xaml"
            this.newProjBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 328 "..\..\MainWindow.xaml"
            this.newProjBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 57:
            this.popup1 = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 58:
            this.list1 = ((System.Windows.Controls.ListBox)(target));
            return;
            case 59:
            this.toolbar_project_mbus = ((System.Windows.Controls.Label)(target));
            
            #line 352 "..\..\MainWindow.xaml"
            this.toolbar_project_mbus.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.newMbusBut_Click);
            
            #line default
            #line hidden
            
            #line 353 "..\..\MainWindow.xaml"
            this.toolbar_project_mbus.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 354 "..\..\MainWindow.xaml"
            this.toolbar_project_mbus.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 60:
            this.toolbar_project_modbus = ((System.Windows.Controls.Label)(target));
            
            #line 357 "..\..\MainWindow.xaml"
            this.toolbar_project_modbus.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.newModbusBut_Click);
            
            #line default
            #line hidden
            
            #line 358 "..\..\MainWindow.xaml"
            this.toolbar_project_modbus.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 359 "..\..\MainWindow.xaml"
            this.toolbar_project_modbus.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 61:
            this.toolbar_project_mbus_ascii = ((System.Windows.Controls.Label)(target));
            
            #line 362 "..\..\MainWindow.xaml"
            this.toolbar_project_mbus_ascii.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.newMbusAsciiBut_Click);
            
            #line default
            #line hidden
            
            #line 363 "..\..\MainWindow.xaml"
            this.toolbar_project_mbus_ascii.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 364 "..\..\MainWindow.xaml"
            this.toolbar_project_mbus_ascii.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 62:
            this.openProjBut = ((System.Windows.Controls.Button)(target));
            
            #line 381 "..\..\MainWindow.xaml"
            this.openProjBut.Click += new System.Windows.RoutedEventHandler(this.openProjBut_Click);
            
            #line default
            #line hidden
            
            #line 382 "..\..\MainWindow.xaml"
            this.openProjBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 383 "..\..\MainWindow.xaml"
            this.openProjBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 63:
            this.saveProjBut = ((System.Windows.Controls.Button)(target));
            
            #line 385 "..\..\MainWindow.xaml"
            this.saveProjBut.Click += new System.Windows.RoutedEventHandler(this.saveProjBut_Click);
            
            #line default
            #line hidden
            
            #line 386 "..\..\MainWindow.xaml"
            this.saveProjBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 387 "..\..\MainWindow.xaml"
            this.saveProjBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 64:
            this.saveProjAsBut = ((System.Windows.Controls.Button)(target));
            
            #line 389 "..\..\MainWindow.xaml"
            this.saveProjAsBut.Click += new System.Windows.RoutedEventHandler(this.menu_file_saveAs_Click);
            
            #line default
            #line hidden
            
            #line 390 "..\..\MainWindow.xaml"
            this.saveProjAsBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 391 "..\..\MainWindow.xaml"
            this.saveProjAsBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 65:
            this.delBut = ((System.Windows.Controls.Button)(target));
            
            #line 395 "..\..\MainWindow.xaml"
            this.delBut.Click += new System.Windows.RoutedEventHandler(this.delBut_Click);
            
            #line default
            #line hidden
            
            #line 396 "..\..\MainWindow.xaml"
            this.delBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 397 "..\..\MainWindow.xaml"
            this.delBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 66:
            this.undoBut = ((System.Windows.Controls.Button)(target));
            
            #line 399 "..\..\MainWindow.xaml"
            this.undoBut.Click += new System.Windows.RoutedEventHandler(this.undoBut_Click);
            
            #line default
            #line hidden
            
            #line 400 "..\..\MainWindow.xaml"
            this.undoBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 401 "..\..\MainWindow.xaml"
            this.undoBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 67:
            this.redoBut = ((System.Windows.Controls.Button)(target));
            
            #line 403 "..\..\MainWindow.xaml"
            this.redoBut.Click += new System.Windows.RoutedEventHandler(this.redoBut_Click);
            
            #line default
            #line hidden
            
            #line 404 "..\..\MainWindow.xaml"
            this.redoBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 405 "..\..\MainWindow.xaml"
            this.redoBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 68:
            this.searchButton = ((System.Windows.Controls.Button)(target));
            
            #line 409 "..\..\MainWindow.xaml"
            this.searchButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 410 "..\..\MainWindow.xaml"
            this.searchButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 69:
            this.cutBut = ((System.Windows.Controls.Button)(target));
            
            #line 412 "..\..\MainWindow.xaml"
            this.cutBut.Click += new System.Windows.RoutedEventHandler(this.menu_edit_cut_Click);
            
            #line default
            #line hidden
            
            #line 413 "..\..\MainWindow.xaml"
            this.cutBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 414 "..\..\MainWindow.xaml"
            this.cutBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 70:
            this.copyBut = ((System.Windows.Controls.Button)(target));
            
            #line 416 "..\..\MainWindow.xaml"
            this.copyBut.Click += new System.Windows.RoutedEventHandler(this.menu_edit_copy_Click);
            
            #line default
            #line hidden
            
            #line 417 "..\..\MainWindow.xaml"
            this.copyBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 418 "..\..\MainWindow.xaml"
            this.copyBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 71:
            this.pasteBut = ((System.Windows.Controls.Button)(target));
            
            #line 420 "..\..\MainWindow.xaml"
            this.pasteBut.Click += new System.Windows.RoutedEventHandler(this.menu_edit_paste_Click);
            
            #line default
            #line hidden
            
            #line 421 "..\..\MainWindow.xaml"
            this.pasteBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 422 "..\..\MainWindow.xaml"
            this.pasteBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 72:
            this.propertiesBut = ((System.Windows.Controls.Button)(target));
            
            #line 424 "..\..\MainWindow.xaml"
            this.propertiesBut.Click += new System.Windows.RoutedEventHandler(this.menu_edit_properties_Click);
            
            #line default
            #line hidden
            
            #line 425 "..\..\MainWindow.xaml"
            this.propertiesBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 426 "..\..\MainWindow.xaml"
            this.propertiesBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 73:
            this.channelBut = ((System.Windows.Controls.Button)(target));
            
            #line 428 "..\..\MainWindow.xaml"
            this.channelBut.Click += new System.Windows.RoutedEventHandler(this.channelBut_Click);
            
            #line default
            #line hidden
            
            #line 429 "..\..\MainWindow.xaml"
            this.channelBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 430 "..\..\MainWindow.xaml"
            this.channelBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 74:
            this.groupBut = ((System.Windows.Controls.Button)(target));
            
            #line 432 "..\..\MainWindow.xaml"
            this.groupBut.Click += new System.Windows.RoutedEventHandler(this.groupBut_Click);
            
            #line default
            #line hidden
            
            #line 433 "..\..\MainWindow.xaml"
            this.groupBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 434 "..\..\MainWindow.xaml"
            this.groupBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 75:
            this.deviceBut = ((System.Windows.Controls.Button)(target));
            
            #line 436 "..\..\MainWindow.xaml"
            this.deviceBut.Click += new System.Windows.RoutedEventHandler(this.deviceBut_Click);
            
            #line default
            #line hidden
            
            #line 437 "..\..\MainWindow.xaml"
            this.deviceBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 438 "..\..\MainWindow.xaml"
            this.deviceBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 76:
            this.tagBut = ((System.Windows.Controls.Button)(target));
            
            #line 440 "..\..\MainWindow.xaml"
            this.tagBut.Click += new System.Windows.RoutedEventHandler(this.tagBut_Click);
            
            #line default
            #line hidden
            
            #line 441 "..\..\MainWindow.xaml"
            this.tagBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 442 "..\..\MainWindow.xaml"
            this.tagBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 77:
            this.stattagBut = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 444 "..\..\MainWindow.xaml"
            this.stattagBut.Click += new System.Windows.RoutedEventHandler(this.stattagBut_Click);
            
            #line default
            #line hidden
            
            #line 446 "..\..\MainWindow.xaml"
            this.stattagBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 447 "..\..\MainWindow.xaml"
            this.stattagBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 78:
            this.stattagButImg = ((System.Windows.Controls.Image)(target));
            return;
            case 79:
            this.playBut = ((System.Windows.Controls.Button)(target));
            
            #line 456 "..\..\MainWindow.xaml"
            this.playBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 457 "..\..\MainWindow.xaml"
            this.playBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 80:
            this.stopBut = ((System.Windows.Controls.Button)(target));
            
            #line 460 "..\..\MainWindow.xaml"
            this.stopBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 461 "..\..\MainWindow.xaml"
            this.stopBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 81:
            this.helpBut = ((System.Windows.Controls.Button)(target));
            
            #line 463 "..\..\MainWindow.xaml"
            this.helpBut.Click += new System.Windows.RoutedEventHandler(this.helpBut_Click);
            
            #line default
            #line hidden
            
            #line 464 "..\..\MainWindow.xaml"
            this.helpBut.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 465 "..\..\MainWindow.xaml"
            this.helpBut.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 82:
            this.ToolbarWrite = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 83:
            this.TagWriteButton = ((System.Windows.Controls.Button)(target));
            
            #line 471 "..\..\MainWindow.xaml"
            this.TagWriteButton.Click += new System.Windows.RoutedEventHandler(this.TagWriteButton_Click);
            
            #line default
            #line hidden
            
            #line 472 "..\..\MainWindow.xaml"
            this.TagWriteButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
            
            #line default
            #line hidden
            
            #line 473 "..\..\MainWindow.xaml"
            this.TagWriteButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 84:
            this.TextWriteData = ((System.Windows.Controls.TextBox)(target));
            return;
            case 85:
            this.dataType = ((System.Windows.Controls.Label)(target));
            return;
            case 86:
            this.itemId = ((System.Windows.Controls.Label)(target));
            return;
            case 87:
            this.statusBar = ((System.Windows.Controls.Primitives.StatusBar)(target));
            return;
            case 88:
            this.ServerRect = ((System.Windows.Controls.Border)(target));
            return;
            case 89:
            this.serverProcessLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 90:
            this.MonitorRect = ((System.Windows.Controls.Border)(target));
            return;
            case 91:
            this.monitorLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 92:
            this.ActiveRect = ((System.Windows.Controls.Border)(target));
            return;
            case 93:
            this.statusBarLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 94:
            this.dockingManager = ((AvalonDock.DockingManager)(target));
            return;
            case 95:
            this.MainResizePanel = ((AvalonDock.ResizingPanel)(target));
            return;
            case 96:
            this.centerResizePanel = ((AvalonDock.ResizingPanel)(target));
            return;
            case 97:
            this.Browser = ((AvalonDock.DockablePane)(target));
            return;
            case 98:
            this.Properties = ((AvalonDock.DockablePane)(target));
            return;
            case 99:
            this.ExplorerWin = ((AvalonDock.DockablePane)(target));
            return;
            case 100:
            this.DummyPane = ((AvalonDock.DocumentPane)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            if ((connectionId == 4)) {
                System.Windows.EventSetter eventSetter;
                eventSetter = new System.Windows.EventSetter();
                
                #line 292 "..\..\MainWindow.xaml"
                eventSetter.Event = System.Windows.UIElement.MouseEnterEvent;
                
                #line default
                #line hidden
                
                #line 292 "..\..\MainWindow.xaml"
                eventSetter.Handler = new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseEnter);
                
                #line default
                #line hidden
                ((System.Windows.Style)(target)).Setters.Add(eventSetter);
                eventSetter = new System.Windows.EventSetter();
                
                #line 293 "..\..\MainWindow.xaml"
                eventSetter.Event = System.Windows.UIElement.MouseLeaveEvent;
                
                #line default
                #line hidden
                
                #line 293 "..\..\MainWindow.xaml"
                eventSetter.Handler = new System.Windows.Input.MouseEventHandler(this.mainMenu_MouseLeave);
                
                #line default
                #line hidden
                ((System.Windows.Style)(target)).Setters.Add(eventSetter);
            }
        }
    }
}
