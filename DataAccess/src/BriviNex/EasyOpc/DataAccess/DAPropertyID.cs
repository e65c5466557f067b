using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc.DataAccess
{
    #region Auxiliary types

    /// <summary>
    /// Describes an OPC item property identifier.
    /// </summary>
    public struct DAPropertyId
    {
        /// <summary>
        /// Specifies none property.
        /// </summary>
        public const Int32 None = 0;

        /// <summary>
        /// "DataType" (vartype) property.
        /// </summary>
        public const Int32 DataType = 1;

        /// <summary>
        /// "Value" (value) property.
        /// </summary>
        public const Int32 Value = 2;

        /// <summary>
        /// "Quality" (quality) property.
        /// </summary>
        public const Int32 Quality = 3;

        /// <summary>
        /// "Timestamp" (timestamp) property.
        /// </summary>
        public const Int32 Timestamp = 4;

        /// <summary>
        /// "Access Rights" (access rights) property.
        /// </summary>
        public const Int32 AccessRights = 5;

        /// <summary>
        /// "Scan Rate" (scanrate) property.
        /// </summary>
        public const Int32 ScanRate = 6;

        /// <summary>
        /// "EU Type" (eutype) property.
        /// </summary>
        public const Int32 EUType = 7;

        /// <summary>
        /// "EU Info" (euinfo) property.
        /// </summary>
        public const Int32 EUInfo = 8;

        /// <summary>
        /// "EU Units" (engineeringunits) property.
        /// </summary>
        public const Int32 EUUnits = 100;

        /// <summary>
        /// "Description" (description) property.
        /// </summary>
        public const Int32 Description = 101;

        /// <summary>
        /// "High EU" (higheu) property.
        /// </summary>
        public const Int32 HighEU = 102;

        /// <summary>
        /// "Low EU" (loweu) property.
        /// </summary>
        public const Int32 LowEU = 103;

        /// <summary>
        /// "High IR" (highir) property.
        /// </summary>
        public const Int32 HighIR = 104;

        /// <summary>
        /// "Low IR" (lowir) property.
        /// </summary>
        public const Int32 LowIR = 105;

        /// <summary>
        /// "Close Label" (closelabel) property.
        /// </summary>
        public const Int32 CloseLabel = 106;

        /// <summary>
        /// "Open Label" (openlabel) property.
        /// </summary>
        public const Int32 OpenLabel = 107;

        /// <summary>
        /// "Time Zone" (timezone) property.
        /// </summary>
        public const Int32 TimeZone = 108;

        /// <summary>
        /// "Condition Status" (conditionstatus) property.
        /// </summary>
        public const Int32 ConditionStatus = 300;

        /// <summary>
        /// "Alarm Quick Help" (alarmquickhelp) property.
        /// </summary>
        public const Int32 AlarmQuickHelp = 301;

        /// <summary>
        /// "Alarm Area List" (alarmarealist) property.
        /// </summary>
        public const Int32 AlarmAreaList = 302;

        /// <summary>
        /// "Primary Alarm Area" (primaryalarmarea) property.
        /// </summary>
        public const Int32 PrimaryAlarmArea = 303;

        /// <summary>
        /// "Condition Logic" (conditionlogic) property.
        /// </summary>
        public const Int32 ConditionLogic = 304;

        /// <summary>
        /// "Limit Exceeded" (limitexceeded) property.
        /// </summary>
        public const Int32 LimitExceeded = 305;

        /// <summary>
        /// "Deadband" (deadband) property.
        /// </summary>
        public const Int32 Deadband = 306;

        /// <summary>
        /// "HiHi Limit" (hihilimit) property.
        /// </summary>
        public const Int32 HighHighLimit = 307;

        /// <summary>
        /// "High Limit" (hilimit) property.
        /// </summary>
        public const Int32 HighLimit = 308;

        /// <summary>
        /// "Low Limit" (lolimit) property.
        /// </summary>
        public const Int32 LowLimit = 309;

        /// <summary>
        /// "LoLo Limit" (lololimit) property.
        /// </summary>
        public const Int32 LowLowLimit = 310;

        /// <summary>
        /// "Change Rate Limit" (changeratelimit) property.
        /// </summary>
        public const Int32 ChangeRateLimit = 311;

        /// <summary>
        /// "Deviation Limit" (deviationlimit) property.
        /// </summary>
        public const Int32 DeviationLimit = 312;

        /// <summary>
        /// "Sound File" (soundfile) property.
        /// </summary>
        public const Int32 SoundFile = 313;

        /// <summary>
        /// Specifies description of data types that are returned from the item or can be passed to the item.
        /// </summary>
        public const Int32 TypeSystemId = 600;

        /// <summary>
        /// Specifies the dictionary ID of the data types of the item.
        /// </summary>
        public const Int32 DictionaryId = 601;

        /// <summary>
        /// Specifies definition of data types that are returned from the item or can be passed to the item.
        /// </summary>
        public const Int32 TypeId = 602;

        /// <summary>
        /// Specifies the dictionary of the data types of the item.
        /// </summary>
        public const Int32 Dictionary = 603;

        /// <summary>
        /// Specifies user-defined description of a complex data type.
        /// This property allows clients to display longer, user-defined description of a complex data type to the user,
        /// rather than showing the short type name only.
        /// </summary>
        public const Int32 TypeDescription = 604;

        /// <summary>
        /// Specifies maximum period in milliseconds within which each part of a complex data item must have
        /// its timestamp updated.
        /// </summary>
        public const Int32 ConsistencyWindow = 605;

        /// <summary>
        /// Specifies client's preference for how each part of a complex data should be updated.
        /// 0: default, meaning clients should not update each part of a complex data if it has not changed.
        /// 1: deprecated, not currently used.
        /// 2: clients must update each part of a complex data, whether or not it has changed.
        /// This property can be used to inform a server about a client's preference to update each part
        /// of a complex data, whether or not it has changed.
        /// </summary>
        public const Int32 WriteBehavior = 606;

        /// <summary>
        /// Specifies unconverted item ID property of a complex data item.
        /// </summary>
        public const Int32 UnconvertedItemId = 607;

        /// <summary>
        /// Specifies unfiltered item ID property of a complex data item.
        /// </summary>
        public const Int32 UnfilteredItemId = 608;

        /// <summary>
        /// Specifies data filter value for a complex data item.
        /// </summary>
        public const Int32 DataFilterValue = 609;

        /// <summary>
        /// The raw value of the property ID.
        /// </summary>
        private int propertyIdValue;

        /// <summary>
        /// Constructor from the integer value.
        /// </summary>
        /// <param name="value">Property ID, provided as an integer value.</param>
        public DAPropertyId(int value)
        {
            // No range check is made. Any Int32 is accepted, including values with no constant
            // here. default(DAPropertyId) holds 0, which equals None.
            this.propertyIdValue = value;
        }

        /// <summary>
        /// Constructor from a boxed property ID.
        /// </summary>
        /// <param name="propertyId">Property ID.</param>
        public DAPropertyId(System.ValueType propertyId)
        {
            // The parameter is a boxed value type, so it can arrive as a null reference.
            // object.Equals tests for that without unboxing it first.
            if (object.Equals(propertyId, null))
                throw new ArgumentNullException("propertyId");

            // Unboxing needs the exact boxed type. A boxed Int32 or any other type throws
            // InvalidCastException here, even though an Int32 converts implicitly. The outer (int)
            // cast then uses the implicit conversion operator.
            this.propertyIdValue = (int) (DAPropertyId) propertyId;
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="propertyId1">The first property ID.</param>
        /// <param name="propertyId2">The second property ID.</param>
        /// <returns>True if the property IDs are equal, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(DAPropertyId propertyId1, DAPropertyId propertyId2)
        {
            // Only the raw integers are compared. A struct built from 2 equals Value, however it
            // was built.
            return propertyId1.propertyIdValue == propertyId2.propertyIdValue;
        }

        /// <summary>
        /// Inequality operator.
        /// </summary>
        /// <param name="propertyId1">The first property ID.</param>
        /// <param name="propertyId2">The second property ID.</param>
        /// <returns>True if the property IDs are not equal, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(DAPropertyId propertyId1, DAPropertyId propertyId2)
        {
            // Defined through == so the two operators can never disagree.
            return !(propertyId1 == propertyId2);
        }

        /// <summary>
        /// Implicit cast operator.
        /// </summary>
        /// <param name="propertyId">The property ID.</param>
        public static implicit operator Int32(DAPropertyId propertyId)
        {
            // Lossless both ways. Code can pass the Int32 constants wherever a DAPropertyId is
            // expected and read the raw value back without a cast.
            return ToInt32(propertyId);
        }

        /// <summary>
        /// Implicit cast operator.
        /// </summary>
        /// <param name="value">The integer type property ID argument.</param>
        public static implicit operator DAPropertyId(int value)
        {
            // Every Int32 converts, not only the defined constants. For example, 9 gives a
            // DAPropertyId whose name is "".
            return FromInt32(value);
        }

        /// <summary>
        /// Converts an Int32 value to this structure type.
        /// </summary>
        /// <param name="value">Property ID, provided as an integer value.</param>
        /// <returns>The converted property ID.</returns>
        public static DAPropertyId FromInt32(int value)
        {
            // Same result as the implicit conversion from int, which delegates here.
            return new DAPropertyId(value);
        }

        /// <summary>
        /// Converts a DAPropertyId structure value to an integer value.
        /// </summary>
        /// <param name="propertyId">The property ID.</param>
        /// <returns>The converted property ID.</returns>
        public static Int32 ToInt32(DAPropertyId propertyId)
        {
            // Same result as the implicit conversion to int, which delegates here.
            return propertyId.propertyIdValue;
        }

        /// <summary>
        /// Returns a 32-bit signed integer hash code for this structure.
        /// </summary>
        public override Int32 GetHashCode()
        {
            // Uses the raw value's hash. Two IDs that are equal under == therefore always hash
            // alike.
            return this.propertyIdValue.GetHashCode();
        }

        /// <summary>
        /// Gets the name (symbolic information) of this OPC item property identifier.
        /// </summary>
        /// <param name="serverClsid">The OPC server to provide the information.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public String GetName(Guid serverClsid)
        {
            // The case labels must be compile-time constants, which is why the identifiers above
            // are const fields and not static readonly ones. The order of the cases does not
            // affect the result.
            switch (this.propertyIdValue)
            {
                case DataType:
                    return "DataType";
                case Value:
                    return "Value";
                case Quality:
                    return "Quality";
                case Timestamp:
                    return "Timestamp";
                case AccessRights:
                    return "AccessRights";
                case ScanRate:
                    return "ScanRate";
                // None (0) gets a readable name, so a default-initialised ID still prints as
                // "None" rather than "".
                case None:
                    return "None";
                case EUType:
                    return "EUType";
                case EUInfo:
                    return "EUInfo";
                case EUUnits:
                    return "EUUnits";
                case Description:
                    return "Description";
                case HighEU:
                    return "HighEU";
                case LowEU:
                    return "LowEU";
                case HighIR:
                    return "HighIR";
                case LowIR:
                    return "LowIR";
                case CloseLabel:
                    return "CloseLabel";
                case OpenLabel:
                    return "OpenLabel";
                case TimeZone:
                    return "TimeZone";
                case ConditionStatus:
                    return "ConditionStatus";
                case AlarmQuickHelp:
                    return "AlarmQuickHelp";
                case AlarmAreaList:
                    return "AlarmAreaList";
                case PrimaryAlarmArea:
                    return "PrimaryAlarmArea";
                case ConditionLogic:
                    return "ConditionLogic";
                case LimitExceeded:
                    return "LimitExceeded";
                case Deadband:
                    return "Deadband";
                case HighHighLimit:
                    return "HighHighLimit";
                case HighLimit:
                    return "HighLimit";
                case LowLimit:
                    return "LowLimit";
                case LowLowLimit:
                    return "LowLowLimit";
                case ChangeRateLimit:
                    return "ChangeRateLimit";
                case DeviationLimit:
                    return "DeviationLimit";
                case SoundFile:
                    return "SoundFile";
                // The 6xx identifiers have names here as well. A new constant added above needs a
                // matching case, or its name comes back as "".
                case TypeSystemId:
                    return "TypeSystemId";
                case DictionaryId:
                    return "DictionaryId";
                case TypeId:
                    return "TypeId";
                case Dictionary:
                    return "Dictionary";
                case TypeDescription:
                    return "TypeDescription";
                case ConsistencyWindow:
                    return "ConsistencyWindow";
                case WriteBehavior:
                    return "WriteBehavior";
                case UnconvertedItemId:
                    return "UnconvertedItemId";
                case UnfilteredItemId:
                    return "UnfilteredItemId";
                case DataFilterValue:
                    return "DataFilterValue";
            }

            // Any value without a case, such as 9 or 5000, yields an empty string instead of
            // throwing. Callers cannot tell an unnamed ID from a missing name except by this empty
            // result.
            return "";
        }
    }

    #endregion
}
