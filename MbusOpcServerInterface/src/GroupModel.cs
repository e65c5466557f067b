using System;
using System.Collections.Generic;
using System.Linq;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// A group of devices inside one channel, its devices keyed by name. An empty reading setting
    /// means the channel's value.
    /// </summary>
    public class GroupModel : NodeModel, ICloneable
    {
        private Dictionary<string, DeviceModel> _devices = new Dictionary<string, DeviceModel>();

        public GroupModel()
            : base("[group]")
        {
        }

        #region tree
        /// <summary>
        /// Returns a fresh list on each read, so adding to or removing from it leaves the stored
        /// devices unchanged.
        /// </summary>
        public List<DeviceModel> Devices
        {
            get
            {
                return _devices.Values.ToList();
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present, so callers
        /// must check ContainsDevice first.
        /// </summary>
        public void PutDevice(string deviceName, DeviceModel device)
        {
            _devices.Add(deviceName, device);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name instead of returning null.
        /// </summary>
        public DeviceModel GetDevice(string deviceName)
        {
            return _devices[deviceName];
        }

        public void RemoveDevice(string deviceName)
        {
            _devices.Remove(deviceName);
        }

        public bool ContainsDevice(string deviceName)
        {
            return _devices.ContainsKey(deviceName);
        }

        protected override NodeModel parentNode()
        {
            return ApplicationModel.MainContainer.Root.GetChannel(_ChannelName);
        }
        #endregion tree

        #region properties
        /// <summary>
        /// The devices carry the channel's and the group's names too, so setting either renames
        /// them along.
        /// </summary>
        private string _ChannelName = "";
        public string ChannelName
        {
            get
            {
                return _ChannelName;
            }
            set
            {
                _ChannelName = value;
                foreach (DeviceModel d in _devices.Values)
                    d.ChannelName = value;
            }
        }

        /// <summary>
        /// Empty, not null, for a new group: GroupPropWin removes the old name from the channel
        /// before it puts the group under the new one.
        /// </summary>
        private string _GroupName = "";
        public string GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                _GroupName = value;
                foreach (DeviceModel d in _devices.Values)
                    d.GroupName = value;
            }
        }
        #endregion properties

        #region view
        /// <summary>
        /// " " gives a collapsed node in the tree one placeholder child so that it shows an
        /// expander, null gives none.
        /// </summary>
        private string _DummyForExpander = null;
        public string DummyForExpander
        { get { return _DummyForExpander; } set { _DummyForExpander = value; } }

        public override string ToString()
        {
            return _GroupName;
        }
        #endregion view

        /// <summary>
        /// The next free numbered name among the groups of the channel named in ChannelName.
        /// </summary>
        public string genNextNewNr(string newStart)
        {
            return genNextNewNr(newStart, from g in ApplicationModel.MainContainer.Root.GetChannel(_ChannelName).Groups select g.GroupName);
        }

        #region clone
        /// <summary>
        /// Deep: the devices are cloned too, under the same names. IsSelected, isExpanded,
        /// DummyForExpander and Opacity start at their defaults.
        /// </summary>
        public object Clone()
        {
            GroupModel ret = (GroupModel)cloneNode();
            ret._DummyForExpander = null;
            ret._devices = new Dictionary<string, DeviceModel>();
            foreach (KeyValuePair<string, DeviceModel> d in _devices)
                ret._devices.Add(d.Key, (DeviceModel)d.Value.Clone());
            return ret;
        }
        #endregion clone
    }
}
