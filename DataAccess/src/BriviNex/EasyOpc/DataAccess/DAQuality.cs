using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Health state of the data value.
    /// </summary>
    public struct DAQuality
    {
        #region Public Constants

        /// <summary>
        /// The value for a Bad quality with NON_SPECIFIC status.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "BadNonspecific", Justification = "Naming conforms to OPC specification.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "BadNonspecific", Justification = "Naming conforms to OPC specification.")]
        public static readonly DAQuality BadNonspecific = new DAQuality(DAStatusChoice.BadNonspecific);

        /// <summary>
        /// The value for an Uncertain quality with NON_SPECIFIC status.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "UncertainNonspecific", Justification = "Naming conforms to OPC specification.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "UncertainNonspecific", Justification = "Naming conforms to OPC specification.")]
        public static readonly DAQuality UncertainNonspecific = new DAQuality(DAStatusChoice.UncertainNonspecific);

        /// <summary>
        /// The value for a Good quality with NON_SPECIFIC status.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "GoodNonspecific", Justification = "Naming conforms to OPC specification.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "GoodNonspecific", Justification = "Naming conforms to OPC specification.")]
        public static readonly DAQuality GoodNonspecific = new DAQuality(DAStatusChoice.GoodNonspecific);

        /// <summary>
        /// The value for a Bad quality with CONFIGURATION_ERROR status.
        /// </summary>
        public static readonly DAQuality ConfigError = new DAQuality(DAStatusChoice.ConfigError);

        /// <summary>
        /// The value for a Bad quality with NOT_CONNECTED status.
        /// </summary>
        public static readonly DAQuality NotConnected = new DAQuality(DAStatusChoice.NotConnected);

        /// <summary>
        /// The value for a Bad quality with DEVICE_FAILURE status.
        /// </summary>
        public static readonly DAQuality DeviceFailure = new DAQuality(DAStatusChoice.DeviceFailure);

        /// <summary>
        /// The value for a Bad quality with SENSOR_FAILURE status.
        /// </summary>
        public static readonly DAQuality SensorFailure = new DAQuality(DAStatusChoice.SensorFailure);

        /// <summary>
        /// The value for a Bad quality with LAST_KNOWN status.
        /// </summary>
        public static readonly DAQuality LastKnown = new DAQuality(DAStatusChoice.LastKnown);

        /// <summary>
        /// The value for a Bad quality with COMMF_AILURE status.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "CommFailure", Justification = "Naming conforms to OPC specification.")]
        public static readonly DAQuality CommFailure = new DAQuality(DAStatusChoice.CommFailure);

        /// <summary>
        /// The value for a Bad quality with OUT_OF_SERVICE status.
        /// </summary>
        public static readonly DAQuality OutOfService = new DAQuality(DAStatusChoice.OutOfService);

        /// <summary>
        /// The value for an Uncertain quality with WAITING_FOR_INITIAL_DATA status.
        /// </summary>
        public static readonly DAQuality WaitingForInitialData = new DAQuality(DAStatusChoice.WaitingForInitialData);

        /// <summary>
        /// The value for an Uncertain quality with LAST_USABLE status.
        /// </summary>
        public static readonly DAQuality LastUsable = new DAQuality(DAStatusChoice.LastUsable);

        /// <summary>
        /// The value for an Uncertain quality with SENSOR_CAL status.
        /// </summary>
        public static readonly DAQuality SensorCal = new DAQuality(DAStatusChoice.SensorCal);

        /// <summary>
        /// The value for an Uncertain quality with EGU_EXCEEDED status.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "EguExceeded", Justification = "Naming conforms to OPC specification.")]
        public static readonly DAQuality EguExceeded = new DAQuality(DAStatusChoice.EguExceeded);

        /// <summary>
        /// The value for an Uncertain quality with SUB_NORMAL status.
        /// </summary>
        public static readonly DAQuality Subnormal = new DAQuality(DAStatusChoice.Subnormal);

        /// <summary>
        /// The value for a Good quality with LOCAL_OVERRIDE status.
        /// </summary>
        public static readonly DAQuality LocalOverride = new DAQuality(DAStatusChoice.LocalOverride);

        #endregion

        /// <summary>
        /// Raw 16-bit quality code. In the low byte, bits 7..6 are the quality choice, bits 5..2
        /// the substatus and bits 1..0 the limit. For example, 0xC0 gives quality choice 3, status
        /// field 0x30 and limit 0.
        /// </summary>
        private short qualityValue;

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="statusChoice">The status bit-field.</param>
        public DAQuality(DAStatusChoice statusChoice)
        {
            // Chains to the two-argument form with LimitOk, so this form always clears bits 1..0
            // to that limit value.
            this =
                new DAQuality(statusChoice, DALimitChoice.LimitOk);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="statusChoice">The status bit-field.</param>
        /// <param name="limitChoice">The extended status bit-field.</param>
        public DAQuality(DAStatusChoice statusChoice, DALimitChoice limitChoice)
        {
            // A struct constructor must assign every field before the property setters may run, so
            // the code starts from zero.
            this.qualityValue = 0;
            // The status setter is applied before the limit setter. Each setter masks only its own
            // bits, so the order does not change the result.
            this.StatusBitField = statusChoice;
            this.LimitBitField = limitChoice;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="qualityChoice">Overall quality (one of three options).</param>
        public DAQuality(DAQualityChoice qualityChoice)
        {
            // Starts from zero, so only the quality bits get set; substatus 0 and limit 0 remain.
            this.qualityValue = 0;
            this.SetQualityAndSubStatus(qualityChoice);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Direct value.</param>
        public DAQuality(short value)
        {
            // Stored as given, with no check, so codes with bits above the low byte are kept too.
            this.qualityValue = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="quality">Value to be converted to <see cref="DAQuality"/>.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="quality"/> is <b>null</b>.</para>
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "No problem.")]
        public DAQuality(ValueType quality)
        {
            if (object.Equals(quality, null))
                throw new ArgumentNullException("quality");
            // This is an unboxing cast, so the boxed argument has to be a DAQuality.
            this.qualityValue = (short)(DAQuality)quality;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Compares qualities for equality.
        /// </summary>
        /// <param name="quality1">First instance.</param>
        /// <param name="quality2">Second instance.</param>
        /// <returns><b>True</b> if the objects are equal</returns>
        public static bool operator ==(DAQuality quality1, DAQuality quality2)
        {
            // Compares the whole 16-bit code, so qualities that differ only in bits above the low
            // byte are not equal.
            return quality1.qualityValue == quality2.qualityValue;
        }

        /// <summary>
        /// Compares qualities for non-equality.
        /// </summary>
        /// <param name="quality1">First instance.</param>
        /// <param name="quality2">Second instance.</param>
        /// <returns><b>True</b> if the objects are not equal</returns>
        public static bool operator !=(DAQuality quality1, DAQuality quality2)
        {
            return (!(quality1 == quality2));
        }

        /// <summary>
        /// Converts <see cref="DAQuality"/> instance to <see cref="System.Int16"/>.
        /// </summary>
        /// <param name="quality">Instance to be converted.</param>
        /// <returns>Instance converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static implicit operator short(DAQuality quality)
        {
            return ToInt16(quality);
        }

        /// <summary>
        /// Converts <see cref="System.Int16"/> instance to <see cref="DAQuality"/>.
        /// </summary>
        /// <param name="quality">Instance to be converted.</param>
        /// <returns>Instance converted.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static implicit operator DAQuality(short quality)
        {
            return FromInt16(quality);
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Converts a number to a value of <see cref="DAQuality"/>.
        /// </summary>
        /// <param name="value">16-bit value to convert.</param>
        /// <returns>Value of <see cref="DAQuality"/>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "It is a structure.")]
        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "No problem.")]
        public static DAQuality FromInt16(short value)
        {
            // Makes no change and no check; any short is a valid DAQuality.
            return new DAQuality(value);
        }

        /// <summary>
        /// Converts a value of <see cref="DAQuality"/> to a number.
        /// </summary>
        /// <param name="quality"><see cref="DAQuality"/> value to convert.</param>
        /// <returns>Equivalent value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "It is a structure.")]
        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "No problem.")]
        public static short ToInt16(DAQuality quality)
        {
            return quality.qualityValue;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The quality choice bit-field.
        /// </summary>
        public DAQualityChoice QualityChoiceBitField
        {
            // Bits 7..6 only. For example, 0xC0 & 0xC0 = 0xC0, and shifted right by 6 that gives
            // 3.
            get { return (DAQualityChoice)((qualityValue & 0xC0) >> 6); }
        }

        /// <summary>
        /// The status bits bit-field.
        /// </summary>
        public DAStatusChoice StatusBitField
        {
            // The status field covers bits 7..2, quality and substatus together. For example, 0xC0
            // gives 0x30.
            get { return (DAStatusChoice)((qualityValue & 0xFC) >> 2); }
            // Clears bits 7..2 and writes the value shifted left by 2, so 0x30 gives 0xC0. Bits
            // 1..0 and all bits above 7 are kept. A value above 0x3F reaches past bit 7.
            set { qualityValue = (short)((qualityValue & ~0xFC) | ((short)value) << 2); }
        }

        /// <summary>
        /// The limit bits bit-field.
        /// </summary>
        public DALimitChoice LimitBitField
        {
            // The two lowest bits only, range 0..3.
            get { return (DALimitChoice)(qualityValue & 0x3); }
            // Clears bits 1..0 before the OR. The value is not masked, so one above 3 also changes
            // the status bits.
            set { qualityValue = (short)((qualityValue & ~0x3) | ((short)value)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2303:GetHashCodeMustReturnConsistentResults", Justification = "Calling 'int16 GetHashCode()' instead.")]
        public override int GetHashCode()
        {
            // Hashes the same 16-bit field that == compares, so equal qualities hash alike.
            return qualityValue.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the quality is judged as <b>Bad</b>.
        /// </summary>
        /// <returns><b>True</b> if the quality is <b>Bad</b>.</returns>
        public bool IsBad()
        {
            // Tests the quality bits only; substatus and limit do not matter.
            return (QualityChoiceBitField == DAQualityChoice.Bad);
        }

        /// <summary>
        /// Indicates whether the quality is judged as <b>Good</b>.
        /// </summary>
        /// <returns><b>True</b> if the quality is <b>Good</b>.</returns>
        public bool IsGood()
        {
            return (QualityChoiceBitField == DAQualityChoice.Good);
        }

        /// <summary>
        /// Indicates whether the quality is judged as <b>Uncertain</b>.
        /// </summary>
        /// <returns><b>True</b> if the quality is <b>Uncertain</b>.</returns>
        public bool IsUncertain()
        {
            return (QualityChoiceBitField == DAQualityChoice.Uncertain);
        }

        /// <overloads>
        /// <summary>
        /// Sets quality and substatus for this instance.
        /// </summary>
        /// </overloads>
        /// <summary>
        /// Sets quality and substatus for this instance.
        /// </summary>
        /// <param name="qualityChoice">Overall quality (one of three options).</param>
        public void SetQualityAndSubStatus(DAQualityChoice qualityChoice)
        {
            // A substatus of 0 leaves the substatus bits cleared.
            SetQualityAndSubStatus(qualityChoice, 0);
        }

        /// <summary>
        /// Sets quality and substatus for this instance.
        /// </summary>
        /// <param name="qualityChoice">Overall quality (one of three options).</param>
        /// <param name="subStatus">Substatus, i.e. ORed Status constants.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Status bits in <paramref name="subStatus"/> specify a different quality.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1719:ParameterNamesShouldNotMatchMemberNames", Justification = "Naming conforms to OPC specification.")]
        public void SetQualityAndSubStatus(DAQualityChoice qualityChoice, short subStatus)
        {
            // Only the lower four bits of subStatus may be set, because the quality choice is shifted
            // left by 4 and ORed with it to form the status field.
            if ((subStatus & ~0xF) != 0)
                throw new ArgumentOutOfRangeException("subStatus");
            // For example, quality choice 3 with subStatus 0 gives status 0x30, which the setter
            // stores as 0xC0. The limit bits are kept.
            StatusBitField = (DAStatusChoice)(((short)qualityChoice << 4) | subStatus);
        }

        /// <summary>
        /// Returns a string that represents the current object.  
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Format(System.String,System.Object)", Justification = "Format should not be localized.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.Format(System.String,System.Object)", Justification = "Format should not be localized.")]
        public override string ToString()
        {
            // The raw code ({0}) is shown last, after the decoded quality, status and limit.
            return String.Format(CultureInfo.CurrentCulture, "{1} {2} {3} ({0})",
                qualityValue, QualityChoiceBitField, StatusBitField, LimitBitField
                );
        }

        #endregion
    }
}
