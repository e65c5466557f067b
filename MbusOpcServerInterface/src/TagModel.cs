/*
 * Models one tag for WPF data binding: its configuration is kept as strings, the live reading
 * (Value, Quality, TimeStamp) and several editable fields raise PropertyChanged, and
 * IDataErrorInfo validation tracks failing properties to drive CanSave. Static tables map tag-type
 * and data-type numbers to text and offer per-protocol choice lists, which ViewTagType and
 * ViewDataType use to turn the stored numeric strings into labels. Nested comparers sort tag lists
 * by different fields. genNextNewNr and Write reach out to ApplicationModel for the channel tree,
 * the protocol flag and the server id, and Write sends a value to the OPC server under an item
 * name built from the channel, group, device and tag names.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using BriviNex.EasyOpc.DataAccess;
using Velnoza.Wpf.Localization;
namespace MbusOpcServerInterface
{
    public class TagModel:INotifyPropertyChanged,ICloneable,IDataErrorInfo
    {
        /// <summary>
        /// string.Compare with no options is culture-sensitive and sorts a null name before any
        /// other.
        /// </summary>
        public class NameComparer : Comparer<TagModel>
        {
            public override int Compare(TagModel x, TagModel y)
            {
                return string.Compare(x.TagName, y.TagName);

            }
        }

        /// <summary>
        /// Both records are parsed as integers; if either is empty or not a number the catch
        /// returns 0, so that tag compares equal to every other. Example: "12" against "5" gives 7,
        /// placing "12" after "5".
        /// </summary>
        public class DatarecordComparer : Comparer<TagModel>
        {
            public override int Compare(TagModel x, TagModel y)
            {
                try
                {
                    int a = Int32.Parse(x.DataRecord);
                    int b = Int32.Parse(y.DataRecord);
                    return a - b;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// TagType is compared as text, so "9" sorts after "48" and "16" before "2", unlike the
        /// numeric RegisterComparer.
        /// </summary>
        public class TagTypeComparer : Comparer<TagModel>
        {
            public override int Compare(TagModel x, TagModel y)
            {
                return x.TagType.CompareTo(y.TagType);

            }
        }

        public class DataTypeComparer : Comparer<TagModel>
        {
            public override int Compare(TagModel x, TagModel y)
            {
                return x.DataType.CompareTo(y.DataType);

            }
        }

        public class DescriptionComparer : Comparer<TagModel>
        {
            public override int Compare(TagModel x, TagModel y)
            {
                return x.Description.CompareTo(y.Description);

            }
        }


        /// <summary>
        /// A register that does not parse leaves its value at 0, so "" and "0" sort together before
        /// "1"; valid numbers compare numerically, so "20" comes before "100".
        /// </summary>
        public class RegisterComparer : Comparer<TagModel>
        {
            public override int Compare(TagModel x, TagModel y)
            {
                int xRegister=0; int yRegister=0;
                Int32.TryParse(x.ModBusRegister,out xRegister);
                Int32.TryParse(y.ModBusRegister, out yRegister);
                return xRegister.CompareTo(yRegister);

            }
        }
        /// <summary>
        /// Setting IsStatisticTag swaps the tag icon as well as this flag.
        /// </summary>
        private bool isStatisticTag = false;
        #region properties
        /// <summary>
        /// Backs ErrorModbusRegister and chooses the BackgroundC brush.
        /// </summary>
        private bool errormbr;
        private string _ObjectTag = "[Tag]";
        private string _ChannelName = "";
        private string _Description = "";
        private string _DataRecord = "";
        private string _TagType = "";
        private string _AccessRights = "";
        private string _Option1 = "";
        private string _Option2 = "";
        private string _Option3 = "";
        private string _PolynomOffset = "";
        private string _PolynomRatio = "";
        private string _ScriptFormula = "";
        private string _DataType = "";
        private string _DeviceName = "";
        private string _TagName = "";
        private string _RawZeroScale = "";
        private string _RawFullScale = "";
        private string _EngZeroScale = "";
        private string _EngFullScale = "";
        private string _DecimalsIfBSTR = "";
        private string _GroupName = "";
        private string _Value = "";
        private string _TimeStamp = "";
        private string _Quality = "";
        private int _ListIndex=0;
        /// <summary>
        /// Relative pack path resolved against the application; AccessRights and IsStatisticTag
        /// replace this image later.
        /// </summary>
        private ImageSource _imagePath = new BitmapImage(new Uri("Images\\Tag16.png",UriKind.Relative));
        private double _opacity = 1.0;
        private string _modBusRegister = "";
        private string _ModBusRegisterLength = "";
        private string _currentValue="";
        /// <summary>
        /// Starts at -1 until WriteDataType is set; this class only stores it.
        /// </summary>
        private int writeDataType = -1;
        #endregion properties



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
        public string CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                _currentValue = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CurrentValue"));
            }
        }

        #region publicinterface
        /// <summary>
        /// Example: channel "C1", group "G", device "D", tag "T" gives "C1.G__D.T"; with an empty
        /// group the "__" is dropped too, giving "C1.D.T".
        /// </summary>
        public string FullName
        {
            get {
                return _ChannelName + "." + _GroupName + ((_GroupName != "") ? "__" : "") + _DeviceName + "." + _TagName;
            }
        }

        /// <summary>
        /// A new dictionary is built on each read. Its keys cover every number in ListTagTypesMbus,
        /// ListTagTypesModbus and ListTagTypesMbusAscii, so ViewTagType finds a label whichever
        /// list the tag type came from.
        /// </summary>
        public static Dictionary<int, string> TagTypes
        {
            get
            {
                return new Dictionary<int, string>()
                {
                    {1,"Value"},
                    {2,"Vib"},
                    {3,"Unit"},
                    {4,"Tariff"},
                    {5,"Storage"},
                    {6,"Function"},
                    {7,"Datatype"},
                    {8,"Record"},
                    {9,"Manufacturer Specific"},

                    {16,"Header"},
                    {17,"Idnumber"},
                    {18,"Manufacturer"},
                    {19,"Version"},
                    {20,"Medium"},
                    {21,"Accessnumber"},
                    {22,"Status"},
                    {23,"Signature"},

                     {48,"ValueSplit"},
                     {49,"ValueSplitHigh"},
                     {50,"ValueSplitLow"}

                };
            }

        }

        /// <summary>
        /// Fresh list per read, so callers can bind or change it without touching other users.
        /// </summary>
        public static List<TagType> ListTagTypesMbus
        {
            get
            {
                return new List<TagType>()
                {
                    new TagType(){Number=1,Description="Value"},
                    new TagType(){Number=2,Description="Vib"},
                    new TagType(){Number=3,Description="Unit"},
                    new TagType(){Number=4,Description="Tariff"},
                    new TagType(){Number=5,Description="Storage"},
                    new TagType(){Number=6,Description="Function"},
                    new TagType(){Number=7,Description="Datatype"},
                    new TagType(){Number=8,Description="Record"},
                    new TagType(){Number=9,Description="Manufacturer Specific"},

                    new TagType(){Number=16,Description="Header"},
                    new TagType(){Number=17,Description="Idnumber"},
                    new TagType(){Number=18,Description="Manufacturer"},
                    new TagType(){Number=19,Description="Version"},
                    new TagType(){Number=20,Description="Medium"},
                    new TagType(){Number=21,Description="Accessnumber"},
                    new TagType(){Number=22,Description="Status"},
                    new TagType(){Number=23,Description="Signature"}

                };
            }

        }

        /// <summary>
        /// Shares Value and 17 to 23 with the M-Bus list, leaves out 2 to 9 and 16, and adds 48 to
        /// 50.
        /// </summary>
        public static List<TagType> ListTagTypesModbus
        {
            get
            {
                return new List<TagType>()
                {
                    new TagType(){Number=1,Description="Value"},
                    new TagType(){Number=48,Description="ValueSplit"},
                    new TagType(){Number=49,Description="ValueSplitHigh"},
                    new TagType(){Number=50,Description="ValueSplitLow"},
                    
                    new TagType(){Number=17,Description="Idnumber"},
                    new TagType(){Number=18,Description="Manufacturer"},
                    new TagType(){Number=19,Description="Version"},
                    new TagType(){Number=20,Description="Medium"},
                    new TagType(){Number=21,Description="Accessnumber"},
                    new TagType(){Number=22,Description="Status"},
                    new TagType(){Number=23,Description="Signature"}
                };
            }

        }

        public static List<TagType> ListTagTypesMbusAscii
        {
            get
            {
                return new List<TagType>()
                {
                    new TagType(){Number=1,Description="Value"},
                   
                };
            }

        }

        /// <summary>
        /// Keys are the numeric VarEnum codes (VT_EMPTY 0, VT_I2 2, VT_I4 3, VT_R8 5, VT_BSTR 8,
        /// VT_BOOL 11 ...), matching how DataType stores them as text; every code in the three
        /// per-protocol lists below appears here.
        /// </summary>
        public static Dictionary<int,string> DataTypes
        {
            get
            {
                return new Dictionary<int,string>()
                    {
                        {(int)VarEnum.VT_I2,"VT_I2"},
                        {(int)VarEnum.VT_I4,"VT_I4"},
                        {(int)VarEnum.VT_R4,"VT_R4"},
                        {(int)VarEnum.VT_BSTR,"VT_BSTR"},
                        {(int)VarEnum.VT_BOOL,"VT_BOOL"},
                        {(int)VarEnum.VT_I1,"VT_I1"},
                        {(int)VarEnum.VT_UI1,"VT_UI1"},
                        {(int)VarEnum.VT_UI2,"VT_UI2"},
                        {(int)VarEnum.VT_UI4,"VT_UI4"},
                        {(int)VarEnum.VT_I8,"VT_I8"},
                        {(int)VarEnum.VT_UI8,"VT_UI8"},
                        {(int)VarEnum.VT_R8,"VT_R8"},
                        {(int)VarEnum.VT_EMPTY,"VT_EMPTY"},
                        
                    };

            }
        }

        /// <summary>
        /// Only this list offers VT_EMPTY; the Modbus list leaves out VT_EMPTY, VT_BOOL, VT_I1 and
        /// VT_UI1, and the ASCII list offers only VT_BSTR.
        /// </summary>
        public static List<DataType> ListDataTypesMbus
        {
            get
            {
                return  new List<DataType>()
                    {
                        new DataType(){Number=(int)VarEnum.VT_EMPTY,Description="VT_EMPTY (Not specified)"},
                        new DataType(){Number=(int)VarEnum.VT_I2,Description="VT_I2 (2-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_I4,Description="VT_I4 (4-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_R4,Description="VT_R4 (4-byte real)"},
                        new DataType(){Number=(int)VarEnum.VT_R8,Description="VT_R8 (8-byte real)"},
                        new DataType(){Number=(int)VarEnum.VT_BSTR,Description="VT_BSTR (String)"},
                        new DataType(){Number=(int)VarEnum.VT_BOOL,Description="VT_BOOL (Boolean)"},
                        new DataType(){Number=(int)VarEnum.VT_I1,Description="VT_I1 (1-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_UI1,Description="VT_UI1 (1-byte unsigned integer)"},
                        new DataType(){Number=(int)VarEnum.VT_UI2,Description="VT_UI2 (2-byte unsigned integer)"},
                        new DataType(){Number=(int)VarEnum.VT_UI4,Description="VT_UI4 (4-byte unsigned integer)"},
                        new DataType(){Number=(int)VarEnum.VT_I8,Description="VT_I8 (8-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_UI8,Description="VT_UI8 (8-byte unsigned integer)"},
                        
                    };

            }
        }

        public static List<DataType> ListDataTypesModbus
        {
            get
            {
                return new List<DataType>()
                {
                        new DataType(){Number=(int)VarEnum.VT_I2,Description="VT_I2 (2-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_I4,Description="VT_I4 (4-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_R4,Description="VT_R4 (4-byte real)"},
                        new DataType(){Number=(int)VarEnum.VT_R8,Description="VT_R8 (8-byte real)"},
                        new DataType(){Number=(int)VarEnum.VT_BSTR,Description="VT_BSTR (String)"},
                        new DataType(){Number=(int)VarEnum.VT_UI2,Description="VT_UI2 (2-byte unsigned integer)"},
                        new DataType(){Number=(int)VarEnum.VT_UI4,Description="VT_UI4 (4-byte unsigned integer)"},
                        new DataType(){Number=(int)VarEnum.VT_I8,Description="VT_I8 (8-byte signed integer)"},
                        new DataType(){Number=(int)VarEnum.VT_UI8,Description="VT_UI8 (8-byte unsigned integer)"},
                };
            }
        }

        public static List<DataType> ListDataTypesMbusAscii
        {
            get
            {
                return new List<DataType>()
                {
                        new DataType(){Number=(int)VarEnum.VT_BSTR,Description="VT_BSTR (String)"},
                };
            }
        }
        public int WriteDataType
        {
            get {
                return writeDataType;
            }
            set { writeDataType = value; }
        }

        /// <summary>
        /// TagType is parsed and looked up in TagTypes; a parse failure or an unlisted number lands
        /// in the empty catch and yields "". Example: "49" gives "ValueSplitHigh", "" gives "".
        /// </summary>
        public string ViewTagType
        {
            get
            {
                try
                {
                    return TagModel.TagTypes[Int32.Parse(TagType)];
                }
                catch { }
                return "";
            }
        }

        /// <summary>
        /// Same pattern over DataTypes: "3" gives "VT_I4", while "" or "99" gives "".
        /// </summary>
        public string ViewDataType
        {
            get
            {
                try
                {
                    return TagModel.DataTypes[Int32.Parse(DataType)];
                }
                catch { }
                return "";
            }
        }

        /// <summary>
        /// Same text as ToString; both read the tag name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _TagName; 
            }
        }

        public int ListIndex
        {
            get
            {
                return _ListIndex;
            }
            set
            {
                _ListIndex = value;
            }
        }

        public bool IsStatisticTag
        {
            get
            {
                return isStatisticTag;
            }
            // Overwrites whatever icon AccessRights chose; whichever of the two setters runs last
            // decides the image, and ImagePath raises no change notification.
            set
            {
                isStatisticTag = value;
                if (value)
                {
                    ImagePath = new BitmapImage(new Uri("Images\\TagStat16.png", UriKind.Relative));
                }
                else
                {
                    ImagePath = new BitmapImage(new Uri("Images\\Tag16.png", UriKind.Relative));
                }
            }
        }

        public ImageSource ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
            }
        }

        /// <summary>
        /// Always returns "".
        /// </summary>
        public string Empty
        {
            get { return ""; }
        }

        public override string ToString()
        {
            return _TagName;
        }

        private string _Status = "";
        public string Status
        {
            get { return _Status; }
            set {
                _Status = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Status"));
            }
        }

        /// <summary>
        /// Plain flag with no change notification.
        /// </summary>
        private bool isFirstRead=false;
        public bool IsFirstRead
        {
            get
            {
                return isFirstRead;
            }
            set
            {
                isFirstRead = value;
            }
        }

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

        public string ChannelName
        {
            get
            {
                return _ChannelName;
            }
            set
            {
                _ChannelName = value;
            }
        }

        public string GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                _GroupName = value;
            }
        }

        public string DeviceName
        {
            get
            {
                return _DeviceName;
            }
            set
            {
                _DeviceName = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        /// <summary>
        /// Shared by Value, Quality and TimeStamp so a reading written on one thread and read on
        /// another is never seen half-assigned. Each property takes the lock on its own, so a
        /// reader can still see a new Value next to the previous TimeStamp between two sets.
        /// </summary>
        private object displayLock = new object();

        public string Quality
        {

            get
            {
                lock (displayLock)
                {
                    return _Quality;
                }
            }
            set
            {
                // PropertyChanged is raised while the lock is held, so handlers run inside it;
                // Monitor is reentrant, so a handler on the same thread can read these properties
                // again.
                lock (displayLock)
                {
                    _Quality = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Quality"));
                }
            }
        }

        /// <summary>
        /// Not guarded by displayLock, unlike Quality.
        /// </summary>
        private string _qualToolTip = "";
        public string QualityToolTip
        {
            get
            {
                return _qualToolTip;
            }
            set
            {
                _qualToolTip = value;
                OnPropertyChanged(new PropertyChangedEventArgs("QualityToolTip"));
            }
        }

        public string Value
        {
            get
            {
                lock (displayLock)
                {
                    return _Value;
                }
            }
            set
            {
                lock (displayLock)
                {
                    _Value = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
                }
            }
        }

        public string TimeStamp
        {
            get
            {
                lock (displayLock)
                {
                    return _TimeStamp;
                }
            }
            set
            {
                lock (displayLock)
                {
                    _TimeStamp = value;

                    OnPropertyChanged(new PropertyChangedEventArgs("TimeStamp"));
                }
            }
        }

        /// <summary>
        /// Expected to hold an integer as text; DatarecordComparer relies on that.
        /// </summary>
        public string DataRecord
        {
            get
            {
                return _DataRecord;
            }
            set
            {
                _DataRecord = value;
            }
        }

        /// <summary>
        /// Holds a TagTypes key as text, such as "1" for "Value".
        /// </summary>
        public string TagType
        {
            get
            {
                return _TagType;
            }
            set
            {
                _TagType = value;
            }
        }

        /// <summary>
        /// Holds a VarEnum code as text, such as "8" for VT_BSTR.
        /// </summary>
        public string DataType
        {
            get
            {
                return _DataType;
            }
            set
            {
                _DataType = value;
            }
        }

        public string AccessRights
        {
            get
            {
                return _AccessRights;
            }
            set
            {
                // "2" and "3" get their own icons; "1" and any other text, including "", fall back
                // to the plain tag icon. The image is set before the value is stored.
                if (value == "1")
                {
                    ImagePath = new BitmapImage(new Uri("Images\\Tag16.png", UriKind.Relative));
                }
                else if (value == "2")
                {
                    ImagePath = new BitmapImage(new Uri("Images\\TagWrite16.png", UriKind.Relative));
                }
                else if (value == "3")
                {
                    ImagePath = new BitmapImage(new Uri("Images\\TagReadWrite16.png", UriKind.Relative));
                }
                else
                {
                    ImagePath = new BitmapImage(new Uri("Images\\Tag16.png", UriKind.Relative));
                }
                _AccessRights = value;
            }
        }

        public string Option1
        {
            get
            {
                return _Option1;
            }
            set
            {
                _Option1 = value;
            }
        }

        public string Option2
        {
            get
            {
                return _Option2;
            }
            set
            {
                _Option2 = value;
            }
        }

        public string Option3
        {
            get
            {
                return _Option3;
            }
            set
            {
                _Option3 = value;
            }
        }

        public string PolynomOffset
        {
            get
            {
                return _PolynomOffset;
            }
            set
            {
                _PolynomOffset = value;
                // The notification makes WPF query the validation indexer for this property again,
                // which updates _ErrorCollection and CanSave.
                OnPropertyChanged(new PropertyChangedEventArgs("PolynomOffset"));
            }
        }

        public bool CanSave
        {
            get
            {
                // True only while _ErrorCollection is empty, and that collection is filled only
                // for properties a binding has asked the indexer about.
                return (Error == "");
            }
        }

        public string PolynomRatio
        {
            get
            {
                return _PolynomRatio;
            }
            set
            {
                _PolynomRatio = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PolynomRatio"));
            }
        }

        public bool IsModBus
        {
            get
            {
                // Reads one application-wide flag, so every tag reports the same protocol.
                return ApplicationModel.IsModBus;
            }
        }

        public string ModBusRegister
        {
            get
            {
                return _modBusRegister;
            }
            set
            {
                _modBusRegister = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModBusRegister"));
                // The main window is told on every assignment, even when the new value equals the
                // old one.
                ApplicationModel.NotifyMainWindow(ApplicationModel.Actions.REGISTER_UPDATED,null);
            }
        }

        public string ModBusRegisterLength
        {
            get
            {
                return _ModBusRegisterLength;
            }
            set
            {
                _ModBusRegisterLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModBusRegisterLength"));
                ApplicationModel.NotifyMainWindow(ApplicationModel.Actions.REGISTER_UPDATED, null);
            }
        }

        public bool ErrorModbusRegister
        {
            get
            {
                return errormbr;
            }
            set
            {
                errormbr = value;
                // Raises "BackgroundC" rather than its own name so bound backgrounds switch
                // between white and red.
                OnPropertyChanged(new PropertyChangedEventArgs("BackgroundC"));
                
            }
        }

        public Brush BackgroundC
        {
            get
            {
                if (!errormbr)
                    return Brushes.White;
                else
                    return Brushes.Red;
            }
        }

        public string ScriptFormula
        {
            get
            {
                return _ScriptFormula;
            }
            set
            {
                _ScriptFormula = value;
            }
        }

        public string TagName
        {
            get
            {
                return _TagName;
            }
            set
            {
                _TagName = value;
            }
        }

        private string _expectedType="";
        public string ExpectedDataType
        {
            get
            {
                return _expectedType;
            }
            set
            {
                _expectedType = value;
            }
        }

        public string RawZeroScale
        {
            get
            {
                return _RawZeroScale;
            }
            set
            {
                _RawZeroScale = value;
            }
        }

        public string RawFullScale
        {
            get
            {
                return _RawFullScale;
            }
            set
            {
                _RawFullScale = value;
            }
        }

        public string EngZeroScale
        {
            get
            {
                return _EngZeroScale;
            }
            set
            {
                _EngZeroScale = value;
            }
        }

        public string EngFullScale
        {
            get
            {
                return _EngFullScale;
            }
            set
            {
                _EngFullScale = value;
            }
        }

        public string DecimalsIfBSTR
        {
            get
            {
                return _DecimalsIfBSTR;
            }
            set
            {
                _DecimalsIfBSTR = value;
            }
        }

        private string _ciDibVib="";
        public string CiDibVib
        {
            get
            {
                return _ciDibVib;
            }
            set
            {
                _ciDibVib = value;
            }
        }

        /// <summary>
        /// Built per read: "Value" maps to VT_EMPTY (0) in both protocols, and "ManString" is added
        /// only when the application is not in Modbus mode.
        /// </summary>
        public static Dictionary<string, int> PossibleExpectedTypes
        {
            get
            {
                Dictionary<string, int> l = new Dictionary<string, int>();
                l.Add("Value", (int)VarEnum.VT_EMPTY);
                if (!ApplicationModel.IsModBus)
                {
                    l.Add("ManString", 4);
                }
                    return l;
            }
        }
        #endregion publicinterface

        #region help_methods
        /// <summary>
        /// Produces the next free numbered copy of a name among this tag's siblings. A trailing "
        /// (n)" is stripped first: for "Meter (3)" the ")" goes, LastIndexOf finds "(" at 6 and
        /// Remove(5) leaves "Meter". With siblings "Meter", "Meter (2)" and "Meter (4)" the highest
        /// number is 4, so the result is "Meter (5)". A name ending in ")" with no "(" makes Remove
        /// throw, and the outer catch then returns the text with the ")" already cut off.
        /// </summary>
        public string genNextNewNr(string newStart)
        {
            try
            {
                if (newStart.EndsWith(")"))
                {
                    newStart = newStart.Remove(newStart.Length - 1);
                    int remove = newStart.LastIndexOf("(");
                    newStart = newStart.Remove(remove - 1);
                }
                List<TagModel> siblingTags;
                // A group is used only when GroupName is set and the channel holds that group;
                // otherwise the device is taken straight from the channel. An unknown channel or
                // device throws, and the outer catch returns the base name without a number.
                if (this.GroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(this.ChannelName).ContainsGroup(this.GroupName))
                {
                    siblingTags = ApplicationModel.MainContainer.Root.GetChannel(this.ChannelName).GetGroup(this.GroupName).GetDevice(this.DeviceName).Tags;
                }
                else
                {
                    siblingTags = ApplicationModel.MainContainer.Root.GetChannel(this.ChannelName).GetDevice(this.DeviceName).Tags;
                }
                // Besides the prefix, each candidate's own channel, device and group fields must
                // equal this tag's.
                var matchingNames = (from n in siblingTags where n.TagName.StartsWith(newStart) && n.ChannelName == this.ChannelName && n.DeviceName == this.DeviceName && n.GroupName == this.GroupName select n.TagName);
                int prevNr = 0;
                foreach (string s in matchingNames)
                {
                    string nr;
                    try
                    {
                        // Skips the prefix plus " (" and trims spaces and ")", so "Meter (12)"
                        // yields "12". A longer name such as "Meter2" is too short for that Remove
                        // and throws, which lands in the catch below.
                        nr = s.Remove(0, newStart.Length + 2).Trim(new char[] { ' ', ')' });
                        int nrint = Int32.Parse(nr);
                        if (nrint > prevNr)
                        {
                            prevNr = nrint;
                        }
                    }
                    catch
                    {
                        // A matching name with no readable number, like the original "Meter"
                        // itself, raises the count to at least 1, so the result is at least "(2)";
                        // any higher number found is kept.
                        prevNr = Math.Max(prevNr, 1);
                    }
                }
                return newStart + " (" + (prevNr + 1).ToString() + ")";
            }
            catch
            {
                return newStart;
            }
        }

        #region clone
        /// <summary>
        /// Copies the configuration and the last reading straight into the backing fields,
        /// bypassing the setters, so no PropertyChanged fires and the main window is not notified.
        /// The statistic flag, list index, opacity, status, quality tooltip, expected type,
        /// first-read flag, register error, write data type and validation errors are not copied
        /// and keep their defaults; event subscribers are not carried over.
        /// </summary>
        public object Clone()
        {
            TagModel ret = new TagModel();
            ret._AccessRights=this._AccessRights;
            ret._ChannelName=this._ChannelName;
            ret._DataRecord=this._DataRecord;
            ret._DataType=this._DataType;
            ret._DecimalsIfBSTR=this._DecimalsIfBSTR;
            ret._Description=this._Description;
            ret._DeviceName=this._DeviceName;
            ret._EngFullScale=this._EngFullScale;
            ret._EngZeroScale=this._EngZeroScale;
            ret._GroupName=this._GroupName;
            // The same ImageSource object is shared by both tags rather than a new one being
            // built.
            ret._imagePath=this._imagePath;
            ret._ObjectTag=this._ObjectTag;
            ret._Option1=this._Option1;
            ret._Option2=this._Option2;
            ret._Option3=this._Option3;
            ret._PolynomOffset=this._PolynomOffset;
            ret._PolynomRatio=this._PolynomRatio;
            ret._Quality=this._Quality;
            ret._RawFullScale=this._RawFullScale;
            ret._RawZeroScale=this._RawZeroScale;
            ret._ScriptFormula=this._ScriptFormula;
            ret._TagName=this._TagName;
            ret._TagType=this._TagType;
            ret._TimeStamp=this._TimeStamp;
            ret._Value=this._Value;
            ret._modBusRegister = this._modBusRegister;
            ret._ModBusRegisterLength = this._ModBusRegisterLength;
            ret._ciDibVib = this._ciDibVib;
            ret._currentValue = this._currentValue;

            return ret;
        }
        #endregion clone
        #region write
        // Return true if succeeded
        public bool Write(string value)
        {
            bool ret = false;
            // A null value returns false without contacting the server.
            if (value == null)
                return ret;
            EasyDAClient client = new EasyDAClient();
            // The group and device are joined with a single "_" here, whereas FullName uses "__";
            // with no group the item becomes "C1.D.T".
            DAItemDescriptor item = new DAItemDescriptor(ChannelName + "." + GroupName + ((GroupName != "") ? "_" : "") + DeviceName + "." + TagName);
            BriviNex.EasyOpc.ServerDescriptor sd = new BriviNex.EasyOpc.ServerDescriptor(ApplicationModel.ServerId);
            client.HoldPeriods.TopicWrite = 9000;
            client.ClientMode.Caller = "MBusOPCServer";
            try
            {
                // Failures are reported to the user in a dialog and never rethrown, so a caller
                // only sees false.
                client.WriteItemValue(sd, item, value);
                ret = true;
            }
            catch (BriviNex.EasyOpc.OpcException opce)
            {
                // The fixed base is subtracted from the error code and the remainder picks a
                // message: a code equal to the base plus 24 shows text 2422, and any remainder not
                // listed shows text 2420. A code below the base wraps in the unsigned cast to a
                // large value and falls to the default.
                uint hr = (uint)(opce.ErrorCode - unchecked((int)0xC0040000));
                switch (hr)
                {
                    case 15:
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(2421) + "\n" + opce.Message);
                        break;
                    case 24:
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(2422) + "\n" + opce.Message);
                        break;
                    case 32:
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(2423) + "\n" + opce.Message);
                        break;
                    case 39:
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(2424) + "\n" + opce.Message);
                        break;
                    default:
                        Dialogs.ShowError(ResourceLanguageHandler.getValue(2420) + "\n" + opce.Message);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any other failure shows its message together with the innermost exception.
                Dialogs.ShowError(ResourceLanguageHandler.getValue(2425) + "\n" + e.Message + " " + e.GetBaseException());
            }
            return ret;
        }
        #endregion write
        #endregion help_methods

        #region ValidationProperties
        /// <summary>
        /// Keyed by property name and holding the message from the first failure; only the
        /// validation indexer adds to or removes from it.
        /// </summary>
        private Dictionary<string, string> _ErrorCollection = new Dictionary<string, string>();
        public string Error
        {
            get
            {
                // The text only has to be non-empty; CanSave checks for "" rather than for its
                // content.
                if (_ErrorCollection.Count > 0)
                    return "Fel";
                else
                    return "";
            }
        }
        
        /// <summary>
        /// WPF calls this getter for each validated binding. Only PolynomOffset, PolynomRatio and
        /// ModBusRegisterLength have rules; any other name yields null and clears its entry. Offset
        /// and ratio must pass as decimals within float range, and the length must pass the integer
        /// check with bounds 2 and 64. Each call also raises CanSave, so reading it has side
        /// effects.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == "PolynomOffset")
                {
                    if (!InputValidator.ValidateDecimal(this.PolynomOffset, float.MinValue, float.MaxValue))
                        result = "Offset har inte ett korrekt värde!";
                }
                if (name == "PolynomRatio")
                {
                    if (!InputValidator.ValidateDecimal(this.PolynomRatio, float.MinValue, float.MaxValue))
                        result = "Ratio har inte ett korrekt värde!";
                }
                if (name == "ModBusRegisterLength")
                {
                    if (!InputValidator.ValidateIntNoMessage(this.ModBusRegisterLength,2,64))
                        result = "Längd har inte ett korrekt värde!";
                }

                if (result == null)
                {
                    // Removes the entry once the property validates, letting CanSave turn true
                    // when nothing else is failing.
                    if(_ErrorCollection.Keys.Contains(name))
                    _ErrorCollection.Remove(name);
                }
                else
                {
                    // Adds only when absent, so repeated failures do not throw on a duplicate key
                    // and the stored message stays the first one.
                    if (!_ErrorCollection.Keys.Contains(name))
                        _ErrorCollection.Add(name, result);
                }
                OnPropertyChanged(new PropertyChangedEventArgs("CanSave"));
                return result;
            }
        }
        #endregion


        #region Notifier
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event synchronously on the calling thread; with no subscribers it does
        /// nothing.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);

        }
        #endregion Notifier
    }
}
