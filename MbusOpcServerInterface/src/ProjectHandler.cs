using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using Microsoft.Win32;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// The project file: an XML file beside the configuration CSV (and, for a Modbus project, the
    /// Modbus CSV) holding one element per field, for example
    /// &lt;Project&gt;&lt;Name&gt;p&lt;/Name&gt;&lt;CsvPath&gt;C:\p.csv&lt;/CsvPath&gt;&lt;ModBusPath/&gt;&lt;Created&gt;…&lt;/Created&gt;
    /// &lt;Modified&gt;…&lt;/Modified&gt;&lt;Version&gt;1.0&lt;/Version&gt;&lt;ProjectType&gt;MbusOPC&lt;/ProjectType&gt;&lt;/Project&gt;.
    /// The project type is a ProjectType name.
    /// </summary>
    public class ProjectHandler : INotifyPropertyChanged
    {
        private List<IObserver> observers = new List<IObserver>();

        /// <summary>
        /// Bound to the project pane; each change also retitles the main window.
        /// </summary>
        private string _ProjectName = "";
        public string ProjectName
        {
            get
            {
                return _ProjectName;
            }
            set
            {
                _ProjectName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectName"));
                notifyObservers(ApplicationModel.Actions.NEW_PROJECT_NAME, null);
            }
        }

        /// <summary>
        /// The path of the XML file itself; Load sets it.
        /// </summary>
        private string _ProjectPath = "";
        public string ProjectPath
        { get { return _ProjectPath; } set { _ProjectPath = value; } }

        private string _CsvPath = "";
        public string CsvPath
        { get { return _CsvPath; } set { _CsvPath = value; } }

        private string _ModBusPath = "";
        public string ModBusPath
        { get { return _ModBusPath; } set { _ModBusPath = value; } }

        private string _Created = "";
        public string Created
        { get { return _Created; } set { _Created = value; } }

        private string _Modified = "";
        public string Modified
        { get { return _Modified; } set { _Modified = value; } }

        /// <summary>
        /// Free text, edited in ChangeVersionWin.
        /// </summary>
        private string _Version = "";
        public string Version
        { get { return _Version; } set { _Version = value; } }

        /// <summary>
        /// Reads the fields and the project type from the XML file; the name is left to the
        /// caller, which takes it from the file name. A file that can't be read shows an error and
        /// leaves the paths empty, so no CSV is loaded from it.
        /// </summary>
        public void Load(string xmlPath)
        {
            ProjectPath = xmlPath;
            try
            {
                XElement project = XDocument.Load(xmlPath).Root;
                CsvPath = field(project, "CsvPath");
                ModBusPath = field(project, "ModBusPath");
                Created = field(project, "Created");
                Modified = field(project, "Modified");
                Version = field(project, "Version");
                ProjectType type;
                if (!Enum.TryParse(field(project, "ProjectType"), out type))
                {
                    type = ProjectType.Unspecified;
                }
                ApplicationModel.CurrentProjectType = type;
                ApplicationModel.IsMBusAscii = type == ProjectType.MbusAscii;
                ApplicationModel.IsModBus = type == ProjectType.Modbus;
            }
            catch (Exception ex)
            {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(400) + " " + ex.Message);
            }
            notifyObservers(ApplicationModel.Actions.UPDATE_PROJECT, null);
        }

        /// <summary>
        /// Writes the XML file to ProjectPath, then the configuration CSV to CsvPath and, for a
        /// Modbus project, the Modbus CSV to ModBusPath. The caller sets the paths first and
        /// handles any exception.
        /// </summary>
        public void Save()
        {
            new XDocument(new XElement("Project",
                new XElement("Name", ProjectName),
                new XElement("CsvPath", CsvPath),
                new XElement("ModBusPath", ModBusPath),
                new XElement("Created", Created),
                new XElement("Modified", Modified),
                new XElement("Version", Version),
                new XElement("ProjectType", ApplicationModel.CurrentProjectType.ToString()))).Save(ProjectPath);
            ApplicationModel.MainContainer.SaveCSV();
            if (ApplicationModel.IsModBus)
            {
                ApplicationModel.MainContainer.SaveModBusCSV(ModBusPath);
            }
            notifyObservers(ApplicationModel.Actions.UPDATE_PROJECT, null);
        }

        /// <summary>
        /// True when this project's file is the one the registry names as the server's active
        /// project. A registry that can't be read counts as another project.
        /// </summary>
        public bool IsActiveProject()
        {
            RegistryKey regKey = null;
            try
            {
                regKey = ApplicationModel.AppRegKey;
                object activePath = regKey.GetValue("ProjectXmlFilePath");
                return activePath != null && ProjectPath != "" && activePath.ToString() == ProjectPath;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }
        }

        /// <summary>
        /// True when the project file exists and names csvPath as its configuration CSV, so the
        /// two belong together; false for a missing or unreadable file.
        /// </summary>
        public static bool ValidateCsv(string xmlPath, string csvPath)
        {
            try
            {
                return File.Exists(xmlPath) && field(XDocument.Load(xmlPath).Root, "CsvPath") == csvPath;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The project's name is its file name without folder and extension, e.g. "Plant" for
        /// C:\Projects\Plant.xml.
        /// </summary>
        public static string convertFromPathToName(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        private static string field(XElement project, string name)
        {
            XElement element = project.Element(name);
            return element == null ? "" : element.Value;
        }

        #region Notifier
        public void addObserver(Object obs)
        {
            observers.Add((IObserver)obs);
        }

        private void notifyObservers(ApplicationModel.Actions action, Object o)
        {
            foreach (IObserver obs in observers)
                obs.update(action, o);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion Notifier
    }
}
