using System;
using System.Windows;
using System.Windows.Controls;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Edit > Find: lists the channels, groups, devices and tags whose name holds the typed text,
    /// case ignored, in the order of the tree; picking one shows it in the tree and, for a tag, in
    /// the tag list.
    /// </summary>
    public partial class SearchWindow : Window
    {
        public SearchWindow()
        {
            InitializeComponent();
            SearchTextBox.Focus();
        }

        private void FindButton_Click(object sender, RoutedEventArgs e)
        {
            ResultList.Items.Clear();
            string text = SearchTextBox.Text.ToLower();
            foreach (ChannelModel c in ApplicationModel.MainContainer.Root.Channels)
            {
                addIfFound(c, c.ChannelName, c.ChannelName, text);
                foreach (GroupModel g in c.Groups)
                {
                    string groupPath = c.ChannelName + "." + g.GroupName;
                    addIfFound(g, g.GroupName, groupPath, text);
                    foreach (DeviceModel d in g.Devices)
                        addDeviceIfFound(d, groupPath, text);
                }
                foreach (DeviceModel d in c.Devices)
                    addDeviceIfFound(d, c.ChannelName, text);
            }
            CountText.Text = ResultList.Items.Count + " found";
        }

        private void addDeviceIfFound(DeviceModel d, string parentPath, string text)
        {
            string devicePath = parentPath + "." + d.DeviceName;
            addIfFound(d, d.DeviceName, devicePath, text);
            foreach (TagModel t in d.Tags)
                addIfFound(t, t.TagName, devicePath + "." + t.TagName, text);
        }

        /// <summary>
        /// Each hit is listed by its path, e.g. "Channel.Group.Device.Tag", and carries the
        /// object in its Tag.
        /// </summary>
        private void addIfFound(object found, string name, string path, string text)
        {
            if (name.ToLower().Contains(text))
                ResultList.Items.Add(new ListBoxItem { Content = path, Tag = found });
        }

        private void ResultList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBoxItem item = ResultList.SelectedItem as ListBoxItem;
            if (item != null)
                ApplicationModel.ShowObject(item.Tag);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
