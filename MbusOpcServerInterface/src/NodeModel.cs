using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// What a channel, a group and a device share: the reading settings that the root holds too,
    /// kept as strings exactly as they will be written out, and the tree's view state. An empty
    /// setting means the parent's value, which the matching *Default property returns.
    /// </summary>
    public abstract class NodeModel : INotifyPropertyChanged
    {
        protected NodeModel(string objectTag)
        {
            _ObjectTag = objectTag;
        }

        #region properties
        private string _ObjectTag;
        public string ObjectTag
        { get { return _ObjectTag; } set { _ObjectTag = value; } }

        private string _Description = "";
        public string Description
        { get { return _Description; } set { _Description = value; } }

        private string _Retries = "";
        public string Retries
        { get { return _Retries; } set { _Retries = value; } }

        private string _Timeout = "";
        public string Timeout
        { get { return _Timeout; } set { _Timeout = value; } }

        private string _RestartTime = "";
        public string RestartTime
        { get { return _RestartTime; } set { _RestartTime = value; } }

        private string _Delay = "";
        public string Delay
        { get { return _Delay; } set { _Delay = value; } }

        private string _CacheLiveTime = "";
        public string CacheLiveTime
        { get { return _CacheLiveTime; } set { _CacheLiveTime = value; } }

        private string _NrOfTelegrams = "";
        public string NrOfTelegrams
        { get { return _NrOfTelegrams; } set { _NrOfTelegrams = value; } }

        /// <summary>
        /// Codes 0 to 6; empty means the parent's choice.
        /// </summary>
        private string _InitRead = "";
        public string InitRead
        { get { return _InitRead; } set { _InitRead = value; } }

        private string _SubCode = "";
        public string SubCode
        { get { return _SubCode; } set { _SubCode = value; } }

        private string _InitSpecial = "";
        public string InitSpecial
        { get { return _InitSpecial; } set { _InitSpecial = value; } }
        #endregion properties

        #region defaults
        // Read when asked, so a change of a parent's setting shows at once.
        public string RetriesDefault
        { get { return inherited(n => n.Retries, r => r.Retries); } }

        public string TimeoutDefault
        { get { return inherited(n => n.Timeout, r => r.Timeout); } }

        public string RestartTimeDefault
        { get { return inherited(n => n.RestartTime, r => r.RestartTime); } }

        public string DelayDefault
        { get { return inherited(n => n.Delay, r => r.Delay); } }

        public string CacheLiveTimeDefault
        { get { return inherited(n => n.CacheLiveTime, r => r.CacheLiveTime); } }

        public string NrOfTelegramsDefault
        { get { return inherited(n => n.NrOfTelegrams, r => r.NrOfTelegrams); } }

        public string InitReadDefault
        { get { return inherited(n => n.InitRead, r => r.InitRead); } }

        public string SubCodeDefault
        { get { return inherited(n => n.SubCode, r => r.SubCode); } }

        public string InitSpecialDefault
        { get { return inherited(n => n.InitSpecial, r => r.InitSpecial); } }

        /// <summary>
        /// The channel of a group, the group or else the channel of a device, null for a channel,
        /// whose parent is the root.
        /// </summary>
        protected abstract NodeModel parentNode();

        /// <summary>
        /// The parent's own value when it has one, else what the parent inherits in turn, up to
        /// the root's.
        /// </summary>
        private string inherited(Func<NodeModel, string> setting, Func<RootModel, string> rootSetting)
        {
            NodeModel parent = parentNode();
            if (parent == null)
                return rootSetting(ApplicationModel.MainContainer.Root);
            return setting(parent) != "" ? setting(parent) : parent.inherited(setting, rootSetting);
        }
        #endregion defaults

        #region view
        private double _opacity = 1.0;
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Opacity"));
            }
        }

        // Both are bound two-way to the tree item, so each change is announced.
        private bool _isSelected = false;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsSelected"));
            }
        }

        private bool _isExpanded = false;
        public bool isExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged(new PropertyChangedEventArgs("isExpanded"));
            }
        }
        #endregion view

        #region help_methods
        /// <summary>
        /// Builds "newStart (n)" with n one above the highest "(n)" among the names that start
        /// with newStart; a trailing "(n)" of newStart itself is stripped first, so copying
        /// "Meter (2)" yields "Meter (k)" and not "Meter (2) (1)". A name equal to newStart counts
        /// as number 1.
        /// </summary>
        public static string genNextNewNr(string newStart, IEnumerable<string> names)
        {
            int open = newStart.LastIndexOf(" (");
            if (newStart.EndsWith(")") && open >= 0)
            {
                newStart = newStart.Remove(open);
            }
            int prevNr = 0;
            foreach (string s in names)
            {
                if (!s.StartsWith(newStart))
                    continue;
                int nr = 0;
                if (s == newStart)
                {
                    nr = 1;
                }
                else if (s.StartsWith(newStart + " (") && s.EndsWith(")"))
                {
                    Int32.TryParse(s.Substring(newStart.Length + 2, s.Length - newStart.Length - 3), out nr);
                }
                if (nr > prevNr)
                    prevNr = nr;
            }
            return newStart + " (" + (prevNr + 1).ToString() + ")";
        }

        /// <summary>
        /// A copy of all fields, with the view state back at its defaults and no listeners; the
        /// subclasses then copy their children.
        /// </summary>
        protected NodeModel cloneNode()
        {
            NodeModel ret = (NodeModel)this.MemberwiseClone();
            ret.PropertyChanged = null;
            ret._isSelected = false;
            ret._isExpanded = false;
            ret._opacity = 1.0;
            return ret;
        }
        #endregion help_methods

        #region Notifier
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion Notifier
    }
}
