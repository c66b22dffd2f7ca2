/*
 * Exercises the function generator's sub-systems against the instrument served through
 * InstrumentFixture: arbitrary and XY tables, PV simulation with data recording and day trend, MPP
 * tracking and the battery test. IClassFixture gives all tests in the class one shared fixture, so
 * each test opens its own driver with Open and disposes it. For the same reason, recorded data is
 * cleared before it is used. The PV, MPP and battery assertions check values computed from the
 * configured parameters, with the arithmetic traced in comments.
 */
using System.Globalization;
using System.Threading;
using DradaVio.OBSANIA;
using Xunit;

namespace Tests.DriverJobs
{
    // Function generator tables, PV simulation, MPP tracking and the battery test against the
    // instrument stand-in.
    public class FunctionGeneratorTests : IClassFixture<InstrumentFixture>
    {
        /// <summary>
        /// Shared by all tests of this class: xUnit creates it once and passes it to each test
        /// instance's constructor.
        /// </summary>
        private readonly InstrumentFixture _instrument;

        public FunctionGeneratorTests(InstrumentFixture instrument)
        {
            _instrument = instrument;
        }

        [Fact]
        public void ArbitrarySequenceAndXYTablesAreUploadedAndRun()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAFunctionGenerator generator = driver.FunctionGenerator;
                // TypePSB and Type are separate settings; both are written and read back.
                generator.TypePSB = FunctionGeneratorTypePsb.IU;
                Assert.Equal(FunctionGeneratorTypePsb.IU, generator.TypePSB);
                generator.Type = FunctionGeneratorType.ArbitraryVoltage;
                Assert.Equal(FunctionGeneratorType.ArbitraryVoltage, generator.Type);

                IOBSANIAFunctionGeneratorArbitrary arbitrary = generator.Arbitrary;
                // Only point 1 gets a full set of parameters. Point 2 gets just its start DC
                // level.
                arbitrary.ConfigureSequence(1, ArbitraryWaveformParameter.StartDCLevel, 10);
                arbitrary.ConfigureSequence(1, ArbitraryWaveformParameter.EndDCLevel, 20);
                arbitrary.ConfigureSequence(1, ArbitraryWaveformParameter.StartFrequency, 50);
                arbitrary.ConfigureSequence(1, ArbitraryWaveformParameter.Duration, 1.5);
                arbitrary.ConfigureSequence(2, ArbitraryWaveformParameter.StartDCLevel, 30);
                arbitrary.StartPoint = 1;
                arbitrary.EndPoint = 2;
                arbitrary.SequenceCount = 5;
                // Submit uploads the configured points. Afterwards, parameters never configured on
                // a point read back as 0, as point 2's EndDCLevel shows.
                arbitrary.Submit();
                Assert.Equal(10, arbitrary.QuerySequence(1, ArbitraryWaveformParameter.StartDCLevel));
                Assert.Equal(20, arbitrary.QuerySequence(1, ArbitraryWaveformParameter.EndDCLevel));
                Assert.Equal(50, arbitrary.QuerySequence(1, ArbitraryWaveformParameter.StartFrequency));
                Assert.Equal(1.5, arbitrary.QuerySequence(1, ArbitraryWaveformParameter.Duration));
                Assert.Equal(30, arbitrary.QuerySequence(2, ArbitraryWaveformParameter.StartDCLevel));
                Assert.Equal(0, arbitrary.QuerySequence(2, ArbitraryWaveformParameter.EndDCLevel));
                Assert.Equal(new[] { 1, 2, 5 }, new int[] { arbitrary.StartPoint, arbitrary.EndPoint, arbitrary.SequenceCount });
                // The run state follows Start and Stop immediately, with no wait between the call
                // and the check.
                Assert.Equal(ArbitraryFunctionGeneratorState.Stopped, arbitrary.State);
                arbitrary.Start();
                Assert.Equal(ArbitraryFunctionGeneratorState.Running, arbitrary.State);
                arbitrary.Stop();
                Assert.Equal(ArbitraryFunctionGeneratorState.Stopped, arbitrary.State);

