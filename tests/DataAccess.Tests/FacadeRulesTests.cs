/*
 * Checks rules the data-access facade types enforce without any server. Group parameters keep
 * their values, refuse out-of-range ones and keep the old value after a refused set. Group
 * parameters, VTQs and item arguments compare by their values. Requested and filtered data types
 * must fit in a variant. A VTQ has a value unless its quality is bad and it carries no value.
 */
using System;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.DataAccess;
using Xunit;

namespace DataAccess.Tests
{
    public class FacadeRulesTests
    {
        [Fact]
        public void GroupParametersKeepTheirValuesNativelyAndRefuseOutOfRangeOnes()
        {
            // DAGroupParameters is disposable, so each instance is disposed at the end of its
            // block; a later test shows that reads fail once it is disposed.
            using (var parameters = new DAGroupParameters(-1))
            {
                // -1 ("infinite") goes through the native uint and back; deadband and locale default to 0.
                Assert.Equal(-1, parameters.RequestedUpdateRate);
                Assert.Equal(0f, parameters.PercentDeadband);
                Assert.Equal(0u, parameters.Locale);
            }
            using (var parameters = new DAGroupParameters(1000, 2.5f, 1033))
            {
                Assert.Equal(1000, parameters.RequestedUpdateRate);
                Assert.Equal(2.5f, parameters.PercentDeadband);
                Assert.Equal(1033u, parameters.Locale);
                // A deadband above 100 is refused.
                Assert.Throws<ArgumentOutOfRangeException>(() => parameters.PercentDeadband = 100.5f);
                // The refused set leaves the earlier 2.5 in place, so the check runs before
                // anything is stored.
                Assert.Equal(2.5f, parameters.PercentDeadband);
            }
            // An update rate of 0 is refused, while -1 was accepted above.
            Assert.Throws<ArgumentOutOfRangeException>(() => new DAGroupParameters(0));
            // The deadband is checked at the low end too: -0.1 throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new DAGroupParameters(1000, -0.1f));
        }

        [Fact]
        public void GroupParametersCompareTheirValuesAndFailOnceDisposed()
        {
            var a = new DAGroupParameters(1000, 5f);
            var b = new DAGroupParameters(1000, 5f);
            // c differs from a only in its locale (1033 against the default 0), so the locale
            // takes part in equality.
            var c = new DAGroupParameters(1000, 5f, 1033);
            Assert.True(a == b);
            // Equal instances must give equal hash codes.
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(a != c);
            a.Dispose();
            // After Dispose a read throws ArgumentException rather than returning a stale value.
            Assert.Throws<ArgumentException>(() => a.Locale);
            // b and c are not in using blocks, so they are disposed by hand.
            b.Dispose();
            c.Dispose();
        }

        [Fact]
        public void VtqsAndItemArgumentsCompareTheirValuesAndStates()
        {
            var time = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var quality = new DAQuality(DAStatusChoice.GoodNonspecific);
            // Each value is boxed on its own.
            Assert.True(new DAVtq(1520.5, time, quality) == new DAVtq(1520.5, time, quality));
            // The same time and quality with a different value make the VTQs unequal.
            Assert.False(new DAVtq(1520.5, time, quality) == new DAVtq(1521.0, time, quality));

            var server = new ServerDescriptor("", "VelnoZa.MBus.2");
            var item = new DAItemDescriptor("Channel1.Meter1.Energy");
            var energy = new DAItemArguments(server, item, "energy");
            var volume = new DAItemArguments(server, item, "volume");
            // Same server and item but a different state object make the arguments unequal,
            // checked through both == and Equals.
            Assert.False(energy == volume);
            Assert.False(energy.Equals(volume));
            // A separate instance with an equal state string compares equal.
            Assert.True(energy.Equals(new DAItemArguments(server, item, "energy")));
        }

        [Fact]
        public void RequestedDataTypesMustFitInAVariant()
        {
            // Array combined with R8 is an accepted requested type, passed here as a raw short.
            var descriptor = new DAItemDescriptor("Meter1.Volume", (short)(VarType.Array | VarType.R8));
            // The Vector flag is refused in the constructor.
            Assert.Throws<ArgumentOutOfRangeException>(() => new DAItemDescriptor("Meter1.Volume", VarType.Vector | VarType.R8));
            // FileTime is refused through the setter as well, and the earlier type is kept.
            Assert.Throws<ArgumentOutOfRangeException>(() => descriptor.RequestedDataType = VarType.FileTime);
            Assert.Equal((short)(VarType.Array | VarType.R8), (short)descriptor.RequestedDataType);

            var filter = new DANodeFilter();
            // The node filter allows ByRef combined with Variant but refuses a Vector type,
            // keeping the earlier filter.
            filter.DataTypeFilter = VarType.ByRef | VarType.Variant;
            Assert.Throws<ArgumentOutOfRangeException>(() => filter.DataTypeFilter = VarType.Vector | VarType.I4);
            Assert.Equal((short)(VarType.ByRef | VarType.Variant), (short)filter.DataTypeFilter);
        }

        [Fact]
        public void OnlyABadQualityWithoutALastKnownValueCarriesNoValue()
        {
            Assert.True(new DAVtq(21.5, new DAQuality(DAStatusChoice.GoodNonspecific)).HasValue());
            // Good, last-usable and last-known qualities all count as carrying a value.
            Assert.True(new DAVtq(21.5, new DAQuality(DAStatusChoice.LastUsable)).HasValue());
            Assert.True(new DAVtq(21.5, new DAQuality(DAStatusChoice.LastKnown)).HasValue());
            // A communication failure with a null value is the case that carries none.
            Assert.False(new DAVtq(null, new DAQuality(DAStatusChoice.CommFailure)).HasValue());
        }
    }
}
