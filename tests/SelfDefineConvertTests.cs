/*
 * Pins the conversions used for timeline positions: one unit is a tenth of a second, a DateTime
 * keeps only the time of day, and FormatString fixes how many fraction digits a time string has.
 */
using System;
using Calvirel.BrabeLor.Utils;
using Xunit;

namespace Calvirel.BrabeLor.CustomerControls.Tests
{
    public class SelfDefineConvertTests
    {
        [Fact]
        public void UnitsConvertToTimeAndBack()
        {
            // 2 units give 0.2 s. The round trip of 123.4 is compared to 6 decimal places to allow
            // for floating-point error.
            Assert.Equal(TimeSpan.FromSeconds(0.2), SelfDefineConvert.ConvertDoubleToTimeSpan(2));
            Assert.Equal(123.4, SelfDefineConvert.ConvertTimeSpanToDouble(SelfDefineConvert.ConvertDoubleToTimeSpan(123.4)), 6);
        }

        [Fact]
        public void DateTimeKeepsOnlyTheTimeOfDayPastOneDay()
        {
            double dayAndOneMinute = SelfDefineConvert.ConvertTimeSpanToDouble(TimeSpan.FromDays(1) + TimeSpan.FromMinutes(1));
            // One day plus one minute comes back as a DateTime whose time of day is just the
            // minute.
            Assert.Equal(TimeSpan.FromMinutes(1), SelfDefineConvert.ConvertDoubleToDateTime(dayAndOneMinute).TimeOfDay);
        }

        [Fact]
        public void FormatStringCutsOrPadsTheFraction()
        {
            // Extra fraction digits are cut, not rounded, so 3456789 gives 345. A missing fraction
            // is padded with zeros, and a leading day part is kept.
            Assert.Equal("00:01:02.345", SelfDefineConvert.FormatString("00:01:02.3456789", 3));
            Assert.Equal("00:01:02.000", SelfDefineConvert.FormatString("00:01:02", 3));
            Assert.Equal("1.00:01:02.500", SelfDefineConvert.FormatString("1.00:01:02.5", 3));
        }
    }
}
