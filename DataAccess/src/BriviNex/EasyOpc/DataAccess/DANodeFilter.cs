using System;
using System.ComponentModel;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Determines the filter under which the browse will be performed.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class DANodeFilter
    {
        /// <summary>
        /// All five fields take part in both Equals and GetHashCode, so a new filter field must be
        /// added to both or equal filters could hash differently.
        /// </summary>
        private DABrowseFilter browseFilterValue;
        private string elementNameFilterValue;
        private string vendorFilterValue;
        private VarType dataTypeFilterValue;
        private DAAccessRights accessRightsFilterValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public DANodeFilter()
        {
            // Zero for the data type and access rights leaves those filters at their zero value;
            // the two name filters start as empty strings rather than null because GetHashCode
            // calls GetHashCode on them.
            Construct(DABrowseFilter.All, "", "", (VarType) 0, (DAAccessRights) 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nodeFilter">An instance to be copied from.</param>
        public DANodeFilter(DANodeFilter nodeFilter)
        {
            // Copies through Construct so the copy is checked like any new filter; a null
            // nodeFilter throws NullReferenceException here, not ArgumentNullException.
            Construct(nodeFilter.BrowseFilter, nodeFilter.ElementNameFilter, nodeFilter.VendorFilter,
                nodeFilter.DataTypeFilter, nodeFilter.AccessRightsFilter);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browseFilter">Initial value of the <see cref="BrowseFilter"/> property./></param>
        public DANodeFilter(DABrowseFilter browseFilter)
        {
            Construct(browseFilter, "", "", (VarType) 0, (DAAccessRights) 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browseFilter">Initial value of the <see cref="BrowseFilter"/> property./></param>
        /// <param name="elementNameFilter">Initial value of the <see cref="ElementNameFilter"/> property./></param>
        public DANodeFilter(DABrowseFilter browseFilter, string elementNameFilter)
        {
            Construct(browseFilter, elementNameFilter, "", (VarType) 0, (DAAccessRights) 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browseFilter">Initial value of the <see cref="BrowseFilter"/> property./></param>
        /// <param name="elementNameFilter">Initial value of the <see cref="ElementNameFilter"/> property./></param>
        /// <param name="vendorFilter">Initial value of the <see cref="VendorFilter"/> property./></param>
        public DANodeFilter(DABrowseFilter browseFilter, string elementNameFilter, string vendorFilter)
        {
            Construct(browseFilter, elementNameFilter, vendorFilter, (VarType) 0, (DAAccessRights) 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browseFilter">Initial value of the <see cref="BrowseFilter"/> property./></param>
        /// <param name="elementNameFilter">Initial value of the <see cref="ElementNameFilter"/> property./></param>
        /// <param name="vendorFilter">Initial value of the <see cref="VendorFilter"/> property./></param>
        /// <param name="dataTypeFilter">Initial value of the <see cref="DataTypeFilter"/> property./></param>
        public DANodeFilter(DABrowseFilter browseFilter, string elementNameFilter, string vendorFilter,
            VarType dataTypeFilter)
        {
            Construct(browseFilter, elementNameFilter, vendorFilter, dataTypeFilter, (DAAccessRights) 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browseFilter">Initial value of the <see cref="BrowseFilter"/> property./></param>
        /// <param name="elementNameFilter">Initial value of the <see cref="ElementNameFilter"/> property./></param>
        /// <param name="vendorFilter">Initial value of the <see cref="VendorFilter"/> property./></param>
        /// <param name="dataTypeFilter">Initial value of the <see cref="DataTypeFilter"/> property./></param>
        /// <param name="accessRightsFilter">Initial value of the <see cref="AccessRightsFilter"/> property./></param>
        public DANodeFilter(DABrowseFilter browseFilter, string elementNameFilter, string vendorFilter,
            VarType dataTypeFilter, DAAccessRights accessRightsFilter)
        {
            Construct(browseFilter, elementNameFilter, vendorFilter, dataTypeFilter, accessRightsFilter);
        }

        /// <summary>
        /// Gets or sets the browse filter type. 
        /// </summary>
        public DABrowseFilter BrowseFilter
        {
            get { return browseFilterValue; }
            set { browseFilterValue = value; }
        }

        /// <summary>
        /// Gets or sets the filter to perform element name matching.
        /// </summary>
        /// <remarks>
        /// It can contain wildcards - '*' and '?'.
        /// </remarks>
        public string ElementNameFilter
        {
            get { return elementNameFilterValue; }
            // Null is refused so Equals and GetHashCode can rely on a non-null string; use an
            // empty string instead.
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                elementNameFilterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter to perform element vendor-specific information matching.
        /// </summary>
        /// <remarks>
        /// Note that only new-style servers implement vendor-specific tags.
        /// It can contain wildcards - '*' and '?'.
        /// </remarks>
        public string VendorFilter
        {
            get { return vendorFilterValue; }
            // Same null rule as ElementNameFilter, for the same reason.
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                vendorFilterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter to perform element data type matching.
        /// </summary>
        /// <remarks>
        /// If <see cref="DataTypeFilter"/> is set to <see cref="VarType.Empty"/>,
        /// filtering on the data type is not performed.
        /// </remarks>
        public VarType DataTypeFilter
        {
            get { return dataTypeFilterValue; }
            set
            {
                // The cast to ushort keeps only the low 16 bits, so the check covers the VARIANT
                // type code as it would be passed on; a failing value leaves the old filter in
                // place.
                if (!global::Module1.IsValidInVARIANT((ushort)(short) value))
                    throw new ArgumentOutOfRangeException("value");
                dataTypeFilterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter to perform element access rights matching.
        /// </summary>
        public DAAccessRights AccessRightsFilter
        {
            get { return accessRightsFilterValue; }
            set { accessRightsFilterValue = value; }
        }

        /// <summary>
        /// Determines whether the specified object is a <see cref="DANodeFilter"/>
        /// and whether it has the same values of its properties.
        /// </summary>
        /// <param name="obj">An object to compare with.</param>
        /// <returns>
        /// <b>True</b>, if the <paramref name="obj"/> is <see cref="DANodeFilter"/> and has the same values of its properties;
        /// otherwise, <b>false</b>
        /// </returns>
        public override bool Equals(object obj)
        {
            DANodeFilter otherObject = null;

            // GetType() must match exactly, so an object of another type never counts as equal;
            // the 'as' cast cannot give null here because the type test has passed.
            return obj != null
                   && GetType() == obj.GetType()
                   && (otherObject = obj as DANodeFilter).browseFilterValue == browseFilterValue
                   && otherObject.elementNameFilterValue == elementNameFilterValue
                   && otherObject.vendorFilterValue == vendorFilterValue
                   && otherObject.dataTypeFilterValue == dataTypeFilterValue
                   && otherObject.accessRightsFilterValue == accessRightsFilterValue;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the field hashes: two filters with the same two strings swapped between name
            // and vendor hash the same, but still compare unequal in Equals.
            return browseFilterValue.GetHashCode()
                   ^ elementNameFilterValue.GetHashCode()
                   ^ vendorFilterValue.GetHashCode()
                   ^ dataTypeFilterValue.GetHashCode()
                   ^ accessRightsFilterValue.GetHashCode();
        }

        /// <summary>
        /// Every constructor goes through here, so the null and VARIANT checks are the same as in
        /// the property setters and an invalid argument leaves no half-built object.
        /// </summary>
        private void Construct(DABrowseFilter browseFilter, string elementNameFilter, string vendorFilter,
            VarType dataTypeFilter, DAAccessRights accessRightsFilter)
        {
            if (elementNameFilter == null)
                throw new ArgumentNullException("elementNameFilter");
            if (vendorFilter == null)
                throw new ArgumentNullException("vendorFilter");
            if (!global::Module1.IsValidInVARIANT((ushort)(short) dataTypeFilter))
                throw new ArgumentOutOfRangeException("dataTypeFilter");

            // Fields are set only after all checks pass, so a thrown exception never leaves
            // partial state.
            browseFilterValue = browseFilter;
            elementNameFilterValue = elementNameFilter;
            vendorFilterValue = vendorFilter;
            dataTypeFilterValue = dataTypeFilter;
            accessRightsFilterValue = accessRightsFilter;
        }
    }
}
