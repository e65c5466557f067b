using System;
using System.ComponentModel;
using System.Globalization;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// DA Property Element.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class DAPropertyElement
    {
        /// <summary>
        /// Instances are immutable: all fields are set once in the constructor and exposed through
        /// getters only.
        /// </summary>
        private DAPropertyId propertyIdValue;
        private VarType dataTypeValue;
        private string itemIdValue;
        private string descriptionValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyId">Initial value of the <see cref="PropertyId"/> property.</param>
        /// <param name="dataType">Initial value of the <see cref="DataType"/> property.</param>
        /// <param name="itemId">Initial value of the <see cref="ItemId"/> property.</param>
        /// <param name="description">Initial value of the <see cref="Description"/> property.</param>
        public DAPropertyElement(DAPropertyId propertyId, short dataType, string itemId, string description)
        {
            // Null strings are refused because GetHashCode calls GetHashCode on both strings
            // without a null check.
            if (itemId == null) throw new ArgumentNullException("itemId");
            if (description == null) throw new ArgumentNullException("description");

            propertyIdValue = propertyId;
            // The signed short is cast straight to VarType with no range check, unlike
            // DANodeFilter.DataTypeFilter.
            dataTypeValue = (VarType) dataType;
            itemIdValue = itemId;
            descriptionValue = description;
        }

        /// <summary>
        /// Converts a <see cref="DAPropertyElement"/> instance to <see cref="string"/>.
        /// </summary>
        /// <param name="propertyElement">An instance of <see cref="DAPropertyElement"/>.</param>
        /// <returns>Resulting string.</returns>
        public static implicit operator string(DAPropertyElement propertyElement)
        {
            // A null element converts to an empty string instead of throwing, so the conversion
            // can be used on values that may be missing.
            return propertyElement == null ? "" : propertyElement.ToString();
        }

        /// <summary>
        /// Gets the property Id.
        /// </summary>
        public DAPropertyId PropertyId
        {
            get { return propertyIdValue; }
        }

        /// <summary>
        /// Gets the property data type number.
        /// </summary>
        public VarType DataType
        {
            get { return dataTypeValue; }
        }

        /// <summary>
        /// Gets the item ID of a node, e.g. "Simple.Real8".
        /// Not supported in OPC 2.0.
        /// </summary>
        public string ItemId
        {
            get { return itemIdValue; }
        }

        /// <summary>
        /// Gets the description of the property.
        /// </summary>
        public string Description
        {
            get { return descriptionValue; }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public string Name
        {
            // The name is looked up with Guid.Empty as the argument on every access; it is not
            // stored.
            get { return propertyIdValue.GetName(Guid.Empty); }
        }

        /// <summary>
        /// Determines whether the specified object is a <see cref="DAPropertyElement"/>
        /// and whether it has the same values of its properties.
        /// </summary>
        /// <param name="obj">An object to compare with.</param>
        /// <returns>
        /// <b>True</b>, if the <paramref name="obj"/> is <see cref="DAPropertyElement"/> and has the same values of its properties;
        /// otherwise, <b>false</b>
        /// </returns>
        public override bool Equals(object obj)
        {
            DAPropertyElement otherObject = null;

            // Exact type match is required, as in DANodeFilter; otherObject is set only after the
            // type test passes.
            return obj != null
                   && GetType() == obj.GetType()
                   && (otherObject = obj as DAPropertyElement).propertyIdValue == propertyIdValue
                   && otherObject.dataTypeValue == dataTypeValue
                   && otherObject.itemIdValue == itemIdValue
                   && otherObject.descriptionValue == descriptionValue;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals, so equal elements always produce equal hash codes.
            return propertyIdValue.GetHashCode()
                   ^ dataTypeValue.GetHashCode()
                   ^ itemIdValue.GetHashCode()
                   ^ descriptionValue.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="global::System.String"/> that represents the current <see cref="global::System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="global::System.String"/> that represents the current <see cref="global::System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Shows only the property Id formatted in the current culture; two elements that
            // differ in other fields can give the same text.
            return string.Format(CultureInfo.CurrentCulture, "{0}", propertyIdValue);
        }
    }
}
