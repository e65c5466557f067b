/*
 * WPF dialog that creates a new tag or edits an existing one under a channel, an optional group
 * and a device, and binds its own enable-state properties to the controls through DataContext and
 * PropertyChanged. initTypes fills the tag type and data type lists for a Modbus, MbusOPC or
 * MbusAscii project. For an existing tag, InitFormForExistingTag and setWriteProperties then copy
 * the model, including the Option1 to Option3 strings and the access rights, into the controls.
 * Each selection change stores the chosen TagType or DataType and calls UpdateEnabledStatus, so
 * the bound *Enabled getters are read again. Apply_Click validates the inputs, writes the controls
 * back into the same TagModel and stores it in its device under its name. Closing, help, status
 * bar text and list refresh are handed to the registered observers as ApplicationModel actions.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for TagPropWin.xaml
    /// </summary>
    public partial class TagPropWin : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Receivers of ApplicationModel actions; notifyObservers calls them in insertion order,
        /// and scale_click hands the same set to a ScaleWindow.
        /// </summary>
        List<IObserver> observers = new List<IObserver>();
        /// <summary>
        /// The model being edited. Apply_Click writes into this same instance, so for an existing
        /// tag the changes land in the object the device already holds; MoveSelectedTag swaps it
        /// for another tag.
        /// </summary>
        TagModel tag;
        private List<TagType> _TagTypes;
        /// <summary>
        /// Items of TagTypeBox; initTypes sets the backing field from the Modbus, MbusOPC or
        /// MbusAscii list, and InitFormForExistingTag searches it by Number.
        /// </summary>
        public List<TagType> TagTypes
        {
            get { return _TagTypes; }
            set { _TagTypes = value; }
        }

        private List<DataType> _DataTypes;
        /// <summary>
        /// Items of DataTypeBox, chosen by project type in initTypes and searched by Number when an
        /// existing tag is loaded.
        /// </summary>
        public List<DataType> DataTypes
        {
            get { return _DataTypes; }
            set { _DataTypes = value; }
        }

        private int[] _Bits;
        /// <summary>
        /// Bit positions 0 to 7 offered by BitsComboBoxMan; the selected index is stored as
        /// Option2, so the index and the bit number are the same.
        /// </summary>
        public int[] Bits
        {
            get { return _Bits; }
            set { _Bits = value; }
        }

        //Dialog mode
        bool isNew;

        /// <summary>
        /// Set false at the start of Apply_Click and true only when it reaches its end, so Ok_Click
        /// closes the window only after a complete apply.
        /// </summary>
        bool applySuceeded;

        /// <summary>
        /// Selected tagType
        /// </summary>
        private TagType _SelectedTagType;
        /// <summary>
        /// Selected dataType
        /// </summary>
        private DataType _SelectedDataType;

        /// <summary>
        /// Returns true if the user currently may edit the data record.
        /// </summary>
        public bool IsDataRecordEnabled
        {
            // Enabled for tag type numbers up to 9 and for 48, 49 and 50; for example type 22
            // gives false and type 9 gives true. With no tag type selected the result is false.
            get
            {
                if(_SelectedTagType == null) return false;
                if (_SelectedTagType.Number <= 9 || _SelectedTagType.Number == 48 || _SelectedTagType.Number == 49 || _SelectedTagType.Number == 50) 
                {
                    return true; ;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if the user currently may edit Tag Bits
        /// </summary>
        public bool IsTagBitsEnabled
        {
            get
            {
                // All must hold: both types chosen, not Modbus, data type 11, and a tag type
                // description of value or status. The description is lowered first, so "Status"
                // also matches.
                if (_SelectedDataType == null || _SelectedTagType == null || ApplicationModel.IsModBus) 
                {
                    return false ;
                }
                if (_SelectedDataType.Number != 11)
                {
                    return false ;
                }
                if (_SelectedTagType.Description.ToLower() == "value" || _SelectedTagType.Description.ToLower() == "status")
                {
                    return true;
                }
                return false ;
            }
        }

        /// <summary>
        /// Determines whether group manufactuere specific is available (enabled)
        /// </summary>
        public bool GroupManufactererSpecEnabled
        {
            get
            {
                // True only for the tag type whose description is manufacturer specific, in any
                // letter case, because ToLower is applied before comparing.
                if(_SelectedTagType == null) return false;
                if (_SelectedTagType.Description.ToLower() == "manufacturer specific")
                {
                    return true;
                }
                return false ;
            }
        }

        /// <summary>
        /// Determines whether nr of bytes textbox is available (enabled)
        /// </summary>
        public bool NrOfBytesTextBoxEnabled
        {
            get
            {
                // Needs a non-Modbus project, the manufacturer specific tag type and data type 8
                // all at once.
                if (_SelectedTagType == null)
                {
                    return false;
                }
                if (ApplicationModel.IsModBus)
                {
                    return false;
                }
                if(_SelectedTagType.Description.ToLower() == "manufacturer specific" && _SelectedDataType.Number == 8)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether bits combobox is available (enabled)
        /// </summary>
        public bool BitsComboBoxManEnabled
        {
            get
            {
                // Same rule as NrOfBytesTextBoxEnabled but for data type 11, so at most one of the
                // two controls is enabled at a time.
                if (_SelectedTagType == null || _SelectedDataType == null)
                {
                    return false ;
                }
                if (ApplicationModel.IsModBus)
                {
                    return false;
                }
                if (_SelectedTagType.Description.ToLower() == "manufacturer specific" &&
                    _SelectedDataType.Number == 11) 
                {
                    return true;
                }
                return false ;
            }
        }

        /// <summary>
        /// Determines if the decimals textbox is available (enabled)
        /// </summary>
        public bool DecimalsTextBoxEnabled
        {
            get
            {
                // True when the data type is 8, or, for any data type, when the tag type is 48, 49
                // or 50.
                if(_SelectedDataType == null) return false;
                if (_SelectedDataType.Number == 8 || _SelectedTagType.Number == 48 || _SelectedTagType.Number == 49 || _SelectedTagType.Number == 50)
                {
                    return true;
                }
                return false ;
            }
        }

        /// <summary>
        ///  Determines if IsUns, IsStr or IsReal are valid
        /// </summary>
        public bool UnsignedStringRealEnabled
        {
            get
            {
                // Data types 4, 5 and 8 enable it; every other number, and no selection, disables
                // it.
                if( _SelectedDataType == null) return false;
                if (_SelectedDataType.Number == 4 || _SelectedDataType.Number == 5 || _SelectedDataType.Number == 8)
                {
                    return true;
                }
                return false ;
            }
        }

        /// <summary>
        /// Determines if show preceding zero bcd is enabled
        /// </summary>
        public bool PrecedingZeroBcdEnabled
        {
            get
            {
                // Only outside Modbus, and only for data type 8 paired with tag type 1 or 8; data
                // type 8 with tag type 2 gives false.
                if (_SelectedTagType == null || _SelectedDataType == null)
                {
                    return false;
                }
                if (ApplicationModel.IsModBus)
                {
                    return false;
                }
                if (_SelectedDataType.Number == 8)  //datatype real
                {
                    if (_SelectedTagType.Number == 1 || _SelectedTagType.Number == 8) ///Tagtype value or valve
                    {
                        return true;
                    }
                }
                return false ;
            }
        }

        /// <summary>
        /// Determines if show vibcode is enabled
        /// </summary>
        public bool ShowVibcodeEnabled
        {
            get
            {
                // Once both selections exist, only the tag type decides: types 2 and 8 enable it
                // for any data type, and in Modbus projects as well.
                if(_SelectedTagType == null || _SelectedDataType == null)
                {
                    return false;
                }
                if (_SelectedTagType.Number == 2 || _SelectedTagType.Number == 8)
                {
                    return true;
                }

                return false ;
            }
        }

        /// <summary>
        /// Determines if the bcd check box is available
        /// </summary>
        public bool BcdCheckboxEnabled
        {
            get
            {
                // Ignores both selections; the Modbus flag alone decides.
                if (ApplicationModel.IsModBus)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Determines if the max chars textbox is available (enabled)
        /// </summary>
        public bool MaxCharsBoxEnabled
        {
            get
            {
                // This is the reverse of the other Modbus checks: only a Modbus project enables
                // it, and only for data type 8 with tag type 1.
                if (_SelectedTagType == null || _SelectedDataType == null)
                {
                    return false;
                }
                if (!ApplicationModel.IsModBus)
                {
                    return false;
                }
                if (_SelectedDataType.Number == 8 && _SelectedTagType.Number == 1) ///Datatype real, tagtype value
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// check if it is possible to edit the scale property
        /// </summary>
        public bool ScaleEnabled
        {
            get
            {
                // Reads only the tag type: numbers 1, 48, 49 and 50 allow scaling.
                if (_SelectedTagType.Number == 1 || _SelectedTagType.Number == 48 || _SelectedTagType.Number == 49 || _SelectedTagType.Number == 50)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Help topic id sent with SHOW_HELP by both the Help button and the F1 key.
        /// </summary>
        string helpid = "hm_ui_tag_properties";

        /// <summary>
        /// Constructor for adding a tag: builds a fresh TagModel placed under the given names and
        /// leaves the dialog in add mode.
        /// </summary>
        public TagPropWin(string channelName, string groupName, string deviceName)
        {
            // Set before InitializeComponent, so the bindings created from the markup already see
            // this window's properties.
            this.DataContext = this;
            InitializeComponent();

            tag = new TagModel();
            tag.ChannelName = channelName;
            tag.GroupName = groupName;
            tag.DeviceName = deviceName;

            TextBoxDeviceName.Text = deviceName;
            TextBoxChannelName.Text = channelName;
            TextBoxGroupName.Text = groupName;
            // The suggested name is built by the model from localized text 821, which also becomes
            // the window title.
            TextBoxTagName.Text = tag.genNextNewNr(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(821));
            Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(821);
            ApplyAddButton.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(500);

            // In add mode only the Apply/Add button is shown; Apply_Click makes OkButton visible
            // after the first successful add.
            isNew = true;
            OkButton.Visibility = Visibility.Hidden;

            // New tags default to read access, and MbusAscii projects also disable the write
            // options, which leaves read as the only choice there.
            ReadRadioButton.IsChecked = true;
            if (ApplicationModel.IsMBusAscii)
            {
                WriteRadioButton.IsEnabled = false;
                ReadWriteRadioButton.IsEnabled = false;
            }
            // Runs after the name boxes are filled and sets the type selections to their defaults.
            initTypes();
        }


        /// <summary>
        /// Constructor for editing an existing tag; unlike the add constructor, it also listens for
        /// AvalonDock state changes.
        /// </summary>
        public TagPropWin(TagModel tag)
        {
            InitializeComponent();

            if (ApplicationModel.IsMBusAscii)
            {
                WriteRadioButton.IsEnabled = false;
                ReadWriteRadioButton.IsEnabled = false;
            }
            // initTypes must run first, because InitFormForExistingTag looks up the tag's numbers
            // in TagTypes and DataTypes and selects items in the boxes that initTypes fills.
            initTypes();
            InitFormForExistingTag(tag);
            TextBoxTagName.Focus();

            // hook into the dockable content state changed event
            System.ComponentModel.DependencyPropertyDescriptor descriptor =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                AvalonDock.DockableContent.StatePropertyKey.DependencyProperty,
                typeof(AvalonDock.DockableContent));
            // Every change of this window's DockableContent State property is forwarded to the
            // observers as DOCKABLECONTENT_CHANGED.
            descriptor.AddValueChanged(this, DockableWindowsStateChanged);
        }

        /// <summary>
        /// Initializes the form with the attributes of the given tag
        /// </summary>
        private void InitFormForExistingTag(TagModel tag)
        {
            // MoveSelectedTag also calls this to load another tag into the open window, so each
            // control is overwritten or reset here instead of relying on constructor defaults.
            this.DataContext = this;

            this.tag = tag;
            
            TextBoxChannelName.Text = tag.ChannelName;
            TextBoxGroupName.Text = tag.GroupName;
            TextBoxDeviceName.Text = tag.DeviceName;
            TextBoxTagName.Text = tag.TagName;
            Title = tag.TagName;
            
            // All selectors are reset first, so a value left from the tag shown before stays only
            // when this tag supplies none.
            TagTypeBox.SelectedIndex = 0;
            DataTypeBox.SelectedIndex = 0;
            BitBox.SelectedIndex = 0;
            BitsComboBoxMan.SelectedIndex = 0;
            
            TextBoxDescriptionName.Text = tag.Description ;
            TextBoxDataRecord.Text = tag.DataRecord ;

            // Modbus register fields are loaded only in Modbus projects; otherwise those boxes
            // keep what they held.
            if (ApplicationModel.IsModBus)
            {
                TextBoxModbusReg.Text = tag.ModBusRegister;
                MaxCharsBox.Text = tag.ModBusRegisterLength;
            }

            try
            {
                // TagType is stored as decimal text. A parse failure, or a number missing from
                // TagTypes (First on an empty sequence), throws and falls back to the first entry.
                int tagType = int.Parse(tag.TagType);
                _SelectedTagType = TagTypes.Where(t => t.Number.Equals(tagType)).First();
                // Selecting the item fires TagTypeBox_SelectionChanged, which stores the type
                // again and refreshes the enabled states.
                if (TagTypeBox.Items.Contains(_SelectedTagType))
                {
                    TagTypeBox.SelectedIndex = TagTypeBox.Items.IndexOf(_SelectedTagType);
                }
            }
            catch (Exception)
            {
                TagTypeBox.SelectedIndex = 0;
            }

            try
            {
                // Same lookup for the data type. IndexOf gives -1 when the item is not in the box,
                // which clears the selection; a failure keeps the earlier index 0.
                int dataType = int.Parse(tag.DataType);
                _SelectedDataType = DataTypes.Where(d => d.Number.Equals(dataType)).First();
                DataTypeBox.SelectedIndex = DataTypeBox.Items.IndexOf(_SelectedDataType);
                 
            }
            catch { }

            try
            {
                // Option fields are read after both type selections, so they override whatever the
                // SelectionChanged handlers copied from the tag. Option1 holds the offset only for
                // tag type 9.
                if (tag.TagType == "9")
                {
                    OffsetTextBox.Text = tag.Option1;
                }

                // Option2 means a byte count for data 8 with tag 9, a BitsComboBoxMan index for
                // data 11 with tag 9, and a BitBox index for data 11 with tag 22 or 1. For
                // example, DataType "11", TagType "9" and Option2 "3" select bit 3 in
                // BitsComboBoxMan.
                if (tag.DataType == "8" && tag.TagType == "9")
                {
                    NrOfBytesTextBox.Text = tag.Option2;
                }
                else if (tag.DataType == "11" && tag.TagType == "9")
                {
                    BitsComboBoxMan.SelectedIndex = int.Parse(tag.Option2);
                }
                else if((tag.DataType == "11" && tag.TagType == "22") || (tag.DataType == "11" && tag.TagType == "1")) //bool and status or bool and value
                {
                    BitBox.SelectedIndex = int.Parse(tag.Option2);
                }
                // Decimals are loaded for every type, but a failed int.Parse above skips this line
                // because it shares the try block.
                DecimalsTextBox.Text = tag.DecimalsIfBSTR;
            }
            catch { }

            try
            {
                // Option3 bit layout: 1 unsigned, 2 preceding zeros, 4 show VIB code, 8 BCD, 32
                // reset/start. Each set bit ticks its checkbox. Checkboxes are unticked first, so
                // only the bits of this tag stay ticked.
                UnsignedintstrinCheckbox.IsChecked = false;
                PrecedingZcheckBox.IsChecked = false;
                ShowVibcodeCheckBox.IsChecked = false;
                BcdCheckbox.IsChecked = false;
                // An empty or non-numeric Option3 throws here, after the unticking, so such a tag
                // shows all four boxes clear. Example: "9" is 1 + 8 and ticks unsigned and BCD.
                int opt3Bits = int.Parse(tag.Option3);

                if ((opt3Bits & 1) == 1)
                {
                    UnsignedintstrinCheckbox.IsChecked = true;
                }
                if ((opt3Bits & 2) == 2)
                {
                    PrecedingZcheckBox.IsChecked = true;
                }
                if ((opt3Bits & 4) == 4)
                {
                    ShowVibcodeCheckBox.IsChecked = true;
                }
                if ((opt3Bits & 8) == 8)
                {
                    BcdCheckbox.IsChecked = true;
                }
                
            }
            catch { }

            try
            {
                // Value 1 selects read, 2 selects write, and any other number selects read/write;
                // a non-numeric value keeps the current radio choice.
                int tagAccess = int.Parse(tag.AccessRights);
                switch (tagAccess)
                {
                    case 1: ReadRadioButton.IsChecked = true; break;
                    case 2: WriteRadioButton.IsChecked = true; break;
                    default: ReadWriteRadioButton.IsChecked = true; break;
                }
            }
            catch { }
            // Loads the write-related controls and the reset box from the same tag.
            setWriteProperties();
        }

        /// <summary>
        /// Raises PropertyChanged for each bound *Enabled property so the controls read them again.
        /// Both SelectionChanged handlers call this right after storing the new selection, because
        /// the getters read those stored fields.
        /// </summary>
        void UpdateEnabledStatus()
        {
            NotifyPropertyChanged("IsDataRecordEnabled");
            NotifyPropertyChanged("IsTagBitsEnabled");
            NotifyPropertyChanged("GroupManufactererSpecEnabled");
            NotifyPropertyChanged("NrOfBytesTextBoxEnabled");
            NotifyPropertyChanged("BitsComboBoxManEnabled");
            NotifyPropertyChanged("DecimalsTextBoxEnabled");
            NotifyPropertyChanged("UnsignedStringRealEnabled");
            NotifyPropertyChanged("PrecedingZeroBcdEnabled");
            NotifyPropertyChanged("ShowVibcodeEnabled");
            NotifyPropertyChanged("BcdCheckboxEnabled");
            NotifyPropertyChanged("MaxCharsBoxEnabled");
            NotifyPropertyChanged("ScaleEnabled");
        }

        private void DockableWindowsStateChanged(object sender, EventArgs e)
        {
            // The observers decide how to react to a docking change; no argument is passed.
            notifyObservers(ApplicationModel.Actions.DOCKABLECONTENT_CHANGED, null);
        }

        /// <summary>
        /// Initializes the TagTypesBox and the DataTypesBox with the items and selects the first item
        /// </summary>
        private void initTypes()
        {
            /// expected data types
            DatatypeBoxPS.ItemsSource = TagModel.PossibleExpectedTypes.Keys;
            DataTypeBox.SelectedIndex = 0;

            /// Bits list
            _Bits = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
            // Bit indices double as bit numbers, so no mapping is needed when Option2 is saved or
            // loaded.
            BitsComboBoxMan.ItemsSource = _Bits;
            
            // Modbus projects hide the tag bit selector and show the register number and register
            // count boxes; other projects do the opposite and also disable the register box.
            if (ApplicationModel.IsModBus)
            {
                _TagTypes = TagModel.ListTagTypesModbus;
                _DataTypes = TagModel.ListDataTypesModbus;

                BitBox.Visibility = System.Windows.Visibility.Hidden;
                LabelTagBits.Visibility = System.Windows.Visibility.Hidden;
                MaxCharsBox.Visibility = System.Windows.Visibility.Visible;
                LabelNrReg.Visibility = System.Windows.Visibility.Visible;
                TextBoxModbusReg.Visibility = System.Windows.Visibility.Visible;
                TextBoxModbusReg.IsEnabled = true;
                ModbusLabel.Visibility = System.Windows.Visibility.Visible;
            }
            else 
            {
                // Outside Modbus, the lists depend on the project type; for a type other than
                // MbusOPC and MbusAscii the fields keep their earlier values.
                if(ApplicationModel.CurrentProjectType == ProjectType.MbusOPC)
                {
                    _TagTypes = TagModel.ListTagTypesMbus;
                    _DataTypes = TagModel.ListDataTypesMbus;
                }
                else if (ApplicationModel.CurrentProjectType == ProjectType.MbusAscii)
                {
                    _TagTypes = TagModel.ListTagTypesMbusAscii;
                    _DataTypes = TagModel.ListDataTypesMbusAscii;
                }

                ModbusLabel.Visibility = System.Windows.Visibility.Hidden;
                BitBox.Visibility = System.Windows.Visibility.Visible;

                LabelTagBits.Visibility = System.Windows.Visibility.Visible;
                MaxCharsBox.Visibility = System.Windows.Visibility.Hidden;
                LabelNrReg.Visibility = System.Windows.Visibility.Hidden;
                TextBoxModbusReg.Visibility = System.Windows.Visibility.Hidden;
                TextBoxModbusReg.IsEnabled = false;
            }

            TagTypeBox.ItemsSource = TagTypes;
            DataTypeBox.ItemsSource = DataTypes;

            // Setting these indices fires both SelectionChanged handlers, which fill
            // _SelectedTagType and _SelectedDataType; the data type default is the second entry,
            // not the first.
            TagTypeBox.SelectedIndex = 0;
            DataTypeBox.SelectedIndex = 1;

            // The first expected type is the default; setWriteProperties replaces it for an
            // existing tag.
            DatatypeBoxPS.SelectedIndex = 0;
        }
        /// <summary>
        /// sets the write related properties of the tag in the form
        /// </summary>
        private void setWriteProperties()
        {
            // Called at the end of InitFormForExistingTag to copy the tag's write settings into
            // the controls.
            VibDibTxt.Text = tag.CiDibVib;

            /// expected datatype
            if (tag.ExpectedDataType == null || tag.ExpectedDataType == "")
            {
                DatatypeBoxPS.SelectedIndex = 0;
            }
            else
            {
                int operationNr;
                bool isAOperationNr;
                
                // A numeric ExpectedDataType is matched against PossibleExpectedTypes.Values, and
                // the position of the first match becomes the combo index. This relies on Keys,
                // which are the shown items, and Values listing entries in the same order. With no
                // match, i ends equal to the entry count.
                isAOperationNr = int.TryParse(tag.ExpectedDataType, out operationNr);

                if (isAOperationNr)
                {
                    int i = 0;
                    foreach (int value in TagModel.PossibleExpectedTypes.Values)
                    {
                        if (value == operationNr)
                        {
                            break;
                        }
                        i++;
                    }
                    DatatypeBoxPS.SelectedIndex = i;
                }
                else
                {
                    DatatypeBoxPS.SelectedIndex = 0;
                }
            }

            /// Reset/start
            if ((tag.Option3 != "") && (tag.Option3 != null))
            {
                // Only bit 32 of Option3 drives the reset/start box; for example "41" (32 + 9)
                // ticks it and "9" leaves it clear.
                byte opt3Bits = byte.Parse(tag.Option3);
                if ((opt3Bits & 32) == 32)
                {
                    resetCB.IsChecked = true;
                }
                else
                {
                    resetCB.IsChecked = false;
                }
            }
            else
            {
                resetCB.IsChecked = false;
            }


            /// CI type 
            if (tag.ExpectedDataType == "16")
            {
                // The CI type label shows a dash only when the stored expected type is 16, and the
                // fixed text 51 otherwise.
                CIType.Content = "-";
            }
            else
            {
                CIType.Content = "51";
            }
        }

        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            // Calls each registered observer synchronously, in the order they were added.
            foreach (IObserver observer in observers)
            {
                observer.update(action, o);
            }
        }

        public void addObserver(object obs)
        {
            // The argument must implement IObserver; anything else makes this cast throw
            // InvalidCastException.
            observers.Add((IObserver)obs);
        }

        /// <summary>
        /// Validates all input fields of the form
        /// </summary>
        /// <returns>True if all input fields are valid</returns>
        bool validateInputFields()
        {
            // Checks run left to right and stop at the first failure. The data record text is
            // tested twice, the second time within 0 to 100, and the Modbus register within 0 to
            // 65535; these boxes are tested even when hidden or disabled.
            if (CheckWriteDataType() && InputValidator.ValidateInt(TextBoxDataRecord.Text) && InputValidator.ValidateItemName(TextBoxTagName.Text)
              && InputValidator.ValidateInt(OffsetTextBox.Text) && InputValidator.ValidateInt(NrOfBytesTextBox.Text)
              && InputValidator.ValidateInt(DecimalsTextBox.Text) && InputValidator.ValidateInt(TextBoxModbusReg.Text,0,65535) 
              &&InputValidator.ValidateInt(TextBoxDataRecord.Text,0,100))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// sets the write address and related properties in tag
        /// </summary>
        private void SaveWriteProperties()
        {
            // Called by Apply_Click before the other fields are saved. Option3 is set to "0" when
            // empty, so that byte.Parse below has a number to read.
            tag.CiDibVib = VibDibTxt.Text;

            /// Handle the reset/start
            if (tag.Option3 == "" || tag.Option3 == null)
            {
                tag.Option3 = "0";
            }
            byte opt3Bits;
            if (resetCB.IsChecked.Value)
            {
                // The OR sets bit 32 and keeps the rest; for example "9" becomes "41".
                opt3Bits = byte.Parse(tag.Option3);
                opt3Bits |= (32);
                tag.Option3 = opt3Bits.ToString();
            }
            else
            {
                opt3Bits = byte.Parse(tag.Option3);
                // 223 is 255 without 32, so the AND clears only the reset/start bit; for example
                // "41" becomes "9".
                opt3Bits &= 223;
                tag.Option3 = opt3Bits.ToString();
            }

            //expected datatype
            if (DatatypeBoxPS.SelectedValue != null)
            {
                // The selected key is mapped back to its number and stored as text; with no
                // selection the stored value is kept.
                tag.ExpectedDataType = TagModel.PossibleExpectedTypes[DatatypeBoxPS.SelectedValue.ToString()].ToString();
            }
        }

        /// <summary>
        /// Moves the tagselection up or down 
        /// </summary>
        /// <param name="moveCondition"></param>
        /// <param name="direction"></param>
        private void MoveSelectedTag(Predicate<MyListView> moveCondition, int direction)
        {
            // Moves the shared tag list selection by direction when moveCondition allows it, then
            // reloads this form with the newly selected tag, so control values not yet applied are
            // replaced. Any exception is swallowed.
            try
            {
                MyListView tagListView = TagWindow.TagListView;
                // The predicate guards the bounds. Example: index 3 moving up becomes 2, while
                // index 4 of 5 items fails 4 < 4 and does not move down.
                if (tagListView != null && moveCondition(tagListView))
                {
                    tagListView.SelectedIndex = tagListView.SelectedIndex + direction;
                    tagListView.ScrollIntoView(tagListView.SelectedItem);
                    InitFormForExistingTag(tagListView.SelectedItem as TagModel);
                }
            }
            catch (Exception) { }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // The project is marked modified before validation, so a rejected apply still sets the
            // flag. applySuceeded is cleared so that any return below leaves it false for
            // Ok_Click.
            ApplicationModel.IsModified = true;
            applySuceeded = false;

            // Do nothing when the inputs are not valid
            if (!validateInputFields())
            {
                return;
            }

            // Write settings are saved first; the Option3 rebuild further down rewrites the reset
            // bit set here from the same checkbox.
            SaveWriteProperties();

            // The location fields are copied from their boxes before the device lookups below use
            // them.
            tag.ChannelName = TextBoxChannelName.Text;
            tag.GroupName = TextBoxGroupName.Text;
            tag.DeviceName = TextBoxDeviceName.Text;

            //Check if there is anything to change
            if (tag.TagName != TextBoxTagName.Text)
            {
                // Entered whenever the model name differs from the box. The new name is checked
                // against the device's tags before anything is moved.
                bool duplicateName = false;
                // A non-empty group name that the channel knows means the device is looked up
                // inside that group; otherwise it is looked up directly under the channel.
                if (tag.GroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName).ContainsGroup(tag.GroupName))
                {
                    duplicateName = ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName).GetGroup(tag.GroupName).GetDevice(tag.DeviceName).ContainsTag(TextBoxTagName.Text);
                }
                else
                {
                    duplicateName = ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName).GetDevice(tag.DeviceName).ContainsTag(TextBoxTagName.Text);
                }
                // An empty or already used name stops the apply with an error and leaves the model
                // name unchanged; the write settings and location saved above stay in the model.
                if (TextBoxTagName.Text == "" || duplicateName)
                {
                    if (duplicateName)
                    {
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(485) + " " + TextBoxGroupName.Text + " " + Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(481));
                    }
                    else
                    {
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(482));
                    }
                    return;
                }

                // The tag is removed under its old name and put back under the new one, so the
                // device key matches TagName. This block is the only place where the tag is put
                // into a device.
                if (tag.GroupName != "" && ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName).ContainsGroup(tag.GroupName))
                {
                    DeviceModel device = ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName).GetGroup(tag.GroupName).GetDevice(tag.DeviceName);
                    device.RemoveTag(tag.TagName);

                    tag.TagName = TextBoxTagName.Text;
                    device.PutTag(tag.TagName, tag);
                }
                else
                {
                    DeviceModel device = ApplicationModel.MainContainer.Root.GetChannel(tag.ChannelName).GetDevice(tag.DeviceName);
                    device.RemoveTag(tag.TagName);

                    tag.TagName = TextBoxTagName.Text;
                    device.PutTag(tag.TagName, tag);
                }
            }

            // Description and data record are saved for every tag, whether or not it was renamed.
            tag.Description = TextBoxDescriptionName.Text;
            tag.DataRecord = TextBoxDataRecord.Text;

            if (ApplicationModel.IsModBus)
            {
                tag.ModBusRegister = TextBoxModbusReg.Text;
                tag.ModBusRegisterLength = MaxCharsBox.Text;
            }

            // Types are stored as their numbers in decimal text; if a selection is null, the
            // exception is swallowed and the previous values stay.
            try
            {
                tag.TagType = _SelectedTagType.Number.ToString();
                tag.DataType = _SelectedDataType.Number.ToString();
            }
            catch { }

            try
            {
                // Mirrors the loading in InitFormForExistingTag: Option1 is written only for tag
                // type 9, and Option2 gets the byte count or bit index of the matching type pair.
                // Any other pair clears Option2; for example data 8 with tag 1 stores an empty
                // Option2.
                if (tag.TagType == "9")
                {
                    tag.Option1 = OffsetTextBox.Text;
                }

                if (tag.DataType == "8" && tag.TagType == "9")
                {
                    tag.Option2 = NrOfBytesTextBox.Text;
                }
                else if (tag.DataType == "11" && tag.TagType == "9")
                {
                    tag.Option2 = BitsComboBoxMan.SelectedIndex.ToString();
                }
                else if ((tag.DataType == "11" && tag.TagType == "22") || (tag.DataType == "11" && tag.TagType == "1")) //bool and status or bool and value
                {
                    tag.Option2 = BitBox.SelectedIndex.ToString();
                }
                else
                {
                    tag.Option2 = "";
                }
                // Decimals are saved for every type.
                tag.DecimalsIfBSTR = DecimalsTextBox.Text;
            }
            catch { }


            //calculate the bytemask out of the checkboxes
            try
            {
                // Option3 is rebuilt from zero with the bit layout read in InitFormForExistingTag,
                // so bits other than 1, 2, 4, 8 and 32 are not kept. Example: unsigned, BCD and
                // reset ticked give 1 + 8 + 32 = 41.
                int opt3Bits = 0;

                if ((bool)UnsignedintstrinCheckbox.IsChecked)       //Unsigned
                {
                    opt3Bits |= 1;
                }
                if ((bool)PrecedingZcheckBox.IsChecked)             //precedning zeros
                {
                    opt3Bits |= (2);
                }
                if ((bool)ShowVibcodeCheckBox.IsChecked)            //show vibcode
                {
                    opt3Bits |= (4);
                }
                if ((bool)BcdCheckbox.IsChecked)                    //BCD
                {
                    opt3Bits |= (8);
                }
                if ((bool)resetCB.IsChecked)                        //Reset
                {
                    opt3Bits |= (32);
                }

                ///Save the option bits in option 3
                tag.Option3 = opt3Bits.ToString();
            }
            catch { }

            //set access rights in tag property
            try
            {
                int tagAccessRights;
                // Read maps to 1, write to 2, and otherwise 3; a null IsChecked throws, and the
                // stored rights are then left as they were.
                if ((bool)ReadRadioButton.IsChecked)
                {
                    tagAccessRights = 1;
                }
                else if (WriteRadioButton.IsChecked.Value)
                {
                    tagAccessRights = 2;
                }
                else
                {
                    tagAccessRights = 3;
                }
                tag.AccessRights = tagAccessRights.ToString();
            }
            catch { }

            // Only the first completed apply of a new tag records an undo entry for the addition,
            // shows OK, and sends CLOSE_WINDOW and a status bar text; after that the dialog
            // behaves as an edit dialog.
            if (isNew)
            {
                List<object> items = new List<object>();
                items.Add(tag);

                UndoObject newUndoObject = new UndoObject(items, Actions.Added);

                ApplicationModel.AddUndoObject(newUndoObject);

                OkButton.Visibility = System.Windows.Visibility.Visible;
                notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
                notifyObservers(ApplicationModel.Actions.DISPLAY_IN_STATUSBAR, Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(1528));
            }
            isNew = false;
            ApplyAddButton.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(15);
            // Every completed apply asks the observers to refresh the tag list.
            notifyObservers(ApplicationModel.Actions.UPDATE_TAGLIST, null);            

            applySuceeded = true;
        }

        private void close_click(object sender, RoutedEventArgs e)
        {
            // Closing only notifies the observers with this window; nothing is saved.
            notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
        }

        /// <summary>
        /// This method gets called when the tag type selection changed
        /// </summary>
        private void TagTypeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The choice is stored before UpdateEnabledStatus, so the getters see the new tag
            // type.
            _SelectedTagType = TagTypeBox.SelectedValue as TagType;
            UpdateEnabledStatus();

            string tagTypeString = _SelectedTagType.Description.ToLower();
            int operationNr;
            switch (tagTypeString)
            {
                case "manufacturer specific":
                    try
                    {
                        // For manufacturer specific, bit 8 of the stored Option3 ticks BCD; a
                        // clear bit leaves the box as it is.
                        int isBCDConfigured = int.Parse(tag.Option3) & 8;
                        if(isBCDConfigured == 8)
                        {
                            BcdCheckbox.IsChecked = true;
                        }
                    }
                    catch { }
                    break;
                case "status":
                    try
                    {
                        //set the bit only when int and status
                        if (DataTypeBox.SelectedIndex == 6 && int.TryParse(tag.Option2, out operationNr))
                        {
                            // The test above compares the box position, not the data type number,
                            // and uses Option2 as the bit index only when it parses.
                            BitBox.SelectedIndex = operationNr;
                        }
                    }
                    catch { }
                    break;
            }

        }

        private void winLoaded(object sender, RoutedEventArgs e)
        {
            // set the key handler also on the floating window if there is any
            if (this.Parent is AvalonDock.DockablePane)
            {
                // When docked, the F1 handler is attached to the containing pane, or to the
                // floating window when that pane floats, so the key reaches
                // DockableContent_KeyDown either way.
                if (((AvalonDock.DockablePane)this.Parent).Parent is AvalonDock.DockableFloatingWindow)
                {
                    ((AvalonDock.DockableFloatingWindow)((AvalonDock.DockablePane)this.Parent).Parent).KeyDown += new KeyEventHandler(DockableContent_KeyDown);
                }
                else
                {
                    ((AvalonDock.DockablePane)this.Parent).KeyDown += new KeyEventHandler(DockableContent_KeyDown);
                }
            }
        }

        /// <summary>
        /// This method gets called when the data type selection changed
        /// </summary>
        private void DataTypeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The choice is stored before the enabled states are refreshed, because the getters
            // read this field.
            _SelectedDataType = DataTypeBox.SelectedValue as DataType;

            UpdateEnabledStatus();

            int dataTypeNumber = _SelectedDataType.Number;
            // Outside Modbus, data type 5 or 6 under a manufacturer specific tag type reloads
            // Option2 into the byte count box or the bit selector; in Modbus, any data type other
            // than 8 clears the register count box.
            if (!ApplicationModel.IsModBus)
            {
                switch (dataTypeNumber)
                {
                    ///string (ascii)
                    case 5:
                        string tagType = _SelectedTagType.Description.ToLower();
                        if (tagType == "manufacturer specific")
                        {
                            NrOfBytesTextBox.Text = tag.Option2;
                        }
                        break;
                    ///bit array
                    case 6:
                        if (_SelectedTagType.Description.ToLower() == "manufacturer specific")
                        {
                            
                            try
                            {
                                BitsComboBoxMan.SelectedIndex = int.Parse(tag.Option2);
                            }
                            catch { }
                            
                        }
                        break;
                }
            }
            else
            {
                if (dataTypeNumber != 8) // Real
                {
                    MaxCharsBox.Text = "";
                }
            }
        }

        /// <summary>
        /// This method gets called when scale button is pressed
        /// </summary>
        private void scale_click(object sender, RoutedEventArgs e)
        {
            // At most one ScaleWindow is opened from here: an open one is focused and the handler
            // returns, whichever tag it shows.
            foreach (Window win in Application.Current.Windows)
            {
                if (win.GetType() == typeof(ScaleWindow))
                {
                    win.Focus();
                    return;
                }
            }

            // The new window gets this dialog's observers and opens modally, centred on the main
            // window, so this handler returns only after it closes.
            ScaleWindow sw = new ScaleWindow(tag);
            foreach (IObserver observer in observers)
            {
                sw.addObserver(observer);
            }
            sw.Owner = ApplicationModel.MainWindowHandle;
            sw.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            sw.ShowDialog();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Runs the full apply and closes only if it reached its end; the flag is cleared
            // afterwards.
            Apply_Click(sender, e);
            if(applySuceeded)
            {
                notifyObservers(ApplicationModel.Actions.CLOSE_WINDOW, this);
            }
            applySuceeded = false;
        }

        private void HelpButt_Click(object sender, RoutedEventArgs e)
        {
            // An observer shows the help topic given by helpid.
            notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }

        private void DockableContent_KeyDown(object sender, KeyEventArgs e)
        {
            /// F1 Help
            if (e.Key == Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                // Marked handled so the F1 press goes no further once help is requested.
                e.Handled = true;
            }
        }

        private void ReadRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Read access disables the write group; both write radio handlers enable it again.
            writePropGroup.IsEnabled = false;
        }

        private void WriteRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            CheckWriteDataType();
            writePropGroup.IsEnabled = true;

        }

        private bool CheckWriteDataType()
        { 
            return true;
        }

        private void ReadWriteRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            CheckWriteDataType();
            writePropGroup.IsEnabled = true;
        }

        private void TagDirectionUp_Click(object sender, RoutedEventArgs e)
        {
            MoveSelectedTag((MyListView lv) => lv.SelectedIndex > 0, -1);
        }

        private void TagDirectionDown_Click(object sender, RoutedEventArgs e)
        {
            MoveSelectedTag((MyListView lv) => lv.SelectedIndex < (lv.Items.Count - 1), 1);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot lead to a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }        
		
		private void TextBoxTagName_TextChanged(object sender, TextChangedEventArgs e)
        {
            InputValidator.ValidateItemName(TextBoxTagName.Text);
        }
    }
}
