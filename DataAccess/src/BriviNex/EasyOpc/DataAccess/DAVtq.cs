using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Represents a combination of the value, quality and timestamp (VQT) of a OPC item value.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vtq", Justification = "This name is standard.")]
    public sealed class DAVtq
    {
        /// <summary>
        /// May be null, and a null value is distinct from having no value. HasValue is decided by
        /// the quality, not by this field.
        /// </summary>
        private object valueValue;

        /// <summary>
        /// Defaults to DateTime.MinValue unless a constructor or the setter assigns it.
        /// </summary>
        private DateTime timestampValue;

        /// <summary>
        /// Defaults to the all-zero code when a constructor does not set it.
        /// </summary>
        private DAQuality qualityValue;

        #region Construction


        /// <summary>
        /// Constructor.
        /// </summary>
        public DAVtq()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vtq">Instance to copy the values from.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="vtq"/> is <b>null</b>.</para>
        /// </exception>
        public DAVtq(DAVtq vtq)
        {
            // Reads the properties of the source directly, so a null source fails here. The value
            // reference is shared, not cloned.
            this.valueValue = vtq.Value;
            DateTime timestamp = vtq.Timestamp;
            this.timestampValue = timestamp;
            DAQuality quality = vtq.Quality;
            this.qualityValue = quality;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value for the <see cref="Value"/> property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "OPC specification requires object.")]
        public DAVtq(object value)
        {
            // Timestamp and quality keep their default values.
            this.valueValue = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value for the <see cref="Value"/> property.</param>
        /// <param name="quality">Value for the <see cref="Quality"/> property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "OPC specification requires object.")]
        public DAVtq(object value, DAQuality quality)
        {
            // Timestamp keeps DateTime.MinValue.
            this.valueValue = value;
            this.qualityValue = quality;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value for the <see cref="Value"/> property.</param>
        /// <param name="timestamp">Value for the <see cref="Timestamp"/> property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "OPC specification requires object.")]
        public DAVtq(object value, DateTime timestamp)
        {
            // Quality keeps the all-zero code.
            this.valueValue = value;
            this.timestampValue = timestamp;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value for the <see cref="Value"/> property.</param>
        /// <param name="timestamp">Value for the <see cref="Timestamp"/> property.</param>
        /// <param name="quality">Value for the <see cref="Quality"/> property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "OPC specification requires object.")]
        public DAVtq(object value, DateTime timestamp, DAQuality quality)
        {
            this.valueValue = value;
            this.timestampValue = timestamp;
            this.qualityValue = quality;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="vtq1">First instance.</param>
        /// <param name="vtq2">Second instance.</param>
        /// <returns>True if the objects are equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Implementation does not dereference it.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Implementation does not dereference it.")]
        public static bool operator ==(DAVtq vtq1, DAVtq vtq2)
        {
            // Also covers both arguments being null, which compare equal.
            if (ReferenceEquals(vtq1, vtq2))
                return true;
            // Casts to object so that this null test does not call the operator itself.
            if (((object)vtq1 == null) || ((object)vtq2 == null))
                return false;
            // The values are compared with object.Equals, so two separately boxed equal numbers
            // compare equal here, consistent with GetHashCode.
            return (
                (object.Equals(vtq1.valueValue, vtq2.valueValue)) &&
                (vtq1.timestampValue == vtq2.timestampValue) &&
                (vtq1.qualityValue == vtq2.qualityValue)
                );
        }

        /// <summary>
        /// Non-equality operator.
        /// </summary>
        /// <param name="vtq1">First instance.</param>
        /// <param name="vtq2">Second instance.</param>
        /// <returns>True if the objects are not equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Implementation does not dereference it.")]
        public static bool operator !=(DAVtq vtq1, DAVtq vtq2)
        {
            return (!(vtq1 == vtq2));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "OPC specification requires object.")]
        public object Value
        {
            get { return valueValue; }
            set { valueValue = value; }
        }

        /// <summary>
        /// Timestamp.
        /// </summary>
        public DateTime Timestamp
        {
            get { return timestampValue; }
            set { timestampValue = value; }
        }

        /// <summary>
        /// Quality.
        /// </summary>
        public DAQuality Quality
        {
            get { return qualityValue; }
            set { qualityValue = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the string representation of the value, or the the empty string if there is no value.
        /// </summary>
        /// <returns>Text describing the value.</returns>
        public string DisplayValue()
        {
            // When the quality says no value is carried, the empty string is returned, even if the
            // field holds something.
            if (!HasValue())
                return "";
            // The text "(null)" separates a carried null from no value at all.
            if (valueValue == null)
                return "(null)";
            return valueValue.ToString();
        }

        /// <summary>
        /// Determines whether two instances of <see cref="DAVtq"/> are equal.
        /// </summary>
        /// <param name="obj"><see cref="DAVtq"/> to compare to the current object.</param>
        /// <returns><b>True</b> if the objects are equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Follows the guidelines.")]
        [SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals", Justification = "Reference type.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "Parameter value is checked.")]
        public override sealed bool Equals(object obj)
        {
            // The null test must come first, because obj.GetType() below would throw on null.
            if (obj == null)
                return false;
            if (GetType() != obj.GetType())
                return false;
            // Delegates to operator ==, so Equals inherits its comparison of values.
            return (this == obj as DAVtq);
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>A hash code.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Object.Equals(System.Object,System.Object)", Justification = "No problem.")]
        public override sealed int GetHashCode()
        {
            // A null value hashes as 0, so the hash never throws.
            int valueHashCode = (object.Equals(valueValue, null)) ? 0 : valueValue.GetHashCode();
            return (valueHashCode ^ timestampValue.GetHashCode() ^ qualityValue.GetHashCode());
        }

        /// <summary>
        /// <b>True</b> if there was a value.
        /// </summary>
        /// <returns><b>True</b> if there was a value.</returns>
        public bool HasValue()
        {
            // The cast to short and then UInt16 keeps all 16 bits and only reinterprets the sign,
            // so a negative code reaches Module1 as a large unsigned one.
            return Module1.CarriesOPCValue((UInt16)(short)qualityValue);
        }

        /// <summary>
        /// Returns a string that represents the current object.  
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0#", Justification = "Parameter value is checked.")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Follows the guidelines.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Format(System.String,System.Object)", Justification = "Format should not be localized.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.Format(System.String,System.Object)", Justification = "Format should not be localized.")]
        public override sealed string ToString()
        {
            string format = null;
            // For a Bad quality, only the timestamp and quality are shown, because that value is
            // not meant to be read.
            if (qualityValue.IsBad())
                format = "@{2}; {3}";
            else
                format = "{0} {{{1}}} @{2}; {3}";
            // A doubled brace in the format prints a literal brace around the value's type. A null
            // value leaves the braces empty.
            return string.Format(CultureInfo.CurrentCulture, format,
                DisplayValue(),
                (object.Equals(valueValue, null)) ? null : valueValue.GetType(),
                timestampValue,
                qualityValue
            );
        }

        #endregion
    }
}
