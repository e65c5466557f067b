using System;
using System.Collections.Generic;
using System.Linq;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// One channel under the root: its connection settings, and its groups and devices keyed by
    /// name as RootModel keys its channels. An empty reading setting means the root's value.
    /// </summary>
    public class ChannelModel : NodeModel, ICloneable
    {
        private Dictionary<string, GroupModel> _groups = new Dictionary<string, GroupModel>();
        private Dictionary<string, DeviceModel> _devices = new Dictionary<string, DeviceModel>();

        public ChannelModel()
            : base("[channel]")
        {
        }

        #region tree
        /// <summary>
        /// Returns a fresh list on each read, so adding to or removing from it leaves the stored
        /// groups unchanged.
        /// </summary>
        public List<GroupModel> Groups
        {
            get
            {
                return _groups.Values.ToList();
            }
        }

        /// <summary>
        /// Only the devices directly under the channel; those in its groups are not included.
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
        /// must check ContainsGroup first.
        /// </summary>
        public void PutGroup(string groupName, GroupModel group)
        {
            _groups.Add(groupName, group);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name instead of returning null.
        /// </summary>
        public GroupModel GetGroup(string groupName)
        {
            return _groups[groupName];
        }

        public void RemoveGroup(string groupName)
        {
            _groups.Remove(groupName);
        }

        public bool ContainsGroup(string groupName)
        {
            return _groups.ContainsKey(groupName);
        }

        public void PutDevice(string deviceName, DeviceModel device)
        {
            _devices.Add(deviceName, device);
        }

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
            return null;
        }
        #endregion tree

        #region properties
        /// <summary>
        /// Empty, not null, for a new channel: ChannelPropWin removes the old name from the root
        /// before it puts the channel under the new one. Its groups and devices carry the name too,
        /// so setting it renames them along.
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
                foreach (GroupModel g in _groups.Values)
                    g.ChannelName = value;
                foreach (DeviceModel d in _devices.Values)
                    d.ChannelName = value;
            }
        }

        /// <summary>
        /// What the channel list shows: "COM3" for a serial channel, otherwise the IP address or
        /// DNS name with its port, e.g. "10.0.0.5:502".
        /// </summary>
        public string Address
        {
            get
            {
                if (_ComMode == "4")
                    return "COM" + _ComPort;
                return _IpAddress + (_PortNumber != "" ? ":" + _PortNumber : "");
            }
        }

        /// <summary>
        /// 0 TCP, 2 UDP, 4 serial.
        /// </summary>
        private string _ComMode = "";
        public string ComMode
        { get { return _ComMode; } set { _ComMode = value; } }

        private string _IpAddress = "";
        public string IpAddress
        { get { return _IpAddress; } set { _IpAddress = value; } }

        private string _PortNumber = "";
        public string PortNumber
        { get { return _PortNumber; } set { _PortNumber = value; } }

        private string _ModemName = "";
        public string ModemName
        { get { return _ModemName; } set { _ModemName = value; } }

        private string _PhoneNumber = "";
        public string PhoneNumber
        { get { return _PhoneNumber; } set { _PhoneNumber = value; } }

        /// <summary>
        /// 1-based COM port number; 0 when none is set.
        /// </summary>
        private int _ComPort = 0;
        public int ComPort
        { get { return _ComPort; } set { _ComPort = value; } }

        /// <summary>
        /// The index in the baud rate list, not the rate.
        /// </summary>
        private string _Baudrate = "";
        public string Baudrate
        { get { return _Baudrate; } set { _Baudrate = value; } }

        private string _DataBits = "";
        public string DataBits
        { get { return _DataBits; } set { _DataBits = value; } }

        private string _StopBits = "";
        public string StopBits
        { get { return _StopBits; } set { _StopBits = value; } }

        private string _Parity = "";
        public string Parity
        { get { return _Parity; } set { _Parity = value; } }

        private string _FlowControl = "";
        public string FlowControl
        { get { return _FlowControl; } set { _FlowControl = value; } }

        private string _ReconnectTime = "";
        public string ReconnectTime
        { get { return _ReconnectTime; } set { _ReconnectTime = value; } }
        #endregion properties

        #region view
        /// <summary>
        /// The tree's item template binds its children to this: " " gives a collapsed node one
        /// placeholder child so that it shows an expander, null gives none.
        /// </summary>
        private string _DummyForExpander = null;
        public string DummyForExpander
        { get { return _DummyForExpander; } set { _DummyForExpander = value; } }

        /// <summary>
        /// The tree and the prompts show the channel by its name.
        /// </summary>
        public override string ToString()
        {
            return _ChannelName;
        }
        #endregion view

        /// <summary>
        /// The next free numbered name among the root's channels, e.g. "Channel (3)" when
        /// "Channel (2)" is the highest taken.
        /// </summary>
        public string genNextNewNr(string newStart)
        {
            return genNextNewNr(newStart, from c in ApplicationModel.MainContainer.Root.Channels select c.ChannelName);
        }

        #region clone
        /// <summary>
        /// Deep: the groups and devices are cloned too, under the same names. IsSelected,
        /// isExpanded, DummyForExpander and Opacity start at their defaults.
        /// </summary>
        public object Clone()
        {
            ChannelModel ret = (ChannelModel)cloneNode();
            ret._DummyForExpander = null;
            ret._groups = new Dictionary<string, GroupModel>();
            foreach (KeyValuePair<string, GroupModel> g in _groups)
                ret._groups.Add(g.Key, (GroupModel)g.Value.Clone());
            ret._devices = new Dictionary<string, DeviceModel>();
            foreach (KeyValuePair<string, DeviceModel> d in _devices)
                ret._devices.Add(d.Key, (DeviceModel)d.Value.Clone());
            return ret;
        }
        #endregion clone
    }
}
