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
    /// Encapsulates the native topic parameters structures to get and set the elements.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public sealed partial class EasyDATopicParameters : IDisposable
    {
        /// <summary>
        /// Wraps two native structures. Retrial delay and hysteresis go to the OCK topic
        /// parameters; abandonment and automatic update-rate settings go to the EDA topic
        /// parameters.
        /// </summary>
        private bool m_Own;
        private unsafe COCKTopicParameters* m_pOCKTopicParameters;
        private unsafe CEDATopicParameters* m_pEDATopicParameters;

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor used internally.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        internal unsafe EasyDATopicParameters(COCKTopicParameters* pOCKTopicParameters, CEDATopicParameters* pEDATopicParameters)
        {
            // Both pointers are stored without checks and passed straight to native code, so they
            // must stay valid until disposal.
            m_Own = true;
            m_pOCKTopicParameters = pOCKTopicParameters;
            m_pEDATopicParameters = pEDATopicParameters;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the delay between attempts to reinitialize the topic after a failed attempt.
        ///   Use <c>-1</c> for this parameter to specify "never".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int TopicRetrialDelay
        {
            get
            {
                // 4294967295 (uint.MaxValue) maps back to -1 ("never"); other values are cast to
                // int.
                const uint defaultTopicRetrialDelay = unchecked((uint)-1);
                var value = Module1.COCKTopicParameters_GetTopicRetrialDelay(m_pOCKTopicParameters);
                return (value == defaultTopicRetrialDelay) ? -1 : (int)value;
            }
            set
            {
                // Accepted: 0 to int.MaxValue, or -1. After this check the plain cast below cannot
                // overflow.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.COCKTopicParameters_SetTopicRetrialDelay(m_pOCKTopicParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the negative hysteresis in relative percents of the update rate, from 0 to 100.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float UpdateRateNegativeHysteresis
        {
            get
            {
                return Module1.COCKTopicParameters_GetUpdateRateNegativeHysteresis(m_pOCKTopicParameters);
            }
            set
            {
                // The range is inclusive: 0 and 100 are accepted, while 100.5 or -0.1 throw.
                if ((value < 0) || (value > 100))
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKTopicParameters_SetUpdateRateNegativeHysteresis(m_pOCKTopicParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the positive hysteresis in relative percents of the update rate, from 0 to 100.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float UpdateRatePositiveHysteresis
        {
            get
            {
                return Module1.COCKTopicParameters_GetUpdateRatePositiveHysteresis(m_pOCKTopicParameters);
            }
            set
            {
                // Same inclusive 0..100 range as the negative hysteresis.
                if ((value < 0) || (value > 100))
                    throw new ArgumentOutOfRangeException("value");
                Module1.COCKTopicParameters_SetUpdateRatePositiveHysteresis(m_pOCKTopicParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the minimum amount of time that the topic must be inactive before it is abandoned.
        ///   Use <c>-1</c> to specify "infinite".
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int AbandonIntervalMinimum
        {
            get
            {
                // 4294967295 maps back to -1 ("infinite").
                const uint defaultAbandonIntervalMinimum = unchecked((uint)-1);
                var value = Module1.CEDATopicParameters_GetAbandonIntervalMinimum(m_pEDATopicParameters);
                return (value == defaultAbandonIntervalMinimum) ? -1 : (int)value;
            }
            set
            {
                // 0 and up, or -1.
                if ((value < 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.CEDATopicParameters_SetAbandonIntervalMinimum(m_pEDATopicParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the multiplier used to obtain the amount of time that the topic must be inactive
        ///   before it is abandoned. The value must be at least <c>1</c>.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float AbandonRateMultiplier
        {
            get
            {
                // The native value is converted to float on read; the setter passes the float as
                // given.
                return (float)Module1.CEDATopicParameters_GetAbandonRateMultiplier(m_pEDATopicParameters);
            }
            set
            {
                // 1 itself is accepted. For example, 1.0 passes and 0.99 throws.
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                Module1.CEDATopicParameters_SetAbandonRateMultiplier(m_pEDATopicParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies weight for the automatic speedup of the update rate. The value must not be negative.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float SpeedupWeight
        {
            get
            {
                return (float)Module1.CEDATopicParameters_GetSpeedupWeight(m_pEDATopicParameters);
            }
            set
            {
                // 0 is allowed; only negative weights throw.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.CEDATopicParameters_SetSpeedupWeight(m_pEDATopicParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies weight for the automatic slowdown of the update rate. The value must not be negative.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe float SlowdownWeight
        {
            get
            {
                return (float)Module1.GetSlowDownWeight(m_pEDATopicParameters);
            }
            set
            {
                // 0 is allowed; only negative weights throw, as for SpeedupWeight.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                Module1.SetSlowDownWeight(m_pEDATopicParameters, value);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///   Specifies the fastest update rate that will be used with automatic speedup. One of positive
        ///   values or <c>-1</c>.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int FastestAutomaticUpdateRate
        {
            get
            {
                // 4294967295 maps back to -1.
                const uint defaultFastestAutomaticUpdateRate = unchecked((uint)-1);
                var value = Module1.GetFastestAutomaticUpdateRate(m_pEDATopicParameters);
                return (value == defaultFastestAutomaticUpdateRate) ? -1 : (int)value;
            }
            set
            {
                // 0 is rejected: the value must be positive or -1. For example, 0 throws and 100
                // passes.
                if ((value <= 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.SetFastestAutomaticUpdateRate(m_pEDATopicParameters, unsignedValue);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Specifies the slowest update rate that will be used with automatic slowdown. One of positive
        /// values or <c>-1</c>.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public unsafe int SlowestAutomaticUpdateRate
        {
            get
            {
                var value = Module1.GetSlowestAutomaticUpdateRate(m_pEDATopicParameters);
                // uint.MaxValue is the same 4294967295 that the setter writes for -1.
                return (value == uint.MaxValue) ? -1 : (int)value;
            }
            set
            {
                // Positive or -1 only; 0 throws, as for FastestAutomaticUpdateRate.
                if ((value <= 0) && (value != -1))
                    throw new ArgumentOutOfRangeException("value");
                var unsignedValue = (value == -1) ? unchecked((uint)-1) : (uint)value;
                Module1.SetSlowestAutomaticUpdateRate(m_pEDATopicParameters, unsignedValue);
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
            m_pOCKTopicParameters = null;
            m_pEDATopicParameters = null;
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
        /// Releases the resources used by the current instance of the <see cref="EasyDATopicParameters"/> class.
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
