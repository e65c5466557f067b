using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Represents details of the OPC DA server address space node.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", MessageId = "BriviNex.EasyOpc.DataAccess", Justification = "Some away-from-optimum naming needs to be resolved.")]
    public sealed class DANodeElement
    {
        /// <summary>
        /// Never null: the constructor rejects null and there is no setter, so the object is
        /// immutable after construction.
        /// </summary>
        private string nameValue;

        /// <summary>
        /// Never null, for the same reason; ToString and the string conversion return it directly.
        /// </summary>
        private string itemIdValue;

        /// <summary>
        /// The three flags are stored as given. Nothing enforces that branch and leaf are exclusive
        /// or that they match hasChildren.
        /// </summary>
        private bool isBranchValue;

        private bool isLeafValue;

        private bool hasChildrenValue;

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name of a namespace element.</param>
        /// <param name="itemId">The ItemID of a namespace element.</param>
        /// <param name="isBranch"><b>True</b> if this element is a branch.</param>
        /// <param name="isLeaf"><b>True</b> if this element is a leaf.</param>
        /// <param name="hasChildren"><b>True</b> if the element has children.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="name"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="itemId"/> is <b>null</b>.</para>
        /// </exception>
        public DANodeElement(
            string name, string itemId,
            bool isBranch, bool isLeaf, bool hasChildren
            )
        {
            // Empty strings are accepted; only null is rejected.
            if (object.Equals(name, null))
                throw new ArgumentNullException("name");
            if (object.Equals(itemId, null))
                throw new ArgumentNullException("itemId");
            this.nameValue = name;
            this.itemIdValue = itemId;
            this.isBranchValue = isBranch;
            this.isLeafValue = isLeaf;
            this.hasChildrenValue = hasChildren;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Implicit cast to string.
        /// </summary>
        /// <param name="nodeElement">Instance of <see cref="DANodeElement"/> with 'ItemId' requested.</param>
        /// <returns>String with the 'ItemId' parameter.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static implicit operator string(DANodeElement nodeElement)
        {
            // A null node converts to the empty string and not to null. A non-null node converts
            // to its ItemId through ToString.
            return (object.Equals(nodeElement, null)) ? "" : nodeElement.ToString();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "OPC specification defines a string.")]
        public string Name
        {
            get { return nameValue; }
        }

        /// <summary>
        /// ItemID.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "OPC specification defines a string.")]
        public string ItemId
        {
            get { return itemIdValue; }
        }

        /// <summary>
        /// <b>True</b> if this element is a branch.
        /// </summary>
        public bool IsBranch
        {
            get { return isBranchValue; }
        }

        /// <summary>
        /// <b>True</b> if this element is a leaf.
        /// </summary>
        public bool IsLeaf
        {
            get { return isLeafValue; }
        }

        /// <summary>
        /// <b>True</b> if the element has children.
        /// </summary>
        public bool HasChildren
        {
            get { return hasChildrenValue; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether two instances of <see cref="DANodeElement"/> are equal.
        /// </summary>
        /// <param name="obj">
        /// <see cref="DANodeElement"/> to compare to the current object.
        /// </param>
        /// <returns><b>True</b> if the given object is equal to the current object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Follows the guidelines.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "Parameter value is checked.")]
        [SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals", Justification = "Reference type.")]
        public override sealed bool Equals(object obj)
        {
            // The null test must come first, because obj.GetType() below would throw on null.
            if (obj == null)
                return false;
            // If parameter cannot be cast to DANodeElement this will return null.
            if (GetType() != obj.GetType())
                return false;
            // The exact-type check has already passed, so this cast cannot produce null.
            DANodeElement id = obj as DANodeElement;
            // All five fields take part, so two nodes with the same ItemId but a different name or
            // different flags are not equal.
            return
            (
            (id.nameValue == this.nameValue) && (id.itemIdValue == this.itemIdValue) &&
            (id.isBranchValue == this.isBranchValue) && (id.isLeafValue == this.isLeafValue) &&
            (id.hasChildrenValue == this.hasChildrenValue)
            );
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current node element.</returns>
        public override sealed int GetHashCode()
        {
            // The flags are copied into locals only to hash them. The result equals hashing the
            // fields directly.
            bool hasChildren = this.hasChildrenValue;
            bool isLeaf = this.isLeafValue;
            bool isBranch = this.isBranchValue;
            // XOR of the field hashes. Bool hashes are 1 or 0, so the flags only flip the low bit,
            // and equal flag patterns cancel out.
            return (
                nameValue.GetHashCode() ^ itemIdValue.GetHashCode() ^
                isBranch.GetHashCode() ^ isLeaf.GetHashCode() ^
                hasChildren.GetHashCode()
                );
        }

        /// <summary>
        /// Returns the string representation of the current object.  The ItemId will be returned.
        /// </summary>
        /// <returns>Text describing the current object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0#", Justification = "Parameter value is checked.")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Follows the guidelines.")]
        public override sealed string ToString()
        {
            // ItemId is returned, not the name, so the string conversion and display give the
            // identifier the server expects.
            return itemIdValue;
        }

        #endregion
    }
}
