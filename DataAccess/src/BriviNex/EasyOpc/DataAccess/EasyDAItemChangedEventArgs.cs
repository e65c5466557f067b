using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Represents an advise event for EasyDAItemChanged event.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class EasyDAItemChangedEventArgs: EventArgs
    {
        // General fields
        private int handleValue;
        /// <summary>
        /// These reference fields stay null until their setters run. Since the setters reject null,
        /// a field that has been set can never return to null.
        /// </summary>
        private ServerDescriptor serverDescriptorValue;
        private DAItemDescriptor itemDescriptorValue;
        private DAGroupParameters groupParametersValue;
        private object stateValue;

        // Exception-specific fields
        private Exception exceptionValue;

        // Value-specific fields
        private DAVtq vtqValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EasyDAItemChangedEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets the exception that caused the event.
        /// </summary>
        public Exception Exception
        {
            // Returns null while no exception has been assigned.
            get { return this.exceptionValue; }
            set
            {
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                this.exceptionValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the group parameters that apply to the event.
        /// </summary>
        public DAGroupParameters GroupParameters
        {
            get { return this.groupParametersValue; }
            set
            {
                // object.Equals(value, null) checks the reference itself and bypasses any ==
                // operator the parameter type may overload.
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                this.groupParametersValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the handle that has been returned.
        /// </summary>
        public int Handle
        {
            // No validation is made; 0 is both the default and a legal value.
            get { return this.handleValue; }
            set { this.handleValue = value; }
        }

        /// <summary>
        /// Gets or sets the item descriptor.
        /// </summary>
        public DAItemDescriptor ItemDescriptor
        {
            get { return this.itemDescriptorValue; }
            set
            {
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                this.itemDescriptorValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the server descriptor.
        /// </summary>
        public ServerDescriptor ServerDescriptor
        {
            get { return this.serverDescriptorValue; }
            set
            {
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                this.serverDescriptorValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the method-call specific state that has been originally supplied.
        /// </summary>
        public object State
        {
            get { return this.stateValue; }
            // Unlike the other reference properties, State accepts null and hands back whatever
            // the caller supplied.
            set { this.stateValue = value; }
        }

        /// <summary>
        /// Gets or sets the value and quality returned.
        /// </summary>
        public DAVtq Vtq
        {
            get { return this.vtqValue; }
            set
            {
                if (object.Equals(value, null))
                    throw new ArgumentNullException("value");
                this.vtqValue = value;
            }
        }

        /// <summary>
        /// Determines whether two object instances are equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public sealed override bool Equals(object obj)
        {
            EasyDAItemChangedEventArgs other;
            // The && chain short-circuits. The "as" assignment runs only after the null and
            // exact-type checks pass, so "other" is never null when its fields are read. The
            // object-typed State is compared with object.Equals, so equal boxed values match; the
            // Exception field is compared with ==, which for its static type is reference identity.
            return (obj != null) &&
                   (this.GetType() == obj.GetType()) &&
                   ((other = obj as EasyDAItemChangedEventArgs).handleValue == this.handleValue) &&
                   (other.serverDescriptorValue == this.serverDescriptorValue) &&
                   (other.itemDescriptorValue == this.itemDescriptorValue) &&
                   (other.groupParametersValue == this.groupParametersValue) &&
                   (object.Equals(other.stateValue, this.stateValue)) &&
                   (other.exceptionValue == this.exceptionValue) &&
                   (other.vtqValue == this.vtqValue);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public sealed override int GetHashCode()
        {
            // The hash XORs the handle with each field's hash, and a null field contributes 0. For
            // example, handle 5 with every other field null hashes to 5. All properties are
            // settable, so the hash changes after mutation. An instance should not be changed
            // while it sits in a hash-based collection.
            return
                this.handleValue ^
                (object.Equals(this.serverDescriptorValue, null) ? 0 : this.serverDescriptorValue.GetHashCode()) ^
                (object.Equals(this.itemDescriptorValue, null) ? 0 : this.itemDescriptorValue.GetHashCode()) ^
                (object.Equals(this.groupParametersValue, null) ? 0 : this.groupParametersValue.GetHashCode()) ^
                (object.Equals(this.stateValue, null) ? 0 : this.stateValue.GetHashCode()) ^
                (object.Equals(this.exceptionValue, null) ? 0 : this.exceptionValue.GetHashCode()) ^
                (object.Equals(this.vtqValue, null) ? 0 : this.vtqValue.GetHashCode());
        }
    }
}
