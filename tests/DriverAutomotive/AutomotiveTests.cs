/*
 * Runs the Automotive calculation and upload against a local Instrument.Server started per test,
 * since xUnit builds a new class instance for each test and disposes it afterwards.
 * CalculateAndSend first checks the sequence that CalculateSequence returns. It then calls
 * SendSequence and reads the function generator back point by point, so both the table values and
 * the upload are verified. Tests whose sequence is returned for manual playback, or that are
 * unknown, must leave the generator's end point at 0, which shows that nothing was uploaded.
 */
using System;
using DradaVio.OBSANIA;
using Xunit;

namespace Tests.DriverAutomotive
{
    // Automotive test sequences through OBSANIA's Automotive interface against the instrument
    // stand-in: the expected levels and times are the ones of EAPC_IVI's tables (times in seconds).
    public class AutomotiveTests : IDisposable
    {
        /// <summary>
        /// The server is started with 0, and the driver's resource string takes the actual port
        /// from Port, so no fixed port is needed.
        /// </summary>
        private readonly Instrument.Server _instrument = Instrument.Server.Start(0);
        private readonly OBSANIA _driver;

        public AutomotiveTests()
        {
            // Nagle's algorithm off: an upload is hundreds of short commands.
            _driver = new OBSANIA("TCPIP::127.0.0.1::" + _instrument.Port + "::SOCKET", true, true, "DriverSetup=TcpipNoDelay=true");
        }

        /// <summary>
        /// Runs after each test: the driver is closed first, then the server it is connected to is
        /// stopped.
        /// </summary>
        public void Dispose()
        {
            _driver.Close();
            _instrument.Dispose();
        }

        private static AutomotiveInput Input(AutomotiveMode mode, AutomotiveTest test, LV123VoltageRange range)
        {
            return new AutomotiveInput { Mode = mode, Test = test, Range = range };
        }

