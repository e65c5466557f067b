/*
 * Read-only view model for the project window that passes each read through to the current
 * ApplicationModel project and container. No value is cached and no change notification is raised
 * here, so each binding read returns whatever ApplicationModel holds at that moment. The object
 * counts are computed on every read by listing all tags, devices, groups or channels and counting
 * them.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace MbusOpcServerInterface
{
    public class VmProjectWindow : VmBase
    {
        public string ProjectName
        {
            get
            {
                return ApplicationModel.MainProjectName;
            }
        }
        public string Created
        {
            get
            {
                return ApplicationModel.MainProject.Created;
            }
        }
        public string Modified
        {
            get
            {
                return ApplicationModel.MainProject.Modified;
            }
        }
        public string Version
        {
            get
            {
                return ApplicationModel.MainProject.Version;
            }
        }
        public string XmlPath
        {
            get
            {
                return ApplicationModel.MainProject.ProjectPath;
            }
        }
        public string CsvPath
        {
            get
            {
                return ApplicationModel.MainProject.CsvPath;
            }
        }
        /// <summary>
        /// Maps the Modbus flag to Visible or Collapsed; Collapsed elements take no layout space,
        /// so Modbus-only fields disappear entirely in other projects.
        /// </summary>
        public Visibility IsModbus
        {
            get
            {
                if (ApplicationModel.IsModBus)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        public string ModbusPath
        {
            get
            {
                return ApplicationModel.MainProject.ModBusPath;
            }
        }



        /// <summary>
        /// Each read calls GetAllTags and counts the result, so the value is computed again on
        /// every get.
        /// </summary>
        public int ObjectCountTags
        {
            get { return ApplicationModel.MainContainer.GetAllTags().Count; }
        }
        public int ObjectCountDevices
        {
            get { return ApplicationModel.MainContainer.GetAllDevices().Count; }
        }
        public int ObjectCountGroups
        {
            get { return ApplicationModel.MainContainer.GetAllGroups().Count; }
        }
        public int ObjectCountChannels
        {
            get { return ApplicationModel.MainContainer.GetAllChannels().Count; }
        }

    }
}
