/*
 * Runs the driver's output, sink input, limit, alarm, analog and status features against the
 * instrument behind a shared xUnit class fixture. Each test opens its own session from the fixture
 * inside a using block, so the session closes even when an assertion fails. Most steps write a
 * setting and read it back. Others derive measured values from the set values and the 100 ohm
 * load, so changing a set value changes which regulation mode and which readings the assertions
 * expect. Because every test talks to the same instrument, tests that count events take a baseline
 * first instead of assuming zero.
 */
using DradaVio.OBSANIA;
using Ivi.DCPwr;
using Ivi.Driver;
using Xunit;

namespace Tests.DriverJobs
{
    // Output, input, limits, alarms, analog interface and status registers against the instrument
    // stand-in, which feeds a 100 ohm load.
    public class OutputTests : IClassFixture<InstrumentFixture>
    {
        /// <summary>
        /// xUnit creates one fixture for the whole class and passes that same instance to every
        /// test instance, so all tests here share its instrument and resource.
        /// </summary>
        private readonly InstrumentFixture _instrument;

        public OutputTests(InstrumentFixture instrument)
        {
            _instrument = instrument;
        }

        [Fact]
        public void IviDCPwrOutputSetsMeasuresAndReportsItsState()
        {
            using (var driver = _instrument.Open())
            {
                // The IVI class-compliant view and the driver's own Output view act on the same
                // channel: the over-current level read through the driver later equals the limit
                // set through this view.
                IIviDCPwrOutput output = ((IIviDCPwr)driver).Outputs["CH1"];
                output.VoltageLevel = 20;
                output.ConfigureCurrentLimit(CurrentLimitBehavior.Trip, 50);
                output.ConfigureOvp(true, 60);
                output.ConfigureRange(RangeType.Voltage, 80);
                // 1001 A is one above the 1000 A rated maximum current, so the driver rejects the
                // range with OutOfRangeException before any change is made.
                Assert.Throws<OutOfRangeException>(() => output.ConfigureRange(RangeType.Current, 1001));
                // Only the Trip behaviour is accepted; asking for Regulate with the same 50 A
                // fails as unsupported.
                Assert.Throws<ValueNotSupportedException>(() => output.ConfigureCurrentLimit(CurrentLimitBehavior.Regulate, 50));
                // the current limit is the over-current detection level
                Assert.Equal(new[] { 20d, 50, 50, 60 }, new[] { output.VoltageLevel, output.CurrentLimit, driver.Output.Current.OverCurrentLevel, output.OvpLimit });
                Assert.True(output.OvpEnabled);

                // A 1 A current set value is never reached here, because 20 V into 100 ohm draws
                // only 0.2 A; the output therefore regulates voltage, which the state queries
                // below confirm.
                driver.Output.Current.Level = 1;
                output.Enabled = true;
                Assert.Equal(20, output.Measure(MeasurementType.Voltage), 6);
                Assert.Equal(0.2, output.Measure(MeasurementType.Current), 6);
                Assert.True(output.QueryState(OutputState.ConstantVoltage));
                Assert.False(output.QueryState(OutputState.ConstantCurrent));
                // The expected 375 is 30000 W divided by 80 V (the voltage range configured
                // above), not by the 20 V passed in.
                Assert.Equal(30000.0 / 80, output.QueryCurrentLimitMax(20), 6);
                // Likewise 30 is 30000 W divided by the 1000 A rated current, not by the 1 A
                // argument.
                Assert.Equal(30000.0 / 1000, output.QueryVoltageLevelMax(1), 6);

                // Dropping the OVP limit to 15 V, below the 20 V output, trips protection at once
                // and switches the output off.
                output.OvpLimit = 15;
                Assert.True(output.QueryState(OutputState.OverVoltage));
                Assert.False(output.Enabled);
                // The limit goes back above 20 V before the protection is reset, so once the
                // output is back on it is no longer above the limit.
                output.OvpLimit = 60;
                output.ResetOutputProtection();
                Assert.True(output.Enabled);
                Assert.False(output.QueryState(OutputState.OverVoltage));
            }
        }

