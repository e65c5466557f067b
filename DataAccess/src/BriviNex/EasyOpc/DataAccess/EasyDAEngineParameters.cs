#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace BriviNex.EasyOpc.DataAccess
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Encapsulates native <c>CEDAEngineParameters</c> structure that is used to pass parameters
    /// of the underlying OCK OPC DA Engine.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public partial class EasyDAEngineParameters : DAConsumerParameters, IDisposable
    {
        /// <summary>
        /// Wraps one native engine parameters structure. Every setter rejects out-of-range values
        /// before the native call, so the structure never receives them from this class.
        /// </summary>
        private bool m_Own;
        private unsafe CEDAEngineParameters* m_pEDAEngineParameters;

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor used internally.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        internal unsafe EasyDAEngineParameters(CEDAEngineParameters* pEDAEngineParameters)
        {
            // Stored without checks; every accessor dereferences it through native calls, so it
            // must remain valid until disposal.
            m_pEDAEngineParameters = pEDAEngineParameters;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies maximum time a client is kept in the client cache after it becomes unreferenced.
        /// <para><c>-1</c> means infinity.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public unsafe int MaxClientAge
        {
            get
            {
                // The native side stores "infinity" as 4294967295 (uint.MaxValue); only that value
                // maps to -1.
                const uint defaultLruAge = unchecked((uint)-1);
                var maxClientAge = Module1.CEDAEngineParameters_GetMaxClientAge(m_pEDAEngineParameters);
                // Other values are cast to int. The setter only ever writes 0..int.MaxValue or the
                // sentinel, so values written here never read back negative.
                return (maxClientAge == defaultLruAge) ? -1 : (int)maxClientAge;
            }
            set
            {
                // Accepted: 0 to int.MaxValue, or -1. For example, -5 throws, while 0 and 60000
                // pass.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                // Both branches give the same bits: -1 becomes 4294967295 and 30000 stays 30000.
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : unchecked((uint)value);
                Module1.CEDAEngineParameters_SetMaxClientAge(m_pEDAEngineParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies maximum time a topic is kept in the topic cache after it becomes unreferenced.
        /// <para><c>-1</c> means infinity.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int MaxTopicAge
        {
            get
            {
                // Same sentinel mapping as MaxClientAge: 4294967295 reads as -1.
                const uint defaultLruAge = unchecked((uint)-1);
                var maxTopicAge = Module1.CEDAEngineParameters_GetMaxTopicAge(m_pEDAEngineParameters);
                return (maxTopicAge == defaultLruAge) ? -1 : (int)maxTopicAge;
            }
            set
            {
                // Same range as MaxClientAge: 0 and up, or -1.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : unchecked((uint)value);
                Module1.CEDAEngineParameters_SetMaxTopicAge(m_pEDAEngineParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies maximum number of clients kept in the client cache.
        /// <para><c>0</c> means none.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int ClientLruSize
        {
            get
            {
                return Module1.CEDAEngineParameters_GetClientLruSize(m_pEDAEngineParameters);
            }
            set
            {
                // 0 is allowed and means none are kept; only negative counts throw.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.CEDAEngineParameters_SetClientLruSize(m_pEDAEngineParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies maximum number of topics kept in the topic cache.
        /// <para><c>0</c> means none.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int TopicLruSize
        {
            get
            {
                return Module1.CEDAEngineParameters_GetTopicLruSize(m_pEDAEngineParameters);
            }
            set
            {
                // 0 is allowed, as for ClientLruSize; negatives throw.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.CEDAEngineParameters_SetTopicLruSize(m_pEDAEngineParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies how often the caches are garbage-collected.
        /// <para>-1 means infinity.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int GarbageCollectionPeriod
        {
            get
            {
                var value = Module1.CEDAEngineParameters_GetGarbageCollectionPeriod(m_pEDAEngineParameters);
                // uint.MaxValue is the same 4294967295 that the setter writes for -1.
                return (value == uint.MaxValue) ? -1 : (int)value;
            }
            set
            {
                // 0 and up, or -1; -2 and below throw.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : unchecked((uint)value);
                Module1.CEDAEngineParameters_SetGarbageCollectionPeriod(m_pEDAEngineParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies how often the automatic update rate is adjusted.
        /// <para>-1 means infinity.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int AutoAdjustmentPeriod
        {
            get
            {
                var value = Module1.CEDAEngineParameters_GetAutoAdjustmentPeriod(m_pEDAEngineParameters);
                // 4294967295 reads as -1; any other value is cast to int.
                return (value == uint.MaxValue) ? -1 : (int)value;
            }
            set
            {
                // 0 and up, or -1.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : unchecked((uint)value);
                Module1.CEDAEngineParameters_SetAutoAdjustmentPeriod(m_pEDAEngineParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies for how long a worker thread waits in case there is nothing to do.
        /// <para>-1 means infinity.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int WorkerSleepDelay
        {
            get
            {
                var value = Module1.CEDAEngineParameters_GetWorkerSleepDelay(m_pEDAEngineParameters);
                // 4294967295 reads as -1 (infinite wait); any other value is cast to int.
                return (value == uint.MaxValue) ? -1 : (int)value;
            }
            set
            {
                // 0 and up, or -1.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : unchecked((uint)value);
                Module1.CEDAEngineParameters_SetWorkerSleepDelay(m_pEDAEngineParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies the default size of the event queue.
        /// <para>Value: Maximum queue size. It is valid to use 0.</para>
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int DefaultEventQueueSize
        {
            get
            {
                return Module1.CEDAEngineParameters_GetDefaultEventQueueSize(m_pEDAEngineParameters);
            }
            set
            {
                // 0 is a valid queue size; only negatives throw.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.CEDAEngineParameters_SetDefaultEventQueueSize(m_pEDAEngineParameters, value);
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
            m_pEDAEngineParameters = null;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Called from the <see cref="Dispose()"/> method to release native resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> when called from <see cref="Dispose()"/>.</param>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Nothing is released when disposing is false; release happens only through Dispose().
            if (disposing)
                ReleaseNativeParameters();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Releases the resources used by the current instance of the <see cref="EasyDAEngineParameters"/> class.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
