/*
 * Checks TransferCalculator's arithmetic by moving its private clock fields back through
 * reflection, so elapsed time is exact without sleeping. Each test starts a transfer with a total,
 * reports bytes, and reads the percentage, the rate in bytes per second and the seconds left.
 */
using System;
using System.Reflection;
using MITETOR.WebCommunity.Core.Model;
using Xunit;

namespace Suite.Tests.P025
{
    public class TransferCalculatorTests
    {
        // Moves a private clock field back, so the calculator sees the given elapsed time.
        static void SetTime(TransferCalculator calc, string field, double secondsAgo)
        {
            // The field name must match a private instance field; for any other name GetField
            // returns null and the SetValue call throws.
            typeof(TransferCalculator).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(calc, DateTime.Now.AddSeconds(-secondsAgo));
        }

        [Fact]
        public void ProgressRateAndTimeLeftFollowBytesAndElapsedSeconds()
        {
            var calc = new TransferCalculator();
            calc.Start(10000);
            calc.ReportTransferedBytes(1000);
            // Reported bytes add up: 1000 + 1500 returns 2500.
            Assert.Equal(2500, calc.ReportTransferedBytes(1500));
            SetTime(calc, "_startTime", 2.5);

            // 2500 of 10000 bytes is 25 %, 2500 bytes in 2.5 s is 1250 bytes/s, and the 7500 bytes
            // left at that rate take 6 s.
            Assert.Equal(25, calc.PercentageTransfered);
            Assert.Equal(1250, calc.TransferRate);
            Assert.Equal(6, calc.TimeLeft);
        }

        [Fact]
        public void NoElapsedSecondOrNoTotalGivesIndeterminateValues()
        {
            var calc = new TransferCalculator();
            // A total of 0 and no elapsed second give 0 % and a rate of 0, and int.MaxValue stands
            // for an unknown time left.
            calc.Start(0);
            calc.ReportTransferedBytes(500);
            Assert.Equal(0, calc.PercentageTransfered);
            Assert.Equal(0, calc.TransferRate);
            Assert.Equal(int.MaxValue, calc.TimeLeft);
        }

        [Fact]
        public void PausedSecondsDoNotCountAgainstTheRate()
        {
            var calc = new TransferCalculator();
            calc.Start(8000);
            calc.ReportTransferedBytes(4000);
            SetTime(calc, "_startTime", 4.5);
            calc.Pause();
            // The pause clock is moved back between Pause and Resume, so Resume counts 2.5 paused
            // seconds: 4.5 - 2.5 = 2 active seconds, 4000 / 2 = 2000 bytes/s, and the 4000 bytes
            // left take 2 s.
            SetTime(calc, "_pauseTime", 2.5);
            calc.Resume();

            Assert.Equal(2000, calc.TransferRate);
            Assert.Equal(2, calc.TimeLeft);
        }

        [Fact]
        public void StartAgainCountsTheNewTransferFromZero()
        {
            var calc = new TransferCalculator();
            calc.Start(1000);
            calc.ReportTransferedBytes(1000);
            // A second Start drops the earlier 1000 bytes, so 500 of 2000 gives 25 %.
            calc.Start(2000);
            calc.ReportTransferedBytes(500);

            Assert.Equal(500, calc.TransferedBytes);
            Assert.Equal(25, calc.PercentageTransfered);
        }
    }
}
