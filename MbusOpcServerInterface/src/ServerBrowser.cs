/*
 * Shows the project's channel, group and device hierarchy in a WPF TreeView inside a dockable
 * panel, and turns selection, double-click, key, context-menu and drag-drop input into
 * ApplicationModel.Actions values sent to registered observers. The tree is filled lazily: each
 * Expanded event clears the expanded item and adds model objects read from
 * ApplicationModel.MainContainer, which the constructor sets from the XAML resource. Expand state
 * lives on the models as isExpanded and is used to set DummyForExpander when an item is rebuilt.
 * updateTreeView and treeView_Collapsed share the IsUpdating flag so a forced rebuild does not
 * record models as collapsed. Observers only hear events raised after they are added with
 * addObserver.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using AvalonDock;
using Velnoza.Wpf.Localization;
using System.Windows.Input;
using System.Collections.Generic;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for ServerBrowser.xaml
    /// </summary>
    public partial class ServerBrowser : DockableContent
    {
        /// <summary>
        /// Set by updateTreeView just before it collapses the root. treeView_Collapsed skips
        /// recording the collapse while it is true and then resets it, so the flag covers only the
        /// next Collapsed event.
        /// </summary>
        private bool IsUpdating = false;
        /// <summary>
        /// Set only when the constructor's try block succeeds; it stays null if InitializeComponent
        /// or the resource lookup throws.
        /// </summary>
        public static ServerBrowser Instance;
        /// <summary>
        /// Notified in insertion order. There is no removal, and an observer added twice is
        /// notified twice.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();
        /// <summary>
        /// Sent as the SHOW_HELP payload when F1 is pressed. Nothing in this class changes it.
        /// </summary>
        private string helpid = "HM_Welcome";

        public System.Windows.Controls.TreeView ServerTree 
        {
            get { return treeView; }
        }

        /// <summary>
        /// The try block swallows any exception. If the resource's ObjectInstance is not an
        /// OpcServerContainer, the 'as' cast yields null and MainContainer is set to null without
        /// throwing.
        /// </summary>
        public ServerBrowser()
        {
            try
            {
                InitializeComponent();
                // Every lookup and removal in this class goes through MainContainer, so this
                // assignment must happen before any tree event is handled.
                ApplicationModel.MainContainer = ((this.Resources["ServerContainer"] as ObjectDataProvider).ObjectInstance as OpcServerContainer);
                Instance = this;
            }
            catch
            {
            }
            treeView.MouseDown += new MouseButtonEventHandler(treeView_MouseDown);
        }

        void treeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling to elements above the tree, except those
            // registered to receive handled events.
            e.Handled = true;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. The payload type depends on the action: a
        /// model, a list, an object array, a string or null.
        /// </summary>
        void notifyObservers(ApplicationModel.Actions action, Object o)
        {
            foreach (IObserver i in observers)
            {
                i.update(action, o);
            }
        }

        /// <summary>
        /// A non-IObserver argument throws InvalidCastException here. A null argument is stored and
        /// then throws NullReferenceException on the next notify.
        /// </summary>
        public void addObserver(Object obs)
        {
            observers.Add((IObserver)obs);
        }

        /// <summary>
        /// Re-reads the localized panel title; call it after the UI language changes.
        /// </summary>
        public void updateLanguage()
        {
            this.Title = ResourceLanguageHandler.getValue(1900);
        }

        /// <summary>
        /// Device and group selections are resolved to their channel by ChannelName through
        /// MainContainer.Root. Types are compared exactly, so subclasses of the models and the root
        /// item give null.
        /// </summary>
        public ChannelModel getSelectedChannel()
        {
            if (treeView.SelectedItem == null)
            {
                return null;
            }
            else if (treeView.SelectedItem.GetType() == typeof(DeviceModel))
            {
                string channelName = ((DeviceModel)treeView.SelectedItem).ChannelName;
                return ApplicationModel.MainContainer.Root.GetChannel(channelName);
            }
            else if (treeView.SelectedItem.GetType() == typeof(GroupModel))
            {
                string channelName = ((GroupModel)treeView.SelectedItem).ChannelName;
                return ApplicationModel.MainContainer.Root.GetChannel(channelName);
            }
            else if (treeView.SelectedItem.GetType() == typeof(ChannelModel))
            {
                return (ChannelModel)treeView.SelectedItem;
            }
            return null;
        }

        /// <summary>
        /// With no selection, SelectedItem.GetType() throws, and the exception is caught, so the
        /// method returns null. Any failure in the channel or group lookup for a device is
        /// swallowed the same way. A channel selection also gives null.
        /// </summary>
        public GroupModel getSelectedGroup()
        {
            try
            {
                if (treeView.SelectedItem.GetType() == typeof(DeviceModel))
                {
                    string groupName = ((DeviceModel)treeView.SelectedItem).GroupName;
                    string channelName = ((DeviceModel)treeView.SelectedItem).ChannelName;
                    return ApplicationModel.MainContainer.Root.GetChannel(channelName).GetGroup(groupName);
                }
                else if (treeView.SelectedItem.GetType() == typeof(GroupModel))
                {
                    return (GroupModel)treeView.SelectedItem;
                }

            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Returns null for no selection (the exception is caught) and for any selection that is
        /// not exactly a DeviceModel.
        /// </summary>
        public DeviceModel getSelectedDevice()
        {
            try
            {
                if (treeView.SelectedItem.GetType() == typeof(DeviceModel))
                {
                    return (DeviceModel)treeView.SelectedItem;
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Returns the raw selection, which may be a model, the RootItem container, or null.
        /// </summary>
        public Object GetSelectedItem()
        {
            return treeView.SelectedItem;
        }

        /// <summary>
        /// The handler receives the Expanded events that bubble up from nested items, so
        /// OriginalSource is used to find the item that actually expanded. If OriginalSource is not
        /// a TreeViewItem, the null dereference is caught and nothing changes.
        /// </summary>
        private void treeView_Expanded(object sender, RoutedEventArgs e)
        {
                try
                {
                    TreeViewItem expandedItem = e.OriginalSource as TreeViewItem;
                    if (expandedItem.Header == null)
                    {
                        // Generated containers for model objects may have no Header, so the bound
                        // model in DataContext is used, because the branches below dispatch on
                        // Header.
                        expandedItem.Header = expandedItem.DataContext;
                    }

                    // WPF refuses direct edits to Items while ItemsSource is set, so it is
                    // detached before Clear and before the add methods run.
                    expandedItem.ItemsSource = null;
                    if (expandedItem.Items.Count != 0)
                    {
                        expandedItem.Items.Clear();
                    }

                    // The root is matched by identity before the Header type checks, because its
                    // header is not a model. Device items have no branch, so they get no children.
                    if (expandedItem == RootItem)
                    {
                        addChannelsToRootTreeView(expandedItem);
                    }
                    else if (expandedItem.Header.GetType() == typeof(ChannelModel))
                    {
                        addDevicesToChannelTreeView(expandedItem);
                    }
                    else if (expandedItem.Header.GetType() == typeof(GroupModel))
                    {
                        addDevicesToGroupTreeView(expandedItem);
                    }
                }
                catch (Exception)
                {

                }
        }

        /// <summary>
        /// Devices are added before groups, so under a channel the devices appear above the groups.
        /// isExpanded is set to true so that the next root rebuild gives this channel a null
        /// DummyForExpander.
        /// </summary>
        private void addDevicesToChannelTreeView(TreeViewItem expandedItem)
        {
            ChannelModel c = (ChannelModel)expandedItem.Header;
            c.isExpanded = true;
            List<DeviceModel> devices = c.Devices;

            foreach (DeviceModel d in devices)
            {
                expandedItem.Items.Add(d);
            }

            HierarchicalDataTemplate groupTemplate = (HierarchicalDataTemplate)this.Resources["ItemTemplate"];
            List<GroupModel> groups = c.Groups;

            foreach (GroupModel g in groups)
            {
                // The item template is only assigned when the channel has at least one group.
                // Setting it on every pass has no further effect.
                expandedItem.ItemTemplate = groupTemplate;
                // An expanded group gets null and a collapsed one gets a single space. For
                // example, a group whose isExpanded is false gets " ".
                if (g.isExpanded)
                {
                    g.DummyForExpander = null;
                }
                else
                {
                    g.DummyForExpander = " ";
                }
                expandedItem.Items.Add(g);
            }
        }

        /// <summary>
        /// Fills a group with its devices only. It clears the item itself, so it also works when
        /// the item still has children.
        /// </summary>
        private void addDevicesToGroupTreeView(TreeViewItem expandedItem)
        {
            GroupModel g = (GroupModel)expandedItem.Header;
            g.isExpanded = true;
            List<DeviceModel> devices = g.Devices;
            expandedItem.ItemsSource = null;
            expandedItem.Items.Clear();
            foreach (DeviceModel d in devices)
            {
                expandedItem.Items.Add(d);
            }
        }
        /// <summary>
        /// Rebuilds the root's children from MainContainer.Root.Channels and sets each channel's
        /// DummyForExpander from its stored isExpanded, in the same way as the groups under a
        /// channel.
        /// </summary>
        private void addChannelsToRootTreeView(TreeViewItem expandedItem)
        {
            expandedItem.ItemsSource = null;
            expandedItem.Items.Clear();
            HierarchicalDataTemplate channelTemplate = (HierarchicalDataTemplate)this.Resources["ItemTemplate"];

                foreach (ChannelModel c in ApplicationModel.MainContainer.Root.Channels)
                {
                    if (c.isExpanded)
                    {
                        c.DummyForExpander = null;
                    }
                    else
                    {
                        c.DummyForExpander = " ";
                    }
                    expandedItem.Items.Add(c);
                }
        }

        /// <summary>
        /// For a data-bound item, treeView.SelectedItem is the model and not the container that
        /// raised Selected. The model is then wrapped in a temporary TreeViewItem so itemSelected
        /// can read Header in every case. For example, selecting a device gives a DeviceModel,
        /// which differs from the source, so it gets wrapped. When the RootItem is selected, the
        /// two are equal and the root itself is passed on.
        /// </summary>
        private void treeView_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem selectedItem = e.OriginalSource as TreeViewItem;
            if (treeView.SelectedItem != null && treeView.SelectedItem!=selectedItem)
            {
                selectedItem = new TreeViewItem();
                selectedItem.Header = treeView.SelectedItem;
            }
            itemSelected(selectedItem);
        }

        /// <summary>
        /// The Header type decides the action. The root check is reached only when the header is
        /// not a model type, and only if the root has a non-null Header.
        /// </summary>
        private void itemSelected(TreeViewItem selectedItem)
        {
            if (selectedItem.Header != null)
            {
                if (selectedItem.Header.GetType() == typeof(DeviceModel))
                {
                    DeviceModel deviceModel = (DeviceModel)selectedItem.Header;
                    notifyObservers(ApplicationModel.Actions.DEVICE_SELECTED, deviceModel);
                    
                }
                else if (selectedItem.Header.GetType() == typeof(ChannelModel))
                {
                    ChannelModel channel = (ChannelModel)selectedItem.Header;
                    notifyObservers(ApplicationModel.Actions.CHANNEL_SELECTED, channel);
                }
                else if (selectedItem.Header.GetType() == typeof(GroupModel))
                {
                    GroupModel gm = (GroupModel)selectedItem.Header;
                    notifyObservers(ApplicationModel.Actions.GROUP_SELECTED, gm);
                }
                else if(RootItem == selectedItem)
                {
                    notifyObservers(ApplicationModel.Actions.PROJECT_SELECTED, null);
                }
            }
        }

        /// <summary>
        /// Forces a full rebuild. Collapsing and then re-expanding the root always raises Expanded,
        /// which refills the channels through addChannelsToRootTreeView. IsUpdating is raised first
        /// so the Collapsed event does not mark models as collapsed.
        /// </summary>
        public void updateTreeView()
        {
            this.IsUpdating = true;
            // The selection is captured first because the rebuild replaces the root's children.
            Object selItem = treeView.SelectedItem;
            RootItem.ItemsSource = null;
            RootItem.IsExpanded = false;
            RootItem.IsExpanded = true;
            projectNameBox.Text = ApplicationModel.MainProjectName;
            // Selection is restored by setting IsSelected on the model. A RootItem selection is
            // not restored.
            if (selItem != null)
            {
                if (selItem.GetType() == typeof(DeviceModel))
                {
                    (selItem as DeviceModel).IsSelected = true;
                }
                else if (selItem.GetType() == typeof(GroupModel))
                {
                    (selItem as GroupModel).IsSelected = true;
                }
                else if (selItem.GetType() == typeof(ChannelModel))
                {
                    (selItem as ChannelModel).IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The handler sees single clicks too and ignores them. Handling the second click stops
        /// ancestor items from reacting to the same double click. The action is chosen from the
        /// tree's current selection, not from the clicked element, so it relies on the first click
        /// having selected the item.
        /// </summary>
        private void treeItem_DoubleClicked(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
            {
                return;
            }
            e.Handled = true;
            if (treeView.SelectedItem != null)
            {
                if (treeView.SelectedItem.GetType() == typeof(DeviceModel))
                {
                    DeviceModel deviceModel = (DeviceModel)treeView.SelectedItem;
                    notifyObservers(ApplicationModel.Actions.DEVICE_DOUBLECLICKED, deviceModel);
                }
                else if (treeView.SelectedItem.GetType() == typeof(ChannelModel))
                {
                    ChannelModel channel = (ChannelModel)treeView.SelectedItem;
                    notifyObservers(ApplicationModel.Actions.CHANNEL_DOUBLECLICKED, channel);
                }
                else if (treeView.SelectedItem.GetType() == typeof(GroupModel))
                {
                    GroupModel gm = (GroupModel)treeView.SelectedItem;
                    notifyObservers(ApplicationModel.Actions.GROUP_DOUBLECLICKED, gm);
                }
                else if (treeView.SelectedItem == RootItem)
                {
                    RootModel rm = ApplicationModel.MainContainer.Root;
                    notifyObservers(ApplicationModel.Actions.ROOT_DOUBLECLICKED, rm);
                }
            }
        }

        /// <summary>
        /// Records a user collapse on the model, so the next rebuild gives that channel or group a
        /// " " DummyForExpander again. The root's header matches no branch.
        /// </summary>
        private void treeView_Collapsed(object sender, RoutedEventArgs e)
        {
            if (!this.IsUpdating)
            {
                TreeViewItem selectedItem = e.OriginalSource as TreeViewItem;
                if (selectedItem.Header.GetType() == typeof(ChannelModel))
                {
                    ((ChannelModel)selectedItem.Header).isExpanded = false;
                }
                else if (selectedItem.Header.GetType() == typeof(GroupModel))
                {
                    ((GroupModel)selectedItem.Header).isExpanded = false;
                }
                else if (selectedItem.Header.GetType() == typeof(DeviceModel))
                {
                    ((DeviceModel)selectedItem.Header).isExpanded = false;
                }
            }
            // Reset on every Collapsed event, so the flag set by updateTreeView covers a single
            // collapse.
            this.IsUpdating = false;
        }

        /// <summary>
        /// F1 is handled first, and handling continues because F1 matches none of the later keys.
        /// The Ctrl shortcuts require Control alone, so Ctrl+Shift+C does nothing. Copy and cut are
        /// ignored on the root without marking the key handled, while paste is allowed there.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                e.Handled = true;
            }
            object selItem = treeView.SelectedItem;
            if (selItem == null)
            {
                return;
            }
            else if (e.Key == Key.Delete)
            {
                // removeTVI only reads Header, so a model selection is wrapped in a temporary
                // TreeViewItem. A RootItem selection is passed on as it is.
                if (selItem == null || selItem.GetType() != typeof(TreeViewItem))
                {
                    selItem = new TreeViewItem();
                    (selItem as TreeViewItem).Header = treeView.SelectedItem;
                }
                removeTVI(selItem as TreeViewItem);
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C)
            {
                if (selItem == RootItem)
                {
                    return;
                }
                CopyClick(sender, e);
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.V)
            {
                this.PasteClick(sender, e);
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.X)
            {
                if (selItem == RootItem)
                {
                    return;
                }
                this.CutClick(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Asks for confirmation, showing the item's ToString text. Only on Yes is the header
        /// removed from MainContainer, chosen by its exact model type. Observers are then told to
        /// refresh, and a one-element Delete undo entry is pushed.
        /// </summary>
        private void removeTVI(TreeViewItem tvi)
        {
            ApplicationModel.IsModified = true;
            if (MessageBoxResult.Yes == Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(465) + " " + tvi.Header.ToString() + "?", ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)))
            {
                if (tvi.Header.GetType() == typeof(ChannelModel))
                {
                    ApplicationModel.MainContainer.RemoveChannel((ChannelModel)tvi.Header);
                }
                else if (tvi.Header.GetType() == typeof(GroupModel))
                {
                    ApplicationModel.MainContainer.RemoveGroup((GroupModel)tvi.Header);
                }
                else if (tvi.Header.GetType() == typeof(DeviceModel))
                {
                    ApplicationModel.MainContainer.RemoveDevice((DeviceModel)tvi.Header);
                }
                notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                List<Object> objList = new List<Object>();
                objList.Add(tvi.Header);
                // The list holds the removed header itself, so undo gets the same model object
                // back.
                UndoObject u = new UndoObject(objList, Actions.Delete);
                ApplicationModel.AddUndoObject(u);
            }
        }

        /// <summary>
        /// Only model flags are changed: the device's channel and group are marked expanded and the
        /// device is marked selected. isExpanded takes effect when the tree is rebuilt. The group
        /// is looked up only if the channel reports that it contains it, and any exception, such as
        /// for an unknown channel, is swallowed.
        /// </summary>
        public void TryToSelectDevice(DeviceModel device)
        {
            try
            {
                ChannelModel cm = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName);
                GroupModel gm = null;
                if (ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).ContainsGroup(device.GroupName))
                {
                    gm = ApplicationModel.MainContainer.Root.GetChannel(device.ChannelName).GetGroup(device.GroupName);
                }

                if (cm != null)
                {
                    cm.isExpanded = true;
                }
                if (gm != null)
                {
                    gm.isExpanded = true;
                }
                device.IsSelected = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the group's channel expanded and the group selected. Lookup failures are
        /// swallowed.
        /// </summary>
        public void TryToSelectGroup(GroupModel group_)
        {
            try
            {
                ChannelModel cm = ApplicationModel.MainContainer.Root.GetChannel(group_.ChannelName);
                if (cm != null)
                {
                    cm.isExpanded = true;
                }
                group_.IsSelected = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the channel selected and expanded. A null argument throws, and the exception is
        /// caught.
        /// </summary>
        public void TryToSelectChannel(ChannelModel channel)
        {
            try
            {
                channel.IsSelected = true;
                channel.isExpanded = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The handler is attached to each item, so the sender is the drop target. Only the target
        /// header goes to observers with ITEMS_DROPPED; the dragged data is not read here. A drop
        /// on the root shows a localized error that includes the project name. The tree is rebuilt
        /// after any handled drop.
        /// </summary>
        private void treeView_PreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            TreeViewItem tvi = sender as TreeViewItem;
            tvi.Background = Brushes.White;
            if (tvi != null && tvi.Header != null)
            {
                if (tvi.Header.GetType() == typeof(DeviceModel))
                {
                    notifyObservers(ApplicationModel.Actions.ITEMS_DROPPED, tvi.Header);
                }
                else if (tvi.Header.GetType() == typeof(GroupModel))
                {
                    notifyObservers(ApplicationModel.Actions.ITEMS_DROPPED, tvi.Header);
                }
                else if (tvi.Header.GetType() == typeof(ChannelModel))
                {
                    notifyObservers(ApplicationModel.Actions.ITEMS_DROPPED, tvi.Header);
                }
                else if (tvi == RootItem)
                {
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(479) + ApplicationModel.MainProjectName);
                }
                e.Handled = true;
                this.updateTreeView();
            }
        }

        /// <summary>
        /// Highlights the item under the cursor. DragLeave and PreviewDrop set it back to white.
        /// </summary>
        private void treeView_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            TreeViewItem tvi = sender as TreeViewItem;
            tvi.Background = Brushes.DarkGray;
            e.Handled = true;
        }

        /// <summary>
        /// The cast assumes a device is selected; this item is added only to the device context
        /// menu. The modal template window gets the same observers, so what it reports reaches the
        /// same listeners.
        /// </summary>
        private void saveTemplClick(object sender, RoutedEventArgs e)
        {
            MeterTemplateWindow w = new MeterTemplateWindow(false, null, null, (DeviceModel)treeView.SelectedItem);
            w.Owner = MainWindow.Instance;
            foreach (IObserver i in observers)
            {
                w.addObserver(i);
            }
            w.ShowDialog();
        }

        private void treeView_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
            TreeViewItem tvi = sender as TreeViewItem;
            tvi.Background = Brushes.White;
            e.Handled = true;
        }

        /// <summary>
        /// Sends a one-element list holding the current selection. CutClick uses the same payload
        /// shape.
        /// </summary>
        private void CopyClick(object sender, RoutedEventArgs e)
        {
            List<Object> selectedObj = new List<Object>();
            selectedObj.Add(treeView.SelectedItem);
            notifyObservers(ApplicationModel.Actions.COPY, selectedObj);
        }

        /// <summary>
        /// The payload holds, in order: the raw selection, then its channel, group and device. An
        /// entry is null when it does not apply. For example, a selected device in a group gives
        /// [device, channel, group, device], and a selected channel gives [channel, channel, null,
        /// null].
        /// </summary>
        private void PasteClick(object sender, RoutedEventArgs e)
        {
            Object[] pasteObjArr = new Object[4];
            pasteObjArr[0] = treeView.SelectedItem;
            pasteObjArr[1] = getSelectedChannel();
            pasteObjArr[2] = getSelectedGroup();
            pasteObjArr[3] = getSelectedDevice();
            notifyObservers(ApplicationModel.Actions.PASTE, pasteObjArr);
        }

        private void CutClick(object sender, RoutedEventArgs e)
        {
            List<Object> selectedObj = new List<Object>();
            selectedObj.Add(treeView.SelectedItem);
            notifyObservers(ApplicationModel.Actions.CUT, selectedObj);
        }

        /// <summary>
        /// A new menu is built on every opening. All items are created, but only the ones that fit
        /// the clicked item are added. The root menu holds add channel, paste, a separator and
        /// properties. Channels and groups get three add entries, cut, copy, paste, delete, import
        /// template and properties. Devices also get add tag and save template, in place of import
        /// template.
        /// </summary>
        private void treeViewItemCTMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            TreeViewItem tvi = sender as TreeViewItem;
            if (tvi != null && tvi != RootItem)
            {
                RootItem.IsSelected = false;
            }
            ContextMenu cm = new ContextMenu();

            MenuItem addChannelMI = new MenuItem();
            addChannelMI.Header = ResourceLanguageHandler.getValue(1303);
            addChannelMI.Click += new RoutedEventHandler(AddChannelMI_Click);

            MenuItem addGroupMI = new MenuItem();
            addGroupMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUADDGRP);
            addGroupMI.Click += new RoutedEventHandler(AddGroupMI_Click);

            MenuItem addDeviceMI = new MenuItem();
            addDeviceMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUADDDEV);
            addDeviceMI.Click += new RoutedEventHandler(AddDeviceMI_Click);

            MenuItem addTagMI = new MenuItem();
            addTagMI.Header = ResourceLanguageHandler.getValue(1306);
            addTagMI.Click += new RoutedEventHandler(AddTagMI_Click);

            MenuItem deleteMI = new MenuItem();
            deleteMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.DELETECMENU);
            deleteMI.Click += new RoutedEventHandler(Delete_Click);

            MenuItem saveTemplMI = new MenuItem();
            saveTemplMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUSAVETMPLDEV);
            saveTemplMI.Click += new RoutedEventHandler(saveTemplClick);

            MenuItem copyMI = new MenuItem();
            copyMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.COPYCMENU);
            copyMI.Click += new RoutedEventHandler(CopyClick);

            MenuItem pasteMI = new MenuItem();
            pasteMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.PASTECMENU);
            pasteMI.Click += new RoutedEventHandler(PasteClick);

            // Paste is shown but greyed out while nothing has been copied or cut.
            if (ApplicationModel.ObjectsToCopy.Count == 0)
            {
                pasteMI.IsEnabled = false;
            }

            MenuItem cutMI = new MenuItem();
            cutMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.CUTCMENU);
            cutMI.Click += new RoutedEventHandler(CutClick);

            MenuItem importTemplMI = new MenuItem();
            importTemplMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENULOADTMPL);
            importTemplMI.Click += new RoutedEventHandler(ImportTplClick_Click);

            MenuItem propertiesMI = new MenuItem();
            propertiesMI.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUPROPS);
            propertiesMI.Click += new RoutedEventHandler(propertiesMI_Click);

            if (tvi != null && tvi.Header != null)
            {
                if (tvi == RootItem)
                {
                    // Removing from a menu that is still empty has no effect. The root menu never
                    // gets delete.
                    cm.Items.Remove(deleteMI);
                    cm.Items.Insert(0, pasteMI);
                    cm.Items.Insert(0, addChannelMI);
                }
                else
                {
                    cm.Items.Add(cutMI);
                    cm.Items.Add(copyMI);
                    cm.Items.Add(pasteMI);
                    cm.Items.Add(deleteMI);

                    if (tvi.Header.GetType() == typeof(ChannelModel) || tvi.Header.GetType() == typeof(GroupModel))
                    {
                        cm.Items.Insert(0, addChannelMI);
                        cm.Items.Insert(1, addGroupMI);
                        cm.Items.Insert(2, addDeviceMI);
                        cm.Items.Insert(3, new System.Windows.Controls.Separator());
                        cm.Items.Add(new System.Windows.Controls.Separator());
                        cm.Items.Add(importTemplMI);
                    }

                    else if (tvi.Header.GetType() == typeof(DeviceModel))
                    {
                        cm.Items.Insert(0, addChannelMI);
                        cm.Items.Insert(1, addGroupMI);
                        cm.Items.Insert(2, addDeviceMI);
                        cm.Items.Insert(3, addTagMI);
                        cm.Items.Insert(4, new System.Windows.Controls.Separator());
                        cm.Items.Add(new System.Windows.Controls.Separator());
                        cm.Items.Add(saveTemplMI);
                    }
                }
                cm.Items.Add(new System.Windows.Controls.Separator());
                cm.Items.Add(propertiesMI);
                // Handling the event suppresses the default menu. Selecting the item makes the
                // menu handlers, which read treeView.SelectedItem, act on the item that was
                // right-clicked.
                e.Handled = true;
                tvi.ContextMenu = cm;
                tvi.ContextMenu.IsOpen = true;
                tvi.IsSelected = true;
            }
        }

        /// <summary>
        /// These add handlers send no payload. Observers can read the target from the public
        /// selection getters.
        /// </summary>
        private void AddChannelMI_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_CHANNEL, null);
        }

        private void AddGroupMI_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_GROUP, null);
        }

        private void AddDeviceMI_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_DEVICE, null);
        }

        private void AddTagMI_Click(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_TAG, null);
        }

        /// <summary>
        /// Same wrapping as the Delete key, so the menu and the key share the confirm, remove and
        /// undo path.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvi = new TreeViewItem();
            tvi.Header = treeView.SelectedItem;
            this.removeTVI(tvi);
        }

        /// <summary>
        /// Sends [channel, group]. For a channel selection the group entry is null.
        /// </summary>
        private void ImportTplClick_Click(Object sender, RoutedEventArgs args)
        {
            Object[] objArr = new Object[2];
            objArr[0] = getSelectedChannel();
            objArr[1] = getSelectedGroup();
            notifyObservers(ApplicationModel.Actions.LOAD_TEMPLATE, objArr);
        }

        /// <summary>
        /// Uses the same actions as a double click, so properties and double click open the same
        /// editors.
        /// </summary>
        private void propertiesMI_Click(Object sender, RoutedEventArgs args)
        {
            if (treeView.SelectedItem != null)
            {
                if (treeView.SelectedItem.GetType() == typeof(DeviceModel))
                {
                    DeviceModel deviceModel = (DeviceModel)treeView.SelectedItem;
                    notifyObservers(ApplicationModel.Actions.DEVICE_DOUBLECLICKED, deviceModel);
                }
                else if (treeView.SelectedItem.GetType() == typeof(ChannelModel))
                {
                    ChannelModel channel = (ChannelModel)treeView.SelectedItem;
                    notifyObservers(ApplicationModel.Actions.CHANNEL_DOUBLECLICKED, channel);
                }
                else if (treeView.SelectedItem.GetType() == typeof(GroupModel))
                {
                    GroupModel gm = (GroupModel)treeView.SelectedItem;
                    notifyObservers(ApplicationModel.Actions.GROUP_DOUBLECLICKED, gm);
                }
                else if (treeView.SelectedItem == RootItem)
                {
                    RootModel rm = ApplicationModel.MainContainer.Root;
                    notifyObservers(ApplicationModel.Actions.ROOT_DOUBLECLICKED, rm);
                }
            }
        }

        /// <summary>
        /// Closure is reported only when the panel was hidden. Unloads in any other state send
        /// nothing.
        /// </summary>
        private void DockableContent_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.State == DockableContentState.Hidden)
            {
                notifyObservers(ApplicationModel.Actions.WINDOW_HAS_BEEN_CLOSED, this);
            }
        }

        /// <summary>
        /// Undo and redo are followed by UPDATE_VIEW so observers redraw from the restored model.
        /// Control must be the only modifier held.
        /// </summary>
        private void DockableContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
            {
                ApplicationModel.Undo();
                notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Y)
            {
                ApplicationModel.Redo();
                notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears IsSelected on the model that treeView.SelectedItem holds when the Unselected
        /// event arrives. A RootItem selection is left alone.
        /// </summary>
        private void TreeItem_Unselected(object sender, RoutedEventArgs e)
        {
            Object selItem = treeView.SelectedItem;
            if (selItem != null)
            {
                if (selItem.GetType() == typeof(DeviceModel))
                {
                    (selItem as DeviceModel).IsSelected = false;
                }
                else if (selItem.GetType() == typeof(GroupModel))
                {
                    (selItem as GroupModel).IsSelected = false;
                }
                else if (selItem.GetType() == typeof(ChannelModel))
                {
                    (selItem as ChannelModel).IsSelected = false;
                }
            }
        }
    }
}
