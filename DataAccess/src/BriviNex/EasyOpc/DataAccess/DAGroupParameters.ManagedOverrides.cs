/*
 * Wraps a natively allocated block that holds a group's update rate, percent deadband and locale
 * in a disposable object. Each constructor goes through Construct, which allocates the block and
 * writes the three values through the property setters. Each accessor passes the held pointer to a
 * Module1 helper, so the block is the only storage. Equality and hashing read the values back
 * through the getters.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using static Module1;

namespace BriviNex.EasyOpc.DataAccess
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public unsafe partial class DAGroupParameters: IDisposable
    {
        #region Private fields

        /// <summary>
        /// Set by Construct and reset to null by DisposeInternal; every property accessor hands it
        /// to the Module1 get and set helpers.
        /// </summary>
        private COPCGroupParameters* m_pOPCGroupParameters;

        #endregion


        #region Constructors

        /// <summary>
        /// Deadband and locale both default to 0, so new DAGroupParameters(1000) holds rate 1000,
        /// deadband 0, locale 0.
        /// </summary>
        public DAGroupParameters(int requestedUpdateRate)
        {
            Construct(requestedUpdateRate, 0f, 0u);
        }

        public DAGroupParameters(int requestedUpdateRate, float percentDeadband)
        {
            Construct(requestedUpdateRate, percentDeadband, 0u);
        }

        public DAGroupParameters(int requestedUpdateRate, float percentDeadband, uint locale)
        {
            Construct(requestedUpdateRate, percentDeadband, locale);
        }

        /// <summary>
        /// Allocates the native structure that this instance owns, then sets it through the
        /// properties, so their range checks apply here too. A rejected value frees it again.
        /// </summary>
        private void Construct(int requestedUpdateRate, float percentDeadband, uint locale)
        {
            m_pOPCGroupParameters = (COPCGroupParameters*)malloc(20);
            // The setters run after the block is allocated and can throw, so the catch frees it
            // and then rethrows the original exception.
            try
            {
                RequestedUpdateRate = requestedUpdateRate;
                PercentDeadband = percentDeadband;
                Locale = locale;
            }
            catch
            {
                DisposeInternal();
                throw;
            }
        }

        /// <summary>
        /// Frees the native structure. The pointer is nulled, so the properties then throw.
        /// </summary>
        private void DisposeInternal()
        {
            free(m_pOPCGroupParameters);
            m_pOPCGroupParameters = null;
        }

        #endregion


        #region Public methods related to this instance

        public static bool operator ==(DAGroupParameters gp1, DAGroupParameters gp2)
        {
            if (ReferenceEquals(gp1, gp2))
                return true;
            // The cast to object makes this a reference null test; using == on the typed operands
            // would call this operator again and recurse.
            if ((object)gp1 == null || (object)gp2 == null)
                return false;
            // Compares by value, so two distinct instances with the same locale, rate and deadband
            // are equal; the deadband is compared with exact float equality.
            return (gp1.Locale == gp2.Locale) &&
                (gp1.RequestedUpdateRate == gp2.RequestedUpdateRate) &&
                (gp1.PercentDeadband == gp2.PercentDeadband);
        }

        public static bool operator !=(DAGroupParameters gp1, DAGroupParameters gp2)
        {
            return !(gp1 == gp2);
        }


        public uint Locale
        {
            get
            {
                return GroupParameters_GetLocale(m_pOPCGroupParameters);
            }
            set
            {
                GroupParameters_SetLocale(m_pOPCGroupParameters, value);
            }
        }

        public int RequestedUpdateRate
        {
            get
            {
                return (int) GroupParameters_GetRequestedUpdateRate(m_pOPCGroupParameters);
            }
            set
            {
                // Only positive rates or exactly -1 pass, so 0 or -5 throw. -1 is stored through
                // an unchecked cast as 4294967295, and the getter casts it back to -1.
                if (value <= 0 && value != -1)
                    throw new ArgumentOutOfRangeException("value");
                GroupParameters_SetRequestedUpdateRate(m_pOPCGroupParameters, (uint) value);
            }
        }

        public float PercentDeadband
        {
            get
            {
                return GroupParameters_GetPercentDeadband(m_pOPCGroupParameters);
            }
            set
            {
                // The range is 0 to 100 inclusive: 100 is accepted and 100.5 throws.
                if (value < 0.0 || value > 100.0)
                    throw new ArgumentOutOfRangeException("value");
                GroupParameters_SetPercentDeadband(m_pOPCGroupParameters, value);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a derived instance never equals a base
            // instance even with identical values; the rest defers to operator ==.
            if ((obj == null) || (GetType() != obj.GetType()))
                return false;
            return ((obj as DAGroupParameters) == this);
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the same three values that operator == compares, so equal
            // instances hash alike.
            return Locale.GetHashCode() ^ RequestedUpdateRate.GetHashCode() ^
                PercentDeadband.GetHashCode();
        }

        #endregion


        #region Protected methods related to this class
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // Only the disposing path frees the block; a call with false releases nothing.
            if (isDisposing)
            {
                // Release instance
                DisposeInternal();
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
