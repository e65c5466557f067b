/*
 * Keeps the top of a configuration tree: channels stored by name in a private dictionary, plus
 * root-level settings held as text with preset defaults. Channels are added, looked up, removed
 * and tested by name through thin wrappers over that dictionary, and the Channels property hands
 * out a fresh list of them. No setting is parsed or checked here, so whatever text a caller
 * assigns is stored and returned unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace MbusOpcServerInterface
{
    public class RootModel
    {
        /// <summary>
        /// A new list is built on every read, so adding to or removing from it leaves the stored
        /// channels untouched; its order follows the dictionary's enumeration.
        /// </summary>
        public List<ChannelModel> Channels
        {
            get
            {
                return _channels.Values.ToList();
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present, so replacing a
        /// channel needs RemoveChannel or a ContainsChannel check first.
        /// </summary>
        public void PutChannel(string channelName, ChannelModel channel)
        {
            _channels.Add(channelName, channel);
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException rather than returning null.
        /// </summary>
        public ChannelModel GetChannel(string channelName)
        {
            return _channels[channelName];
        }

        /// <summary>
        /// Removing a name that is not present does nothing.
        /// </summary>
        public void RemoveChannel(string channelName)
        {
            _channels.Remove(channelName);
        }

        public bool ContainsChannel(string channelName)
        {
            return _channels.ContainsKey(channelName);
        }

        /// <summary>
        /// Every root setting is stored as a string; a non-numeric value assigned here is kept as
        /// is and only fails where some other code parses it.
        /// </summary>
        private string _Retries = "3";
        public string Retries
        {
            get
            {
                return _Retries;
            }
            set
            {
                _Retries = value;
            }
        }

        private string _Timeout = "3000";
        public string Timeout
        {
            get
            {
                return _Timeout;
            }
            set
            {
                _Timeout = value;
            }
        }

        private string _RestartTime = "120000";
        public string RestartTime
        {
            get
            {
                return _RestartTime;
            }
            set
            {
                _RestartTime = value;
            }
        }

        private string _Delay = "50";
        public string Delay
        {
            get
            {
                return _Delay;
            }
            set
            {
                _Delay = value;
            }
        }

        private string _CacheLiveTime = "30000";
        public string CacheLiveTime
        {
            get
            {
                return _CacheLiveTime;
            }
            set
            {
                _CacheLiveTime = value;
            }
        }

        /// <summary>
        /// Unlike the other numeric-looking settings, this one starts empty.
        /// </summary>
        private string _NrOfTelegrams = "";
        public string NrOfTelegrams
        {
            get
            {
                return _NrOfTelegrams;
            }
            set
            {
                _NrOfTelegrams = value;
            }
        }

        private string _InitRead = "1";
        public string InitRead
        {
            get
            {
                return _InitRead;
            }
            set
            {
                _InitRead = value;
            }
        }

        private string _InitSpecial = "";
        public string InitSpecial
        {
            get
            {
                return _InitSpecial;
            }
            set
            {
                _InitSpecial = value;
            }
        }

      

        /// <summary>
        /// Defaults to "[root]", while a TagModel's ObjectTag defaults to "[Tag]".
        /// </summary>
        private string _ObjectTag = "[root]";
        public string ObjectTag
        {
            get
            {
                return _ObjectTag;
            }
            set
            {
                _ObjectTag = value;
            }
        }
       
        private string _SubCode = "";
        public string SubCode
        {
            get
            {
                return _SubCode;
            }
            set
            {
                _SubCode = value;
            }
        }

        /// <summary>
        /// Uses the default case-sensitive string comparer, so "North" and "north" are two
        /// different channels.
        /// </summary>
        private Dictionary<string, ChannelModel> _channels = new Dictionary<string, ChannelModel>();
        
    }
}
