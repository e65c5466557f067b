#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using BriviNex.EasyOpc;

namespace BriviNex.EasyOpc.DataAccess
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Encapsulates the native client parameters structures that are used to pass parameters
    /// to the OCK OPC DA Engine.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public sealed partial class EasyDAClientParameters : IDisposable
    {
        /// <summary>
        /// Holds three native structures. The two reconnect and status properties use the abstract
        /// client parameters, ExecutionContext and TurnOffActivationSecurity use the client
        /// parameters, and the rest use the OCK client parameters.
        /// </summary>
        private bool m_Own;
        private unsafe CAbstractClientParameters* m_pAbstractClientParameters;
        private unsafe CClientParameters* m_pClientParameters;
        private unsafe COCKClientParameters* m_pOCKClientParameters;

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor used internally.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        internal unsafe EasyDAClientParameters(CAbstractClientParameters* pAbstractClientParameters, CClientParameters* pClientParameters, COCKClientParameters* pOCKClientParameters)
        {
            // All three pointers are stored without checks and passed straight to native code, so
            // each must stay valid until disposal.
            m_pAbstractClientParameters = pAbstractClientParameters;
            m_pClientParameters = pClientParameters;
            m_pOCKClientParameters = pOCKClientParameters;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the delay between attempts to reconnect the client to the OPC server. Use <c>-1</c>
        ///   to specify "never".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int ClientReconnectDelay
        {
            get
            {
                // 4294967295 (uint.MaxValue) is the sentinel for -1 ("never").
                const uint defaultClientReconnectDelay = unchecked((uint)-1);
                var value = Module1.GetSendTimeout(m_pAbstractClientParameters);
                // Other values are cast to int; the setter below writes only 0..int.MaxValue or
                // that sentinel.
                return (value == defaultClientReconnectDelay) ? -1 : (int)value;
            }
            set
            {
                // Accepted: 0 to int.MaxValue, or -1. For example, -3 throws.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                // After the range check, value is 0 or above whenever this plain cast runs, so it
                // cannot overflow even in a checked context; only -1 takes the unchecked branch.
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.SetConnectTimeout(m_pAbstractClientParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies how often the status of the server is checked. Use <c>-1</c> to specify "never".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int ServerStatusCheckPeriod
        {
            get
            {
                const uint defaultServerStatusCheckPeriod = unchecked((uint)-1);
                // 4294967295 maps back to -1 ("never").
                var value = Module1.GetReceiveTimeout(m_pAbstractClientParameters);
                return (value == defaultServerStatusCheckPeriod) ? -1 : (int)value;
            }
            set
            {
                // 0 and up, or -1.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.SetStatusCheckPeriod(m_pAbstractClientParameters, unsignedValue);
            }
        }


        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies the COM execution context used when instantiating the OPC server.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe uint ExecutionContext
        {
            get
            {
                // The raw pointer cast applies no offset, so this relies on the COM instantiation
                // parameters starting at the same address as the client parameters.
                return Module1.CComInstantiationParameters_GetExecutionContext((CComInstantiationParameters*)m_pClientParameters);
            }
            set
            {
                Module1.CComInstantiationParameters_SetExecutionContext((CComInstantiationParameters*)m_pClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies whether a proxy blanket callback is installed that overrides DCOM security
        ///   on connections to the OPC server.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public unsafe bool TurnOffActivationSecurity
        {
            // The bool is declared as one byte for marshaling, the same as the setter below.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Any non-null callback reads as true, whichever callback it is.
                return (Module1.CComInstantiationParameters_GetCoSetProxyBlanketCallback((CComInstantiationParameters*)m_pClientParameters) != null);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // true installs the callback returned by oledb_CoSetProxyBlanketPatch; false
                // stores null, so the getter then reads false.
                if (value)
                    Module1.CComInstantiationParameters_SetCoSetProxyBlanketCallback(
                        (CComInstantiationParameters*)m_pClientParameters, Module1.oledb_CoSetProxyBlanketPatch());
                else
                    Module1.CComInstantiationParameters_SetCoSetProxyBlanketCallback((CComInstantiationParameters*)m_pClientParameters, null);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the interval timeout for topic processing. One of positive values or <c>-1</c>
        ///   for "infinite".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int TopicProcessingIntervalTimeout
        {
            get
            {
                // 4294967295 maps back to -1 ("infinite").
                const uint defaultTopicProcessingIntervalTimeout = unchecked((uint)-1);
                var value = Module1.COCKClientParameters_GetTopicProcessingIntervalTimeout(m_pOCKClientParameters);
                return (value == defaultTopicProcessingIntervalTimeout) ? -1 : (int)value;
            }
            set
            {
                // Unlike the delays, 0 is rejected here: the value must be positive or -1. For
                // example, 0 throws and 1 passes.
                if ((value <= 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.COCKClientParameters_SetTopicProcessingIntervalTimeout(m_pOCKClientParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the total timeout for topic processing. One of positive values or <c>-1</c>
        ///   for "infinite".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int TopicProcessingTotalTimeout
        {
            get
            {
                const uint defaultTopicProcessingTotalTimeout = unchecked((uint)-1);
                // 4294967295 maps back to -1 ("infinite").
                var value = Module1.COCKClientParameters_GetTopicProcessingTotalTimeout(m_pOCKClientParameters);
                return (value == defaultTopicProcessingTotalTimeout) ? -1 : (int)value;
            }
            set
            {
                // Positive or -1 only; 0 throws, as for the interval timeout.
                if ((value <= 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.COCKClientParameters_SetTopicProcessingTotalTimeout(m_pOCKClientParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies how many "buckets" per decade in logarithmic scale to use to map percent deadband
        ///   to internal representation. The value must be positive.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float PercentDeadbandBucketsPerDecade
        {
            get
            {
                return Module1.COCKClientParameters_GetPercentDeadbandBucketsPerDecade(m_pOCKClientParameters);
            }
            set
            {
                // Must be strictly positive: 0 and negatives throw. Because the type is float,
                // fractional values such as 2.5 are accepted.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKClientParameters_SetPercentDeadbandBucketsPerDecade(m_pOCKClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies how many "buckets" per decade in logarithmic scale to use to map update rate
        ///   to internal representation. The value must be positive.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float UpdateRateBucketsPerDecade
        {
            get
            {
                return Module1.COCKClientParameters_GetUpdateRateBucketsPerDecade(m_pOCKClientParameters);
            }
            set
            {
                // Same rule as the percent deadband buckets: strictly positive, and fractions
                // allowed.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKClientParameters_SetUpdateRateBucketsPerDecade(m_pOCKClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies for how long should the engine wait before new reconnect attempt after regular
        ///   reconnect attempt fails. Use <c>-1</c> to specify "never".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int ServerFailedReconnectDelay
        {
            get
            {
                const uint defaultServerFailedReconnectDelay = unchecked((uint)-1);
                // 4294967295 maps back to -1 ("never").
                var value = Module1.COCKClientParameters_GetServerFailedReconnectDelay(m_pOCKClientParameters);
                return (value == defaultServerFailedReconnectDelay) ? -1 : (int)value;
            }
            set
            {
                // 0 is accepted here, unlike the topic processing timeouts; -1 is the only
                // negative allowed.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.COCKClientParameters_SetServerFailedReconnectDelay(m_pOCKClientParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies for how long should the engine wait before new reconnect attempt after server
        ///   notifies client about shutting down. <c>-1</c> is also accepted.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int ServerShutdownReconnectDelay
        {
            get
            {
                // There is no explicit sentinel check. The stored 4294967295 still reads as -1
                // because the cast reinterprets the bits in the default unchecked context, so
                // values round-trip with the setter.
                return (int)Module1.COCKClientParameters_GetServerShutdownReconnectDelay(m_pOCKClientParameters);
            }
            set
            {
                // 0 and up, or -1.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                // -1 is stored as 4294967295; other accepted values are stored unchanged.
                Module1.COCKClientParameters_SetServerShutdownReconnectDelay(m_pOCKClientParameters, unchecked((uint)value));
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies whether to treat element names passed to the server as case sensitive or not.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe bool ElementNameCaseSensitive
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Any non-zero native value reads as true.
                return Module1.COCKClientParameters_GetElementNameCaseSensitive(m_pOCKClientParameters) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.COCKClientParameters_SetElementNameCaseSensitive(m_pOCKClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the size of the queue of requests to a topic. The value must be positive.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int TopicRequestQueueSize
        {
            get
            {
                return Module1.COCKClientParameters_GetTopicRequestQueueSize(m_pOCKClientParameters);
            }
            set
            {
                // Must be at least 1; 0 is rejected here, unlike DefaultEventQueueSize, which
                // allows it.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKClientParameters_SetTopicRequestQueueSize(m_pOCKClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the size of the queue of link callback events. The value must be positive.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int LinkCallbackQueueSize
        {
            get
            {
                return Module1.COCKClientParameters_GetLinkCallbackQueueSize(m_pOCKClientParameters);
            }
            set
            {
                // Must be at least 1; 0 and negatives throw.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKClientParameters_SetLinkCallbackQueueSize(m_pOCKClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the size of the queue of responses from a topic. The value must be positive.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int TopicResponseQueueSize
        {
            get
            {
                return Module1.COCKClientParameters_GetTopicResponseQueueSize(m_pOCKClientParameters);
            }
            set
            {
                // Must be at least 1; 0 and negatives throw.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKClientParameters_SetTopicResponseQueueSize(m_pOCKClientParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies how many child nodes should be retrieved from the server at once when browsing.
        ///   The value must be positive.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int BrowseNodesChunk
        {
            get
            {
                return Module1.COCKClientParameters_GetBrowseNodesChunk(m_pOCKClientParameters);
            }
            set
            {
                // At least one node per chunk; 0 would throw.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKClientParameters_SetBrowseNodesChunk(m_pOCKClientParameters, value);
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
            m_pAbstractClientParameters = null;
            m_pClientParameters = null;
            m_pOCKClientParameters = null;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Called from the <see cref="Dispose()"/> method to release native resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> when called from <see cref="Dispose()"/>.</param>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // This method is not virtual because the class is sealed. Nothing is released when
            // disposing is false.
            if (disposing)
                ReleaseNativeParameters();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Releases the resources used by the current instance of the <see cref="EasyDAClientParameters"/> class.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