        [Fact]
        public void OutputRegulatesToItsSetValuesAndDetectsEvents()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAOutput output = driver.Output;
                // Three set values compete: 50 V would push 0.5 A and 25 W into 100 ohm, and 2 A
                // is never reached, so the 16 W power limit is the tightest and wins.
                output.Voltage.Level = 50;
                output.Current.Level = 2;
                output.Power.Level = 16;
                output.Voltage.ProtectionLevel = 70;
                output.Current.ProtectionLevel = 900;
                output.Power.ProtectionLevel = 20000;
                output.Enabled = true;
                // 16 W into 100 ohm: constant power at 40 V, 0.4 A
                Assert.Equal(40, output.Voltage.Measure(), 6);
                Assert.Equal(0.4, output.Current.Measure(), 6);
                Assert.Equal(16, output.Power.Measure(), 6);
                // The condition register is compared as a whole, so no operation bit other than
                // constant power may be set.
                Assert.Equal(OperationStatusFlags.ConstantPower, driver.Status.Operation.ConditionRegister);
                Assert.Equal(new[] { 70d, 900, 20000 }, new[] { output.Voltage.ProtectionLevel, output.Current.ProtectionLevel, output.Power.ProtectionLevel });

                // The 30 V over-voltage detection level sits below the measured 40 V, so the
                // detection fires as soon as it is set.
                output.Voltage.OverVoltageLevel = 30;
                output.Voltage.OverVoltageAction = EventDetectionAction.Warning;
                output.Voltage.UnderVoltageLevel = 5;
                output.Voltage.UnderVoltageAction = EventDetectionAction.Signal;
                output.Current.OverCurrentLevel = 10;
                output.Current.OverCurrentAction = EventDetectionAction.Signal;
                output.Current.UnderCurrentLevel = 0.1;
                output.Current.UnderCurrentAction = EventDetectionAction.Warning;
                output.Power.OverPowerLevel = 100;
                output.Power.OverPowerAction = EventDetectionAction.Alarm;
                Assert.Equal(new[] { 30, 5, 10, 0.1, 100 }, new[] { output.Voltage.OverVoltageLevel, output.Voltage.UnderVoltageLevel,
                    output.Current.OverCurrentLevel, output.Current.UnderCurrentLevel, output.Power.OverPowerLevel });
                Assert.Equal(new[] { EventDetectionAction.Warning, EventDetectionAction.Signal, EventDetectionAction.Signal, EventDetectionAction.Warning, EventDetectionAction.Alarm },
                    new[] { output.Voltage.OverVoltageAction, output.Voltage.UnderVoltageAction, output.Current.OverCurrentAction,
                        output.Current.UnderCurrentAction, output.Power.OverPowerAction });
                // With the Warning action the detection only raises a status bit and leaves the
                // output on. The questionable register is masked because other bits, such as
                // remote and output-on, are set as well.
                Assert.True(output.Enabled);
                Assert.Equal(QuestionableStatusFlags.OverVoltageDetection,
                    driver.Status.Questionable.ConditionRegister & QuestionableStatusFlags.OverVoltageDetection);

                output.Resistance.Level = 1.5;
                Assert.Equal(1.5, output.Resistance.Level);

