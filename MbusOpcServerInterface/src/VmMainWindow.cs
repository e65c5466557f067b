/*
 * Main window view model that exposes server, debug, project and count state to bindings through
 * SendPropertyChanged. The constructor reads the trace level and the active project path from the
 * application registry key and then publishes itself as Instance. Each setter raises its own
 * change and also the change of any property derived from it. Examples are the project name and
 * the color that compares the active and working project paths. Quick write is forced off in
 * Modbus mode, and changing it refreshes an open tag window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.IO.Ports;
using System.ComponentModel;
using System.ServiceProcess;
using System.Timers;

namespace MbusOpcServerInterface
{
    public class VmMainWindow : VmBase
    {
        /// <summary>
        /// Set after initialization, so it refers to the most recently constructed instance.
        /// </summary>
        public static VmMainWindow Instance { get; set; }

        public VmMainWindow()
        {
            InitViewModel();
            Instance = this;
        }

        private void InitViewModel()
        {

            Microsoft.Win32.RegistryKey rK_Read = null;
            try
            {
                // Get Debug Console state from registry
                rK_Read = ApplicationModel.AppRegKey;
                // Levels 1 and 2 turn debug on, while any other number or a missing value turns it
                // off. A non-numeric value throws and is swallowed below, leaving DebugActive
                // false and PathActiveProject null.
                if (rK_Read.GetValue("TraceFileLevel") != null)
                {
                    if (int.Parse(rK_Read.GetValue("TraceFileLevel").ToString()) == 1)
                    {
                        this._DebugActive = true;
                    }
                    else if (int.Parse(rK_Read.GetValue("TraceFileLevel").ToString()) == 2)
                    {
                        this._DebugActive = true;
                    }
                    else { this._DebugActive = false; }
                }
                else { this._DebugActive = false; }

                // Written to the field directly, so no change notification fires during
                // construction.
                this._PathActiveProject = (string)rK_Read.GetValue("ProjectXmlFilePath");
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rK_Read != null)
                    rK_Read.Close();
            }
        }

        private bool _ServerRunning = false;
        public bool ServerRunning
        { get { return _ServerRunning; } set { _ServerRunning = value; SendPropertyChanged("ServerRunning"); } }

        private bool _DebugActive = false;
        public bool DebugActive
        { get { return _DebugActive; } set { _DebugActive = value; SendPropertyChanged("DebugActive"); } }

        private bool _AllowQuickWrite = true;
        public bool AllowQuickWrite
        {
            get
            {
                // In Modbus mode the getter reports false whatever was stored; the stored value
                // shows again once IsModBus is false.
                if (ApplicationModel.IsModBus)
                {
                    return false;
                }
                return _AllowQuickWrite;
            }
            set
            {

                _AllowQuickWrite = value;
                // Tells an open tag window to refresh its quick-write state before bindings are
                // notified.
                if (TagWindow.Instance != null)
                    TagWindow.Instance.UpdateQuickWriteStatus();
                SendPropertyChanged("AllowQuickWrite");
            }
        }

        private string _PathWorkingProject;
        public string PathWorkingProject
        {
            get { return _PathWorkingProject; }
            set
            {
                _PathWorkingProject = value; SendPropertyChanged("PathWorkingProject");
                // ActiveProjectColor depends on both paths, so both path setters raise it.
                SendPropertyChanged("ActiveProjectColor");
            }
        }


        public string NameActiveProject
        {
            get
            {
                // Only the exact empty string gives "---"; a null path is still passed to
                // convertFromPathToName.
                if ((_PathActiveProject != ""))
                    return ProjectHandler.convertFromPathToName(_PathActiveProject);
                else return "---";
            }
        }

        private string _PathActiveProject;
        public string PathActiveProject
        {
            get { return _PathActiveProject; }
            set
            {
                _PathActiveProject = value;
                SendPropertyChanged("PathActiveProject");
                SendPropertyChanged("NameActiveProject");
                SendPropertyChanged("ActiveProjectColor");
            }
        }

        public Brush ActiveProjectColor
        {
            get
            {
                // Red when the active and working paths differ and light green when they match:
                // "a.xml" against "a.xml" gives green, "a.xml" against "b.xml" gives red, and two
                // nulls count as a match.
                if (_PathActiveProject != _PathWorkingProject)
                    return Brushes.Red;
                else
                    return Brushes.LightGreen;
            }
        }

        private bool _IsWorkingActiveProject;
        public bool IsWorkingActiveProject
        {
            get { return _IsWorkingActiveProject; }
            set { _IsWorkingActiveProject = value; SendPropertyChanged("IsWorkingActiveProject"); }
        }

        private bool _IsWorkingServerProject;
        public bool IsWorkingServerProject
        {
            get { return _IsWorkingServerProject; }
            set { _IsWorkingServerProject = value; SendPropertyChanged("IsWorkingServerProject"); }
        }

        /// <summary>
        /// Public field: assigning it directly skips the TotChannels and License notifications that
        /// the property raises.
        /// </summary>
        public int _TotChannels = 0;
        public int TotChannels
        {
            get { return _TotChannels; }
            // License is raised too, so bindings read it again when counts change, though its
            // getter only returns _License.
            set { _TotChannels = value; SendPropertyChanged("TotChannels"); SendPropertyChanged("License"); }
        }

        public int _TotDevices = 0;
        public int TotDevices
        {
            get { return _TotDevices; }
            set { _TotDevices = value; SendPropertyChanged("TotDevices"); SendPropertyChanged("License"); }
        }

        /// <summary>
        /// Starts as "Demo" until the setter replaces it.
        /// </summary>
        private string _License = "Demo";
        public string License
        {
            get { return _License; }
            set { _License = value; SendPropertyChanged("License"); }
        }
    }
}
