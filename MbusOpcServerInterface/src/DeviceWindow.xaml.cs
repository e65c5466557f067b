/*
 * A dockable pane that lists the devices and groups of either one channel or one group, sorted by
 * the column header last clicked. Keyboard shortcuts, a context menu built on each opening, double
 * clicks and drag-and-drop all act on the list's current selection. Most actions are not carried
 * out here but passed on as ApplicationModel.Actions to the registered observers; deletion and
 * undo/redo are the exceptions that touch the model directly. _activeChannel and _activeGroup are
 * kept mutually exclusive by ListDevicesOnChannel and ListDevicesInGroup, and UpdateList,
 * deleteSelected and PasteClick branch on which one is set.
 */
using AvalonDock;
using MbusOpcServerInterface.Properties;
using Velnoza.Wpf.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for DeviceWindow.xaml
    /// </summary>
    public partial class DeviceWindow : DockableContent
    {
        /// <summary>
        /// Static, so other code can reach the list of the most recently constructed pane; each
        /// constructor overwrites it.
        /// </summary>
        public static MyListView DeviceListView;
        private enum DeviceGroupSort { BY_NAME, BY_ADDRESS, BY_DESCRIPTION};
        /// <summary>
        /// At most one of _activeChannel and _activeGroup is non-null after ListDevicesOnChannel or
        /// ListDevicesInGroup; both are null before either is called.
        /// </summary>
        private ChannelModel _activeChannel;
        private GroupModel _activeGroup;
        private List<IObserver> observers = new List<IObserver>();
        MyListView DevicePropertiesList = new MyListView();
        /// <summary>
        /// Set on mouse down and cleared on left button up, scrollbar click, grid mouse down or
        /// after a drag; listView_PreviewMouseMove only starts a drag while it is true.
        /// </summary>
        private bool MouseCurrentlyPressed = false;
        /// <summary>
        /// Not initialized, so it starts at the enum's default, BY_NAME, and the first listing is
        /// sorted by name.
        /// </summary>
        private DeviceGroupSort currentSorting;
        /// <summary>
        /// Set by GridDoubleClick so the next list double click is ignored once;
        /// DevicePropertiesList_MouseDoubleClick resets it.
        /// </summary>
        private bool mouseClickOnHeader = false;
        /// <summary>
        /// Help topic id sent with SHOW_HELP when F1 is pressed in this pane.
        /// </summary>
        private string helpid = "HM_Welcome";

        /// <summary>
        /// Calls every registered observer in the order they were added, passing the action and its
        /// payload unchanged.
        /// </summary>
        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver observer in observers)
            {
                observer.update(action, o);
            }
        }

        public void addObserver(object obs)
        {
            // The argument is cast, so an object that is not an IObserver throws
            // InvalidCastException here rather than when notified.
            observers.Add((IObserver)obs);
        }
        

        public ChannelModel ActiveChannel
        {
            set{ _activeChannel = value; }
            get{ return _activeChannel; }
        }

        public GroupModel ActiveGroup
        {
            set { _activeGroup = value; }
            get { return _activeGroup; }
        }

        public DeviceWindow()
        {
            InitializeComponent();
            // Replaces the list created by the field initializer with the one declared as the
            // grid's first child, so the grid's first child must be a MyListView.
            DevicePropertiesList = (MyListView)mainGrid.Children[0];
            DeviceWindow.DeviceListView = this.DevicePropertiesList;
        }

        public void ShowPropertiesForDevice(DeviceModel device)
        {
            // Binds the list to the device itself as a sequence of Settings entries, so the device
            // must be castable to IEnumerable<Settings>.
            DevicePropertiesList.ItemsSource = (IEnumerable<Settings>)device;
        }

        public void ClearDeviceWin()
        {
            _activeChannel = null;
            DevicePropertiesList.ItemsSource = null;
        }

        public void updateLanguage()
        {
            // Headers are set by position, so the view must have at least three columns:
            // parameter, value and description.
            GridView gridView = (GridView)DevicePropertiesList.View;
            gridView.Columns[0].Header = ResourceLanguageHandler.getValue(ResourceConstants.PARAMETER_COL);
            gridView.Columns[1].Header = ResourceLanguageHandler.getValue(ResourceConstants.VALUE_COL);
            gridView.Columns[2].Header = ResourceLanguageHandler.getValue(ResourceConstants.DESC_COL);
            try
            {
                // In group mode _activeChannel is null, the concatenation throws, and the catch
                // below leaves the title without a name.
                this.Title = ResourceLanguageHandler.getValue(ResourceConstants.DEVICETITLE) + " " + _activeChannel.ChannelName;
            }
            catch
            {
                this.Title = ResourceLanguageHandler.getValue(ResourceConstants.DEVICETITLE);
            }
        }

        public void ListDevicesOnChannel(ChannelModel channel)
        {
            // Clearing the group makes UpdateList take the channel branch, listing the channel's
            // devices followed by its groups.
            _activeChannel = channel;
            _activeGroup = null;
            this.Title = ResourceLanguageHandler.getValue(ResourceConstants.DEVICETITLE) + " " + channel.ChannelName;
            UpdateList();
        }

        public void ListDevicesInGroup(GroupModel group)
        {
            // Clearing the channel makes UpdateList list only the group's own devices, since
            // nested groups are read only from a channel.
            _activeGroup = group;
            _activeChannel = null;
            this.Title = ResourceLanguageHandler.getValue(ResourceConstants.DEVICEGROUPTITLE) + " " + group.GroupName;
            UpdateList();
        }

        /// <summary>
        /// Rebuilds the list from the active channel or group, devices first and then, in channel
        /// mode, the channel's groups, each part ordered by currentSorting. Any exception is
        /// swallowed, so a failure leaves the list partly filled or empty.
        /// </summary>
        public void UpdateList()
        {
            try 
            {
                // ItemsSource must be cleared before touching Items, because WPF does not allow
                // changing Items while an ItemsSource is in use.
                DevicePropertiesList.ItemsSource = null;
                DevicePropertiesList.Items.Clear(); 
                if (_activeChannel != null || _activeGroup != null) 
                {
                    List<DeviceModel> devices;
                    // The group takes precedence when set; otherwise the channel is non-null
                    // because of the check above.
                    if (_activeGroup != null)
                        devices = _activeGroup.Devices;
                    else
                        devices = _activeChannel.Devices;
                    List<GroupModel> tmpGroups = null;
                    // tmpGroups is filled only in channel mode; in group mode it stays null.
                    if (_activeGroup == null)
                        tmpGroups = _activeChannel.Groups;
                    if(currentSorting == DeviceGroupSort.BY_NAME)
                    {
                        IOrderedEnumerable<DeviceModel> tmpDevsByName =
                            from d in devices
                            orderby d.DeviceName
                            select d;
                        foreach (DeviceModel d in tmpDevsByName)
                        {
                            DevicePropertiesList.Items.Add(d);
                        }
                        IOrderedEnumerable<GroupModel> tmpGrpsByName =
                            from g in tmpGroups
                            orderby g.GroupName
                            select g;
                        foreach (GroupModel g in tmpGrpsByName)
                        {
                            DevicePropertiesList.Items.Add(g);
                        }
                    }
                    else if (currentSorting == DeviceGroupSort.BY_DESCRIPTION)
                    {
                        IOrderedEnumerable<DeviceModel> tmpDevsByDesc =
                            from d in devices
                            orderby d.Description
                            select d;
                        foreach (DeviceModel d in tmpDevsByDesc)
                        {
                            DevicePropertiesList.Items.Add(d);
                        }
                        IOrderedEnumerable<GroupModel> tmpGrpsByDesc =
                            from g in tmpGroups
                            orderby g.Description
                            select g;
                        foreach (GroupModel g in tmpGrpsByDesc)
                        {
                            DevicePropertiesList.Items.Add(g);
                        }
                    }
                    else if (currentSorting == DeviceGroupSort.BY_ADDRESS)
                    {
                        // Addresses that do not parse as integers sort as 0; for example "12",
                        // "A5" and "3" come out as "A5", "3", "12". Groups are then appended in
                        // their stored order, since they have no address.
                        int res = 0;
                        IOrderedEnumerable<DeviceModel> tmpDevsByAddress =
                            from d in devices
                            orderby int.TryParse(d.DeviceAddress, out res)? res : 0
                            select d;
                        foreach (DeviceModel d in tmpDevsByAddress)
                        {
                            DevicePropertiesList.Items.Add(d);
                        }
                        foreach (GroupModel g in tmpGroups)
                        {
                            DevicePropertiesList.Items.Add(g);
                        }
                    }
                    else
                    {
                        foreach (DeviceModel d in devices)
                        {
                            DevicePropertiesList.Items.Add(d);
                        }
                        foreach (GroupModel g in tmpGroups)
                        {
                            DevicePropertiesList.Items.Add(g);
                        }
                    }
                }
            }
            catch { }
        }

        //Shows the properties of the device, double clicked
        private void DevicePropertiesList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Skips exactly one double click after GridDoubleClick set the flag, and resets it
            // below in every case.
            if (!mouseClickOnHeader)
            {
                if (e.RightButton == MouseButtonState.Pressed) { return; }
                if (DevicePropertiesList.SelectedItem != null)
                {
                    // Exact type test: anything that is not exactly a DeviceModel is treated as a
                    // GroupModel in the else branch.
                    if (DevicePropertiesList.SelectedItem.GetType() == typeof(DeviceModel))
                    {
                        DeviceModel device = (DeviceModel)DevicePropertiesList.SelectedItem;
                        notifyObservers(ApplicationModel.Actions.DEVICE_SELECTED, device);
                        // Expands the device's parent group too, but only when the device names a
                        // group that its channel still contains.
                        if (device.GroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).ContainsGroup(device.GroupName))
                        {
                            GroupModel tmpGroup = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).GetGroup(device.GroupName);
                            tmpGroup.isExpanded = true;
                        }
                        device.isExpanded = true;
                    }
                    else
                    {
                        GroupModel group = (GroupModel)DevicePropertiesList.SelectedItem;
                        notifyObservers(ApplicationModel.Actions.GROUP_SELECTED, group);
                        group.isExpanded = true;
                        
                    }

                }
            }
            mouseClickOnHeader = false;
        }

        /// <summary>
        /// Delete is handled first and independently of the modifiers; copy and cut then run only
        /// if the selection is not empty.
        /// </summary>
        private void DevicePropertiesList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                deleteSelected();
            }

            // Copies the selection into a list only to count it; CopyClick and CutClick take their
            // own snapshots.
            List<object> selectedItems = new List<object>();
            foreach (object o in DevicePropertiesList.SelectedItems)
            {
                selectedItems.Add(o);
            }

            if (selectedItems.Count == 0)
                return;

            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C)
            {
                CopyClick(sender, e);
                e.Handled = true;
            }

            if(Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.X)
            {
                CutClick(sender, e);
                e.Handled = true;
            }

        }

        public void DockableContent_KeyDown(object sender, KeyEventArgs e)
        {
            // Reacts only while this pane is the active content, so the shortcuts here do not fire
            // for other docked panes receiving the same key.
            if (IsActiveContent)
            {

                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.V)
                {
                    PasteClick(sender, e);
                    e.Handled = true;
                }

                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
                {
                    // Undo and redo change the model directly, so observers are told to refresh
                    // their views afterwards.
                    ApplicationModel.Undo();
                    notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                    e.Handled = true;
                }

                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Y)
                {
                    ApplicationModel.Redo();
                    notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                    e.Handled = true;
                }

                if (e.Key == Key.F1)
                {
                    notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                    e.Handled = true;
                }
            }
        }
        
        /// <summary>
        /// Asks for confirmation, removes the selected devices and groups from the active channel
        /// or group, refreshes the list and records the removed items as one undo entry. With more
        /// than one selected item the question names the count and whether devices, groups or both
        /// are affected; a single item is named by its ToString().
        /// </summary>
        private void deleteSelected()
        {
            if (DevicePropertiesList.SelectedItems.Count == 0)
                return;
            // The two counts only choose the wording of the question; the number shown is the
            // total selection count.
            int countGroups = DevicePropertiesList.SelectedItems.OfType<GroupModel>().Count();
            int countDevice = DevicePropertiesList.SelectedItems.OfType<DeviceModel>().Count();
            string question = "";
            List<object> deletedItems = new List<object>();
            if (countGroups > 0 && countDevice > 0)
            {
                question = ResourceLanguageHandler.getValue(ResourceConstants.DELETEMULTIGRPDEV) + " "
                    + DevicePropertiesList.SelectedItems.Count + " "
                    + ResourceLanguageHandler.getValue(ResourceConstants.DEVICES) + " "
                    + "and" + " "
                    + ResourceLanguageHandler.getValue(ResourceConstants.GROUPS) + "?";
            }
            else if (countGroups > 0)
            {
                question = ResourceLanguageHandler.getValue(ResourceConstants.DELETEMULTIGRPDEV) + " "
                    + DevicePropertiesList.SelectedItems.Count + " "
                    + ResourceLanguageHandler.getValue(ResourceConstants.GROUPS) + "?";
            }
            else
            {
                question = ResourceLanguageHandler.getValue(ResourceConstants.DELETEMULTIGRPDEV) + " "
                    + DevicePropertiesList.SelectedItems.Count + " "
                    + ResourceLanguageHandler.getValue(ResourceConstants.DEVICES) + "?";
            }
            if (DevicePropertiesList.SelectedItems.Count > 1)
            {
                
                if (System.Windows.MessageBoxResult.Yes == Dialogs.ShowYesNo(question, ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)))
                {
                    // Each device is removed from the active channel if it holds it, otherwise
                    // from the active group; it is recorded as deleted either way.
                    foreach (DeviceModel device in DevicePropertiesList.SelectedItems.OfType<DeviceModel>())
                    {
                        if (_activeChannel != null && _activeChannel.ContainsDevice(device.DeviceName))
                        {
                            _activeChannel.RemoveDevice(device.DeviceName);
                        }
                        else if(_activeGroup != null && _activeGroup.ContainsDevice(device.DeviceName))
                        {
                            _activeGroup.RemoveDevice(device.DeviceName);
                        }
                        deletedItems.Add(device);
                    }
                    foreach (GroupModel group in DevicePropertiesList.SelectedItems.OfType<GroupModel>())
                    {
                        // Groups are always removed through _activeChannel, as groups are listed
                        // only in channel mode.
                        _activeChannel.RemoveGroup(group.GroupName);
                        deletedItems.Add(group);
                    }
                    UpdateList();
                }
            }
            else
            {
                if (System.Windows.MessageBoxResult.Yes == Dialogs.ShowYesNo(
                        ResourceLanguageHandler.getValue(ResourceConstants.DELETEDEVICE) 
                        + " " + DevicePropertiesList.SelectedItem.ToString() + "?", 
                        ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)))
                {
                    if (DevicePropertiesList.SelectedItem is GroupModel)
                    {
                        _activeChannel.RemoveGroup(((GroupModel)DevicePropertiesList.SelectedItem).GroupName);
                    }
                    else if(_activeChannel != null)
                    {
                        _activeChannel.RemoveDevice(((DeviceModel)DevicePropertiesList.SelectedItem).DeviceName);
                    }
                    else if (_activeGroup != null)
                    {
                        _activeGroup.RemoveDevice(((DeviceModel)DevicePropertiesList.SelectedItem).DeviceName);
                    }
                    // Recorded before UpdateList, which clears the list and with it the selection.
                    deletedItems.Add(DevicePropertiesList.SelectedItem);
                    UpdateList();
                }
            }                
            // deletedItems holds devices before groups in the multi-selection case, and is empty
            // when the user declined.
            UndoObject undoObject = new UndoObject(deletedItems, Actions.Delete);
            ApplicationModel.AddUndoObject(undoObject);
            notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void DevicePropertiesList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseCurrentlyPressed = true;
        }
        
        private void listView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Starts a drag of the whole selection as a copy operation once the pointer moves with
            // the button held and something is selected.
            if (MouseCurrentlyPressed && DevicePropertiesList.SelectedItems != null && DevicePropertiesList.SelectedItems.Count != 0)
            {
                // DoDragDrop blocks until the drop finishes, so the flag is cleared only after the
                // drag ends.
                System.Windows.DragDrop.DoDragDrop(DevicePropertiesList, DevicePropertiesList.SelectedItems, System.Windows.DragDropEffects.Copy);
                MouseCurrentlyPressed = false;
            }
        }

        private void listView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseCurrentlyPressed = false;
        }
        
        //Returns all the selected devices and groups.
        public List<object> getSelectedDevicesAndGroups()
        {
            // Returns a new list, so later selection changes do not alter what the caller got.
            return DevicePropertiesList.SelectedItems.Cast<object>().ToList();
        }

        public List<DeviceModel> getSelectedDevices()
        {
            List<DeviceModel> devices = new List<DeviceModel>();
            // Filters by type, so selected groups are left out.
            foreach (DeviceModel device in DevicePropertiesList.SelectedItems.OfType<DeviceModel>())
            {
                devices.Add(device);
            }
            return devices;
        }

        private void GridMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseCurrentlyPressed = false;
        }



        private void newDeviceClick(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_DEVICE, null);
        }

        private void newGroupClick(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_GROUP, null);
        }

        private void deleteClick(object sender, RoutedEventArgs e)
        {
            deleteSelected();
        }

        private void propertiesClick(object sender, RoutedEventArgs e)
        {
            // Sends a double-click action for the selected device or group; other item types send
            // nothing.
            if (DevicePropertiesList.SelectedItem.GetType() == typeof(DeviceModel))
            {
                notifyObservers(ApplicationModel.Actions.DEVICE_DOUBLECLICKED, DevicePropertiesList.SelectedItem);
            }
            else if (DevicePropertiesList.SelectedItem.GetType() == typeof(GroupModel))
            {
                notifyObservers(ApplicationModel.Actions.GROUP_DOUBLECLICKED, DevicePropertiesList.SelectedItem);
            }
        }

        private void saveTemplClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This entry is offered only when a group is selected; it sends {channel, group}, as the
        /// other panes do.
        /// </summary>
        private void ImportTplClick_Click(object sender, RoutedEventArgs e)
        {
            object[] parameters = new object[2];
            parameters[1] = DevicePropertiesList.SelectedItem;
            // The cast assumes the selection is a group, which the context menu ensures by showing
            // this entry only for non-device selections.
            ChannelModel chnl = ApplicationModel.MainContainer.Root.GetChannel(((GroupModel)DevicePropertiesList.SelectedItem).ChannelName);
            // If the channel is not found, the first parameter stays null.
            if (chnl != null)
            {
                parameters[0] = chnl;
            }
            notifyObservers(ApplicationModel.Actions.LOAD_TEMPLATE, parameters);
        }

        private void DevicePropertiesListView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The menu is rebuilt on every opening so its entries match the current selection and
            // the copy buffer.
            ContextMenu conMen = new ContextMenu();

            MenuItem newDevice = new MenuItem();
            newDevice.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUADDDEV);
            newDevice.Click += new RoutedEventHandler(newDeviceClick);

            MenuItem newGroup = new MenuItem();
            newGroup.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUADDGRP);
            newGroup.Click += new RoutedEventHandler(newGroupClick);

            MenuItem saveDevTempl = new MenuItem();
            saveDevTempl.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUSAVETMPLDEV);
            saveDevTempl.Click += new RoutedEventHandler(saveTemplClick);

            MenuItem copy = new MenuItem();
            copy.Header = ResourceLanguageHandler.getValue(ResourceConstants.COPYCMENU);
            copy.Click += new RoutedEventHandler(CopyClick);

            MenuItem paste = new MenuItem();
            paste.Header = ResourceLanguageHandler.getValue(ResourceConstants.PASTECMENU);
            paste.Click += new RoutedEventHandler(PasteClick);

            // Paste is greyed out while ApplicationModel.ObjectsToCopy holds nothing.
            if (ApplicationModel.ObjectsToCopy.Count == 0)
                { paste.IsEnabled = false; }

            MenuItem cut = new MenuItem();
            cut.Header = ResourceLanguageHandler.getValue(ResourceConstants.CUTCMENU);
            cut.Click += new RoutedEventHandler(CutClick);

            MenuItem loadTemplate = new MenuItem();
            loadTemplate.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENULOADTMPL);
            loadTemplate.Click += new RoutedEventHandler(ImportTplClick_Click);

            MenuItem delete = new MenuItem();
            delete.Header = ResourceLanguageHandler.getValue(ResourceConstants.DELETECMENU);
            delete.Click += new RoutedEventHandler(deleteClick);

            MenuItem properties = new MenuItem();
            properties.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUPROPS);
            properties.Click += new RoutedEventHandler(propertiesClick);

            
            // Without a selection the menu is: new group, new device, separator, paste.
            conMen.Items.Add(newGroup);
            conMen.Items.Add(newDevice);
            conMen.Items.Add(new Separator());
            conMen.Items.Add(paste);
                        
            if (DevicePropertiesList.SelectedItem != null)
            {
                // Inserting at 3 and 4 puts cut and copy between the separator and paste, giving:
                // new group, new device, separator, cut, copy, paste, delete, separator, template
                // entry, separator, properties.
                conMen.Items.Insert(3, cut);
                conMen.Items.Insert(4, copy);
                conMen.Items.Add(delete);
                conMen.Items.Add(new Separator());
                if (DevicePropertiesList.SelectedItem.GetType() == typeof(DeviceModel))
                {
                    conMen.Items.Add(saveDevTempl);
                    conMen.Items.Add(new Separator());
                }
                else
                {
                    conMen.Items.Add(loadTemplate);
                    conMen.Items.Add(new Separator());
                }
                conMen.Items.Add(properties);
            }
            DevicePropertiesList.ContextMenu = conMen;
            DevicePropertiesList.ContextMenu.IsOpen = true;
        }

        private void CopyClick(object sender, RoutedEventArgs e)
        {
            List<object> selectedItems = new List<object>();
            foreach (object o in DevicePropertiesList.SelectedItems)
            {
                selectedItems.Add(o);
            }
            notifyObservers(ApplicationModel.Actions.COPY, selectedItems);
        }

        private void PasteClick(object sender, RoutedEventArgs e)
        {
            // Payload for PASTE: [0] the container being shown (the group in group mode, otherwise
            // the channel), [1] the active channel, [2] the group of the selected item or the
            // active group, [3] the selected device or null.
            object[] parameters = new object[4];
            if(_activeGroup == null)
            {
                parameters[0] = ActiveChannel;
            }
            else
            {
                parameters[0] = _activeGroup;
            }
            parameters[1] = ActiveChannel;
            parameters[2] = _activeGroup;
            string chnl = "";
            string grp = null;
            if (DevicePropertiesList.SelectedItem != null)
            {
                
                // For example, selecting a device with group "G1" on channel "C1" sets [2] to C1's
                // group G1 and [3] to the device; selecting a device with no group sets [2] to
                // null.
                if (DevicePropertiesList.SelectedItem.GetType() == typeof(DeviceModel))
                {
                    DeviceModel tmpDevice = (DeviceModel)DevicePropertiesList.SelectedItem;
                    chnl = tmpDevice.ChannelName;
                    if (tmpDevice.GroupName != "" && tmpDevice.GroupName != null)
                    {
                        grp = tmpDevice.GroupName;
                    }
                    parameters[3] = tmpDevice;
                }
                else
                {
                    GroupModel tmpGroup = (GroupModel)DevicePropertiesList.SelectedItem;
                    chnl = tmpGroup.ChannelName;
                    grp = tmpGroup.GroupName;
                }
                GroupModel tmpTargetGroupModel = null;
                // grp stays null for a device with an empty or null group name, so no group lookup
                // is made.
                if(grp != null)
                {
                    tmpTargetGroupModel = ApplicationModel.MainContainer.Root.GetChannel(chnl).GetGroup(grp);
                }
                // With a selection, this replaces the active group stored in [2] with the selected
                // item's own group, or with null.
                parameters[2] = tmpTargetGroupModel;
            }

            notifyObservers(ApplicationModel.Actions.PASTE, parameters);
        }

        private void CutClick(object sender, RoutedEventArgs e)
        {
            // A snapshot of the selection, as in CopyClick, so observers get a list that does not
            // change with the selection.
            List<object> selectedItems = new List<object>();
            foreach (object o in DevicePropertiesList.SelectedItems)
            {
                selectedItems.Add(o);
            }
            notifyObservers(ApplicationModel.Actions.CUT, selectedItems);
        }

        private void DockableContent_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Moves focus to the parent so the pane's key handlers receive input; a parent that is
            // not a Control throws, and that is swallowed.
            try
            {
                if (!(this.Parent == null))
                {
                    ((Control)this.Parent).Focus();
                }
            }
            catch { }
        }

        private void DockableContent_Unloaded(object sender, RoutedEventArgs e)
        {
            // Observers are told of the close only when the pane is docked as a document;
            // unloading in other states sends nothing.
            if (this.State == DockableContentState.Document)
            {
                notifyObservers(ApplicationModel.Actions.WINDOW_HAS_BEEN_CLOSED, this);
            }
        }

        public void GridHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader column = (sender as GridViewColumnHeader);
            // Maps the clicked column by position: 0 sorts by name, 1 by address and 2 by
            // description. Clicking the current sort column returns without refreshing.
            int ind = ((GridView)DevicePropertiesList.View).Columns.IndexOf(column.Column);
            // A header whose column is not in the view gives -1, skips the switch and still
            // refreshes the list.
            if (ind != -1)
            {
                switch (ind)
                {
                    case 0: // parameter
                        if(currentSorting == DeviceGroupSort.BY_NAME)
                        {
                            return;
                        }
                        currentSorting = DeviceGroupSort.BY_NAME;
                        break;
                    case 1: // value
                        if(currentSorting == DeviceGroupSort.BY_ADDRESS)
                        {
                            return;
                        }
                        currentSorting = DeviceGroupSort.BY_ADDRESS;
                        break;
                    case 2: // description
                        if (currentSorting == DeviceGroupSort.BY_DESCRIPTION)
                        {
                            return;
                        }
                        currentSorting = DeviceGroupSort.BY_DESCRIPTION;
                        break;
                    default:
                        return;
                }
            }
            UpdateList();
            e.Handled = true;
        }

        /// <summary>
        /// Only marks the header double click; the list's double click handler reads and clears the
        /// mark.
        /// </summary>
        protected void GridDoubleClick(object sender, MouseEventArgs e)
        {
            mouseClickOnHeader = true;
        }

        /// <summary>
        /// Clears the press flag so dragging the scrollbar does not start a drag of the selected
        /// items.
        /// </summary>
        private void ScrollbarClick(object o, MouseEventArgs e)
        {
            MouseCurrentlyPressed = false;
        }
    }
}
