/*
 * Holds the in-memory channel → group → device → tag tree behind a replaceable RootModel, and
 * implements copy, cut, paste and removal on it by matching items by name. A copy-paste clones the
 * item, renames it with genNextNewNr when the destination already holds that name, then inserts
 * it. A cut-paste refuses with a localized error on a name clash, otherwise detaches the item from
 * the place its own name fields point to, rewrites those fields and inserts it. CSV and Modbus CSV
 * loading and saving go through CSVHandler, using the paths stored on
 * ApplicationModel.MainProject. Register numbers can also be shifted between zero- and one-based
 * numbering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using MbusOpcServerInterface.CSVParser;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
    public class OpcServerContainer
    {
        /// <summary>
        /// The whole tree; Clear and the Root setter swap it out, so references to the old
        /// RootModel held elsewhere no longer reach the container.
        /// </summary>
        RootModel root_;

        public OpcServerContainer()
        {
            root_ = new RootModel();
        }

        public RootModel Root
        {
            get
            {
                return root_;
            }
            set
            {
                root_ = value;
            }
        }

        public void Clear()
        {
            root_ = new RootModel();
        }

        /// <summary>
        /// Reports the static CSVReader.ReadSucess flag, so it reflects the last CSV read made by
        /// any reader, not by this container.
        /// </summary>
        public bool ReadSucess
        {
            get
            {
                return CSVReader.ReadSucess;
            }

        }

        public void removeChannel(ChannelModel channel2Remove)
        {
            root_.RemoveChannel(channel2Remove.ChannelName);
        }

        /// <summary>
        /// The destination is the group when one is given, otherwise the channel; the clash test
        /// that decides the rename is the one made on that destination. The clone's ChannelName
        /// comes from the channel, or from the group when no channel is given. Example: pasting
        /// device "Meter" into group "G" of channel "C", where "G" already holds "Meter", gives a
        /// clone with ChannelName "C", GroupName "G", a name from genNextNewNr and inserted into
        /// "G".
        /// </summary>
        public object CopyAndPasteDevice(DeviceModel device, ChannelModel channel, GroupModel _group)
        {
            var clonedDevice = device.Clone() as DeviceModel;

            bool inList = false;
            if (channel != null)
            {
                inList = channel.ContainsDevice(device.DeviceName);
                clonedDevice.ChannelName = channel.ChannelName;
            }
            else
            {
                inList = _group.ContainsDevice(device.DeviceName);
                clonedDevice.ChannelName = _group.ChannelName;
            }

            if (_group != null)
            {
                clonedDevice.GroupName = _group.GroupName;
                inList = _group.ContainsDevice(device.DeviceName);
            }
            else
            {
                inList = channel.ContainsDevice(device.DeviceName);
                // An empty GroupName marks a device that sits directly under its channel; the
                // removal and cut code relies on this.
                clonedDevice.GroupName = "";
            }
            
            // The name is checked before the clone is inserted, because PutDevice stores the clone
            // under its name.
            if(inList)
            {
                clonedDevice.DeviceName = clonedDevice.genNextNewNr(device.DeviceName);
            }

            if (_group != null)
            {
                _group.PutDevice(clonedDevice.DeviceName, clonedDevice);
            }
            else
            {
                channel.PutDevice(clonedDevice.DeviceName, clonedDevice);
            }
            return clonedDevice;
        }

        /// <summary>
        /// Groups live only under channels, so the channel is required; the clone takes the target
        /// channel's name and is renamed only on a clash within that channel.
        /// </summary>
        public object CopyAndPasteGroup(GroupModel _group, ChannelModel channel)
        {
            GroupModel clonedGroup = _group.Clone() as GroupModel;
            
            clonedGroup.ChannelName = channel.ChannelName;
            bool inList = channel.ContainsGroup(_group.GroupName);
            
            if(inList)
            {
                clonedGroup.GroupName = clonedGroup.genNextNewNr(_group.GroupName);
            }

            channel.PutGroup(clonedGroup.GroupName, clonedGroup);
            return clonedGroup;
        }

        /// <summary>
        /// Channels are unique at root level, so a clash is tested against root_ and the clone is
        /// renamed before PutChannel stores it under its name.
        /// </summary>
        public object CopyAndPasteChannel(ChannelModel channel)
        {
            ChannelModel clonedChannel = channel.Clone() as ChannelModel;
            bool inList = root_.ContainsChannel(channel.ChannelName);
            if (inList)
            {
                clonedChannel.ChannelName = clonedChannel.genNextNewNr(channel.ChannelName);
            }

            root_.PutChannel(clonedChannel.ChannelName, clonedChannel);
            return clonedChannel;
        }

        /// <summary>
        /// The clone's owner names are copied from the target device, so the tag records the
        /// device's channel and group even when pasted across channels.
        /// </summary>
        public object CopyAndPasteTag(TagModel tag, DeviceModel device)
        {
            bool inList = device.ContainsTag(tag.TagName);
            TagModel clonedTag = tag.Clone() as TagModel;
            if (inList)
            {
                clonedTag.TagName = clonedTag.genNextNewNr(tag.TagName);
            }
            clonedTag.DeviceName = device.DeviceName;
            clonedTag.GroupName = device.GroupName;
            clonedTag.ChannelName = device.ChannelName;

            device.PutTag(clonedTag.TagName, clonedTag);
            return clonedTag;
        }

        /// <summary>
        /// Unlike the copy variants, a name clash is not resolved by renaming: the move is
        /// cancelled after an error message and the tree is left unchanged.
        /// </summary>
        public void CutAndPasteTag(TagModel tag, DeviceModel device)
        {
            bool inList = device.ContainsTag(tag.TagName);
            if(inList)
            {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(258) + " " + tag.TagName + ".");
                return;
            }
            
            // The tag is found through its own stored names, so it must be removed before those
            // names are overwritten below; the empty GroupName selects the channel's direct
            // devices instead of a group.
            if(tag.GroupName == "")
            {
                root_.GetChannel(tag.ChannelName).GetDevice(tag.DeviceName).RemoveTag(tag.TagName);                
            }
            else
            {
                root_.GetChannel(tag.ChannelName).GetGroup(tag.GroupName).GetDevice(tag.DeviceName).RemoveTag(tag.TagName);
            }
            
            tag.DeviceName = device.DeviceName;
            tag.GroupName = device.GroupName;
            tag.ChannelName = device.ChannelName;
            device.PutTag(tag.TagName, tag);
        }

        /// <summary>
        /// No body; calling it leaves the tree unchanged.
        /// </summary>
        public void CutAndPasteChannel(ChannelModel channel)
        {
        }

        /// <summary>
        /// The source channel is looked up by the group's current ChannelName, so RemoveGroup runs
        /// before ChannelName is reassigned to the target channel.
        /// </summary>
        public void CutAndPasteGroup(GroupModel _group, ChannelModel channel)
        {
            bool inList = channel.ContainsGroup(_group.GroupName);

            if (inList)
            {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(256) + " " + _group.GroupName + ".");
                return;
            }

            root_.GetChannel(_group.ChannelName).RemoveGroup(_group.GroupName);
            _group.ChannelName = channel.ChannelName;
            channel.PutGroup(_group.GroupName, _group);
        }

        /// <summary>
        /// New owner names are settled first: the channel name comes from the channel, or from the
        /// group when no channel is given, and the group name stays empty when no group is given.
        /// </summary>
        public void CutAndPasteDevice(DeviceModel device, ChannelModel channel, GroupModel _group)
        {
            string groupName = "";
            string channelName = "";
            if(_group != null)
            {
                groupName = _group.GroupName;
            }
            if(channel != null)
            {
                channelName = channel.ChannelName;
            }
            else
            {
                channelName = _group.ChannelName;
            }

            // The clash test uses the actual destination, the group if given, else the channel.
            bool inList = false;
            if(_group == null)
            {
                inList = channel.ContainsDevice(device.DeviceName);
            }
            else
            {
                inList = _group.ContainsDevice(device.DeviceName);
            }

            if (inList)
            {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(257) + " " + device.DeviceName + ".");
                return;
            }

            // The source is removed through the device's old names before they are replaced; a
            // non-empty GroupName counts only if that group still exists in the source channel,
            // otherwise the device is taken from the channel's direct list.
            if(_group != null)
            {
                if (device.GroupName != "" && root_.GetChannel(device.ChannelName).ContainsGroup(device.GroupName))
                    root_.GetChannel(device.ChannelName).GetGroup(device.GroupName).RemoveDevice(device.DeviceName);
                else
                    root_.GetChannel(device.ChannelName).RemoveDevice(device.DeviceName);

                device.ChannelName = channelName;
                device.GroupName = groupName;
                _group.PutDevice(device.DeviceName, device);
            }
            else
            {
                RemoveDevice(device);
                device.ChannelName = channelName;
                device.GroupName = groupName;
                channel.PutDevice(device.DeviceName, device);
            }
        }

        /// <summary>
        /// Collects, channel by channel, first the tags of ungrouped devices and then those of each
        /// group's devices, so the result follows tree order.
        /// </summary>
        public List<TagModel> GetAllTags()
        {
            List<TagModel> tags = new List<TagModel>();
            foreach(var chan in root_.Channels)
            {
                foreach(var dev in chan.Devices)
                {
                    foreach(var tag in dev.Tags)
                    {
                        tags.Add(tag);
                    }
                }
                foreach (var grp in chan.Groups)
                {
                    foreach (var dev in grp.Devices)
                    {
                        foreach (var tag in dev.Tags)
                        {
                            tags.Add(tag);
                        }
                    }
                }
            }
            return tags;
        }

        /// <summary>
        /// Same walk as GetAllTags one level up: direct devices of a channel come before the
        /// devices in its groups.
        /// </summary>
        public List<DeviceModel> GetAllDevices()
        {
            List<DeviceModel> devices = new List<DeviceModel>();
            foreach (var chan in root_.Channels)
            {
                foreach (var dev in chan.Devices)
                {
                    devices.Add(dev);
                }
                foreach (var grp in chan.Groups)
                {
                    foreach (var dev in grp.Devices)
                    {
                        devices.Add(dev);
                    }
                }
            }
            return devices;
        }
        public List<GroupModel> GetAllGroups()
        {
            List<GroupModel> groups = new List<GroupModel>();
            foreach (var chan in root_.Channels)
            {
                foreach (var grp in chan.Groups)
                {
                    groups.Add(grp);
                }
            }
            return groups;
        }
        public List<ChannelModel> GetAllChannels()
        {
            return root_.Channels;
        }

        /// <summary>
        /// An empty CsvPath shows an error. If the stored file is missing, a file with the same
        /// name is looked for in the project folder. Example: ProjectPath "C:\p\proj.x" gives
        /// folder "C:\p", CsvPath "D:\old\data.csv" gives "\data.csv" with its leading backslash,
        /// so "C:\p\data.csv" is tested.
        /// </summary>
        public void LoadFromCSV()
        {
            if (ApplicationModel.MainProject.CsvPath != "")
            {
                if(!File.Exists(ApplicationModel.MainProject.CsvPath))
                {
                    int folderEnd = ApplicationModel.MainProject.ProjectPath.LastIndexOf("\\");
                    string projectFolder = ApplicationModel.MainProject.ProjectPath.Remove(folderEnd);
                    int nameStart = ApplicationModel.MainProject.CsvPath.LastIndexOf("\\");
                    string fileName = ApplicationModel.MainProject.CsvPath.Remove(0, nameStart);
                    if (File.Exists(projectFolder + fileName))
                    {
                        // The user must confirm switching to the found file; declining or no file
                        // found clears CsvPath and stops before the tree is touched.
                        MessageBoxResult result = Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(328), ResourceLanguageHandler.getValue(450));
                        if(result == MessageBoxResult.Yes)
                        {
                            ApplicationModel.MainProject.CsvPath = projectFolder + fileName;
                        }
                        else
                        {
                            Dialogs.ShowError(ResourceLanguageHandler.getValue(329));
                            ApplicationModel.MainProject.CsvPath = "";
                            return;
                        }
                    }
                    else
                    {
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(329));
                        ApplicationModel.MainProject.CsvPath = "";
                        return;
                    }
                }
                // The tree is emptied only after a usable path is known, so the loaded CSV
                // replaces the current content instead of adding to it.
                this.Clear();
                CSVHandler handler = new CSVHandler(ApplicationModel.MainProject.CsvPath);
                handler.LoadToContainer(this);
            }
            else
            {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(329));
                ApplicationModel.MainProject.CsvPath = "";
            }
        }

        /// <summary>
        /// With no stored CsvPath nothing is written and no message is shown.
        /// </summary>
        public void SaveCSV()
        {
            if(ApplicationModel.MainProject.CsvPath != "")
            {
                CSVHandler handler = new CSVHandler(ApplicationModel.MainProject.CsvPath);
                handler.Save(this);
            }
        }

        public void SaveCSVtoPath(string path)
        {
            if (path != "")
            {
                CSVHandler handler = new CSVHandler(path);
                handler.Save(this);
            }
        }

        /// <summary>
        /// The path is passed both to the handler and to SaveToModBus; an empty path writes
        /// nothing.
        /// </summary>
        public void SaveModBusCSV(string path)
        {
            if(path != "")
            {
                CSVHandler handler = new CSVHandler(path);
                handler.SaveToModBus(path, this);
            }
        }

        /// <summary>
        /// Same path recovery as LoadFromCSV with the ModBusPath and its own messages, but the tree
        /// is not cleared, so parsing works on the existing content.
        /// </summary>
        public void LoadFromModBusCSV()
        {
            if (ApplicationModel.MainProject.ModBusPath != "")
            {
                if(!File.Exists(ApplicationModel.MainProject.ModBusPath))
                {
                    int folderEnd = ApplicationModel.MainProject.ProjectPath.LastIndexOf("\\");
                    string projectFolder = ApplicationModel.MainProject.ProjectPath.Remove(folderEnd);
                    int nameStart = ApplicationModel.MainProject.ModBusPath.LastIndexOf("\\");
                    string fileName = ApplicationModel.MainProject.ModBusPath.Remove(0, nameStart);
                    if (File.Exists(projectFolder + fileName))
                    {
                        MessageBoxResult result = Dialogs.ShowYesNo(ResourceLanguageHandler.getValue(331), ResourceLanguageHandler.getValue(450));
                        if (result == MessageBoxResult.Yes)
                        {
                            ApplicationModel.MainProject.ModBusPath = projectFolder + fileName;
                        }
                        else
                        {
                            Dialogs.ShowError(ResourceLanguageHandler.getValue(330));
                            ApplicationModel.MainProject.ModBusPath = "";
                            return;
                        }
                    }
                    else
                    {
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(330));
                        ApplicationModel.MainProject.ModBusPath = "";
                        return;
                    }
                }
                CSVHandler handler = new CSVHandler(ApplicationModel.MainProject.ModBusPath);
                handler.ParseModBusCsv(ApplicationModel.MainProject.ModBusPath, this);
            }
            else
            {
                Dialogs.ShowError(ResourceLanguageHandler.getValue(330));
                ApplicationModel.MainProject.ModBusPath = "";
            }
        }

        /// <summary>
        /// The handler is built with an empty path because the target file is given to
        /// SaveDeviceAsTemplate itself.
        /// </summary>
        public void SaveDeviceAsTemplate(DeviceModel device, string path)
        {
            CSVHandler handler = new CSVHandler("");
            handler.SaveDeviceAsTemplate(device, path);
        }

        public void RemoveChannel(ChannelModel chan)
        {
            this.Root.RemoveChannel(chan.ChannelName);
        }

        public void RemoveGroup(GroupModel grp)
        {
            this.Root.GetChannel(grp.ChannelName).RemoveGroup(grp.GroupName);
        }

        /// <summary>
        /// The device is located by its stored names; a GroupName naming a group no longer in the
        /// channel falls back to the channel's direct devices.
        /// </summary>
        public void RemoveDevice(DeviceModel device)
        {
            string name = device.DeviceName;
            string channelName = device.ChannelName;
            string groupName = device.GroupName;

            if (groupName != "" && ApplicationModel.MainContainer.Root.GetChannel(channelName).ContainsGroup(groupName))
                this.Root.GetChannel(channelName).GetGroup(groupName).RemoveDevice(name);
            else
                this.Root.GetChannel(channelName).RemoveDevice(name);
        }

        /// <summary>
        /// Adds one to every non-empty register, e.g. "0" becomes "1"; text that is not an integer
        /// makes int.Parse throw and leaves the tags processed so far already shifted.
        /// </summary>
        public void SetOneBasedModbus()
        {
            foreach(var tag in GetAllTags())
            {
                if(tag.ModBusRegister != "")
                {
                    tag.ModBusRegister = (int.Parse(tag.ModBusRegister) + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Subtracts one from every non-empty register; a result below zero is still stored and
        /// also triggers one warning per affected tag, naming it.
        /// </summary>
        public void SetZeroBasedModbus()
        {
            foreach (var tag in GetAllTags())
            {
                if (tag.ModBusRegister != "")
                {
                    int val = int.Parse(tag.ModBusRegister) - 1;
                    tag.ModBusRegister = val.ToString();

                    if (val < 0)
                    {
                        Dialogs.ShowWarning(ResourceLanguageHandler.getValue(499) + " " + tag.TagName + "!");
                    }
                }
            }
        }

        /// <summary>
        /// The device is filled from the template with the given Modbus offset, then named; the
        /// address replaces the template's only when given. activeChannel supplies the ChannelName
        /// in both branches, and the device goes into activeGroup when given, otherwise into
        /// activeChannel.
        /// </summary>
        public DeviceModel ReadTemplateIntoContainer(string path2Template, ChannelModel activeChannel, GroupModel activeGroup, string name, string address, int modbusOffset)
        {
            DeviceModel dev = new DeviceModel();
            CSVHandler handler = new CSVHandler(path2Template);
            handler.ParseTemplate(ref dev, path2Template, modbusOffset);
            dev.DeviceName = name;

            if(address != null)
            {
                dev.DeviceAddress = address;
            }
            
            if(activeGroup != null)
            {
                dev.GroupName = activeGroup.GroupName;
                dev.ChannelName = activeChannel.ChannelName;
                activeGroup.PutDevice(dev.DeviceName, dev);
            }
            else
            {
                dev.ChannelName = activeChannel.ChannelName;
                activeChannel.PutDevice(dev.DeviceName, dev);
            }
            
            return dev;
        }
    }
}
