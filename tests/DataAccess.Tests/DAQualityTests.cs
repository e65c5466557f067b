/*
 * Checks how DAQuality packs quality, substatus and limit into one short. A status choice fixes
 * the quality group. The limit bits survive a later change of quality and substatus. A substatus
 * too wide for its field is rejected.
 */
using System;
using BriviNex.EasyOpc.DataAccess;
using Xunit;

namespace DataAccess.Tests
{
    public class DAQualityTests
    {
        [Fact]
        public void StatusChoiceGivesItsQualityAndKeepsTheLimitBits()
        {
            var good = new DAQuality(DAStatusChoice.GoodNonspecific, DALimitChoice.LimitHigh);
            Assert.True(good.IsGood());
            // The cast to short exposes the raw bit pattern, so this pins the encoding itself and
            // not just the predicates.
            Assert.Equal((short)0xC2, (short)good);
            Assert.Equal(DALimitChoice.LimitHigh, good.LimitBitField);

            // No limit is given here, so only the quality group is checked: EguExceeded falls in
            // the uncertain group, which is neither good nor bad.
            var uncertain = new DAQuality(DAStatusChoice.EguExceeded);
            Assert.True(uncertain.IsUncertain());
            Assert.False(uncertain.IsBad());
            Assert.Equal(DAQualityChoice.Uncertain, uncertain.QualityChoiceBitField);

            var bad = new DAQuality(DAStatusChoice.CommFailure, DALimitChoice.LimitConst);
            Assert.True(bad.IsBad());
            Assert.False(bad.IsUncertain());
            Assert.Equal(DAStatusChoice.CommFailure, bad.StatusBitField);
            Assert.Equal(DALimitChoice.LimitConst, bad.LimitBitField);
        }

        [Fact]
        public void SettingTheQualityKeepsTheLimitBits()
        {
            var quality = new DAQuality(DAStatusChoice.BadNonspecific, DALimitChoice.LimitLow);
            // With no substatus given, the status becomes the nonspecific one of the new quality,
            // as GoodNonspecific's status shows, while LimitLow stays in place.
            quality.SetQualityAndSubStatus(DAQualityChoice.Good);
            Assert.True(quality.IsGood());
            Assert.Equal(DAQuality.GoodNonspecific.StatusBitField, quality.StatusBitField);
            Assert.Equal(DALimitChoice.LimitLow, quality.LimitBitField);

            // The substatus is passed as the short value of a status choice, and the status then
            // reads back as that same choice.
            quality.SetQualityAndSubStatus(DAQualityChoice.Bad, (short)DAStatusChoice.CommFailure);
            Assert.Equal(DAStatusChoice.CommFailure, quality.StatusBitField);
            Assert.Equal(DALimitChoice.LimitLow, quality.LimitBitField);
            // A substatus past the low four bits would reach into the quality bits.
            Assert.Throws<ArgumentOutOfRangeException>(() => quality.SetQualityAndSubStatus(DAQualityChoice.Good, 0x10));
        }
    }
}
