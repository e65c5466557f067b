/*
 * Builds a map of Modbus register usage from all tags in the main container and flags tags whose
 * register ranges overlap. Init keeps the tags that have a non-empty register and converts each
 * into a ModbusRegisterData whose length comes from GetDataLength. It then creates one address row
 * for every register from the lowest start to the highest end. Finally it passes each tag entry to
 * SetModbusRegisterData, which marks rows as occupied or conflicting. ShowAllRegisters decides
 * whether unoccupied rows stay in the list, and every change to it rebuilds the map. After each
 * build the refresh callback runs and change notifications let bound views update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace MbusOpcServerInterface
{
    public class VmRegisterHandler : VmBase
    {
        private List<TagModel> listOfTags;
        private List<TagModel> listOfModBusTags;

        /// <summary>
        /// One entry per Modbus tag, holding its start register and length; the source used to fill
        /// the address rows.
        /// </summary>
        List<ModbusRegisterData> _ListTagRegisters;
        /// <summary>
        /// Callback set through RegisterRefreshAction and run at the end of every Init, even when
        /// the build fails.
        /// </summary>
        Action _RefreshAction;

        private bool _ShowAllRegisters;

        public bool ShowAllRegisters
        {
            get
            {
                return _ShowAllRegisters;
            }
            set
            {
                // Setting the value, even to the same one, rebuilds the whole register map through
                // Init.
                _ShowAllRegisters = value;
                Init();
                SendPropertyChanged("ShowAllRegisters");
            }
        }



        private List<ModbusRegisterData> _ListAddressRegisters;

        public List<ModbusRegisterData> ListAddressRegisters
        {
            get
            {
                return _ListAddressRegisters;
            }
            set
            {
                _ListAddressRegisters = value;
                SendPropertyChanged("ListAddressRegisters");
            }
        }


        public ImageSource StatusImage
        {
            get
            {
                // A new image is created on every read, chosen only by the conflict flag.
                if (_ConflictFound)
                {
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri(@"Images\CustomDialogStop.png", UriKind.Relative));
                }
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(@"Images\Check.png", UriKind.Relative));
            }
            set
            {

            }
        }

        private bool _ConflictFound;

        public bool ConflictFound
        {
            get
            {
                return _ConflictFound;
            }
            set
            {
                // ConflictStatus and StatusImage are computed from this flag, so their change
                // notifications are raised here too.
                _ConflictFound = value;
                SendPropertyChanged("ConflictFound");
                SendPropertyChanged("ConflictStatus");
                SendPropertyChanged("StatusImage");

            }
        }

        
        private string _ConflictStatus = string.Empty;
        public string ConflictStatus
        {
            get
            {
                // The text is looked up from the localized resources on every read and depends
                // only on the conflict flag.
                if(_ConflictFound)
                {
                    return Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2502);
                }

                return Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2501);
            }
            set
            {
                _ConflictStatus = value;
                SendPropertyChanged("ConflictStatus");
            }
        }


        public VmRegisterHandler()
        { 

            // The map is built immediately, so MainContainer must be available when the view model
            // is created.
            Init();
        }

        public void Init()
        {
            try
            {
                listOfTags = ApplicationModel.MainContainer.GetAllTags();
                listOfModBusTags = new List<TagModel>();

                foreach (TagModel tag in listOfTags)
                {
                    // Only tags with a non-empty register string take part in the map.
                    if (tag.ModBusRegister != "")
                    {
                        listOfModBusTags.Add(tag);
                    }
                }

                // Convert.ToInt32 throws on a non-numeric register string; the empty catch below
                // then absorbs the exception and the rest of the build is skipped.
                _ListTagRegisters = listOfModBusTags.Select(tag => new ModbusRegisterData()
                {
                    TagName = tag.FullName,
                    Register = Convert.ToInt32(tag.ModBusRegister),
                    Length = GetDataLength(tag),
                    DataType = tag.DataType,
                    Conflict = false,
                    Occupied = false,
                    Tooltip = string.Empty
                }
                ).ToList();

                // Both bounds stay 0 when there are no Modbus tags, so the loop still creates a
                // single row for register 0, which the occupied filter removes unless all
                // registers are shown.
                int firstRegisterNumber = 0;
                int LastRegisterNumber = 0;
                if (_ListTagRegisters != null && _ListTagRegisters.Count > 0)
                {
                    firstRegisterNumber = _ListTagRegisters.Min(r => r.Register);
                    // The end is the last register a tag covers; for example, a tag at 10 with
                    // length 2 ends at 11. The rows therefore span every register any tag touches,
                    // so the lookups in SetModbusRegisterData always find a row.
                    LastRegisterNumber = _ListTagRegisters.Max(r => r.Register + (r.Length - 1));
                }

                _ListAddressRegisters = new List<ModbusRegisterData>();

                for (int i = firstRegisterNumber; i <= LastRegisterNumber; i++)
                {
                    ModbusRegisterData mrd = new ModbusRegisterData()
                    {
                        Register = i,
                        TagName = string.Empty,
                        Occupied = false
                    };

                    _ListAddressRegisters.Add(mrd);
                }



                // The flag is cleared before marking, so only overlaps found in this build set it
                // again.
                this.ConflictFound = false;
                foreach (ModbusRegisterData mr in _ListTagRegisters)
                {
                    this.SetModbusRegisterData(mr);
                }


                // With ShowAllRegisters off only occupied rows remain: tags at 3 and 7 of length 1
                // produce rows 3 to 7, but only rows 3 and 7 are kept.
                if (!_ShowAllRegisters)
                {
                    _ListAddressRegisters = _ListAddressRegisters.FindAll(mrd => mrd.Occupied);
                }
                // The backing field was replaced directly, so the notification has to be raised
                // here.
                SendPropertyChanged("ListAddressRegisters");
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether or not the build threw, so the view refreshes and the status text
                // updates even after a failure.
                if (_RefreshAction != null)
                {
                    _RefreshAction();
                }

                SendPropertyChanged("ConflictStatus");
            }
            
        }

       
        public void RegisterRefreshAction(Action refreshAction)
        {

            // Only one callback is kept; a later registration replaces the earlier one.
            _RefreshAction = refreshAction;
        }


        /// <summary>
        /// Marks every address register covered by the tag register as occupied,
        /// flags a conflict where a register is already occupied
        /// </summary>
        /// <param name="mr"></param>
        private void SetModbusRegisterData(ModbusRegisterData mr)
        {
            for (int i = 0; i < mr.Length; i++)
            {
                // Each register in the tag's range is looked up among the address rows, and the
                // row range built in Init always contains it.
                ModbusRegisterData addressRow = _ListAddressRegisters.Find(r => r.Register == mr.Register + i);
                // A second tag that reaches an occupied row marks a conflict. For example, with
                // tag A at 10 of length 2 and tag B at 11, row 11 already holds A as TagNameEx, so
                // its tooltip gets A's name and then B's, while the row keeps A as its occupant.
                if (addressRow.Occupied)
                {
                    this.ConflictFound = true;
                    addressRow.Tooltip = addressRow.Tooltip + addressRow.TagNameEx + "\r\n";
                    addressRow.Tooltip = addressRow.Tooltip + mr.TagName + "\r\n";
                    addressRow.Conflict = true;
                }
                else
                {
                    addressRow.Occupied = true;

                    // The tag's first register records its name in TagName and its later registers
                    // in TagNameEx, so a row shows whether it starts a tag or continues one.
                    if (i == 0)
                    {
                        addressRow.TagName = mr.TagName;
                    }
                    else
                    {
                        addressRow.TagNameEx = mr.TagName;
                    }

                }
            }
        }

        /// <summary>
        /// Returns how many consecutive registers a tag needs, based on its data type code, and
        /// defaults to 1 for any code not listed.
        /// </summary>
        private int GetDataLength(TagModel tag)
        {
            int lengthValue = 1;
            switch (tag.DataType)
            {
                case "2":
                case "18":
                    {
                        lengthValue = 1;
                    }
                    break;

                case "4":
                    {
                        lengthValue = 2;
                    }
                    break;

                case "5":
                    {
                        lengthValue = 4;
                    }
                    break;

                case "8":
                    // An empty length string means one register.
                    if (tag.ModBusRegisterLength == string.Empty)
                    {
                        lengthValue = 1;
                    }
                    else
                    {
                        long remainder = 0;

                        // The length value is halved and rounded up: "5" gives 2 remainder 1, so 3
                        // registers, while "4" gives exactly 2. long.Parse throws on non-numeric
                        // text, which the catch in Init absorbs.
                        long value = Math.DivRem(long.Parse(tag.ModBusRegisterLength), 2, out remainder);

                        if (remainder > 0)
                        {
                            value = value + 1;
                        }

                        lengthValue = (int)value;
                    }
                    break;

                case "20":
                case "21":
                    {
                        lengthValue = 4;
                    }
                    break;

                case "3":
                    // Codes "3" and "19" take 4 registers only when the tag type is "48", and 2
                    // otherwise.
                    if (tag.TagType == "48")
                    {
                        lengthValue = 4;
                    }
                    else
                    {
                        lengthValue = 2;
                    }
                    break;

                case "19":
                    if (tag.TagType == "48")
                    {
                        lengthValue = 4;
                    }
                    else
                    {
                        lengthValue = 2;
                    }
                    break;
            }
            return lengthValue;
        }
    }


    /// <summary>
    /// Modbus register data class
    /// contains information about modbus register number, tag name and conflict info
    /// </summary>
    public class ModbusRegisterData
    {
        /// <summary>
        /// modbus register number
        /// </summary>
        public int Register { get; set; }

        /// <summary>
        /// how many registers should be reserved for modbus tag datatype
        /// 2byte = 1reg
        /// 4byte = 2regs
        /// 8byte = 4regs
        /// </summary>
        public int Length { get; set; }


        /// <summary>
        /// tag name
        /// </summary>
        public string TagName { get; set; }


        /// <summary>
        /// Name of the tag that covers this row as one of its later registers rather than its
        /// first; set by SetModbusRegisterData and added to the tooltip when another tag overlaps
        /// the row.
        /// </summary>
        public string TagNameEx { get; set; }


        
        /// <summary>
        /// data type
        /// </summary>
        public string DataType
        {
            get;
            set;
        }

        /// <summary>
        /// tooltip about register number conflict
        /// </summary>
        public string Tooltip { get; set; }


        /// <summary>
        /// indicate if this register slot is occupied by another tag
        /// </summary>
        public bool Occupied { get; set; }


        /// <summary>
        /// indicate if this register has register conflict
        /// </summary>
        public bool Conflict { get; set; }
    }
}
