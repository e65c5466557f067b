using System;
using System.Collections.Generic;
using System.Linq;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// One meter under a channel, directly or in one of its groups (GroupName empty when
    /// directly), its tags keyed by name. An empty reading setting means the value of the group,
    /// or of the channel when there is no group.
    /// </summary>
    public class DeviceModel : NodeModel, ICloneable
    {
        private Dictionary<string, TagModel> _tags = new Dictionary<string, TagModel>();

        public DeviceModel()
            : base("[device]")
        {
        }

        /// <summary>
        /// Made on the first GetStatisticTags call and kept, so the tag list and the monitor share
        /// the same objects and a value read by the monitor shows in the list.
        /// </summary>
        private List<TagModel> _statisticTags;

        /// <summary>
        /// The statistics items under each device, with their descriptions: the monitor subscribes
        /// them as Channel.Group_Device.Name beside the configured tags. They are never written to
        /// the configuration file.
        /// </summary>
        private static readonly string[,] statisticTagNames = new string[,]
        {
            { "ReadCount", "Number of successful reads" },
            { "ErrorCount", "Number of failed reads" },
            { "LastReadTime", "Time of the last successful read" },
        };

        #region tree
        /// <summary>
        /// Returns a fresh list on each read, so adding to or removing from it leaves the stored
        /// tags unchanged. The statistics tags are not in it.
        /// </summary>
        public List<TagModel> Tags
        {
            get
            {
                return _tags.Values.ToList();
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present, so callers
        /// must check ContainsTag first.
        /// </summary>
        public void PutTag(string tagName, TagModel tag)
        {
            _tags.Add(tagName, tag);
        }

        public void RemoveTag(string tagName)
        {
            _tags.Remove(tagName);
        }

        public bool ContainsTag(string tagName)
        {
            return _tags.ContainsKey(tagName);
        }

        /// <summary>
        /// The device's statistics tags (IsStatisticTag true, read only), carrying the device's
        /// current channel, group and device names so that their item ids follow a rename.
        /// </summary>
        public List<TagModel> GetStatisticTags()
        {
            if (_statisticTags == null)
            {
                _statisticTags = new List<TagModel>();
                for (int i = 0; i < statisticTagNames.GetLength(0); i++)
                {
                    TagModel tag = new TagModel();
                    tag.TagName = statisticTagNames[i, 0];
                    tag.Description = statisticTagNames[i, 1];
                    tag.AccessRights = "1";
                    // Set after AccessRights, whose setter would replace the statistics icon.
                    tag.IsStatisticTag = true;
                    _statisticTags.Add(tag);
                }
            }
            foreach (TagModel tag in _statisticTags)
            {
                tag.ChannelName = _ChannelName;
                tag.GroupName = _GroupName;
                tag.DeviceName = _DeviceName;
            }
            return new List<TagModel>(_statisticTags);
        }

        protected override NodeModel parentNode()
        {
            ChannelModel c = ApplicationModel.MainContainer.Root.GetChannel(_ChannelName);
            if (_GroupName != "" && c.ContainsGroup(_GroupName))
                return c.GetGroup(_GroupName);
            return c;
        }
        #endregion tree

        #region properties
        // The tags carry the channel, group and device names too, so setting any of them renames
        // the tags along.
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
                foreach (TagModel t in _tags.Values)
                    t.ChannelName = value;
            }
        }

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
                foreach (TagModel t in _tags.Values)
                    t.GroupName = value;
            }
        }

        private string _DeviceName = "";
        public string DeviceName
        {
            get
            {
                return _DeviceName;
            }
            set
            {
                _DeviceName = value;
                foreach (TagModel t in _tags.Values)
                    t.DeviceName = value;
            }
        }

        /// <summary>
        /// A primary address such as "5", or a secondary one as "IIIIIIII.MMMM.VV.MM".
        /// </summary>
        private string _DeviceAddress = "";
        public string DeviceAddress
        { get { return _DeviceAddress; } set { _DeviceAddress = value; } }

        /// <summary>
        /// A bit set; bit 0 is Private RVD. Empty when no bit is set.
        /// </summary>
        private string _DeviceOption = "";
        public string DeviceOption
        { get { return _DeviceOption; } set { _DeviceOption = value; } }

        /// <summary>
        /// Only used for a device saved as or read from a meter template.
        /// </summary>
        private string _TemplateDescription = "";
        public string TemplateDescription
        { get { return _TemplateDescription; } set { _TemplateDescription = value; } }
        #endregion properties

        #region view
        public override string ToString()
        {
            return _DeviceName;
        }
        #endregion view

        /// <summary>
        /// The next free numbered name among the devices of the container the device names: its
        /// group when GroupName is set and the channel holds that group, else the channel.
        /// </summary>
        public string genNextNewNr(string newStart)
        {
            ChannelModel c = ApplicationModel.MainContainer.Root.GetChannel(_ChannelName);
            List<DeviceModel> siblings = (_GroupName != "" && c.ContainsGroup(_GroupName)) ? c.GetGroup(_GroupName).Devices : c.Devices;
            return genNextNewNr(newStart, from d in siblings select d.DeviceName);
        }

        #region clone
        /// <summary>
        /// Deep: the tags are cloned too (TagModel.Clone), under the same names. The statistics
        /// tags are made anew, and IsSelected, isExpanded and Opacity start at their defaults.
        /// </summary>
        public object Clone()
        {
            DeviceModel ret = (DeviceModel)cloneNode();
            ret._statisticTags = null;
            ret._tags = new Dictionary<string, TagModel>();
            foreach (KeyValuePair<string, TagModel> t in _tags)
                ret._tags.Add(t.Key, (TagModel)t.Value.Clone());
            return ret;
        }
        #endregion clone
    }
}
