/*
 * Exposes the instrument's adjustment limits, alarm counters and analog interface settings as
 * explicit interface properties of the partial driver class, all built on one accessor pattern.
 * Each accessor holds the driver lock for its whole body and calls CheckDisposed first. It then
 * either answers from simulation, or sends a text command through formatted IO, reads the reply
 * and calls PollInstrumentErrors. In simulation, read-write properties return the last value their
 * setter cached, or a fixed default when nothing is cached, while the read-only alarm counters
 * always return zero. Every normal return, simulated or not, is preceded by PollInstrumentErrors.
 */
using System;
using ZennoVex.Nimbus;
using Ivi;
using Ivi.Driver;
using DradaVio.OBSANIA;

namespace DradaVio.OBSANIA {
    public sealed partial class OBSANIA
        : ZennoVex.Nimbus.Driver,
        Ivi.DCPwr.IIviDCPwr,
        Ivi.DCPwr.IIviDCPwrTrigger,
        IOBSANIA,
        IOBSANIACommunication,
        IOBSANIACommunicationCan,
        IOBSANIACommunicationLan,
        IOBSANIACommunicationProfibus,
        IOBSANIAFunctionGenerator,
        IOBSANIAFunctionGeneratorArbitrary,
        IOBSANIAFunctionGeneratorAutomotive,
        IOBSANIAFunctionGeneratorBatteryTest,
        IOBSANIAFunctionGeneratorMPP,
        IOBSANIAFunctionGeneratorMPPMPP4,
        IOBSANIAFunctionGeneratorPV,
        IOBSANIAFunctionGeneratorPVDataRecording,
        IOBSANIAFunctionGeneratorPVDayTrend,
        IOBSANIAFunctionGeneratorPVMpp,
        IOBSANIAFunctionGeneratorPVPanelParameters,
        IOBSANIAFunctionGeneratorXY,
        IOBSANIAInput,
        IOBSANIAInputCurrent,
        IOBSANIAInputPower,
        IOBSANIAInputResistance,
        IOBSANIAOutput,
        IOBSANIAOutputCurrent,
        IOBSANIAOutputPower,
        IOBSANIAOutputResistance,
        IOBSANIAOutputVoltage,
        IOBSANIAStatus,
        IOBSANIAStatusOperation,
        IOBSANIAStatusQuestionable,
        IOBSANIAStatusStandardEvent,
        IOBSANIAStatusStatusByte,
        IOBSANIASystem,
        IOBSANIASystemAdjustmentLimits,
        IOBSANIASystemAlarms,
        IOBSANIASystemAnalog,
        IOBSANIASystemLimits,
        IOBSANIAMasterSlave
    {
        #region IOBSANIASystemAdjustmentLimits Extension

        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        double IOBSANIASystemAdjustmentLimits.MinimumVoltage
        {
            // Getter: the query and the read of its reply happen under one lock, so another
            // accessor on this driver cannot slip its own command in between them and take this
            // reply.
            [NimbusCompilerModified()]
            get
            {
                // The using block releases the lock however the body exits, including when Scanf
                // or PollInstrumentErrors throws, so a failed read does not leave the driver
                // locked for later calls.
                using (AcquireLock())
                {
                    // Runs before the simulation check and before any IO, so a disposed driver
                    // never reaches the session or the formatted IO objects.
                    CheckDisposed();
                    // Simulation is decided on every call from the session's init options, and no
                    // instrument IO happens anywhere on this branch.
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        // GetCacheValue returns false until the setter has stored a value in
                        // simulation, and the unbox below matches the boxed double that the setter
                        // cached.
                        if (GetCacheValue(out simulationValue))
                        {
                            // Errors are polled in simulation too, so both branches end with the
                            // same step before returning.
                            PollInstrumentErrors();
                            return (double)simulationValue;
                        }
                        PollInstrumentErrors();
                        return Convert.ToDouble("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("VOLT:LIM:LOW?\n");
                    // Get result
                    double result;
                    // %f parses the numeric reply into result, and %*t consumes the rest of the
                    // response without storing it, so leftover text is not read by the next query.
                    // For example, a reply of 1.5E+01 yields 15.0.
                    IO.FormattedIO.Scanf("%f%*t", out result);
                    // Polling after the reply has been read lets an error caused by this query
                    // surface in this call instead of in a later one.
                    PollInstrumentErrors();
                    return result;
                }
            }
            // Setter: in simulation the value is only cached, with no range check and no command
            // sent. On hardware it is written with %0.15g, so 12.5 goes out as "VOLT:LIM:LOW 12.5"
            // plus a newline, and up to 15 significant digits of a long fraction are kept.
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        // No instrument IO takes place on this path, and the next simulated get on
                        // this property returns exactly this value.
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("VOLT:LIM:LOW %0.15g\n", value);
                    // PrintfAndFlush sends the command and reads no reply, so this poll is the
                    // only way a rejected value is reported back to the caller.
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Lower sink current limit, following the same pattern as MinimumVoltage but with the
        /// SINK:CURR:LIM:LOW header for both query and command. In simulation it caches a double
        /// that defaults to 0.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        double IOBSANIASystemAdjustmentLimits.SinkMinimumCurrent
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            // Unboxes the value cached by this property's setter; a boxed value of
                            // any other type would throw InvalidCastException here.
                            return (double)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Used only when nothing is cached yet, so an unset simulated lower sink
                        // current limit reads as 0.0.
                        return Convert.ToDouble("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:CURR:LIM:LOW?\n");
                    // Get result
                    double result;
                    // Parsed like the other double limits: the leading number becomes result and
                    // the rest of the response is discarded.
                    IO.FormattedIO.Scanf("%f%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        // The cached value is returned unchanged by later simulated gets, so any
                        // out-of-range value written here is never challenged in simulation.
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:CURR:LIM:LOW %0.15g\n", value);
                    // Because the write reads no reply, a value the instrument refuses is reported
                    // only through this poll.
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Upper sink resistance limit. It uses the HIGH form of the header (SINK:RES:LIM:HIGH),
        /// unlike the two LOW limits above, and is read and written as a double.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        double IOBSANIASystemAdjustmentLimits.SinkMaximumResistance
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (double)simulationValue;
                        }
                        PollInstrumentErrors();
                        // With nothing cached, the simulated upper resistance limit reads 0, the
                        // same default as the lower limits, so simulation does not keep the upper
                        // limit above the lower one.
                        return Convert.ToDouble("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:RES:LIM:HIGH?\n");
                    // Get result
                    double result;
                    // The reply is read as a floating-point number, so the instrument's resistance
                    // reading is returned in whatever unit its reply uses, without conversion.
                    IO.FormattedIO.Scanf("%f%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:RES:LIM:HIGH %0.15g\n", value);
                    // Errors are checked after every write, so a caller sees a failure from this
                    // set before issuing its next command.
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Upper sink power limit via SINK:POW:LIM:HIGH, read and written as a double with the same
        /// lock, disposal check, simulation branch and error poll as the other limits.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        double IOBSANIASystemAdjustmentLimits.SinkMaximumPower
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (double)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Default 0.0 when the setter has not run in simulation, matching the
                        // attribute's Default of "0".
                        return Convert.ToDouble("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:POW:LIM:HIGH?\n");
                    // Get result
                    double result;
                    // A single number is expected, and anything after it in the response is
                    // discarded by %*t.
                    IO.FormattedIO.Scanf("%f%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:POW:LIM:HIGH %0.15g\n", value);
                    // Polled after the command has been flushed, so a rejected value is reported
                    // in this call.
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Upper counterpart of SinkMinimumCurrent, using SINK:CURR:LIM:HIGH. The setter of one
        /// does not touch the other, so nothing here keeps the low limit below the high one.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        double IOBSANIASystemAdjustmentLimits.SinkMaximumCurrent
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (double)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Without a cached value, both sink current limits read 0 in simulation.
                        return Convert.ToDouble("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:CURR:LIM:HIGH?\n");
                    // Get result
                    double result;
                    // Same float parse as the other limits: result takes the number, and %*t drops
                    // the remainder of the reply.
                    IO.FormattedIO.Scanf("%f%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SINK:CURR:LIM:HIGH %0.15g\n", value);
                    // Last step of the setter, and the lock is still held while it runs, so
                    // another accessor's command cannot reach the instrument before this error
                    // check.
                    PollInstrumentErrors();
                }
            }
        }