        // Calculates the sequence, checks its first points (start level, end level, time), the
        // number of points and cycles; then sends it and reads the generator back.
        private void CalculateAndSend(AutomotiveInput input, int points, short cycles, params double[][] first)
        {
            var output = new AutomotiveOutput();
            // CalculateSequence only computes the points. Both arguments are passed by ref, and
            // output receives the points.
            Assert.Equal(AutomotiveResult.ReturnArbitrarySequence, _driver.FunctionGenerator.Automotive.CalculateSequence(ref output, ref input));
            // Points are numbered from 1, so start is 1 and end equals the point count; the whole
            // table forms one run with SequenceCycles as its count.
            Assert.Equal(points, output.Sequence.Length);
            Assert.Equal(points, output.SequenceNumber);
            Assert.Equal(1, output.SequenceStart);
            Assert.Equal(points, output.SequenceEnd);
            Assert.Equal(cycles, output.SequenceCycles);
            // Only the leading points given in first are compared. Each triple is start level, end
            // level and time, and time is checked to 9 decimals because ramps last milliseconds.
            for (int i = 0; i < first.Length; i++)
            {
                Assert.Equal(first[i][0], output.Sequence[i].StartOffset, 6);
                Assert.Equal(first[i][1], output.Sequence[i].EndOffset, 6);
                Assert.Equal(first[i][2], output.Sequence[i].Time, 9);
            }

            var sent = new AutomotiveOutput();
            Assert.Equal(AutomotiveResult.ReturnArbitrarySequence, _driver.FunctionGenerator.Automotive.SendSequence(ref sent, ref input));
            var arbitrary = _driver.FunctionGenerator.Arbitrary;
            // Uploading switches the generator to arbitrary voltage. Start, end and count then
            // match the calculated sequence.
            Assert.Equal(FunctionGeneratorType.ArbitraryVoltage, _driver.FunctionGenerator.Type);
            Assert.Equal(1, arbitrary.StartPoint);
            Assert.Equal(points, arbitrary.EndPoint);
            Assert.Equal(cycles, arbitrary.SequenceCount);
            // Every uploaded point is queried back. Levels and frequencies are compared to 4
            // decimals and duration to 6, and the start angle must be 0.
            for (int n = arbitrary.StartPoint; n <= arbitrary.EndPoint; n++)
            {
                // Instrument points are numbered from 1 while the Sequence array starts at 0,
                // hence n - 1.
                ArbitrarySequence s = output.Sequence[n - 1];
                Assert.Equal(s.StartOffset, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.StartDCLevel), 4);
                Assert.Equal(s.EndOffset, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.EndDCLevel), 4);
                Assert.Equal(s.StartAmplitude, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.StartACLevel), 4);
                Assert.Equal(s.EndAmplitude, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.EndACLevel), 4);
                Assert.Equal(s.StartFrequency, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.StartFrequency), 4);
                Assert.Equal(s.EndFrequency, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.EndFrequency), 4);
                Assert.Equal(0, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.StartAngle));
                Assert.Equal(s.Time, arbitrary.QuerySequence((byte)n, ArbitraryWaveformParameter.Duration), 6);
            }
        }

        /// <summary>
        /// Worked: (450 - 350) / 20 = 5, so the rise lasts 0.005 s. The fourth point ramps from 450
        /// V to 470 V over 60 s rather than holding a plateau; 11 points run in 3 cycles.
        /// </summary>
        [Fact]
        public void Lv123UpperLimitedRangeIsCalculatedAndUploaded()
        {
            // Array_10_4_2 row HV_2b: 350 V start, 450 V, 460 V, 470 V; 60 s plateaus, rise
            // (450 - 350) / 20 ms
            CalculateAndSend(Input(AutomotiveMode.LV123, AutomotiveTest.LV123_Range_of_upper_limited_operating_capability, LV123VoltageRange.LV123_HV_2b),
                11, 3,
                new[] { 350d, 350, 60 }, new[] { 350d, 450, 0.005 }, new[] { 450d, 450, 60 }, new[] { 450d, 470, 60 }, new[] { 470d, 470, 60 });
        }

        /// <summary>
        /// These are the first five of seven points in three cycles: 0.1 s at 16 V, a 1 ms rise to
        /// 18 V, 0.4 s there, a 1 ms fall to 17 V, then 0.6 s at 17 V.
        /// </summary>
        [Fact]
        public void Lv124E02IsCalculatedAndUploaded()
        {
            // Array_E_02_E48_02 row 14 V: 16 V, 17 V, 18 V
            CalculateAndSend(Input(AutomotiveMode.LV124, AutomotiveTest.LV124_E02, LV123VoltageRange.LV123_HV_1),
                7, 3,
                new[] { 16d, 16, 0.1 }, new[] { 16d, 18, 0.001 }, new[] { 18d, 18, 0.4 }, new[] { 18d, 17, 0.001 }, new[] { 17d, 17, 0.6 });
        }

        /// <summary>
        /// Going from 23.5 V down to 0 V in 0.5 V steps gives 48 dip levels. Each dip follows a 10
        /// s point at 36 V, which accounts for 96 of the 97 points, all in one cycle.
        /// </summary>
        [Fact]
        public void Lv148StrongChargingRingsFillsTheGenerator()
        {
            // 36 V for 10 s, then dips from 23.5 V down to 0 V in 0.5 V steps of 5 s: 97 points
            CalculateAndSend(Input(AutomotiveMode.LV148, AutomotiveTest.LV148_E48_08_2, LV123VoltageRange.LV123_HV_1),
                97, 1,
                new[] { 36d, 36, 10 }, new[] { 23.5, 23.5, 5 }, new[] { 36d, 36, 10 }, new[] { 23d, 23, 5 });
        }

        [Fact]
        public void ManualSequenceIsReturnedAndNotUploaded()
        {
            // LV124 E07: 16 V down to 6 V at 0.5 V/min in 0.01 V points of 1.2 s, 0.5 s at 6 V,
            // down to 0 V and back, 0.5 s at 6 V, up to 16 V
            var input = Input(AutomotiveMode.LV124, AutomotiveTest.LV124_E07, LV123VoltageRange.LV123_HV_1);
            var output = new AutomotiveOutput();
            // SendSequence returns ReturnManualSequence here and fills UserSequence instead of
            // Sequence. 0.5 V/min is 0.01 V per 1.2 s. Ten volts in 0.01 V steps puts the 6 V
            // point with its 0.5 s at index 1000. Another 600 steps reach 0 V at 1600, 600 more
            // return to 6 V at 2200, and 1000 more reach 16 V at 3200, which makes 3201 points.
            Assert.Equal(AutomotiveResult.ReturnManualSequence, _driver.FunctionGenerator.Automotive.SendSequence(ref output, ref input));
            Assert.Equal(3201, output.UserSequenceCount);
            Assert.Equal(16, output.UserSequence[0].PointValue, 6);
            Assert.Equal(1.2, output.UserSequence[0].PointTime, 6);
            Assert.Equal(15.99, output.UserSequence[1].PointValue, 6);
            Assert.Equal(6, output.UserSequence[1000].PointValue, 6);
            Assert.Equal(0.5, output.UserSequence[1000].PointTime, 6);
            Assert.Equal(5.99, output.UserSequence[1001].PointValue, 6);
            Assert.Equal(0, output.UserSequence[1600].PointValue, 6);
            Assert.Equal(16, output.UserSequence[3200].PointValue, 6);
            // The generator end point is still 0, so nothing was uploaded.
            Assert.Equal(0, _driver.FunctionGenerator.Arbitrary.EndPoint);
        }

        [Fact]
        public void TestPastTheEndOfTheTablesIsUnknown()
        {
            // AutomotiveTest_Items lies past the last real test, so the result is UnknownTest and
            // output.Sequence stays null.
            var input = Input(AutomotiveMode.LV148, AutomotiveTest.AutomotiveTest_Items, LV123VoltageRange.LV123_HV_1);
            var output = new AutomotiveOutput();
            Assert.Equal(AutomotiveResult.UnknownTest, _driver.FunctionGenerator.Automotive.SendSequence(ref output, ref input));
            Assert.Null(output.Sequence);
            Assert.Equal(0, _driver.FunctionGenerator.Arbitrary.EndPoint);
        }
    }
}