                IOBSANIAFunctionGeneratorXY xy = generator.XY;
                // The first and second XY tables are separate: Submit uploads only the first and
                // SubmitSecond only the second. So entry 4095 is 80 in the first table and 0 in
                // the second, and entry 7 is the reverse.
                xy.ConfigureTableEntry(4095, 80);
                xy.Submit();
                xy.ConfigureSecondTableEntry(7, 3.5);
                xy.SubmitSecond();
                Assert.Equal(new[] { 80, 0, 3.5, 0 }, new[] { xy.QueryTableEntry(4095), xy.QueryTableEntry(7), xy.QuerySecondTableEntry(7), xy.QuerySecondTableEntry(4095) });
            }
        }

        [Fact]
        public void PVSimulationFollowsThePanelAndRecordsData()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAFunctionGeneratorPV pv = driver.FunctionGenerator.PV;
                IOBSANIAFunctionGeneratorPVPanelParameters panel = pv.PanelParameters;
                panel.Uoc = 50;
                panel.Isc = 12;
                panel.MppVoltage = 40;
                panel.MppCurrent = 10;
                panel.Alpha = 0.1;
                panel.Beta = -0.2;
                panel.Ffu = 0.7;
                panel.Ffi = 0.85;
                panel.Cu = 0.09;
                panel.Cr = 0.0002;
                panel.Cg = 0.003;
                // All eleven panel parameters must read back exactly, including the negative Beta
                // and the small Cr.
                Assert.Equal(new[] { 50, 12, 40, 10, 0.1, -0.2, 0.7, 0.85, 0.09, 0.0002, 0.003 }, new[] { panel.Uoc, panel.Isc, panel.MppVoltage,
                    panel.MppCurrent, panel.Alpha, panel.Beta, panel.Ffu, panel.Ffi, panel.Cu, panel.Cr, panel.Cg });

                pv.Mode = PVMode.UI;
                Assert.Equal(PVMode.UI, pv.Mode);
                // Mode is switched from UI to ET. The irradiation and module temperature set below
                // feed the values checked after Start.
                pv.Mode = PVMode.ET;
                pv.PanelTechnology = PVPanelTechnology.Csi;
                pv.InputMode = PVInputMode.Ulik;
                pv.Irradiation = 500;
                pv.ModuleTemperature = 35;
                // Casting to int keeps the joined text free of any culture's decimal format.
                Assert.Equal("ET Csi Ulik 500 35", string.Join(" ", pv.Mode, pv.PanelTechnology, pv.InputMode, (int)pv.Irradiation, (int)pv.ModuleTemperature));

                // Recorded data is cleared first because the instrument is shared with the other
                // tests.
                pv.DataRecording.ClearAllData();
                pv.DataRecording.Enabled = PVDataRecording.Enable;
                Assert.Equal(PVDataRecording.Enable, pv.DataRecording.Enabled);
                Assert.Equal(PVSimulationState.Stopped, pv.State);
                pv.Start();
                Assert.Equal(PVSimulationState.Running, pv.State);
                // half the standard irradiation at 35 degrees: Isc = 12 * 0.5 * (1 + 0.1 % * 10),
                // Uoc = 50 * (1 - 0.2 % * 10), the MPP scaled alike
                Assert.Equal(49, pv.OpenCircuitVoltage, 6);
                // Worked: 12 * 0.5 * 1.01 = 6.06 A and 50 * 0.98 = 49 V. The MPP gives 40 * 0.98 =
                // 39.2 V and 10 * 0.5 * 1.01 = 5.05 A, so power is 39.2 * 5.05 = 197.96 W.
                Assert.Equal(6.06, pv.ShortCircuitCurrent, 6);
                Assert.Equal(39.2, pv.Mpp.Voltage, 6);
                Assert.Equal(5.05, pv.Mpp.Current, 6);
                Assert.Equal(197.96, pv.Mpp.Power, 6);
                // Doubling irradiation to 1000 changes only the current: Impp becomes 10 * 1.01 =
                // 10.1 A and Pmpp 39.2 * 10.1 = 395.92 W, while Umpp stays 39.2 V.
                pv.Irradiation = 1000;
                // Two data sets are expected, read with indexes from 1. The first, at 49 V and 0 A
                // with Pmpp 197.96 W, holds the state after Start. The second holds the state
                // after the irradiation change.
                Assert.Equal(2, pv.DataRecording.DataSetCount);
                PVDataSet first = pv.DataRecording.ReadData(1), second = pv.DataRecording.ReadData(2);
                Assert.Equal(49, first.Voltage, 6);
                Assert.Equal(0, first.Current, 6);
                Assert.Equal(197.96, first.Pmpp, 6);
                Assert.Equal(39.2, second.Umpp, 6);
                Assert.Equal(10.1, second.Impp, 6);
                Assert.Equal(395.92, second.Pmpp, 6);
                pv.Stop();
                Assert.Equal(PVSimulationState.Stopped, pv.State);
                // Clearing after Stop leaves a count of 0.
                pv.DataRecording.ClearAllData();
                Assert.Equal(0, pv.DataRecording.DataSetCount);

                IOBSANIAFunctionGeneratorPVDayTrend day = pv.DayTrend;
                day.ClearAllData();
                // The day trend holds ET points (irradiation, temperature, dwell time) and UI
                // points (MPP voltage, current, dwell time) in one table indexed from 1. DataCount
                // counts both kinds.
                day.DataAccessMode = PVDayTrendDataAccessMode.WriteOnly;
                day.InterpolationEnabled = false;
                Assert.Equal(PVDayTrendDataAccessMode.WriteOnly, day.DataAccessMode);
                Assert.False(day.InterpolationEnabled);
                day.WriteETData(1, 800, 30, 60);
                day.WriteUIData(2, 38.5, 7.25, 120);
                Assert.Equal(2, day.DataCount);
                PVDayTrendETDataSet et = day.ReadETData(1);
                PVDayTrendUIDataSet ui = day.ReadUIData(2);
                Assert.Equal(new[] { 800, 30, 60, 38.5, 7.25, 120 }, new[] { et.Irradiation, et.Temperature, et.DwellTime, ui.Umpp, ui.Impp, ui.DwellTime });
                // Under de-DE the decimal separator is a comma, so reading 7.25 again there checks
                // that parsing does not depend on the thread's culture. The finally block restores
                // the culture so a failure cannot leak it into other tests.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try { Assert.Equal(7.25, day.ReadUIData(2).Impp); }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
                day.ClearAllData();
                Assert.Equal(0, day.DataCount);
            }
        }

        [Fact]
        public void MppTrackingFindsTheMaximumPowerPoint()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAFunctionGeneratorMPP mpp = driver.FunctionGenerator.MPP;
                // MPP1 is given Uoc, Isc, Umpp and Pmpp. The tracked result derives Impp from
                // them: 320 W / 40 V = 8 A.
                mpp.Mode = MppMode.Mpp1;
                mpp.Uoc = 50;
                mpp.Isc = 10;
                mpp.Umpp = 40;
                mpp.Pmpp = 320;
                mpp.DeltaP = 5;
                mpp.RegulationInterval = 250;
                Assert.Equal("Mpp1 50 10 40 320 5 250", string.Join(" ", mpp.Mode, mpp.Uoc, mpp.Isc, mpp.Umpp, mpp.Pmpp, mpp.DeltaP, mpp.RegulationInterval));
                mpp.Start();
                Assert.Equal(MppState.Running, mpp.State);
                MppTrackingResult result = mpp.GetMppResult();
                Assert.Equal(40, result.Umpp, 6);
                Assert.Equal(8, result.Impp, 6);
                Assert.Equal(320, result.Pmpp, 6);
                mpp.Stop();
                Assert.Equal(MppState.Stopped, mpp.State);

                // MPP4: the user voltages of points 2 and 3 are measured and the best one is stored
                IOBSANIAFunctionGeneratorMPPMPP4 mpp4 = mpp.MPP4;
                mpp.Mode = MppMode.Mpp4;
                // Point 2 is 40 V and point 3 is 45 V. StartPoint and EndPoint cover both, with
                // two repetitions.
                mpp4.SetData(2, 40);
                mpp4.SetData(3, 45);
                mpp4.StartPoint = 2;
                mpp4.EndPoint = 3;
                mpp4.Repetitions = 2;
                Assert.Equal(new[] { 40d, 2, 3, 2 }, new[] { mpp4.GetData(2), mpp4.StartPoint, mpp4.EndPoint, mpp4.Repetitions });
                mpp.Start();
                // Index 0 gives the last measured point and index 1 the stored best one. 45 V at 4
                // A is 180 W, below the 320 W at 40 V, so the 40 V point is stored.
                Mpp4MeasuredValues actual = mpp4.ReadMeasuredValues(0), stored = mpp4.ReadMeasuredValues(1);
                Assert.Equal(45, actual.Uact, 6);
                Assert.Equal(4, actual.Iact, 6);
                Assert.Equal(40, stored.Uact, 6);
                Assert.Equal(320, stored.Pact, 6);
                mpp.Stop();
            }
        }

        [Fact]
        public void BatteryTestRunsUntilItsStopConditionAndGivesTheResult()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAFunctionGeneratorBatteryTest battery = driver.FunctionGenerator.BatteryTest;
                // The 12 V output level is the voltage the current limits and the energy below are
                // computed from.
                driver.Output.Voltage.Level = 12;
                battery.Mode = BatteryMode.Static;
                battery.Current = 36;
                battery.Power = 600;
                battery.Resistance = 0.25;
                battery.StopConditionVoltage = 10;
                // The capacity stop at 0.01 Ah with action End is what ends the run. The time stop
                // of 1 h 2 min 3 s with Signal lies far beyond it.
                battery.StopConditionCapacityValue = 0.01;
                battery.StopConditionCapacityAction = BatteryAction.End;
                battery.SetStopConditionTime(new BatteryStopConditionTime { Hours = 1, Minutes = 2, Seconds = 3, Action = BatteryAction.Signal });
                battery.ConfigureDynamicTest(BatteryTestParameter.CurrentLevel1, 20);
                battery.ConfigureDynamicTest(BatteryTestParameter.TimeLevel2, 0.5);
                Assert.Equal(new[] { 36, 600, 0.25, 10, 0.01 }, new[] { battery.Current, battery.Power, battery.Resistance,
                    battery.StopConditionVoltage, battery.StopConditionCapacityValue });
                Assert.Equal("Static End", battery.Mode + " " + battery.StopConditionCapacityAction);
                BatteryStopConditionTime time = battery.GetStopConditionTime();
                Assert.Equal("1:2:3 Signal", string.Join(":", time.Hours, time.Minutes, time.Seconds) + " " + time.Action);
                Assert.Equal(20, battery.QueryDynamicTest(BatteryTestParameter.CurrentLevel1));
                Assert.Equal(0.5, battery.QueryDynamicTest(BatteryTestParameter.TimeLevel2));
                // Dynamic test parameters that were never configured read back as 0.
                Assert.Equal(0, battery.QueryDynamicTest(BatteryTestParameter.CurrentLevel2));

                // 36 A (the lowest of 36 A, 600 W / 12 V and 12 V / 0.25 ohm) draws 10 mAh in 1 s
                battery.Start();
                // Worked: 600 W / 12 V = 50 A and 12 V / 0.25 ohm = 48 A, so 36 A applies. 36 A
                // for 1 s is 36 As = 0.01 Ah, which reaches the capacity stop.
                Assert.Equal(BatteryState.Running, battery.State);
                Assert.Equal(BatteryCondition.Running, battery.Condition);
                // Sleeping 1.3 s leaves 0.3 s beyond the one second the capacity stop needs, so
                // the state must by then be Stopped with condition EndAh.
                Thread.Sleep(1300);
                Assert.Equal(BatteryState.Stopped, battery.State);
                Assert.Equal(BatteryCondition.EndAh, battery.Condition);
                BatteryTestResult result = battery.GetBatteryTestResult();
                // Energy is capacity times 12 V: 0.01 Ah * 12 V = 0.12 Wh. The reported duration
                // is exactly 1 s.
                Assert.Equal(0.01, result.Capacity, 6);
                Assert.Equal(0.12, result.Energy, 6);
                Assert.Equal(0, result.Hours);
                Assert.Equal(1, result.Seconds);
                Assert.Equal(0, result.Milliseconds);

                // With no capacity action the test is stopped by hand, and the condition then
                // reads Finished rather than EndAh.
                battery.StopConditionCapacityAction = BatteryAction.None;
                battery.Start();
                battery.Stop();
                Assert.Equal(BatteryState.Stopped, battery.State);
                Assert.Equal(BatteryCondition.Finished, battery.Condition);
            }
        }
    }
}
