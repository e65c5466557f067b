/*
 * Runs a dockable panel that lists one device's tags, lets the user sort, select, copy, cut,
 * paste, delete and write them, and reports user actions to registered observers. UpdateList
 * rebuilds the shown rows from the active device: it copies the device's tags, sorts them by the
 * key chosen in GridHeaderClick, optionally puts statistic tags in front, numbers the rows and
 * restores the previous selection. New, copy, cut, paste, undo, redo, help, double-click and close
 * are not carried out here; they are passed as ApplicationModel.Actions to each observer through
 * notifyObservers. Deleting and opening the write dialog are handled locally. Statistic tags are
 * kept out of the selection and out of copy and cut, and every selection change refreshes the main
 * window's quick-write toolbar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using AvalonDock;
using MbusOpcServerInterface.Properties;
using Velnoza.Wpf.Localization;
using System.Windows.Controls;
using System.Xml.Linq;

namespace MbusOpcServerInterface {
	public partial class TagWindow : DockableContent {

		/// <summary>
		/// Each constructor call overwrites this with the newly created panel, so other code
		/// reaches the latest panel through it.
		/// </summary>
		public static TagWindow Instance { get; set; }

		/// <summary>
		/// Receivers of notifyObservers, filled by addObserver and never removed here; they are
		/// called in the order they were added.
		/// </summary>
		List<IObserver>  observers = new List<IObserver>();

		/// <summary>
		/// The device whose tags are listed; while it is null, UpdateList changes nothing.
		/// </summary>
		DeviceModel _activeDevice = null;
		public MyListView TagPropertiesList;

		/// <summary>
		/// Arms drag detection. A mouse-down in the list sets it. Left-button-up, a grid
		/// mouse-down, a header double-click and the start of a drag clear it.
		/// </summary>
		bool MouseCurrentlyPressed = false;
		/// <summary>
		/// Sort key that UpdateList applies; only GridHeaderClick changes it.
		/// </summary>
		TagSort currentSorting = TagSort.BY_NAME;

		enum TagSort {
			BY_NAME,
			BY_DATARECORD,
			BY_TAGTYPE,
			BY_DATATYPE,
			BY_DESCRIPTION,
			BY_REGISTER
		}

		/// <summary>
		/// Help topic sent with SHOW_HELP when F1 is pressed.
		/// </summary>
		string helpid = "HM_Welcome";
		/// <summary>
		/// Set by GridDoubleClick so that the list's double-click handler ignores a double-click on
		/// a column header; that handler clears it again.
		/// </summary>
		bool mouseClickOnHeader = false;

		public TagWindow()
		{
			Instance = this;
			TagPropertiesList = new MyListView();
			InitializeComponent();
			this.Title = ResourceLanguageHandler.getValue(1004);

			// InitializeComponent has created the XAML list, and from here on both the instance
			// field and the static TagListView point to it.
			TagPropertiesList = TagPropertiesListView;
			TagListView = TagPropertiesListView;

		}

		/// <summary>
		/// Passes the action and its payload to each observer in turn; with no observers nothing
		/// happens.
		/// </summary>
		void notifyObservers(ApplicationModel.Actions action, Object o)
		{
			foreach (IObserver observer in observers)
			{
				observer.update(action, o);
			}
		}

		public void addObserver(Object obs)
		{
			// The cast throws InvalidCastException when obs is not an IObserver.
			observers.Add((IObserver)obs);
		}

		public DeviceModel ActiveDevice
		{
			get
			{
				return _activeDevice;
			}

			set 
			{
				_activeDevice = value;
			}
		}

		/// <summary>
		/// Returns the selected tags in selection order without statistic tags; an empty selection
		/// gives an empty list.
		/// </summary>
		public List<TagModel> getSelectedTags()
		{
			List<TagModel> all = new List<TagModel>();

			foreach (TagModel tag in TagPropertiesList.SelectedItems)
			{
				if (!tag.IsStatisticTag)
					all.Add(tag);
			}
			return all;
		}

		/// <summary>
		/// Same filter as getSelectedTags, returned as objects for callers that need a
		/// List&lt;Object&gt;.
		/// </summary>
		public List<Object> getSelectedTagsAsObjects()
		{
			List<Object> all = new List<Object>();

			foreach (TagModel tag in TagPropertiesList.SelectedItems)
			{
				if (!tag.IsStatisticTag)
					all.Add(tag);
			}
			return all;
		}

		public void ShowPropertiesForTag(TagModel tag)
		{
			TagPropertiesList.ItemsSource = (IEnumerable<Settings>)(object)tag;
		}

		/// <summary>
		/// Forgets the device and empties the list, but leaves the title as it was.
		/// </summary>
		public void ClearTagWin()
		{
			this._activeDevice = null;
			TagPropertiesList.ItemsSource = null;
		}

		/// <summary>
		/// Column i gets resource text 100 + i, for example column 3 gets text 103. The view
		/// therefore needs at least ten columns, or the indexer throws.
		/// </summary>
		public void updateLanguage()
		{
			GridView tagGridView = (GridView)TagPropertiesList.View;
			tagGridView.Columns[0].Header = ResourceLanguageHandler.getValue(100);
			tagGridView.Columns[1].Header = ResourceLanguageHandler.getValue(101);
			tagGridView.Columns[2].Header = ResourceLanguageHandler.getValue(102);
			tagGridView.Columns[3].Header = ResourceLanguageHandler.getValue(103);
			tagGridView.Columns[4].Header = ResourceLanguageHandler.getValue(104);
			tagGridView.Columns[5].Header = ResourceLanguageHandler.getValue(105);
			tagGridView.Columns[6].Header = ResourceLanguageHandler.getValue(106);
			tagGridView.Columns[7].Header = ResourceLanguageHandler.getValue(107);
			tagGridView.Columns[8].Header = ResourceLanguageHandler.getValue(108);
			tagGridView.Columns[9].Header = ResourceLanguageHandler.getValue(109);

			if (_activeDevice != null)
			{
				this.Title = ResourceLanguageHandler.getValue(1000) + " " + _activeDevice.DeviceName;
			}
			else
				this.Title = ResourceLanguageHandler.getValue(1004);
		}

		/// <summary>
		/// With a null device, UpdateList leaves the list untouched and the title is not changed.
		/// </summary>
		public void ListTagsOnDevice(DeviceModel device)
		{
			_activeDevice = device;

			UpdateList();

			if ( _activeDevice != null)
			{
				this.Title = ResourceLanguageHandler.getValue(1000) + " " + _activeDevice.DeviceName;
			}
		}

		public void UpdateList()
		{
			try
			{

				if (_activeDevice != null)
				{
					// Sorting a copy keeps the device's own Tags list in its stored order.
					List<TagModel> allTags = new List<TagModel>();
					List<TagModel> tags = _activeDevice.Tags;

					foreach (TagModel tag in tags)
					{
						allTags.Add(tag);
					}

					switch (currentSorting)
					{
						case TagSort.BY_NAME:
							allTags.Sort(new TagModel.NameComparer());
							break;
						case TagSort.BY_DATARECORD:
							allTags.Sort(new TagModel.DatarecordComparer());
							break;
						case TagSort.BY_TAGTYPE:
							allTags.Sort(new TagModel.TagTypeComparer());
							break;
						case TagSort.BY_DATATYPE:
							allTags.Sort(new TagModel.DataTypeComparer());
							break;
						case TagSort.BY_DESCRIPTION:
							allTags.Sort(new TagModel.DescriptionComparer());
							break;
						case TagSort.BY_REGISTER:
							allTags.Sort(new TagModel.RegisterComparer());
							break;

					}
					// Each statistic tag is inserted at index 0, so they end up in front of the
					// sorted tags in reverse order. For example, statistic tags [s1, s2] and
					// sorted tags [a, b] become [s2, s1, a, b].
					if (ApplicationModel.DisplayStatTags)
					{
						List<TagModel> statTags = _activeDevice.GetStatisticTags();
						foreach (TagModel tag in statTags)
							allTags.Insert(0, tag);
					}

					// ListIndex counts from 1 over the final shown order, statistic tags included;
					// in the example above s2 gets 1 and b gets 4.
					int i = 1;
					foreach (TagModel tag in allTags)
						tag.ListIndex = i++;

					// The selection is read before ItemsSource is replaced, because replacing the
					// source clears it. It is restored only if the same object is in the new list.
					TagModel selectedTag = TagPropertiesList.SelectedItem as TagModel;

					TagPropertiesList.ItemsSource = allTags;

					if (selectedTag != null)
						TagPropertiesList.SelectedItem = selectedTag;

					UpdateQuickWriteStatus();
				}
			}
			catch
			{

			}
		
		}

		public static MyListView TagListView;

		/// <summary>
		/// Raises TAG_DOUBLECLICKED with the selected tag, unless the double-click landed on a
		/// header.
		/// </summary>
		private void TagPropertiesList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if(!mouseClickOnHeader)
				if (TagPropertiesList.SelectedItem != null)
					notifyObservers(ApplicationModel.Actions.TAG_DOUBLECLICKED, TagPropertiesList.SelectedItem);

			mouseClickOnHeader = false;
		}

		public void TagPropertiesList_KeyDown(object sender, KeyEventArgs e)
		{
			// The copy only serves to test for a selection: with nothing selected, Delete, Ctrl+C
			// and Ctrl+X are ignored.
			List<Object> selectedItems = new List<Object>();

			foreach (Object selItem in TagPropertiesList.SelectedItems)
			{
				selectedItems.Add(selItem);
			}

			if (selectedItems.Count == 0)
				return;

			// Unlike copy and cut, Delete does not mark the key as handled.
			if (e.Key == Key.Delete)
				deleteSelected();

			else if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.C))
			{
				CopyClick(sender, e);
				e.Handled = true;

			}
			else if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.X))
			{
				CutClick(sender, e);
				e.Handled = true;
			}

		}



		/// <summary>
		/// These keys act only while this panel is the active content, and Ctrl+V works even with
		/// no selection. Undo and redo are followed by UPDATE_VIEW so that observers redraw.
		/// </summary>
		public void DockableContent_KeyDown(object sender, KeyEventArgs e)
		{
			if (IsActiveContent)
			{
				if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.V))
				{
					PasteClick(sender, e);
					e.Handled=true;
				}
				else if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.Z))
				{
					ApplicationModel.Undo();
					notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
					e.Handled = true;
				}
				else if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.Y))
				{
					ApplicationModel.Redo();
					notifyObservers(ApplicationModel.Actions.UPDATE_VIEW, null);
					e.Handled = true;
				}
				else if ((e.Key == Key.F1))
				{
					notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
					e.Handled = true;
				}
			}

		}

		/// <summary>
		/// Deletes the selected tag(s) and add the tag(s) to UndoList
		/// </summary>
		private void deleteSelected()
		{
			// With several tags selected, the question shows their count; otherwise it shows the
			// single tag's ToString. Only on Yes are tags removed by name from the device and
			// wrapped into one UndoObject, so a single undo restores the whole batch.
			if (TagPropertiesList.SelectedItems.Count > 1)
			{
				if (Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(466)+" " + TagPropertiesList.SelectedItems.Count + " " + ResourceLanguageHandler.getValue(467) + "?" , ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)) == MessageBoxResult.Yes)
				{
					List<Object> objList = new List<Object>();
					foreach (TagModel tag in TagPropertiesList.SelectedItems)
					{
						// Removing tags from the device does not change SelectedItems during this
						// loop, because the rows come from the separate list built by UpdateList.
						// The rows disappear when UpdateList runs below.
						this._activeDevice.RemoveTag(tag.TagName);
						objList.Add(tag);
					}

					UndoObject uo = new UndoObject(objList, Actions.Delete);
					ApplicationModel.AddUndoObject(uo);
					UpdateList();
				}
			}
			else if (Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(465) + " " + TagPropertiesList.SelectedItem.ToString() + "?", ResourceLanguageHandler.getValue(ResourceConstants.DELDIALOGTITLE)) == MessageBoxResult.Yes)
			{
				List<Object> objList = new List<Object>();
				this._activeDevice.RemoveTag(((TagModel)TagPropertiesList.SelectedItem).TagName);
				objList.Add(TagPropertiesList.SelectedItem);

				UndoObject uo = new UndoObject(objList, Actions.Delete);
				ApplicationModel.AddUndoObject(uo);
				UpdateList();
			}

		}

		/// <summary>
		/// Activates this panel so its key handler runs, then arms drag detection.
		/// </summary>
		private void TagPropertiesList_MouseDown(object sender, MouseButtonEventArgs e)
		{
			SetAsActive();
			MouseCurrentlyPressed = true;
			return;
		}

		private void listView_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			//Start of drag-drop event
			if (MouseCurrentlyPressed && TagPropertiesList.SelectedItems != null && TagPropertiesList.SelectedItems.Count != 0)
			{

				// The live SelectedItems collection is the drag payload. DoDragDrop blocks until
				// the drop ends, and clearing the flag afterwards stops the next mouse move from
				// starting another drag.
				var dragData = TagPropertiesList.SelectedItems;
				DragDrop.DoDragDrop(TagPropertiesList, dragData, DragDropEffects.Copy);//this will initiate the drag-and-drop operation.
				MouseCurrentlyPressed = false;

			}
			return;
		}

		private void listView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			MouseCurrentlyPressed = false;
		}

		private void GridMouseDown(object sender, MouseButtonEventArgs e)
		{
			MouseCurrentlyPressed = false;
		}

		private void newTagClick(object sender, RoutedEventArgs e)
		{
			notifyObservers(ApplicationModel.Actions.NEW_TAG, null);
		}

		private void deleteClick(object sender, RoutedEventArgs e)
		{
			deleteSelected();
		}

		private void propertiesClick(object sender, RoutedEventArgs e)
		{
			notifyObservers(ApplicationModel.Actions.TAG_DOUBLECLICKED, TagPropertiesList.SelectedItem);
		}

		/// <summary>
		/// The menu is rebuilt on every opening so that its items match the current selection and
		/// the copy buffer.
		/// </summary>
		private void TagPropertiesListView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			System.Windows.Controls.ContextMenu contextMenu = new ContextMenu();

			System.Windows.Controls.MenuItem newItem = new System.Windows.Controls.MenuItem();
			newItem.Header = ResourceLanguageHandler.getValue(1306);
			newItem.Click += newTagClick;

			System.Windows.Controls.MenuItem deleteItem = new System.Windows.Controls.MenuItem();
			deleteItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.DELETECMENU);
			deleteItem.Click += deleteClick;


			System.Windows.Controls.MenuItem propertiesItem = new System.Windows.Controls.MenuItem();
			propertiesItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.DEVCMENUPROPS);
			propertiesItem.Click += propertiesClick;

			System.Windows.Controls.MenuItem copyItem = new System.Windows.Controls.MenuItem();
			copyItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.COPYCMENU);
			copyItem.Click += CopyClick;

			MenuItem pasteItem = new MenuItem();
			pasteItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.PASTECMENU);
			pasteItem.Click += PasteClick;
			// Paste is disabled while ApplicationModel.ObjectsToCopy is empty.
			if (ApplicationModel.ObjectsToCopy.Count == 0)
				pasteItem.IsEnabled = false;


			System.Windows.Controls.MenuItem cutItem = new System.Windows.Controls.MenuItem();
			cutItem.Header = ResourceLanguageHandler.getValue(ResourceConstants.CUTCMENU);
			cutItem.Click += CutClick;

			MenuItem writeItem = new MenuItem();
			writeItem.Header = ResourceLanguageHandler.getValue(1311);
			writeItem.Click += WriteClick;

			contextMenu.Items.Add(newItem);
			contextMenu.Items.Add(new Separator());
			contextMenu.Items.Add(pasteItem);

			if (TagPropertiesList.SelectedItem != null)
			{
				// Copy is inserted at 2 first and then cut, which pushes copy down. With a
				// selection the order is New, separator, Cut, Copy, Paste, Delete, Write,
				// separator, Properties.
				contextMenu.Items.Insert(2, copyItem);
				contextMenu.Items.Insert(2, cutItem);
				contextMenu.Items.Add(deleteItem);
				contextMenu.Items.Add(writeItem);
				contextMenu.Items.Add(new Separator());
				contextMenu.Items.Add(propertiesItem);

				TagModel tag = TagPropertiesList.SelectedItem as TagModel;

				// Write is enabled only while a tag reader exists and is reading, and the tag's
				// AccessRights is "2" or "3". UpdateQuickWriteStatus uses the same rule.
				if ((MainWindow.Instance.tagReader != null) && ((tag.AccessRights == "2") || (tag.AccessRights == "3")) && (MainWindow.Instance.tagReader.IsReading))
					writeItem.IsEnabled = true;
				else
					writeItem.IsEnabled = false;
			}
			TagPropertiesList.ContextMenu = contextMenu;


			// Assigning the menu alone does not show it, so it is opened here.
			TagPropertiesList.ContextMenu.IsOpen = true;
		}

		/// <summary>
		/// If a WriteWindow is already open anywhere in the application, it is focused and no
		/// second one is created. Otherwise a modal WriteWindow opens for the selected tag.
		/// </summary>
		public void WriteClick(object sender, RoutedEventArgs e)
		{

			foreach (System.Windows.Window window in System.Windows.Application.Current.Windows)
			{
				if (window.GetType() == typeof(WriteWindow))
				{
					window.Focus();
					return;
				}
			}

			WriteWindow dialog = new WriteWindow(TagPropertiesList.SelectedItem as TagModel);
			dialog.ShowDialog();
		}

		private void CopyClick(object sender, RoutedEventArgs e)
		{
			// Statistic tags are left out, so the list sent to observers may be empty.
			List<Object> objList = new List<Object>();
			foreach (Object obj in TagPropertiesList.SelectedItems)
			{
				if (!(obj as TagModel).IsStatisticTag)
					objList.Add(obj);
			}
			notifyObservers(ApplicationModel.Actions.COPY, objList);
		}

		private void PasteClick(object sender, RoutedEventArgs e)
		{
			// Only slot 0 is filled, with the active device, which may be null; the other three
			// slots stay null.
			Object[] pasteParams = new Object[4];
			pasteParams[0] = this._activeDevice;
			notifyObservers(ApplicationModel.Actions.PASTE, pasteParams);
		}

		private void CutClick(object sender, RoutedEventArgs e)
		{
			List<Object> objList = new List<Object>();
			foreach (Object obj in TagPropertiesList.SelectedItems)
			{
				if (!(obj as TagModel).IsStatisticTag)
					objList.Add(obj);
			}
			notifyObservers(ApplicationModel.Actions.CUT, objList);
		}

		/// <summary>
		/// A Parent that is not a Control makes the cast throw, and the empty catch absorbs it.
		/// </summary>
		private void DockableContent_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (Parent != null)
				{
					((System.Windows.Controls.Control)Parent).Focus();
				}
			}
			catch { }
		}

		private void TagPropertiesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Statistic tags are collected first and removed afterwards, because removing from
			// SelectedItems while enumerating it would break the foreach. Removing them raises
			// this event again, which then finds none.
			List<TagModel> statTags = new List<TagModel>();

			foreach (TagModel tag in TagPropertiesList.SelectedItems)
			{
				if (tag.IsStatisticTag)
					statTags.Add(tag);
			}

			foreach (TagModel tag in statTags)
				TagPropertiesList.SelectedItems.Remove(tag);

			UpdateQuickWriteStatus();
		}

		/// <summary>
		/// Shows the first selected tag's display name and data type in the main window. The write
		/// toolbar is visible only when quick write is allowed and is enabled by the same rule as
		/// the menu's Write item. Without a selection the fields are blanked and the toolbar is
		/// hidden.
		/// </summary>
		public void UpdateQuickWriteStatus()
		{
			TagModel selectedTag = TagPropertiesList.SelectedItem as TagModel;

			if (selectedTag != null)
			{
				MainWindow.Instance.itemId.Content = selectedTag.DisplayName;
				MainWindow.Instance.dataType.Content = selectedTag.ViewDataType;

				if (VmMainWindow.Instance.AllowQuickWrite)
					MainWindow.Instance.ToolbarWrite.Visibility = Visibility.Visible;
				else
					MainWindow.Instance.ToolbarWrite.Visibility = Visibility.Collapsed;

				if ((MainWindow.Instance.tagReader != null) && ((selectedTag.AccessRights == "2") || (selectedTag.AccessRights == "3")) && (MainWindow.Instance.tagReader.IsReading))
					MainWindow.Instance.ToolbarWrite.IsEnabled = true;
				else
					MainWindow.Instance.ToolbarWrite.IsEnabled = false;
				
			}
			else
			{
				MainWindow.Instance.itemId.Content = "";
				MainWindow.Instance.dataType.Content = "";
				MainWindow.Instance.ToolbarWrite.Visibility = Visibility.Collapsed;
			}
		}

		public void UpdateModbusColumn()
		{
			// Column 8, which GridHeaderClick maps to BY_REGISTER, is 100 wide in Modbus mode;
			// width 0 hides it otherwise.
			GridView tagGridView = (GridView)TagPropertiesList.View;
			if (ApplicationModel.IsModBus)
				tagGridView.Columns[8].Width = 100;
			else
				tagGridView.Columns[8].Width = 0;
		}

		private void DockableContent_Unloaded(object sender, RoutedEventArgs e)
		{
			// WINDOW_HAS_BEEN_CLOSED is sent only when the panel is unloaded while docked as a
			// document.
			if (this.State == DockableContentState.Document)
				notifyObservers(ApplicationModel.Actions.WINDOW_HAS_BEEN_CLOSED, this);
		}

		public void GridHeaderClick(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader currentHeader = (GridViewColumnHeader)sender;
			// Columns map to sort keys as follows: 0 name, 1 data record, 2 tag type, 3 data type,
			// 4 description, 8 register. Clicking the column of the current key, or any other
			// column, returns without rebuilding, so there is no reverse sort. For example,
			// clicking column 1 while sorted by name switches to BY_DATARECORD and reruns
			// UpdateList. A header not found in the view (-1) skips the switch and rebuilds with
			// the current key.
			int columnIndex = ((GridView)TagPropertiesList.View).Columns.IndexOf(currentHeader.Column);
			if (columnIndex != -1)
				switch(columnIndex)
				{
					case 0:
						if (currentSorting == TagSort.BY_NAME)  return;
						currentSorting = TagSort.BY_NAME;
						break;
					case 1:
						if (currentSorting == TagSort.BY_DATARECORD) return;
						currentSorting = TagSort.BY_DATARECORD;
						break;
					case 2:
						if (currentSorting == TagSort.BY_TAGTYPE) return;
						currentSorting = TagSort.BY_TAGTYPE;
						break;
					case 3:
						if (currentSorting == TagSort.BY_DATATYPE) return;
						currentSorting = TagSort.BY_DATATYPE;
						break;
					case 4:
						if (currentSorting == TagSort.BY_DESCRIPTION) return;
						currentSorting = TagSort.BY_DESCRIPTION;
						break;
					case 8:
						if (currentSorting == TagSort.BY_REGISTER) return;
						currentSorting = TagSort.BY_REGISTER;
						break;
					default:
						return;
				}
			UpdateList();
			e.Handled = true;
		}

		protected void GridDoubleClick(object sender, MouseEventArgs e)
		{
			// Marks the next list double-click as a header double-click and cancels any pending
			// drag.
			mouseClickOnHeader = true;
			MouseCurrentlyPressed = false;
		}

		private void TagWriteButton_Click(object sender, RoutedEventArgs e)
		{
			// Sends the text box content to the selected tag's Write; nothing happens without a
			// selection.
			TagModel selectedTag = TagPropertiesList.SelectedItem as TagModel;

			if (selectedTag != null)
				selectedTag.Write(TextWriteData.Text);
		}
	}
}
