#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc.DataAccess
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Encapsulates the native machine parameters structures to get and set their values.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public partial class DAMachineParameters : IDisposable
    {
        /// <summary>
        /// All values live in native structures; each property forwards straight to a native getter
        /// or setter, so nothing is cached here and every read returns the current native value.
        /// </summary>
        private bool m_Own;
        private unsafe CMachineParameters* m_pMachineParameters;
        private unsafe COCKMachineParameters* m_pOCKMachineParameters;

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor used internally.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        internal unsafe DAMachineParameters(CMachineParameters* pMachineParameters, COCKMachineParameters* pOCKMachineParameters)
        {
            m_Own = true;
            // The pointers are stored without checks and every accessor passes them to native
            // code, so they must stay valid until this wrapper is disposed.
            m_pMachineParameters = pMachineParameters;
            m_pOCKMachineParameters = pOCKMachineParameters;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the delay between attempts to reconnect the machine. Use <c>-1</c> for this parameter
        ///   to specify "never".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int MachineReconnectDelay
        {
            get
            {
                // The unsigned delay is reinterpreted as int, so the stored 4294967295 reads back
                // as -1 ("never") in the default unchecked context, matching what the setter
                // accepts.
                return (int)Module1.CMachineParameters_GetMachineReconnectDelay(m_pMachineParameters);
            }
            set
            {
                // Accepted: 0 to int.MaxValue, or the single sentinel -1. For example, -2 throws
                // before anything reaches native code.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                // The unchecked cast turns -1 into 4294967295 (uint.MaxValue); non-negative values
                // pass through unchanged.
                Module1.CMachineParameters_SetMachineReconnectDelay(m_pMachineParameters, unchecked((uint)value));
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the COM execution context used when instantiating objects on the machine.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe uint ExecutionContext
        {
            get
            {
                // The raw pointer cast applies no offset, so this relies on the COM instantiation
                // parameters starting at the same address as the machine parameters structure.
                return Module1.CComInstantiationParameters_GetExecutionContext((CComInstantiationParameters*)m_pOCKMachineParameters);
            }
            set
            {
                Module1.CComInstantiationParameters_SetExecutionContext((CComInstantiationParameters*)m_pOCKMachineParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies whether a proxy blanket callback is installed that overrides DCOM security
        ///   on connections to the machine.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public unsafe bool TurnOffActivationSecurity
        {
            // The bool is declared as one byte for marshaling, the same as the setter below.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reports true for any installed callback, not only the one the setter installs.
                return (Module1.CComInstantiationParameters_GetCoSetProxyBlanketCallback((CComInstantiationParameters*)m_pOCKMachineParameters) != null);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // true installs the callback returned by oledb_CoSetProxyBlanketPatch; false
                // clears it with null, after which the getter reads false.
                if (value)
                    Module1.CComInstantiationParameters_SetCoSetProxyBlanketCallback(
                        (CComInstantiationParameters*)m_pOCKMachineParameters, Module1.oledb_CoSetProxyBlanketPatch());
                else
                    Module1.CComInstantiationParameters_SetCoSetProxyBlanketCallback((CComInstantiationParameters*)m_pOCKMachineParameters, null);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies whether OPC servers should be browsed using OPC data access categories.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe bool BrowseViaCategories
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.GetBrowseViaCategories(m_pOCKMachineParameters);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.SetBrowseViaCategories(m_pOCKMachineParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies whether OPC servers should be browsed from the registry.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe bool BrowseFromRegistry
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.GetBrowseFromRegistry(m_pOCKMachineParameters);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.SetBrowseFromRegistry(m_pOCKMachineParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Drops the pointers to the native structures, which the engine owns and frees; the properties
        /// then throw.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        private unsafe void ReleaseNativeParameters()
        {
            m_pMachineParameters = null;
            m_pOCKMachineParameters = null;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Called from the <see cref="Dispose()"/> method to release native resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> when called from <see cref="Dispose()"/>.</param>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When disposing is false nothing is released, so native release happens only through
            // an explicit Dispose call.
            if (disposing)
                ReleaseNativeParameters();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Releases the resources used by the current instance of the <see cref="DAMachineParameters"/> class.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public void Dispose()
        {
            Dispose(true);
            // The native parameters are already released here, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