        #endregion

        #region IOBSANIASystemAlarms Extension

        /// <summary>
        /// Read-only alarm counter queried with SYST:ALAR:COUN:OCUR?. The simulation mode is
        /// ConstantValue, so there is no cache and no setter, and in simulation it reports 0 on
        /// every call.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.OverCurrentCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        // Convert.ToInt32("0") gives 0, the attribute's Default, so a change to
                        // one needs the same change in the other.
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:OCUR?\n");
                    // Get result
                    int result;
                    // %d parses the reply as an integer into result, and %*t discards whatever
                    // remains of the response; a reply of 3 returns 3.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Counter read with SYST:ALAR:COUN:OPOW?, with the same integer query and
        /// zero-in-simulation behaviour as OverCurrentCount.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.OverPowerCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:OPOW?\n");
                    // Get result
                    int result;
                    // Integer parse: a reply with a fractional part is not expected by %d, so only
                    // an integer count is taken from it.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Counter read with SYST:ALAR:COUN:OTEM?, following the same read-only integer pattern.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.OverTemperatureCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        // Fixed 0 in simulation, whatever else has been set or read before.
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:OTEM?\n");
                    // Get result
                    int result;
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Counter read with SYST:ALAR:COUN:OVOL?, and always 0 in simulation.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.OverVoltageCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:OVOL?\n");
                    // Get result
                    int result;
                    // The integer count is parsed and the rest of the response discarded before
                    // errors are polled.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Counter read with SYST:ALAR:COUN:PFA?, following the same read-only integer pattern.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.PowerFailCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:PFA?\n");
                    // Get result
                    int result;
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    // Read only after the query has been flushed, while the lock from the using
                    // block is still held.
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Counter read with SYST:ALAR:COUN:FLO?, and 0 in simulation.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.FloatOvpCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:FLO?\n");
                    // Get result
                    int result;
                    // %d takes the count, and %*t clears the remaining response so the next query
                    // starts on a fresh reply.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Counter read with SYST:ALAR:COUN:SHAR?, following the same read-only integer pattern.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.SharebusFailCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:ALAR:COUN:SHAR?\n");
                    // Get result
                    int result;
                    // A non-numeric reply leaves %d with nothing to parse, and the outcome then
                    // depends on the formatted IO layer, which this code does not handle.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// The sink-side counters put SINK after SYST, giving SYST:SINK:ALAR:COUN:OCUR?, so this
        /// reads a separate counter from OverCurrentCount.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.SinkOverCurrentCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:SINK:ALAR:COUN:OCUR?\n");
                    // Get result
                    int result;
                    // Same integer parse as the source-side counters.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Sink over-power counter via SYST:SINK:ALAR:COUN:OPOW?, distinct from OverPowerCount, and
        /// 0 in simulation.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIASystemAlarms.SinkOverPowerCount
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        PollInstrumentErrors();
                        return Convert.ToInt32("0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:SINK:ALAR:COUN:OPOW?\n");
                    // Get result
                    int result;
                    // The count is parsed and the remaining response discarded, after which errors
                    // are polled before returning.
                    IO.FormattedIO.Scanf("%d%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
        }