                output.PowerOnMode = PowerOnMode.Auto;
                output.PowerOnFailMode = PowerOnFailMode.Auto;
                output.DcAfterOTMode = DcAfterOT.Auto;
                output.DcAfterRemote = DcAfterRemote.Auto;
                // string.Join writes each enum by name, so the expected text lists the four names
                // in the order of the arguments.
                Assert.Equal("Auto Auto Auto Auto", string.Join(" ", output.PowerOnMode, output.PowerOnFailMode, output.DcAfterOTMode, output.DcAfterRemote));
                output.Enabled = false;
                // Switching the output off brings the measured voltage to exactly 0.
                Assert.Equal(0, output.Voltage.Measure());
            }
        }

        [Fact]
        public void InputSinkValuesAreSetAndReadBack()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAInput input = driver.Input;
                input.Current.Level = 12.5;
                input.Current.ProtectionLevel = 800;
                // The 900 A detection level is above the 800 A protection level, and the driver
                // stores both without checking their order.
                input.Current.OverCurrentLevel = 900;
                input.Current.OverCurrentAction = EventDetectionAction.Warning;
                input.Current.UnderCurrentLevel = 1;
                input.Current.UnderCurrentAction = EventDetectionAction.Signal;
                input.Power.Level = 1500;
                input.Power.ProtectionLevel = 31000;
                input.Power.OverPowerLevel = 25000;
                input.Power.OverPowerAction = EventDetectionAction.Alarm;
                Assert.Equal(new[] { 12.5, 800, 900, 1, 1500, 31000, 25000 }, new[] { input.Current.Level, input.Current.ProtectionLevel,
                    input.Current.OverCurrentLevel, input.Current.UnderCurrentLevel, input.Power.Level, input.Power.ProtectionLevel, input.Power.OverPowerLevel });
                Assert.Equal(new[] { EventDetectionAction.Warning, EventDetectionAction.Signal, EventDetectionAction.Alarm },
                    new[] { input.Current.OverCurrentAction, input.Current.UnderCurrentAction, input.Power.OverPowerAction });

                // The minimum and maximum resistance set values come out as 0 and 4 ohm, the rated
                // resistance range reported by the system limits.
                input.Resistance.SetToMinimum();
                Assert.Equal(0, input.Resistance.Level);
                input.Resistance.SetToMaximum();
                Assert.Equal(4, input.Resistance.Level);
                input.Resistance.Level = 2.25;
                Assert.Equal(2.25, input.Resistance.Level);
            }
        }

        [Fact]
        public void AdjustmentLimitsBoundTheSetValuesWithinTheRatedLimits()
        {
            // QueryInstrumentStatus=true makes the driver check the instrument's error queue after
            // each write, which is what turns the out-of-limit writes below into ErrorException.
            using (var driver = _instrument.Open("QueryInstrumentStatus=true"))
            {
                IOBSANIASystemLimits rated = driver.System.Limits;
                // Rated limits are fixed properties of the instrument: 80 V, 1000 A, 30000 W and 0
                // to 4 ohm. The adjustment limits set next must lie inside them.
                Assert.Equal(new[] { 80d, 1000, 30000, 0, 4 },
                    new[] { rated.MaximumVoltage, rated.MaximumCurrent, rated.MaximumPower, rated.MinimumResistance, rated.MaximumResistance });

                IOBSANIASystemAdjustmentLimits limits = driver.System.AdjustmentLimits;
                limits.MaximumVoltage = 60;
                limits.MinimumVoltage = 2;
                limits.MaximumCurrent = 500;
                limits.MinimumCurrent = 1;
                limits.MaximumPower = 20000;
                limits.MaximumResistance = 3;
                limits.SinkMaximumCurrent = 400;
                limits.SinkMinimumCurrent = 2;
                limits.SinkMaximumPower = 10000;
                limits.SinkMaximumResistance = 2;
                Assert.Equal(new[] { 60d, 2, 500, 1, 20000, 3, 400, 2, 10000, 2 },
                    new[] { limits.MaximumVoltage, limits.MinimumVoltage, limits.MaximumCurrent, limits.MinimumCurrent, limits.MaximumPower,
                        limits.MaximumResistance, limits.SinkMaximumCurrent, limits.SinkMinimumCurrent, limits.SinkMaximumPower, limits.SinkMaximumResistance });

                // Set values exactly at the adjustment limits (60 V source, 400 A sink) are
                // accepted.
                driver.Output.Voltage.Level = 60;
                driver.Input.Current.Level = 400;
                // One unit above either limit is refused by the instrument and raised as
                // ErrorException. The following reads show that the earlier values stay in place.
                Assert.Throws<ErrorException>(() => driver.Output.Voltage.Level = 61);
                Assert.Throws<ErrorException>(() => driver.Input.Current.Level = 401);
                Assert.Equal(60, driver.Output.Voltage.Level);
                Assert.Equal(400, driver.Input.Current.Level);
            }
        }

        [Fact]
        public void ProtectionTripsAreCountedInTheAlarms()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIASystemAlarms alarms = driver.System.Alarms;
                // The counters are read first and only their increase is asserted, since the
                // shared instrument may already hold counts from other tests.
                int ovp = alarms.OverVoltageCount, ocp = alarms.OverCurrentCount;
                driver.Output.Voltage.Level = 20;
                driver.Output.Current.Level = 1;
                // A 10 V protection level below the 20 V set value means enabling the output trips
                // OVP immediately, so the output reads as off again.
                driver.Output.Voltage.ProtectionLevel = 10;
                driver.Output.Enabled = true;
                Assert.False(driver.Output.Enabled);
                Assert.Equal(ovp + 1, alarms.OverVoltageCount);
                // Voltage protection is raised to 30 V first so that the next trip can only come
                // from current. With 0.2 A flowing into 100 ohm, the 0.1 A current protection
                // level trips OCP.
                driver.Output.Voltage.ProtectionLevel = 30;
                driver.Output.Current.ProtectionLevel = 0.1;
                driver.Output.Enabled = true;
                Assert.False(driver.Output.Enabled);
                Assert.Equal(ocp + 1, alarms.OverCurrentCount);
                // new int[7] is seven zeros, so every other alarm counter must still be exactly
                // zero on this instrument.
                Assert.Equal(new int[7], new[] { alarms.OverPowerCount, alarms.OverTemperatureCount, alarms.PowerFailCount, alarms.FloatOvpCount,
                    alarms.SharebusFailCount, alarms.SinkOverCurrentCount, alarms.SinkOverPowerCount });
            }
        }

        [Fact]
        public void AnalogInterfaceSettingsAreSetAndReadBack()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIASystemAnalog analog = driver.System.Analog;
                analog.RemSBAction = RemSBAction.Auto;
                analog.RemSBSense = AnalogLineSense.Inverted;
                analog.VoltageReference = VoltageReferenceRange.Volt5;
                analog.Pin6 = AiPin6.PF;
                analog.Pin14 = AiPin14.OvpOpp;
                analog.Pin15 = AiPin15.Pow;
                analog.Monitor = AiMonitor.ELPS;
                // The analog settings are compared through their enum names in one joined string,
                // in the order they were written.
                Assert.Equal("Auto Inverted Volt5 PF OvpOpp Pow ELPS", string.Join(" ", analog.RemSBAction, analog.RemSBSense,
                    analog.VoltageReference, analog.Pin6, analog.Pin14, analog.Pin15, analog.Monitor));
            }
        }

        [Fact]
        public void StatusRegistersFollowTheInstrumentAndClear()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAStatus status = driver.Status;
                // Clearing first empties the event registers, so the event values asserted below
                // come only from this test.
                status.Clear();
                status.StatusByte.EnableRegister = 0x24;
                status.Operation.EnableRegister = 0x0300;
                status.Questionable.EnableRegister = 0x0803;
                status.Questionable.EnableSecondRegister = 7;
                // The standard-event enable register is not written here; the test expects the
                // value the instrument already holds.
                Assert.Equal(new[] { 0x24, 0x0300, 0x0803, 7, 0xBD }, new[] { status.StatusByte.EnableRegister, status.Operation.EnableRegister,
                    status.Questionable.EnableRegister, status.Questionable.EnableSecondRegister, status.StandardEvent.EnableRegister });
                // Before the output is switched on, remote control is the only questionable
                // condition.
                Assert.Equal(QuestionableStatusFlags.Remote, status.Questionable.ConditionRegister);

                driver.Output.Voltage.Level = 10;
                driver.Output.Current.Level = 1;
                // 10 V into 100 ohm draws 0.1 A, well under the 1 A limit, so the output enters
                // constant voltage. That sets the operation condition and latches the same bit
                // into the event register.
                driver.Output.Enabled = true;
                Assert.Equal(OperationStatusFlags.ConstantVoltage, status.Operation.ConditionRegister);
                Assert.Equal(OperationStatusFlags.ConstantVoltage, status.Operation.EventRegister);
                Assert.Equal(QuestionableStatusFlags.Remote | QuestionableStatusFlags.OutputOn, status.Questionable.ConditionRegister);
                Assert.Equal(SecondQuestionableStatusFlags.None, status.Questionable.SecondConditionRegister);
                Assert.Equal(SecondQuestionableStatusFlags.None, status.Questionable.SecondEventRegister);

                // Sending an unknown header straight to the instrument raises a command error,
                // which feeds the error-queue and standard-event summaries of the status byte.
                driver.System.WriteString("NO:SUCH:HEADER 1\n");
                // 0x40: the summary of the bits enabled by 0x24
                Assert.Equal(StatusByteFlags.ErrorQueue | StatusByteFlags.QuestionableStatus | StatusByteFlags.StandardEvent | (StatusByteFlags)0x40,
                    status.StatusByte.EventRegister);
                Assert.Equal(StandardEventStatusFlags.CommandError, status.StandardEvent.EventRegister);
                // A second Clear empties both the status byte and questionable event registers,
                // even though the error and the output-on condition came after the first clear.
                status.Clear();
                Assert.Equal(StatusByteFlags.None, status.StatusByte.EventRegister);
                Assert.Equal(QuestionableStatusFlags.None, status.Questionable.EventRegister);
            }
        }
    }
}
