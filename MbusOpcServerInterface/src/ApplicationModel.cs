/*
 * Holds the editor's application-wide state as static members: the loaded project and its server
 * container, project type flags, the clipboard list used by copy, cut and paste, the modified
 * flag, and bounded undo and redo lists. Changes that other windows must react to are broadcast as
 * Actions values through the shared DynamicNotifier. DynamicObservable therefore has to be
 * assigned before IsModBus, IsModified, NotifyMainWindow, AddUndoObject, Undo or Redo sends a
 * notification. ShowObject walks a channel, group, device or tag model down the tree through
 * MainContainer and asks ServerBrowser and TagWindow to select it.
 */
using Microsoft.Win32;
using Velnoza.Wpf.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MbusOpcServerInterface
{
    public static class ApplicationModel
    {
        /// <summary>
        /// Messages passed to DynamicNotifier.notifyObservers. Members here send MODIFIED,
        /// NOT_MODIFIED, ISMODBUS_CHANGED, UNDO_OBJECT_ADDED, CLEAR_REDO, UNDO_PERFORMED and
        /// REDO_PERFORMED themselves, and NotifyMainWindow forwards any value with an optional
        /// payload.
        /// </summary>
        public enum Actions
        {
            DEVICE_SELECTED,
            CHANNEL_SELECTED,
            LANGUAGE_SELECTED,
            UPDATE_TAGLIST,
            UPDATE_VIEW,
            DEVICE_DOUBLECLICKED,
            CHANNEL_DOUBLECLICKED,
            CLOSE_WINDOW,
            GROUP_SELECTED,
            GROUP_DOUBLECLICKED,
            TAG_DOUBLECLICKED,
            PROJECT_SELECTED,
            ITEMS_DROPPED,
            NEW_CHANNEL,
            NEW_GROUP,
            NEW_DEVICE,
            NEW_TAG,
            LOAD_TEMPLATE,
            COPY,
            CUT,
            PASTE,
            DISPLAY_IN_STATUSBAR,
            WINDOW_HAS_BEEN_CLOSED,
            ROOT_DOUBLECLICKED,
            UNDO_OBJECT_ADDED,
            REDO_PERFORMED,
            UNDO_PERFORMED,
            CLEAR_REDO,
            MODIFIED,
            NOT_MODIFIED,
            NEW_PROJECT_NAME,
            MODBUS_BASE_CHANGED,
            SHOW_HELP,
            DOCKABLECONTENT_CHANGED,
            REGISTER_UPDATED,
            ISMODBUS_CHANGED,
            UPDATE_PROJECT
        }

        private static OpcServerContainer _MainContainer;
        /// <summary>
        /// Scratch array shared by Range and RangeSecAddr. Each getter replaces it with a new
        /// array, so an array a caller already holds is not changed by a later read.
        /// </summary>
        private static int[] _range;
        private static string _serverId = "VelnoZa.MBus.2";
        /// <summary>
        /// Loaded once, when the class is initialized, from a relative URI.
        /// </summary>
        private static BitmapImage _projectImagePath = new BitmapImage(new Uri(@"Images\Server16.png", UriKind.Relative));
        private static bool _projectExists = false;
        private static ProjectHandler _mainProject;
        /// <summary>
        /// Built from EnvPath when the class initializes; TemplatePath can replace it later.
        /// </summary>
        private static string templatePath = EnvPath + "\\Templates";
        /// <summary>
        /// Items collected by copy or cut; IsCut dims and restores exactly these objects.
        /// </summary>
        private static List<object> objectsToCopy = new List<object>();
        private static bool isCut = false;
        private static bool isModified = false;
        private static DynamicNotifier notifier;
        private static bool displayStatTags = false;
        private static bool isDemo = false;
        private static bool isModBus = false;
        private static bool isMBusAscii = false;
        private static ProjectType currentProjectType = ProjectType.Unspecified;
        private static Window _mainWindowHandle;
        /// <summary>
        /// These three flags start as true, and their setters only store the value.
        /// </summary>
        private static bool isServerBrowserLoaded = true;
        private static bool isExplorerLoaded = true;
        private static bool isProjectPropertiesLoaded = true;

        public static DynamicNotifier DynamicObservable
        {
            get { return ApplicationModel.notifier; }
            set { ApplicationModel.notifier = value; }
        }

        public static Window MainWindowHandle
        {
            get
            {
                return _mainWindowHandle;
            }
            set
            {
                _mainWindowHandle = value;
            }
        }

        public static Microsoft.Win32.RegistryKey AppRegKey
        {
            get
            {
                // Opens the key with write access and creates it when it is missing. Each read
                // returns a new RegistryKey object that the caller owns and should dispose.
                RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VelnoZa\MBus OPC Server", true);

                if (regKey == null)
                    regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\VelnoZa\MBus OPC Server", RegistryKeyPermissionCheck.ReadWriteSubTree);

                return regKey;
            }
        }

        private static bool isRunning = false;
        public static bool MonitorRunning
        {
            get
            {
                return ApplicationModel.isRunning;
            }
            set
            {
                ApplicationModel.isRunning = value;
            }
        }

        public static string AppRegKeyLocation
        {
            get
            {
                // Same key that AppRegKey opens, written with the hive name in its full form.
                return @"HKEY_LOCAL_MACHINE\SOFTWARE\VelnoZa\MBus OPC Server";
            }
        }

        public static bool IsModBus
        {
            get
            {
                return isModBus;
            }
            set
            {
                isModBus = value;
                // The notification goes out after the value is stored, so observers of
                // ISMODBUS_CHANGED read the new IsModBus. The payload is null.
                ApplicationModel.DynamicObservable.notifyObservers(ApplicationModel.Actions.ISMODBUS_CHANGED, null);
            }
        }

        public static bool IsMBusAscii
        {
            get
            {
                return isMBusAscii;
            }
            set
            {
                isMBusAscii = value;
            }
        }

        public static ProjectType CurrentProjectType
        {
            get
            {
                return ApplicationModel.currentProjectType;
            }
            set
            {
                ApplicationModel.currentProjectType = value;
            }
        }

        public static string CurrentProjectTypeString
        {
            get
            {
                // Any type without a case, such as Unspecified, yields "-". The three listed types
                // map to localized strings.
                string projectType = "-";
                switch (currentProjectType)
                {
                    case ProjectType.MbusOPC:
                        projectType = ResourceLanguageHandler.getValue(302);
                        break;
                    case ProjectType.Modbus:
                        projectType = ResourceLanguageHandler.getValue(303);
                        break;
                    case ProjectType.MbusAscii:
                        projectType = ResourceLanguageHandler.getValue(304);
                        break;
                }

                return projectType;
            }
        }

        public static bool IsModified
        {
            get
            {
                return isModified;
            }
            set
            {
                // Observers are notified before isModified is assigned, so a handler that reads
                // IsModified inside the callback still sees the old value. Setting the same value
                // again still sends a notification.
                if (value)
                {
                    notifier.notifyObservers(ApplicationModel.Actions.MODIFIED, null);
                }
                else
                {
                    notifier.notifyObservers(ApplicationModel.Actions.NOT_MODIFIED, null);
                }
                isModified = value;
            }
        }

        public static bool DisplayStatTags
        {
            get
            {
                return displayStatTags;
            }
            set
            {
                displayStatTags = value;
            }
        }

        public static bool ServerBrowserLoaded
        {
            get
            {
                return isServerBrowserLoaded;
            }
            set
            {
                isServerBrowserLoaded = value;
            }
        }

        public static bool ExplorerLoaded
        {
            get
            {
                return isExplorerLoaded;
            }
            set
            {
                isExplorerLoaded = value;
            }
        }

        public static bool ProjectPropertiesLoaded
        {
            get
            {
                return isProjectPropertiesLoaded;
            }
            set
            {
                isProjectPropertiesLoaded = value;
            }
        }

        public static bool IsCut
        {
            get
            {
                return isCut;
            }
            set
            {
                // Cut items are drawn at half opacity and are returned to full opacity when cut
                // mode ends. The chosen value applies to every item in ObjectsToCopy.
                double opacity_visible = 1;
                double opacity_invisible = 0.5;
                double opacity;
                if (value)
                {
                    opacity = opacity_invisible;
                }
                else
                {
                    opacity = opacity_visible;
                }
                foreach (Object o in ObjectsToCopy)
                {
                    // Types are compared exactly, so an object of a subclass or of any other type
                    // keeps its opacity.
                    if (o.GetType() == typeof(ChannelModel))
                    {
                        ((ChannelModel)o).Opacity = opacity;
                    }
                    else if (o.GetType() == typeof(DeviceModel))
                    {
                        ((DeviceModel)o).Opacity = opacity;
                    }
                    else if (o.GetType() == typeof(GroupModel))
                    {
                        ((GroupModel)o).Opacity = opacity;
                    }
                    else if (o.GetType() == typeof(TagModel))
                    {
                        ((TagModel)o).Opacity = opacity;
                    }
                }

                // The old flag is read here, so leaving cut mode empties the clipboard list after
                // the opacity reset (a new cut leaves the old one before storing its list), and a
                // pasted cut cannot be pasted twice.
                if (isCut)
                {
                    ObjectsToCopy = new List<object>();
                }

                isCut = value;
            }
        }

        public static List<object> ObjectsToCopy
        {
            get
            {
                return objectsToCopy;
            }
            set
            {
                objectsToCopy = value;
            }
        }

        public static string ServerId
        {
            get
            {
                return _serverId;
            }
        }

        public static bool ProjectExists
        {
            get { return _projectExists; }
            set { _projectExists = value; }
        }

        public static ImageSource ProjectImagePath
        {
            get { return _projectImagePath; }
        }

        public static ProjectHandler MainProject
        {
            get { return _mainProject; }
            set { _mainProject = value; }
        }

        public static string MainProjectName
        {
            get
            {
                // Returns an empty string when no project is loaded.
                if (_mainProject != null)
                    return _mainProject.ProjectName;
                else
                {
                    return "";
                }
            }
            set
            {
                // Unlike the getter, this requires MainProject to be set; with no project it
                // dereferences null.
                _mainProject.ProjectName = value;
            }
        }

        public static string AppPath
        {
            // Folder that contains Application.ResourceAssembly.
            get { return System.IO.Path.GetDirectoryName(System.Windows.Application.ResourceAssembly.Location); }
        }

        public static string EnvPath
        {
            // Common application data folder plus a fixed subfolder; the default template folder
            // is built from it.
            get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\PiiGAB\MBus OPC Server"; }
        }

        public static OpcServerContainer MainContainer
        {
            get
            {
                return _MainContainer;
            }
            set
            {
                _MainContainer = value;
            }
        }

        #region Public & private methods
        public static int[] Range
        {
            get
            {
                // Rebuilt on every read with 256 entries holding 1 to 256; for example, _range[0]
                // is 1 and _range[255] is 256.
                _range = new int[256];

                for (int i = 0; i < 256; i++)
                {
                    _range[i] = i + 1;
                }
                return _range;
            }
        }

        public static int[] RangeSecAddr
        {
            get
            {
                // Holds 253 entries. Indexes 0 to 251 hold their own index, and the last slot,
                // left at 0 by the loop, is set to 254. The list therefore jumps from 251 straight
                // to 254.
                _range = new int[253];

                for (int i = 0; i < 252; i++)
                {
                    _range[i] = i;
                }

                _range[252] = 254;

                return _range;
            }
        }

        public static string TemplatePath
        {
            get { return ApplicationModel.templatePath; }
            set { ApplicationModel.templatePath = value; }
        }

        public static bool IsDemo
        {
            get { return ApplicationModel.isDemo; }
            set { ApplicationModel.isDemo = value; }
        }
        #endregion

        #region Undo/redo
        /// <summary>
        /// Both lists keep the most recent action first and are bounded by the check-then-add
        /// pattern used below.
        /// </summary>
        private static LinkedList<UndoObject> undoObjects = new LinkedList<UndoObject>();
        private static LinkedList<UndoObject> redoObjects = new LinkedList<UndoObject>();

        public static void AddUndoObject(UndoObject uo)
        {
            // UNDO_OBJECT_ADDED and CLEAR_REDO are both sent before either list changes.
            notifier.notifyObservers(ApplicationModel.Actions.UNDO_OBJECT_ADDED, null);
            // A new action ends the redo history.
            notifier.notifyObservers(ApplicationModel.Actions.CLEAR_REDO, null);
            redoObjects.Clear();

            // The count is checked before adding, so the list can reach 11 entries. At 11, the
            // oldest entry is dropped and the new one is added, which leaves 11; at 10, nothing is
            // dropped.
            if (undoObjects.Count > 10)
                undoObjects.RemoveLast();

            undoObjects.AddFirst(uo);
        }

        public static void ClearUndoObjects()
        {
            // Clears both histories without sending any notification, so observers are not told
            // about it.
            undoObjects.Clear();
            redoObjects.Clear();
        }

        public static void Undo()
        {
            if (undoObjects.Count != 0)
            {
                // The notification goes out before the action is undone. The newest entry is
                // reverted and then moved to the front of the redo list, which is capped the same
                // way at 11 entries.
                notifier.notifyObservers(ApplicationModel.Actions.UNDO_PERFORMED, null);

                UndoObject uo = undoObjects.First();
                // If uo.Undo throws, the entry stays on the undo list and is not added to the redo
                // list.
                uo.Undo();

                if (redoObjects.Count > 10)
                    redoObjects.RemoveLast();

                redoObjects.AddFirst(uo);
                undoObjects.RemoveFirst();
            }
        }

        public static void Redo()
        {
            if (redoObjects.Count != 0)
            {
                notifier.notifyObservers(ApplicationModel.Actions.REDO_PERFORMED, null);

                UndoObject uo = redoObjects.First();
                // The entry is taken off the redo list and pushed back onto the undo list. Unlike
                // AddUndoObject, this sends UNDO_OBJECT_ADDED without CLEAR_REDO, so the remaining
                // redo entries survive.
                uo.Redo();

                redoObjects.RemoveFirst();

                notifier.notifyObservers(ApplicationModel.Actions.UNDO_OBJECT_ADDED, null);

                if (undoObjects.Count > 10)
                    undoObjects.RemoveLast();

                undoObjects.AddFirst(uo);
            }
        }
        #endregion

        /// <summary>
        /// Lets other classes raise any Actions value with a payload through the shared notifier.
        /// </summary>
        public static void NotifyMainWindow(ApplicationModel.Actions action, Object o)
        {
            notifier.notifyObservers(action, o);
        }

        /// <summary>
        /// Each check uses exact type equality, so an object of any other type is ignored. A null
        /// obj throws at the first GetType call.
        /// </summary>
        public static void ShowObject(Object obj)
        {
            DeviceModel device = null;

            if (obj.GetType() == typeof(ChannelModel))
            {
                ServerBrowser.Instance.TryToSelectChannel((ChannelModel)obj);
            } // end if

            if (obj.GetType() == typeof(GroupModel))
            {
                ServerBrowser.Instance.TryToSelectGroup((GroupModel)obj);
            } // end if

            if (obj.GetType() == typeof(DeviceModel))
            {
                device = (DeviceModel)obj;
                // The device is located through its ChannelName; an empty GroupName means it sits
                // directly under the channel. When there is a group, the group is selected in
                // ServerBrowser before the device.
                ChannelModel chan = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName);

                if (device.GroupName != "")
                {
                    GroupModel mygroup = chan.GetGroup(device.GroupName);
                    ServerBrowser.Instance.TryToSelectGroup(mygroup);
                    ServerBrowser.Instance.TryToSelectDevice(device);
                }
                else
                {
                    ServerBrowser.Instance.TryToSelectDevice(device);
                }
            } // end if

            if (obj.GetType() == typeof(TagModel))
            {
                TagModel tag = (TagModel)obj;
                ChannelModel chan = ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName);
                GroupModel mygroup;

                // The tag's device is found through its group or directly through the channel. The
                // tree selection ends on that device before the tag row is searched for.
                if (tag.GroupName != "")
                {
                    mygroup = chan.GetGroup(tag.GroupName);
                    ServerBrowser.Instance.TryToSelectGroup(mygroup);
                    device = mygroup.GetDevice(tag.DeviceName);
                    ServerBrowser.Instance.TryToSelectDevice(device);
                }
                else
                {
                    device = chan.GetDevice(tag.DeviceName);
                    ServerBrowser.Instance.TryToSelectDevice(device);
                }

                // Scans the tag list view for the first item equal to the tag under == and selects
                // its row. If the tag is not listed, the selection is left as it is.
                MyListView tagList = TagWindow.TagListView;
                for (int i = 0; i < tagList.Items.Count; i++)
                {
                    TagModel t = (TagModel)tagList.Items[i];
                    if (t == tag)
                    {
                        tagList.SelectedIndex = i;
                        break;
                    }
                }
            } // end if
        }
    }
}
