using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using MbusOpcServerInterface.CSVParser;
using System.Collections.ObjectModel;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
    public class VmTemplateWindow : VmBase, IDataErrorInfo
    {

        #region member variables
        private string _PathTemplates;
        private ObservableCollection<DirectoryInfo> _Groups = new ObservableCollection<DirectoryInfo>();
        private DirectoryInfo _SelectedGroup;
        
        private TemplateModel _SelectedTemplate;
        private List<TemplateModel> _Templates = new List<TemplateModel>();

        private List<TagModel> _TemplateTags;

        public ChannelModel _Channel { get; set; }
        public GroupModel _Group { get; set; }
        public DeviceModel _Device { get; set; }
        private List<int> _NewAddressRanges = new List<int>();
        private string _PriAddressText = "1";
        private string _SecAddressText = "";
        private string _DevicePath = "Channel.Group.Device";
        private String _TemplateDescription = "";
        private string _DeviceName = "";
        private int _NumberOfDevices = 0;
        private bool _ModbusAutoGenerate = true;
        private int _ModbusStart = 0;
        private int _ModbusOffset = 1;
        private bool _CanImport = false;
        private bool _PrimaryAddress = true;
        private bool _SecondaryAddress = false;
        private bool _CanSave = false;
        private string _NewTemplateName = "";
        private string _NewTemplateDesc = "";
        
        
        private Dictionary<string, string> _ErrorCollection = new Dictionary<string, string>();
        #endregion member variables

        #region Constructor
        /// <summary>
        /// Template root comes from the "PathTemplates" registry value, otherwise the Templates
        /// folder under EnvPath. If the registry read throws, the path stays null and ListAllGroups
        /// later lists nothing.
        /// </summary>
        public VmTemplateWindow()
        {
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = ApplicationModel.AppRegKey;
                Object o = key.GetValue("PathTemplates");
                if (o != null)
                {
                    _PathTemplates = o.ToString();
                }
                else
                {
                    _PathTemplates = ApplicationModel.EnvPath + "\\Templates";
                }

            }
            catch (Exception e)
            {
                ErrorHandling.HandleException(e);
            }
            finally
            {
                if (key != null) key.Close();
            }
        }

        public void Init(ChannelModel channel, GroupModel group, DeviceModel device)
        {
            _Channel = channel;
            _Group = group;
            _Device = device;

            ListAllGroups();
        }
        #endregion Constructor

        #region Properties
        public string PathTemplates
        {
            get { return _PathTemplates; }
            set
            {
                _PathTemplates = value;
                SendPropertyChanged("PathTemplates");
            }
        }

        /// <summary>
        /// Stores all groups in the templates directory. 
        /// These groups are simply subdirectories in that directory.
        /// </summary>
        public ObservableCollection<DirectoryInfo> Groups
        {
            get { return _Groups; }
            set
            {
                _Groups = value;
            }
        }

        public List<TemplateModel> Templates
        {
            get { return _Templates; }
            set
            {
                _Templates = value;
                SendPropertyChanged("Templates");
            }
        }

        public List<int> NewAddressRanges
        {
            get { return _NewAddressRanges; }
            set
            {
                _NewAddressRanges = value;
                SendPropertyChanged("NewAddressRanges");
            }
        }


        public string PriAddressText
        {
            get { return _PriAddressText; }
            set
            {
                _PriAddressText = value;
                SendPropertyChanged("PriAddressText");
            }
        }

        public string SecAddressText
        {
            get { return _SecAddressText; }
            set { _SecAddressText = value; }
        }

        public string DevicePath
        {
            get { return _DevicePath; }
            set
            {
                _DevicePath = value;
                SendPropertyChanged("DevicePath");
            }
        }

        /// <summary>
        /// Changing the group reloads its template list and clears the selected template, which in
        /// turn clears the description and import state.
        /// </summary>
        public DirectoryInfo SelectedGroup
        {
            get { return _SelectedGroup; }
            set
            {
                _SelectedGroup = value;
                ListAllTemplates(value);
                SelectedTemplate = null;
                SendPropertyChanged("CanImport");
                SendPropertyChanged("CanSave");
            }
        }

        public TemplateModel SelectedTemplate
        {
            get { return _SelectedTemplate; }
            // Selecting a template parses its file only to show the description; a parse failure
            // gives an empty description but still allows import.
            set
            {
                _SelectedTemplate = value;
                if (value != null)
                {
                    try
                    {
                        String path = SelectedTemplate.FilePath;
                        DeviceModel templateDevice = new DeviceModel();
                        CSVHandler csvHandler = new CSVHandler(path);
                        csvHandler.ParseTemplate(ref templateDevice, path, 0);
                        TemplateDescription = templateDevice.TemplateDescription;
                    }
                    catch (Exception e)
                    {
                        TemplateDescription = "";
                    }
                    CanImport = true;
                }
                else
                {
                    TemplateDescription = "";
                    CanImport = false;
                }
            }
        }

        public string TemplateDescription
        {
            get { return _TemplateDescription; }
            set
            {
                _TemplateDescription = value;
                SendPropertyChanged("TemplateDescription");
            }
        }

        public List<TagModel> TemplateTags
        {
            get { return _TemplateTags; }
            set
            {
                _TemplateTags = value;
                SendPropertyChanged("TemplateTags");
            }
        }

        public string DeviceName
        {
            get { return _DeviceName; }
            set
            {
                _DeviceName = value;
                SendPropertyChanged("DeviceName");
                SendPropertyChanged("CanImport");
            }
        }

        public int NumberOfDevices
        {
            get { return _NumberOfDevices; }
            set
            {
                _NumberOfDevices = value;
                SendPropertyChanged("NumberOfDevices");
            }
        }

        public bool ModbusAutoGenerate
        {
            get { return _ModbusAutoGenerate; }
            set
            {
                _ModbusAutoGenerate = value;
                SendPropertyChanged("ModbusAutoGenerate");
            }
        }

        public int ModbusStart
        {
            get { return _ModbusStart; }
            set { _ModbusStart = value; }
        }

        public int ModbusOffset
        {
            get { return _ModbusOffset; }
            set { _ModbusOffset = value; }
        }

        /// <summary>
        /// The setter's value is not read back; the getter works out the result each time. Primary
        /// addressing also needs at least one parsed address, and Error must be empty.
        /// </summary>
        public bool CanImport
        {
            get
            {
                if (SelectedTemplate == null)
                {
                    return false;
                }
                else if (PrimaryAddress)
                    return (NewAddressRanges.Count > 0) && (SelectedTemplate.Name != "") && (DeviceName != "") && (this.Error == "");
                else
                    return (SelectedTemplate.Name != "") && (DeviceName != "") && (this.Error == "");
            }
            set
            {
                _CanImport = value;
                SendPropertyChanged("CanImport");
            }
        }

        public System.Windows.Visibility IsModbus
        {
            get
            {
                if (ApplicationModel.IsModBus)
                {
                    return System.Windows.Visibility.Visible;
                }
                else
                {
                    return System.Windows.Visibility.Collapsed;
                }
            }
        }

        public bool PrimaryAddress
        {
            get { return _PrimaryAddress; }
            set
            {
                _PrimaryAddress = value;
                SendPropertyChanged("PrimaryAddress");
            }
        }

        public bool SecondaryAddress
        {
            get { return _SecondaryAddress; }
            set
            {
                _SecondaryAddress = value;
                SendPropertyChanged("SecondaryAddress");

            }
        }

        public bool CanSave
        {
            get
            {
                if (SelectedGroup != null && NewTemplateName != "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                _CanSave = value;
                SendPropertyChanged("CanSave");
            }
        }

        public string NewTemplateName
        {
            get { return _NewTemplateName; }
            set
            {
                _NewTemplateName = value;
                SendPropertyChanged("NewTemplateName");
                SendPropertyChanged("CanSave");

            }
        }


        public string NewTemplateDesc
        {
            get { return _NewTemplateDesc; }
            set
            {
                _NewTemplateDesc = value;
                SendPropertyChanged("NewTemplateDesc");
                SendPropertyChanged("CanSave");

            }
        }
        #endregion Properties

        #region Methods
        public void ListAllGroups()
        {
            try
            {
                Groups.Clear();
                DirectoryInfo templateRoot = new DirectoryInfo(_PathTemplates);
                // Each subdirectory of the template root is a group, apart from ".svn".
                foreach (DirectoryInfo group in templateRoot.GetDirectories())
                {

                    if (group.Name != ".svn")
                    {
                        Groups.Add(group);
                    }
                }

            }
            catch (Exception e)
            {

            }
            SendPropertyChanged("Groups");
            SelectedGroup = null;
        }

        private void ListAllTemplates(DirectoryInfo groupFolder)
        {
            List<TemplateModel> templates = new List<TemplateModel>();
            if (groupFolder != null)
            {
                
                foreach (FileInfo file in groupFolder.GetFiles())
                {
                    if (file.Name.EndsWith(".tpl"))
                    {
                        TemplateModel template = new TemplateModel();
                        // Underscores are doubled, presumably so a WPF label shows them literally
                        // instead of as access keys, e.g. "heat_meter.tpl" shows as "heat_meter".
                        String fileName = file.Name.Replace(".tpl", "");
                        fileName = fileName.Replace("_", "__");
                        template.Name = fileName;
                        template.FilePath = file.FullName;
                        templates.Add(template);
                    }
                }

            }
            Templates = templates;
        } 

        public void ShowTemplateData()
        {
            try
            {
                String path = SelectedTemplate.FilePath;
                DeviceModel templateDevice = new DeviceModel();
                CSVHandler csvHandler = new CSVHandler(path);
                csvHandler.ParseTemplate(ref templateDevice, path, 0);
                TemplateTags = templateDevice.Tags;
            }
            catch (Exception e)
            {

            }
        }

        public void DeleteTemplate()
        {
            if (Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(1229) + "\r\n" + SelectedTemplate.FilePath, ResourceLanguageHandler.getValue(1225)) == System.Windows.MessageBoxResult.Yes)
            {
                String path = SelectedTemplate.FilePath;	
			    if (File.Exists(path))
			    {
                    File.Delete(path);
                    ListAllTemplates(SelectedGroup);  
			    }
            }
        }

        /// <summary>
        /// Parses a comma list of single addresses and ranges, e.g. "1,5-7,x" gives [1,5,6,7].
        /// Ranges need start &lt; end, so "7-5" and "5-5" are dropped; duplicates are kept and
        /// spaces are accepted by TryParse.
        /// </summary>
        private List<int> GetAddressRanges(string addresses)
        {
            int start, end;
            List<int> addressRanges = new List<int>();
            string[] addressParts = addresses.Split(',');
            foreach (String address in addressParts)
            {
                    if (address.Contains('-'))
                    {
                    string[] boundaries = address.Split('-');
                    if (Int32.TryParse(boundaries[0], out start) && Int32.TryParse(boundaries[1], out end) && start < end)
                    {
                        while (start != end)
                        {
                            addressRanges.Add(start);
                            start++;
                        }
                        addressRanges.Add(end);
                    }
                }
                else
                {
                    int x;
                    if (Int32.TryParse(address, out x))
                    {
                        addressRanges.Add(x);
                    }
                }
            }
            return addressRanges;
        }

        /// <summary>
        /// One device is made per parsed primary address, or NumberOfDevices copies when secondary
        /// addressing is on. Each gets the next free "(n)" suffix after the entered name.
        /// </summary>
        public void Import()
        {
            DeviceModel newDevice = null;
            int newModStart = ModbusStart;
            int register;
            int lowestRegister;
            int shift;
            ApplicationModel.IsModified = true;
            String path = SelectedTemplate.FilePath;

            int numberOfTimes = 0;
            if (!PrimaryAddress)
            {
                numberOfTimes = NumberOfDevices;
            }
            else
            {
                numberOfTimes = NewAddressRanges.Count;
            }

            for (int i = 0; i < numberOfTimes; i++)
            {
                String NewName = DeviceName + " (" + genNextNewNr(DeviceName) + ")";
                if (PrimaryAddress)
                    newDevice = ApplicationModel.MainContainer.ReadTemplateIntoContainer(path, _Channel, _Group, NewName, NewAddressRanges[i].ToString(), i * ModbusOffset);
                else
                    newDevice = ApplicationModel.MainContainer.ReadTemplateIntoContainer(path, _Channel, _Group, NewName, null, ModbusOffset * i);

                // Registers are renumbered so the lowest register of device i becomes ModbusStart
                // + i*ModbusOffset. Example: start 100, offset 10, template registers 5 and 8 give
                // 100,103 then 110,113. Convert.ToUInt16 throws on text that is not a number from
                // 0 to 65535.
                if (ApplicationModel.IsModBus && ModbusAutoGenerate)
                {
                    lowestRegister = 65535;
                    foreach (TagModel TagMod in newDevice.Tags)
                    {
                        if (TagMod.ModBusRegister != "")
                        {
                            register = Convert.ToUInt16(TagMod.ModBusRegister);
                            if (register <= lowestRegister)
                            {
                                lowestRegister = register;
                            }
                        }
                    }
                    shift = lowestRegister - newModStart;

                    foreach (TagModel tm in newDevice.Tags)
                    {
                        if (tm.ModBusRegister != "")
                            tm.ModBusRegister = String.Format("{0}", Convert.ToUInt16(tm.ModBusRegister) - shift);

                    }
                    newModStart = newModStart + ModbusOffset;
                }
            }

        }

        /// <summary>
        /// Returns one more than the highest "(n)" among devices whose name starts with baseName in
        /// the group, or in the channel if there is no group. Example: "Meter (2)" and "Meter (5)"
        /// give 6. A name that cannot be parsed, such as the bare base name, counts as 1, and any
        /// other failure returns 0.
        /// </summary>
        public int genNextNewNr(String baseName)
        {
            try
            {
                IEnumerable<DeviceModel> devices;
                if (_Group != null)
                    devices = _Group.Devices;
                else
                    devices = _Channel.Devices;

                IEnumerable<string> results = from n in devices
                                              where n.DeviceName.StartsWith(baseName)
                                              select n.DeviceName;
                int lastNumber = 0;


                foreach (string s in results)
                {
                    try
                    {
                        // Removes the name plus the " (" before it, then trims ")" and spaces to
                        // leave the number.
                        string numberText = s.Remove(0, baseName.Length + 2).Trim(new Char[] { ' ', ')' });
                        int number = int.Parse(numberText);
                        if (number > lastNumber)
                            lastNumber = number;

                    }
                    catch
                    {
                        if (lastNumber < 1)
                            lastNumber = 1;
                    }
                }
                return lastNumber + 1;

            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Saves the current device as &lt;root&gt;\&lt;group&gt;\&lt;name&gt;.tpl and never
        /// overwrites an existing file. The name field is cleared and the list reloaded whether or
        /// not the save happened.
        /// </summary>
        public void SaveNewTemplate(DirectoryInfo groupFolder)
        {
            try
            {
                _Device.TemplateDescription = NewTemplateDesc;
                if (groupFolder != null)
                {
                    string templateName = _PathTemplates + "\\" + groupFolder.Name + "\\" + NewTemplateName + ".tpl";

                    if (!File.Exists(templateName))
                    {
                        ApplicationModel.MainContainer.SaveDeviceAsTemplate(_Device, templateName);
                    }
                    else
                    {
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(254) + " " + NewTemplateName + " " + ResourceLanguageHandler.getValue(255));
                    }
                }
                else
                {
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(253));
                }
                NewTemplateName = "";
                ListAllTemplates(groupFolder);
            }
            catch (Exception e)
            {
                ErrorHandling.HandleException(e);
            }
        }
        #endregion methods

        #region IDataError
        public string Error
        {
            get
            {
                if (_ErrorCollection.Count > 0)
                    return "Fel";
                else
                    return "";
            }
        }

        /// <summary>
        /// IDataErrorInfo indexer. Validating PriAddressText also reparses NewAddressRanges as a
        /// side effect, so the import count follows whatever text was validated last.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = "";
                switch (columnName)
                {
                    case "PriAddressText":
                        if (PrimaryAddress)
                        {
                            NewAddressRanges = GetAddressRanges(this.PriAddressText);
                            if (NewAddressRanges.Count == 0)
                            {
                                error = "Fel address";
                            }
                        }
                        break;
                    case "NumberOfDevices":
                        if (!PrimaryAddress)
                        {
                            // Secondary-address imports are limited to between 0 and 100 devices.
                            if (NumberOfDevices < 0 || NumberOfDevices > 100)
                            {
                                error = ResourceLanguageHandler.getValue(498);
                            }
                        }
                        break;
                }
                //Remove error
                if (error == "")
                {
                    if (_ErrorCollection.Keys.Contains(columnName))
                    {
                        _ErrorCollection.Remove(columnName);
                    }
                }
                else
                {
                    // Keeps one entry per failing property, and Error is non-empty while any entry
                    // remains.
                    if (!_ErrorCollection.Keys.Contains(columnName))
                    {
                        _ErrorCollection.Add(columnName, error);
                    }
                }
                SendPropertyChanged("CanImport");
                return error;
            }
        }
        #endregion IDataErrorInfo
    }

    
    public class TemplateModel
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
    }
}
