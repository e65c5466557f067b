using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Provides complete arguments needed for setting a value for a single OPC item.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", MessageId = "BriviNex.EasyOpc.DataAccess", Justification = "Some away-from-optimum naming needs to be resolved.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DAItemValueArguments : DAItemArguments
    {
        /// <summary>
        /// May be null; equality and hashing below both allow a null value.
        /// </summary>
        private object valueValue;

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="args">Instance to copy the values from.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="args"/> is <b>null</b>.</para>
        /// </exception>
        public DAItemValueArguments(DAItemValueArguments args)
            : base(args)
        {
            // The base constructor runs first and copies the item arguments. Only the value is
            // copied here, as the same reference, not a deep copy.
            Construct(args.Value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="machineName">Name of the OPC DA server machine.</param>
        /// <param name="serverClass">ProgID (moniker) of the OPC DA server.</param>
        /// <param name="itemId">The ItemId of the OPC DA item.</param>
        /// <param name="value">
        /// Value for the <see cref="Value"/> property.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3#", Justification = "OPC specification defines a string.")]
        public DAItemValueArguments(
            string machineName, string serverClass, string itemId, object value)
            : base(machineName, serverClass, itemId)
        {
            // Value is stored as given, with no check; null is allowed.
            Construct(value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="machineName">Name of the OPC DA server machine.</param>
        /// <param name="serverClass">ProgID (moniker) of the OPC DA server.</param>
        /// <param name="itemId">The ItemId of the OPC DA item.</param>
        /// <param name="dataType">
        /// Value for the <see cref="DAItemArguments.DataType"/> property.
        /// </param>
        /// <param name="value">
        /// Value for the <see cref="Value"/> property.
        /// </param>
        /// <param name="state">
        /// Value for the <see cref="DAItemArguments.State"/> property.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2#", Justification = "OPC specification defines a string.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3#", Justification = "OPC specification defines a string.")]
        public DAItemValueArguments
            (
            string machineName, string serverClass, string itemId, VarType dataType, object value, object state)
            : base(machineName, serverClass, itemId, dataType, state)
        {
            // Data type and state are handled by the base constructor; only the value is stored
            // here.
            Construct(value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serverDescriptor">Instance of <see cref="ServerDescriptor"/>.</param>
        /// <param name="itemDescriptor">Instance of <see cref="DAItemDescriptor"/>.</param>
        /// <param name="value">Value for the <see cref="Value"/> property.</param>
        /// <param name="state">Value for the <see cref="DAItemArguments.State"/> property.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="serverDescriptor"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="itemDescriptor"/> is <b>null</b>.</para>
        /// </exception>
        public DAItemValueArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, object value, object state)
            : base(serverDescriptor, itemDescriptor, state)
        {
            // Null descriptors reach the base constructor first; this line runs only after the
            // base constructor has returned.
            Construct(value);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="args1">First instance.</param>
        /// <param name="args2">Second instance.</param>
        /// <returns><b>True</b> if the objects are equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Implementation does not dereference it.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Implementation does not dereference it.")]
        public static bool operator ==(DAItemValueArguments args1, DAItemValueArguments args2)
        {
            // Also covers both arguments being null, which compare equal.
            if (ReferenceEquals(args1, args2))
                return true;
            // Casts to object so that this null test does not call the operator itself.
            if (((object)args1 == null) || ((object)args2 == null))
                return false;
            // We need to specifically cast to base class; otherwise this method would call itself, until the 
            // stack is exhausted.
            return (
                ((DAItemArguments)args1 == (DAItemArguments)args2) &&
                (object.Equals(args1.valueValue, args2.valueValue))
                );
        }

        /// <summary>
        /// Non-equality operator.
        /// </summary>
        /// <param name="args1">First instance.</param>
        /// <param name="args2">Second instance.</param>
        /// <returns><b>True</b> if the objects are not equal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Implementation does not dereference it.")]
        public static bool operator !=(DAItemValueArguments args1, DAItemValueArguments args2)
        {
            // Defined through == so the two operators cannot disagree.
            return (!(args1 == args2));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The Value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "OPC specification requires object.")]
        public object Value
        {
            get { return valueValue; }
            set { valueValue = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether two instances of <see cref="DAItemValueArguments"/> are equal.
        /// </summary>
        /// <param name="obj">Second instance.</param>
        /// <returns><b>True</b> if the given object is equal to the current object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Follows the guidelines.")]
        [SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals", Justification = "Reference type.")]
        public override bool Equals(object obj)
        {
            // The null test must come first, because obj.GetType() below would throw on null.
            if (obj == null)
                return false;
            // If parameter cannot be cast to DAItemValueArguments, it will be null.
            if (base.GetType() != obj.GetType())
                return false;
            // The exact-type check has already passed, so this cast cannot produce null.
            DAItemValueArguments args = obj as DAItemValueArguments;
            // We need to specifically cast to base class; otherwise this method would call itself, until the 
            // stack is exhausted.
            return (
                ((DAItemArguments)args == (DAItemArguments)this) &&
                (object.Equals(args.valueValue, this.valueValue))
                );
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Starts from the base hash so that the item arguments take part in the hash as they
            // do in Equals.
            int returnValue = base.GetHashCode();
            // A null value adds nothing, so a null Value gives the base hash unchanged.
            if (!object.Equals(valueValue, null))
                returnValue = returnValue ^ valueValue.GetHashCode();
            return returnValue;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// All constructors end here, so any rule later added for Value has one place to go.
        /// </summary>
        private void Construct(object value)
        {
            // The reference is stored as given; a mutable value that changes afterwards also
            // changes equality and hash.
            this.valueValue = value;
        }

        #endregion
    }
}
