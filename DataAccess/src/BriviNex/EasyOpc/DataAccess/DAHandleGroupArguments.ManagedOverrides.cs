/*
 * Pairs a client handle, kept by the HandleArguments base, with a DAGroupParameters instance that
 * this object disposes. Constructors either build a fresh DAGroupParameters from a rate and
 * deadband or adopt one the caller supplies, by reference, after a null check. Equality combines
 * the base comparison with a value comparison of the parameters. Dispose(true) disposes whatever
 * parameters object is held at that moment.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc.DataAccess
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DAHandleGroupArguments : HandleArguments, IDisposable
    {
        #region Private methods related to component fields

        /// <summary>
        /// Held by reference and never copied: the object given to a constructor or the setter is
        /// the caller's own, and Dispose on this class disposes it.
        /// </summary>
        private DAGroupParameters groupParametersValue;

        #endregion


        #region Constructors, instance initializers, and finalizer

        /// <summary>
        /// Initializing constructor
        /// </summary>
        /// <param name="args">A source argument structure.</param>
        public DAHandleGroupArguments(DAHandleGroupArguments args)
            : base(args)
        {
            // Takes the source's parameters object rather than a copy, so both argument objects
            // share one native block and disposing either one frees it for both.
            Construct(args.GroupParameters);
        }

        /// <summary>
        /// Constructor that specifies the Client handle and the requested update rate
        /// </summary>
        public DAHandleGroupArguments(int handle, int requestedUpdateRate)
            : base(handle)
        {
            // default(float) is 0, so this gives deadband 0 and locale 0. An invalid rate makes
            // the DAGroupParameters constructor throw ArgumentOutOfRangeException, which leaves
            // this constructor.
            Construct(requestedUpdateRate, default(float));
        }

        /// <summary>
        /// Constructor that specifies the Client handle, the requested update rate, and percent deadband
        /// </summary>
        public DAHandleGroupArguments(int handle, int requestedUpdateRate, float percentDeadband)
            : base(handle)
        {
            Construct(requestedUpdateRate, percentDeadband);
        }

        /// <summary>
        /// Constructor that specifies the handle and collection of group parameters
        /// </summary>
        public DAHandleGroupArguments(int handle, DAGroupParameters groupParameters)
            : base(handle)
        {
            Construct(groupParameters);
        }

        /// <summary>
        /// Constructor that specifies the handle, collection of group parameters and user state
        /// </summary>
        public DAHandleGroupArguments(int handle, DAGroupParameters groupParameters, object state)
            : base(handle, state)
        {
            Construct(groupParameters);
        }
        private void DisposeGroupParameters()
        {
            groupParametersValue.Dispose();
        }
        #endregion


        #region Public methods related to this instance

        public static bool operator ==(DAHandleGroupArguments args1, DAHandleGroupArguments args2)
        {
            if (ReferenceEquals(args1, args2))
                return true;
            if ((object)args1 == null || (object)args2 == null)
                return false;
            // The casts pick the HandleArguments equality for the base part instead of recursing
            // into this operator. The parameters then go through DAGroupParameters ==, which
            // compares values, not references.
            return (args1 as HandleArguments == args2 as HandleArguments) &&
                (args1.groupParametersValue == args2.groupParametersValue);
        }

        public static bool operator !=(DAHandleGroupArguments args1, DAHandleGroupArguments args2)
        {
            return !(args1 == args2);
        }


        public DAGroupParameters GroupParameters
        {
            get { return groupParametersValue; }
            set
            {
                // No null check and no disposal of the previous object; only the object held when
                // Dispose runs is disposed.
                groupParametersValue = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            DAHandleGroupArguments wantedObj = null;
            // The runtime types must match exactly before any comparison; base.GetType() returns
            // the same runtime type as GetType().
            if ((obj == null) || (base.GetType() != obj.GetType()))
                return false;
            wantedObj = obj as DAHandleGroupArguments;
            // The HandleArguments cast on one operand selects the base equality; the parameters
            // are then compared by value, as in operator ==.
            return ((wantedObj as HandleArguments == this) &&
                (wantedObj.groupParametersValue == groupParametersValue));
        }

        public override int GetHashCode()
        {
            // XORs the base hash with the parameters' value-based hash.
            return base.GetHashCode() ^ groupParametersValue.GetHashCode();
        }

        #endregion


        #region Private methods related to this class

        private void Construct(int requestedUpdateRate, float percentDeadband)
        {
            groupParametersValue = new DAGroupParameters(requestedUpdateRate, percentDeadband);
        }

        private void Construct(DAGroupParameters groupParameters)
        {
            // Static object.Equals avoids the overloaded DAGroupParameters ==; here it is true
            // only when the argument is null.
            if (object.Equals(groupParameters, null))
                throw new ArgumentNullException("groupParameters");
            groupParametersValue = groupParameters;
        }
        #endregion


        #region Protected methods related to this class
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // With false nothing is released; only the explicit Dispose path disposes the held
            // parameters.
            if (isDisposing)
            {
                // Dispose managed fields
                DisposeGroupParameters();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
