using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Provides complete information to identify a single value in OPC DA server.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Intended.")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Intended.")]
    [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "accessPath", Justification = "Intended.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class DAItemDescriptor
    {
        /// <summary>
        /// Never null once construction completes, because every constructor goes through Construct
        /// and the setter rejects null; GetHashCode relies on this.
        /// </summary>
        private string itemIdValue;

        /// <summary>
        /// Never null, for the same reason as itemIdValue; an unspecified access path is stored as
        /// the empty string.
        /// </summary>
        private string accessPathValue;

        /// <summary>
        /// Kept to values that Module1.IsValidInVARIANT accepts, both here in the constructors
        /// and in the property setter.
        /// </summary>
        private VarType requestedDataTypeValue;

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="itemDescriptor">Instance to copy the properties from.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="itemDescriptor"/> is <b>null</b>.</para>
        /// </exception>
        public DAItemDescriptor(DAItemDescriptor itemDescriptor)
        {
            // Reads the properties of the source directly, so a null source fails here, before
            // Construct runs its own checks.
            VarType requestedDataType = itemDescriptor.RequestedDataType;
            // Goes through the same validation as a fresh construction, so the copy holds the same
            // invariants as the source.
            Construct(itemDescriptor.ItemId, requestedDataType, itemDescriptor.AccessPath);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeElement">
        /// Node of the OPC server address space to get the ItemId property from.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="nodeElement"/> is <b>null</b>.</para>
        /// </exception>
        public DAItemDescriptor(DANodeElement nodeElement)
        {
            // Only the ItemId is taken from the node. The node's name and branch or leaf flags are
            // not kept.
            VarType requestedDataType = VarType.Empty;
            // VarType.Empty and an empty access path are the defaults used by every shorter
            // overload.
            Construct(nodeElement, requestedDataType, "");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeElement">
        /// Node of the OPC server address space to get the ItemId property from.
        /// </param>
        /// <param name="requestedDataType">
        /// Value for the <see cref="RequestedDataType"/> property.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="nodeElement"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="requestedDataType"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="requestedDataType"/> is not valid.
        /// </exception>
        public DAItemDescriptor(DANodeElement nodeElement, VarType requestedDataType)
        {
            Construct(nodeElement, requestedDataType, "");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeElement">
        /// Node of the OPC server address space to get the ItemId property from.
        /// </param>
        /// <param name="requestedDataType">
        /// Value for the <see cref="RequestedDataType"/> property.
        /// </param>
        /// <param name="accessPath">
        /// Value for the <see cref="AccessPath"/> property.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="nodeElement"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="requestedDataType"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="accessPath"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="requestedDataType"/> is not valid.
        /// </exception>
        public DAItemDescriptor(DANodeElement nodeElement, VarType requestedDataType, string accessPath)
        {
            Construct(nodeElement, requestedDataType, accessPath);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DAItemDescriptor()
        {
            // The parameterless form yields an empty ItemId instead of null, so equality and
            // hashing work without null checks.
            VarType requestedDataType = VarType.Empty;
            Construct("", requestedDataType, "");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="itemId">
        /// Value for the <see cref="ItemId"/> property.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="itemId"/> is <b>null</b>.</para>
        /// </exception>
        public DAItemDescriptor(string itemId)
        {
            // Same defaults as the node overload: VarType.Empty and an empty access path.
            VarType requestedDataType = VarType.Empty;
            Construct(itemId, requestedDataType, "");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="itemId">
        /// Value for the <see cref="ItemId"/> property.
        /// </param>
        /// <param name="requestedDataType">
        /// Value for the <see cref="RequestedDataType"/> property.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="itemId"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="requestedDataType"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="requestedDataType"/> is not valid.
        /// </exception>
        public DAItemDescriptor(string itemId, VarType requestedDataType)
        {
            Construct(itemId, requestedDataType, "");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="itemId">
        /// Value for the <see cref="ItemId"/> property.
        /// </param>
        /// <param name="requestedDataType">
        /// Value for the <see cref="RequestedDataType"/> property.
        /// </param>
        /// <param name="accessPath">
        /// Value for the <see cref="AccessPath"/> property.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="itemId"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="requestedDataType"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="accessPath"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="requestedDataType"/> is not valid.
        /// </exception>
        public DAItemDescriptor(string itemId, VarType requestedDataType, string accessPath)
        {
            Construct(itemId, requestedDataType, accessPath);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="id1">First instance.</param>
        /// <param name="id2">Second instance.</param>
        /// <returns><b>True</b> if the object are equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Implementation does not dereference it.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Implementation does not dereference it.")]
        public static bool operator ==(DAItemDescriptor id1, DAItemDescriptor id2)
        {
            // Also covers both arguments being null, which compare equal.
            if (ReferenceEquals(id1, id2))
                return true;
            // Casts to object so that the null test does not call this operator again and recurse.
            if (((object)id1 == null) || ((object)id2 == null))
                return false;
            // ItemId and AccessPath are compared as strings by value (ordinal and case-sensitive),
            // so "A" and "a" are different items.
            return ((id1.itemIdValue == id2.itemIdValue) && (id1.accessPathValue == id2.accessPathValue) && (id1.requestedDataTypeValue == id2.requestedDataTypeValue));
        }

        /// <summary>
        /// Non-equality operator.
        /// </summary>
        /// <param name="id1">First instance.</param>
        /// <param name="id2">Second instance.</param>
        /// <returns><b>True</b> if the objects are not equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Implementation does not dereference it.")]
        public static bool operator !=(DAItemDescriptor id1, DAItemDescriptor id2)
        {
            // Defined through == so the two operators cannot disagree.
            return (!(id1 == id2));
        }

        /// <summary>
        /// Implicit cast to this class.
        /// </summary>
        /// <param name="itemId">String with ItemId.</param>
        /// <returns>Instance of <see cref="DAItemDescriptor"/> constructed around given parameter.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public static implicit operator DAItemDescriptor(string itemId)
        {
            // A null string reaches FromString and throws ArgumentNullException; no descriptor is
            // made from null.
            return DAItemDescriptor.FromString(itemId);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="itemId">
        /// String that identifies the OPC item.
        /// This string will be used as ItemId property.
        /// </param>
        /// <returns>Instance of <see cref="DAItemDescriptor"/> constructed around given parameter.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="itemId"/> is <b>null</b>.</para>
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is a check.")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Param-1", Justification = "Name of parameter is intended.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public static DAItemDescriptor FromString(string itemId)
        {
            // The explicit check gives an ArgumentNullException that names itemId, whatever the
            // constructor would do.
            if (object.Equals(itemId, null))
                throw new ArgumentNullException("itemId");
            return new DAItemDescriptor(itemId);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// ItemId.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <b>set</b>: <paramref name="value"/> is <b>null</b>.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Intended.")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public string ItemId
        {
            get { return itemIdValue; }
            set
            {
                // Null is rejected to keep the non-null invariant that GetHashCode and equality
                // depend on; the empty string is allowed.
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                itemIdValue = value;
            }
        }

        /// <summary>
        /// AccessPath.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <b>set</b>: <paramref name="value"/> is <b>null</b>.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Intended.")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public string AccessPath
        {
            get { return accessPathValue; }
            set
            {
                // Same non-null rule as ItemId; clear an access path by setting it to the empty
                // string.
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                accessPathValue = value;
            }
        }

        /// <summary>
        /// Data type requested for the item.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <b>set</b>: <paramref name="value"/> is not valid for VARIANT.
        /// </exception>
        public VarType RequestedDataType
        {
            [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Return-1")]
            get { return requestedDataTypeValue; }
            [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Param-1")]
            set
            {
                // The cast exposes the raw 16-bit code to the validity check, so out-of-range enum
                // values are rejected and not stored.
                if (!Module1.IsValidInVARIANT((ushort)(short)value))
                    throw new ArgumentOutOfRangeException("value");
                requestedDataTypeValue = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether two instances of <see cref="DAItemDescriptor"/> are equal.
        /// </summary>
        /// <param name="obj"><see cref="DAItemDescriptor"/> to compare to the current object.</param>
        /// <returns><b>True</b> if the objects are equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Implementation conforms to guidelines.")]
        [SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals", Justification = "Reference type.")]
        public override sealed bool Equals(object obj)
        {
            // The exact-type test comes after this null test, because obj.GetType() would throw on
            // null.
            if (obj == null)
                return false;
            // If parameter cannot be cast to DAItemDescriptor this will return null.
            if (GetType() != obj.GetType())
                return false;
            // After the exact-type check above this cast cannot yield null.
            DAItemDescriptor id = obj as DAItemDescriptor;
            // Uses the same three fields as operator ==, so Equals and == agree.
            return ((id.itemIdValue == this.itemIdValue) && (id.accessPathValue == this.accessPathValue) && (id.requestedDataTypeValue == this.requestedDataTypeValue));
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override sealed int GetHashCode()
        {
            // XOR of the three field hashes. Equal descriptors hash alike, which matches Equals.
            // Two descriptors whose ItemId and AccessPath are swapped also collide.
            return (
                itemIdValue.GetHashCode() ^
                accessPathValue.GetHashCode() ^
                requestedDataTypeValue.GetHashCode()
                )
            ;
        }

        #endregion

        #region Private Methods

        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="nodeElement"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="requestedDataType"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="accessPath"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="requestedDataType"/> is not valid.
        /// </exception>
        private void Construct(DANodeElement nodeElement, VarType requestedDataType, string accessPath)
        {
            // Checks run in the order node, type, path, so when several arguments are bad, the
            // exception names the first one.
            if (object.Equals(nodeElement, null))
                throw new ArgumentNullException("nodeElement");
            if (!Module1.IsValidInVARIANT((ushort)(short)requestedDataType))
                throw new ArgumentOutOfRangeException("requestedDataType");
            if (object.Equals(accessPath, null))
                throw new ArgumentNullException("accessPath");
            // Copies the node's ItemId at this moment; later work on the node does not reach this
            // descriptor.
            this.itemIdValue = nodeElement.ItemId;
            this.accessPathValue = accessPath;
            this.requestedDataTypeValue = requestedDataType;
        }


        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="itemId"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="requestedDataType"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="accessPath"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="requestedDataType"/> is not valid.
        /// </exception>
        private void Construct(string itemId, VarType requestedDataType, string accessPath)
        {
            // Checks run in the order itemId, type, path. Nothing is assigned until all three
            // pass, so a failed call leaves no partly set fields.
            if (object.Equals(itemId, null))
                throw new ArgumentNullException("itemId");
            if (!Module1.IsValidInVARIANT((ushort)(short)requestedDataType))
                throw new ArgumentOutOfRangeException("requestedDataType");
            if (object.Equals(accessPath, null))
                throw new ArgumentNullException("accessPath");
            this.itemIdValue = itemId;
            this.accessPathValue = accessPath;
            this.requestedDataTypeValue = requestedDataType;
        }

        #endregion
    }
}