        #endregion

        #region IOBSANIASystemAnalog Extension

        /// <summary>
        /// Enum-typed analog setting, read and written as text with SYST:CONF:ANA:REMSB:ACT. Unlike
        /// the other enum properties, its simulated default is the string "0" rather than a member
        /// name.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        RemSBAction IOBSANIASystemAnalog.RemSBAction
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (RemSBAction)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Enum.Parse accepts a numeric string, so "0" yields the RemSBAction value
                        // 0 even if no declared member has that value.
                        return (RemSBAction)Enum.Parse(typeof(RemSBAction), "0");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:REMSB:ACT?\n");
                    // Get result
                    RemSBAction result;
                    // %[^\n] reads the reply text up to the newline, and that text is what gets
                    // converted to RemSBAction; %*t then drops the rest of the response.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            // Setter: the enum is passed to %s, so the instrument receives the formatted IO
            // layer's text form of the value, not a number chosen in this code.
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:REMSB:ACT %s\n", value);
                    // A value the instrument does not accept shows up only through this poll,
                    // because the write reads no reply.
                    PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Analog line sense setting via SYST:CONF:ANA:REMSB:LEV. Its simulated default is the
        /// AnalogLineSense member named Normal.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "Normal")]
        AnalogLineSense IOBSANIASystemAnalog.RemSBSense
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (AnalogLineSense)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Enum.Parse by name: if AnalogLineSense has no member called Normal, this
                        // throws ArgumentException on the first uncached simulated read, so the
                        // string here and the attribute Default both have to name a real member.
                        return (AnalogLineSense)Enum.Parse(typeof(AnalogLineSense), "Normal");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:REMSB:LEV?\n");
                    // Get result
                    AnalogLineSense result;
                    // The whole reply line is taken as the enum's text, so surrounding text in the
                    // reply becomes part of what is converted.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:REMSB:LEV %s\n", value);
                    // Polled under the same lock as the write, so an error from this command is
                    // not picked up by a different accessor.
                    PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Analog reference voltage range via SYST:CONF:ANA:REF, with Volt5 as the simulated
        /// default.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "Volt5")]
        VoltageReferenceRange IOBSANIASystemAnalog.VoltageReference
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (VoltageReferenceRange)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Parsed by name whenever nothing is cached, so renaming the Volt5 member
                        // would fail here only at run time.
                        return (VoltageReferenceRange)Enum.Parse(typeof(VoltageReferenceRange), "Volt5");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:REF?\n");
                    // Get result
                    VoltageReferenceRange result;
                    // Same text-line read as the other enum settings, converted into
                    // VoltageReferenceRange.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        // In simulation the new range is cached and returned by later gets, but no
                        // other property is affected by it.
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:REF %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Setting for Pin6 via SYST:CONF:ANA:PIN6, with the member All as the simulated default.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "All")]
        AiPin6 IOBSANIASystemAnalog.Pin6
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (AiPin6)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Name-based parse of "All", which must stay in step with the attribute
                        // Default above.
                        return (AiPin6)Enum.Parse(typeof(AiPin6), "All");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:PIN6?\n");
                    // Get result
                    AiPin6 result;
                    // The reply text up to the newline becomes the AiPin6 value.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:PIN6 %s\n", value);
                    // Written with %s like the other enum settings, and this poll is the only
                    // failure feedback.
                    PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Setting for Pin14 via SYST:CONF:ANA:PIN14, with the member Ovp as the simulated default.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "Ovp")]
        AiPin14 IOBSANIASystemAnalog.Pin14
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (AiPin14)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Throws ArgumentException if AiPin14 has no member named Ovp; this can
                        // only happen on an uncached simulated read.
                        return (AiPin14)Enum.Parse(typeof(AiPin14), "Ovp");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:PIN14?\n");
                    // Get result
                    AiPin14 result;
                    // Reads the reply line into AiPin14 and discards what follows it.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:PIN14 %s\n", value);
                    // Poll after the write, under the lock, as in every setter here.
                    PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Setting for Pin15 via SYST:CONF:ANA:PIN15, with the member Cont as the simulated
        /// default.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "Cont")]
        AiPin15 IOBSANIASystemAnalog.Pin15
        {
            [NimbusCompilerModified()]
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object simulationValue;
                        if (GetCacheValue(out simulationValue))
                        {
                            PollInstrumentErrors();
                            return (AiPin15)simulationValue;
                        }
                        PollInstrumentErrors();
                        // Name-based fallback for an uncached simulated read; "Cont" must name an
                        // AiPin15 member.
                        return (AiPin15)Enum.Parse(typeof(AiPin15), "Cont");
                    }
                    // Now, really get data from the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:PIN15?\n");
                    // Get result
                    AiPin15 result;
                    // The reply line is converted to AiPin15, and %*t empties the rest of the
                    // response.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation mode.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Now, really send data to the instrument.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:PIN15 %s\n", value);
                    // Final error poll; the using block then releases the lock.
                    PollInstrumentErrors();
                }
            }
        }

        #endregion
    }
}
