/*
 * A dockable panel that lists the channels of the main container's root and turns user input into
 * notifications for registered observers. Header clicks pick the sort key, and UpdateList rebinds
 * the list in that order. Double-clicks, context-menu items and shortcut keys forward the selected
 * channels to observers as ApplicationModel.Actions values. Deletion is handled here instead: it
 * removes the channels, records an undo entry and then asks observers to refresh. Three fields
 * carry state between handlers: MouseCurrentlyPressed decides when a drag may start,
 * mouseClickOnHeader suppresses the double-click that follows a header click, and currentSorting
 * keeps the sort order between rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Velnoza.Wpf.Localization;
using System.Windows.Input;
using System.Xml.Linq;
using System.Linq;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for ChannelWindow.xaml
    /// </summary>
    public partial class ChannelWindow : AvalonDock.DockableContent
    {
        private ChannelModel _activeChannel;
        
        /// <summary>
        /// The constructor replaces this instance with the first child of mainGrid, so every list
        /// operation acts on the list declared in XAML; that child must be a MyListView at index 0,
        /// or the cast there throws.
        /// </summary>
        MyListView ChannelPropertiesList = new MyListView();      

        /// <summary>
        /// Filled through addObserver and notified in insertion order; there is no removal, so an
        /// observer stays registered for the panel's lifetime.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();
        /// <summary>
        /// Help topic id sent with SHOW_HELP when F1 is pressed while this panel is the active
        /// content.
        /// </summary>
        private string helpid = "HM_Welcome";

        /// <summary>
        /// Set by a mouse press on the list and cleared by a left-button release, a grid press, a
        /// scrollbar click or a started drag, so a drag begins only after a press on the list
        /// itself.
        /// </summary>
        private bool MouseCurrentlyPressed;
        private enum ChannelSort
        {
            BY_NAME,
            BY_ADDRESS,
            BY_DESCRIPTION
        }

        ChannelSort currentSorting = ChannelSort.BY_NAME;

        /// <summary>
        /// Set by GridDoubleClick and consumed by the next list double-click, which is then ignored
        /// once.
        /// </summary>
        private bool mouseClickOnHeader;

        public ChannelWindow()
        {
            InitializeComponent();

            ChannelPropertiesList = (MyListView)mainGrid.Children[0];
        }

        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver obs in observers)
            {
                obs.update(action, o);
            }
        }

        public void addObserver(object obs)
        {
            // The cast throws InvalidCastException if the argument does not implement IObserver,
            // so nothing that fails the cast is ever registered.
            observers.Add((IObserver)obs);
        }

        public ChannelModel ActiveChannel
        {
            get { return _activeChannel; }
            set { _activeChannel = value; }
        }

        public void ShowPropertiesForChannel(ChannelModel Channel)
        {
            // The cast requires the channel object to be enumerable; its elements become the rows
            // of the list in place of the channel listing.
            ChannelPropertiesList.ItemsSource = (System.Collections.IEnumerable)Channel;
        }

        public void ClearChannelWin()
        {
            _activeChannel = null;
            ChannelPropertiesList.ItemsSource = null;
        }

        public void updateLanguage()
        {
            // Assumes the view is a GridView with at least three columns, in the order parameter,
            // value, description.
            GridView ChannelPropertiesListViewView = (GridView)ChannelPropertiesList.View;

            ChannelPropertiesListViewView.Columns[0].Header = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(ResourceConstants.PARAMETER_COL);
            ChannelPropertiesListViewView.Columns[1].Header = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(ResourceConstants.VALUE_COL);
            ChannelPropertiesListViewView.Columns[2].Header = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(ResourceConstants.DESC_COL);            
            this.Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(1003) + " " + ApplicationModel.MainProjectName; 
        }

        public void ListChannelsInProject()
        {           
            this.Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(1003) + " " + ApplicationModel.MainProjectName;
            UpdateList();
        }

        public void UpdateList()
        {
            try
            {
                // Clearing first makes the list rebind even when the same collection is assigned
                // again. If reading the channels throws, the empty catch swallows it and the list
                // stays empty.
                ChannelPropertiesList.ItemsSource = null;
                if (currentSorting == ChannelSort.BY_NAME)
                {
                    // OrderBy always sorts ascending; clicking the same header again does not
                    // reverse the order.
                    ChannelPropertiesList.ItemsSource = ApplicationModel.MainContainer.Root.Channels.OrderBy(ch => ch.ChannelName);
                }
                else if (currentSorting == ChannelSort.BY_ADDRESS)
                {
                    ChannelPropertiesList.ItemsSource = ApplicationModel.MainContainer.Root.Channels.OrderBy(ch => ch.Address);
                }
                else if (currentSorting == ChannelSort.BY_DESCRIPTION)
                {
                    ChannelPropertiesList.ItemsSource = ApplicationModel.MainContainer.Root.Channels.OrderBy(ch => ch.Description);
                }
                else
                    ChannelPropertiesList.ItemsSource = ApplicationModel.MainContainer.Root.Channels;
            }
            catch
            {
            }
        }

        private void ChannelPropertiesList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on a column header is ignored because GridDoubleClick set this flag.
            // The flag is cleared at the end whatever happened, so only that one double-click is
            // skipped.
            if (!mouseClickOnHeader)
            {
                // Right-button double-clicks are ignored. The early return can only happen while
                // the flag is already false, so skipping the reset costs nothing.
                if (e.RightButton == MouseButtonState.Pressed)
                {
                    return;
                }
                if (ChannelPropertiesList.SelectedItem != null)
                {
                    // With several rows selected, SelectedItem is the first one, so only that
                    // channel is passed on.
                    notifyObservers(ApplicationModel.Actions.CHANNEL_SELECTED, ChannelPropertiesList.SelectedItem);
                }
            }
            mouseClickOnHeader = false;
        }

        private void ChannelPropertiesList_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete is checked before the empty-selection return below, and the handler keeps
            // running afterwards, so a Ctrl shortcut check still follows the deletion.
            if (e.Key == Key.Delete && ChannelPropertiesList.SelectedItems.Count > 0)
            {
                deleteSelected();
            }

            // A snapshot of the selection taken only to return early when nothing is selected; the
            // copy and cut handlers build their own lists.
            List<Object> selectedItems = new List<object>();
            foreach (object item in ChannelPropertiesList.SelectedItems)
            {
                selectedItems.Add(item);
            }

            if (selectedItems.Count == 0)
            {
                return;
            }

            if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.C))
            {
                CopyClick(sender, e);
                e.Handled = true;
            }

            if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.X))
            {
                CutClick(sender, e);
                e.Handled = true;
            }
        }

        private void deleteSelected()
        {
            // Set before the confirmation dialog, so the project counts as modified even when the
            // user answers No.
            ApplicationModel.IsModified = true;
            if (ChannelPropertiesList.SelectedItems.Count > 1)
            {
                // The prompt joins resource text 466, the selection count and resource text 469,
                // followed by "?". With three rows selected it reads "<466> 3 <469>?".
                if (MessageBoxResult.Yes == Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(466) + " " + ChannelPropertiesList.SelectedItems.Count + " " + ResourceLanguageHandler.getValue(469) + "?", ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)))
                {
                    List<object> itemsToDelete = new List<object>(); 
                    // Every selected item is cast to ChannelModel. Each one is removed through the
                    // container and collected, so a single undo entry restores the whole batch.
                    foreach (ChannelModel c in ChannelPropertiesList.SelectedItems)
                    {
                        ApplicationModel.MainContainer.removeChannel(c);
                        itemsToDelete.Add(c);
                    }
                    UndoObject undoDel = new UndoObject(itemsToDelete, Actions.Delete);
                    ApplicationModel.AddUndoObject(undoDel);
                }
            }
            else
            {
                // Callers reach this branch with at least one selected item: the key handler
                // checks the count, and the context menu offers Delete only when something is
                // selected. With no selection, SelectedItem would be null and ToString would
                // throw.
                if (MessageBoxResult.Yes == Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(465) + " " + ChannelPropertiesList.SelectedItem.ToString() + "?", ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)))
                {
                    // Removes the channel by name through the root, then rebinds the list so the
                    // removed row disappears.
                    ApplicationModel.MainContainer.Root.RemoveChannel(((ChannelModel)ChannelPropertiesList.SelectedItem).ChannelName);
                    List<object> itemsToDelete = new List<object>();
                    itemsToDelete.Add(ChannelPropertiesList.SelectedItem);
                    UndoObject undoDel = new UndoObject(itemsToDelete, Actions.Delete);
                    ApplicationModel.AddUndoObject(undoDel);
                    UpdateList();
                }
            }
            // Observers are asked to refresh on both paths, whether or not the user confirmed.
            notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void ChannelPropertiesList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseCurrentlyPressed = true;
        }

        private void listView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (MouseCurrentlyPressed)
            {
                // Package the data.
                if (ChannelPropertiesList.SelectedItems != null && ChannelPropertiesList.SelectedItems.Count != 0)
                {
                    // DoDragDrop runs until the drop ends. The flag is cleared afterwards, so
                    // further mouse moves do not start a second drag until the next press.
                    DragDrop.DoDragDrop(ChannelPropertiesList, ChannelPropertiesList.SelectedItems, DragDropEffects.Copy);
                    MouseCurrentlyPressed = false;
                }
            }
        }

        private void listView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseCurrentlyPressed = false;
        }

        private void GridMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseCurrentlyPressed = false;
        }
        #region Browser context menu Actions

        private void deleteClick(object sender, RoutedEventArgs e)
        {
            deleteSelected();
        }

        private void newChannelClick(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.NEW_CHANNEL, null);
        }

        private void propertiesClick(object sender, RoutedEventArgs e)
        {
            notifyObservers(ApplicationModel.Actions.CHANNEL_DOUBLECLICKED, ChannelPropertiesList.SelectedItem);
        }

        private void ImportTplClick_Click(object sender, RoutedEventArgs e)
        {
            object[] o = new object[2];
            o[0] = ChannelPropertiesList.SelectedItem;
            notifyObservers(ApplicationModel.Actions.LOAD_TEMPLATE, o);
        }

        /// <summary>
        /// The menu is rebuilt on every opening, so labels follow the current language and items
        /// follow the current selection and clipboard state.
        /// </summary>
        private void ChannelPropertiesListView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu ChannelPropertiesListViewContextMenu = new ContextMenu();

            MenuItem newChannelMenuItem = new MenuItem();
            newChannelMenuItem.Header = ResourceLanguageHandler.getValue(1303);
            newChannelMenuItem.Click += new RoutedEventHandler(newChannelClick);

            MenuItem deleteMenuItem = new MenuItem();
            deleteMenuItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.DELETECMENU);
            deleteMenuItem.Click += new RoutedEventHandler(deleteClick);            

            MenuItem ImportTplMenuItem = new MenuItem();
            ImportTplMenuItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENULOADTMPL);
            ImportTplMenuItem.Click += new RoutedEventHandler(ImportTplClick_Click);  

            MenuItem propertiesMenuItem = new MenuItem();
            propertiesMenuItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUPROPS);
            propertiesMenuItem.Click += new RoutedEventHandler(propertiesClick);

            MenuItem copyMenuItem = new MenuItem();
            copyMenuItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.COPYCMENU);
            copyMenuItem.Click += new RoutedEventHandler(CopyClick);

            MenuItem pasteMenuItem = new MenuItem();
            pasteMenuItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.PASTECMENU);
            pasteMenuItem.Click += new RoutedEventHandler(PasteClick);
            // Paste is offered but disabled while ApplicationModel.ObjectsToCopy holds nothing.
            if (ApplicationModel.ObjectsToCopy.Count == 0)
            {
                pasteMenuItem.IsEnabled = false;
            }

            MenuItem cutMenuItem = new MenuItem();
            cutMenuItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.CUTCMENU);
            cutMenuItem.Click += new RoutedEventHandler(CutClick);           

            ChannelPropertiesListViewContextMenu.Items.Add(newChannelMenuItem);
            ChannelPropertiesListViewContextMenu.Items.Add(new Separator());
            ChannelPropertiesListViewContextMenu.Items.Add(pasteMenuItem); 

            // With a selection, the items end up in this order. ImportTpl is appended after Paste.
            // Inserting Copy at index 2 and then Cut at index 2 gives New, Separator, Cut, Copy,
            // Paste, ImportTpl. Delete, a separator and Properties follow.
            if (ChannelPropertiesList.SelectedItem != null)
            {
                ChannelPropertiesListViewContextMenu.Items.Add(ImportTplMenuItem);
                ChannelPropertiesListViewContextMenu.Items.Insert(2, copyMenuItem);
                ChannelPropertiesListViewContextMenu.Items.Insert(2, cutMenuItem);
                ChannelPropertiesListViewContextMenu.Items.Add(deleteMenuItem);
                ChannelPropertiesListViewContextMenu.Items.Add(new Separator());
                ChannelPropertiesListViewContextMenu.Items.Add(propertiesMenuItem);
            }

            ChannelPropertiesList.ContextMenu = ChannelPropertiesListViewContextMenu;
            // Opens the new menu at once, instead of waiting for a later right-click.
            ChannelPropertiesList.ContextMenu.IsOpen = true;
        }

        private void CopyClick(object sender, RoutedEventArgs e)
        {            
                        
            // Copies the live selection into a new list, so later selection changes do not alter
            // what observers received.
            List<Object> selectedItems = new List<object>();
            foreach (object item in ChannelPropertiesList.SelectedItems)
            {
                selectedItems.Add(item);
            }
            
            this.notifyObservers(ApplicationModel.Actions.COPY, selectedItems);
        }

        private void PasteClick(object sender, RoutedEventArgs e)
        {
            // Observers get a four-slot array with only slot 0 filled. It holds the channel set
            // through ActiveChannel, which is null after ClearChannelWin or if never set.
            object[] o = new object[4];
            o[0] = _activeChannel;
            notifyObservers(ApplicationModel.Actions.PASTE, o);
            // The refresh request is sent right after the paste notification, in that order.
            notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
        }

        private void CutClick(object sender, RoutedEventArgs e)
        {
            List<Object> selectedItems = new List<object>();
            foreach (object item in ChannelPropertiesList.SelectedItems)
            {
                selectedItems.Add(item);
            }

            notifyObservers(ApplicationModel.Actions.CUT, selectedItems);
        }

        public List<Object> getSelectedChannels()
        {
            // Returns a new list, so callers can keep it while the selection changes.
            return this.ChannelPropertiesList.SelectedItems.Cast<Object>().ToList();
        }

        #endregion

        private void DockableContent_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Focuses the hosting control. If the parent is not a Control, the cast exception
                // is swallowed and focus stays where it was.
                if (this.Parent != null)
                {
                    ((Control)this.Parent).Focus();
                }
            }
            catch
            {
            }
        }

        private void DockableContent_Unloaded(object sender, RoutedEventArgs e)
        {
            // Observers are told the window closed only when it was unloaded because it was
            // hidden, not on other unloads such as docking changes.
            if (this.State == AvalonDock.DockableContentState.Hidden)
            {
                notifyObservers(ApplicationModel.Actions.WINDOW_HAS_BEEN_CLOSED, this);
            }
        }

        public void GridHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = (GridViewColumnHeader)sender;
            // Finds the clicked header's position among the view's columns. It is -1 when the
            // column is not part of this view.
            int columnClickedIndex = ((GridView)ChannelPropertiesListView.View).Columns.IndexOf(headerClicked.Column);
            if (columnClickedIndex != -1)
            {
                // Columns 0, 1 and 2 map to name, address and description. Clicking the column
                // that is already the sort key returns without rebuilding, and any other index
                // returns as well.
                switch (columnClickedIndex)
                {
                    case 0:
                        if (currentSorting == ChannelSort.BY_NAME) return;
                        currentSorting = ChannelSort.BY_NAME;
                        break;
                    case 1:
                        if (currentSorting == ChannelSort.BY_ADDRESS) return;
                        currentSorting = ChannelSort.BY_ADDRESS;
                        break;
                    case 2:
                        if (currentSorting == ChannelSort.BY_DESCRIPTION) return;
                        currentSorting = ChannelSort.BY_DESCRIPTION;
                        break;
                    default:
                        return;
                }
            }
            // Also reached when the index was -1, so a header outside the view still rebuilds the
            // list in the current order.
            UpdateList();
            e.Handled = true;
        }

        protected void GridDoubleClick(Object sender, MouseEventArgs e)
        {
            mouseClickOnHeader = true;
        }

        public void DockableContent_KeyDown(object sender, KeyEventArgs e)
        {
            // Shortcuts act only while this panel is the active dock content. Each handled key
            // marks the event handled and stops further checks.
            if (this.IsActiveContent == true)
            {
                if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.Z))
                {
                    // Undo and redo act on the application-wide history, and observers are then
                    // asked to refresh their views.
                    ApplicationModel.Undo();
                    notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                    e.Handled = true;
                    return;
                }

                if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.Y))
                {
                    ApplicationModel.Redo();
                    notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
                    e.Handled = true;
                    return;
                }

                if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.V))
                {
                    PasteClick(sender, e);
                    e.Handled = true;
                    return;
                }

                if (e.Key == Key.F1)
                {
                    notifyObservers(ApplicationModel.Actions.SHOW_HELP, this.helpid);
                    e.Handled = true;
                }
            }
        }

        private void ScrollbarClick(Object o, MouseEventArgs e)
        {
            MouseCurrentlyPressed = false;
        }
    }
}
