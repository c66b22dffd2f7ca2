/*
 * Implements the photovoltaic-simulation part of the OBSANIA driver: the panel technology, the
 * simulation state, the recorded data sets, the maximum-power-point readings and the panel's
 * standard parameters. Each is an explicit interface member, so callers reach it only through the
 * matching interface. Every accessor takes the driver lock and calls CheckDisposed. It then either
 * answers from simulation (a fixed default or the value a setter last cached) or sends one text
 * command to the instrument and parses the reply. PollInstrumentErrors runs at the end of every
 * path, in simulation too. ReadData alone sends two commands in a fixed order: it selects a record
 * index, pauses, then queries that record.
 */
using System;
using ZennoVex.Nimbus;
using Ivi.Driver;
using Ivi.DCPwr;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Represents DradaVio OBSANIA Series Driver.
    /// </summary>
    public sealed partial class OBSANIA : Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, IIviDriver, IServiceProvider, IDisposable, IIviDriverOperation, IIviDriverIdentity, IIviComponentIdentity, IIviDriverUtility, IIviDCPwrTrigger, IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
    {
        #region IOBSANIAFunctionGeneratorPV

        /// <summary>
        /// LastValue with default Manual matches the getter below: in simulation it returns
        /// whatever the setter last cached, or Manual if nothing has been cached yet.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "Manual")]
        PVPanelTechnology IOBSANIAFunctionGeneratorPV.PanelTechnology
        {
            [NimbusCompilerModified]
            get
            {
                // The lock is held from the command through the parse and the error poll, so
                // another call going through the same lock cannot put its own command between this
                // query and its reply.
                using (AcquireLock())
                {
                    PVPanelTechnology val;
                    CheckDisposed();
                    // With simulation enabled no command reaches the instrument and the value
                    // comes from the cache, yet PollInstrumentErrors still runs, so both paths end
                    // the same way.
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        // GetCacheValue reports whether a value was stored. If one was, it is
                        // unboxed as PVPanelTechnology, otherwise Manual is used. A fresh session
                        // therefore reads Manual, and after a simulated set it reads back the
                        // value that was set.
                        val = GetCacheValue(out cached) ? (PVPanelTechnology)cached : PVPanelTechnology.Manual;
                        PollInstrumentErrors();
                        return val;
                    }
                    // The query is newline-terminated and flushed at once, so the whole command is
                    // sent before Scanf starts waiting for the reply.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:TECH?\n");
                    // %[^\n] takes the reply text up to the newline and Scanf converts it into the
                    // PVPanelTechnology out parameter. %*t reads and discards the rest of the
                    // response through its terminator, so it is not left to be read as the start
                    // of the next reply.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }

            // No range check is made here, so any PVPanelTechnology value, including a number
            // outside the defined members, is passed on as it is.
            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // In simulation the value is only cached, and the getter above returns
                        // exactly what was cached here.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The enum goes to the %s specifier, so the text sent is the formatted form of
                    // the value; the getter uses the query form of the same TECH command.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:TECH %s\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Read-only: there is no setter, and in simulation the getter ignores the cache and always
        /// yields 0, the attribute default.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPV.ShortCircuitCurrent
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double val;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        val = Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return val;
                    }
                    // This queries FUNC:PHOT:SCC, which is a different command from the STAN:SCC
                    // behind the settable Isc panel parameter further down.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:SCC?\n");
                    // %f parses one floating-point number from the reply, and %*t drops anything
                    // after it up to the terminator.
                    IO.FormattedIO.Scanf("%f%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }
        }

        /// <summary>
        /// State has no setter; it only reports what the instrument says the PV simulation is
        /// doing.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "Stopped")]
        PVSimulationState IOBSANIAFunctionGeneratorPV.State
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    PVSimulationState val;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // In simulation the state is always Stopped, whatever else has been set in
                        // the session.
                        val = PVSimulationState.Stopped;
                        PollInstrumentErrors();
                        return val;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAT?\n");
                    // Parsed like PanelTechnology: the reply line up to the newline is converted
                    // to PVSimulationState.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }
        }
        #endregion

        #region IOBSANIAFunctionGeneratorPVDataRecording

        /// <summary>
        /// Clears the recorded PV data on the instrument. In simulation it only polls errors, so
        /// there is nothing local to clear.
        /// </summary>
        [DriverMethod]
        [NimbusCompilerModified]
        void IOBSANIAFunctionGeneratorPVDataRecording.ClearAllData()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled) { PollInstrumentErrors(); return; }
                // This is a plain command with no reply, so nothing is read back before the error
                // poll.
                IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:REC CLE\n");
                PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Selecting the record and reading it happen inside one lock, so the index set here is
        /// still the one in effect when DATA? is answered.
        /// </summary>
        [DriverMethod]
        [NimbusCompilerModified]
        PVDataSet IOBSANIAFunctionGeneratorPVDataRecording.ReadData(Int32 index)
        {
            using (AcquireLock())
            {
                Int32 pointNumber;
                Double voltage;
                Double current;
                Double power;
                Double maximumPowerPointVoltage;
                Double maximumPowerPointCurrent;
                Double maximumPowerPoint;
                CheckDisposed();
                // In simulation there is no recorded data: the call returns default(PVDataSet)
                // without any I/O, and index is not examined.
                if (Session.InitOptions.SimulationEnabled) { PollInstrumentErrors(); return default(PVDataSet); }
                // index is sent as a %d integer exactly as given, negative values included; no
                // range check is made here.
                IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:REC:IND %d\n", index);
                // A fixed 10 ms pause separates selecting the index from querying the data. It
                // blocks the calling thread while the lock is held, so other callers of the driver
                // wait too.
                global::System.Threading.Thread.Sleep(10);
                IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:REC:DATA?\n");
                // The reply is read as seven comma-separated fields: a point number, then voltage,
                // current and power, then the MPP voltage, current and power. Each measured value
                // is followed by a unit that the literal " V", " A" and " W" in the format
                // consume. For example, the reply "3,35.2 V,4.1 A,144.32 W,36 V,4 A,144 W" gives
                // pointNumber 3, voltage 35.2, current 4.1, power 144.32, and 36, 4 and 144 for
                // the MPP fields.
                IO.FormattedIO.Scanf("%d,%f V,%f A,%f W,%f V,%f A,%f W%*t", out pointNumber, out voltage, out current, out power, out maximumPowerPointVoltage, out maximumPowerPointCurrent, out maximumPowerPoint);
                // Six fields go into the result. pointNumber is parsed so that the later fields
                // line up, but it is not copied into the PVDataSet.
                PVDataSet _ReadDataReturnValue = new PVDataSet() { Voltage = voltage, Current = current, Power = power, Umpp = maximumPowerPointVoltage, Impp = maximumPowerPointCurrent, Pmpp = maximumPowerPoint };
                PollInstrumentErrors();
                return _ReadDataReturnValue;
            }
        }

        /// <summary>
        /// DataSetCount reads the number of recorded data sets; in simulation it always returns 0,
        /// matching ReadData, which returns only a default there.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "0")]
        Int32 IOBSANIAFunctionGeneratorPVDataRecording.DataSetCount
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    Int32 number;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Convert.ToInt32 turns the attribute's default text "0" into the
                        // simulated count.
                        number = Convert.ToInt32("0");
                        PollInstrumentErrors();
                        return number;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:REC:NUMB?\n");
                    // %d reads the count as an integer and %*t discards the rest of the response.
                    IO.FormattedIO.Scanf("%d%*t", out number);
                    PollInstrumentErrors();
                    return number;
                }
            }
        }

        /// <summary>
        /// The attribute gives ConstantValue with default Disable, and the getter follows it: in
        /// simulation it returns Disable and does not consult the cache.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "Disable")]
        PVDataRecording IOBSANIAFunctionGeneratorPVDataRecording.Enabled
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    PVDataRecording val;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        val = PVDataRecording.Disable;
                        PollInstrumentErrors();
                        return val;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:REC:ACT?\n");
                    // As with the other enum reads, the reply text up to the newline becomes a
                    // PVDataRecording value.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // In simulation the new value is only stored in the cache; the getter
                        // above returns Disable regardless of what is stored.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Sends REC:ACT with the enum rendered through %s; REC:ACT? in the getter is
                    // the matching query.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:REC:ACT %s\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }
        #endregion

        #region IOBSANIAFunctionGeneratorPVMpp

        /// <summary>
        /// The three MPP readings in this region are read-only queries under FUNC:PHOT:MPP. In
        /// simulation they return fixed values (current 5, power 100, voltage 40) that never come
        /// from the cache.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "5")]
        double IOBSANIAFunctionGeneratorPVMpp.Current
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double val;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // The simulated MPP values are independent constants: 40 V times 5 A is
                        // 200, while the simulated Power is 100, so code using them should not
                        // expect that relationship.
                        val = Convert.ToDouble("5");
                        PollInstrumentErrors();
                        return val;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:MPP:CURR?\n");
                    IO.FormattedIO.Scanf("%f%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }
        }

        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "100")]
        double IOBSANIAFunctionGeneratorPVMpp.Power
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double val;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        val = Convert.ToDouble("100");
                        PollInstrumentErrors();
                        return val;
                    }
                    // One number is parsed from the MPP:POW? reply, in the same way as the Current
                    // getter.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:MPP:POW?\n");
                    IO.FormattedIO.Scanf("%f%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }
        }

        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "40")]
        double IOBSANIAFunctionGeneratorPVMpp.Voltage
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double val;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        val = Convert.ToDouble("40");
                        PollInstrumentErrors();
                        return val;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:MPP:VOLT?\n");
                    IO.FormattedIO.Scanf("%f%*t", out val);
                    PollInstrumentErrors();
                    return val;
                }
            }
        }

        #endregion

        #region IOBSANIAFunctionGeneratorPVPanelParameters

        /// <summary>
        /// Every panel parameter in this region follows one pattern. Simulation is LastValue with
        /// default 0, and the getter sends a query and parses one %f number. The setter sends the
        /// same command followed by the value formatted with %0.15g. A change to that pattern must
        /// be made in each copy.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Alpha
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        // A cached value is unboxed as double; before any simulated set the getter
                        // yields 0.
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:ALPH?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulated sets are not range-checked, so any double, including NaN or
                        // infinity, is cached and read back unchanged.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // %0.15g writes at most 15 significant digits in printf %g style. For example,
                    // -0.0035 is sent as -0.0035, 1e-20 as 1e-20, and 0.30000000000000004 rounds
                    // to 0.3. Values therefore round-trip only to 15 digits.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:ALPH %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Beta uses the FACT:BETA command and otherwise behaves exactly like Alpha.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Beta
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:BETA?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:BETA %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Cg, like Alpha and Beta, sits under FUNC:PHOT:FACT; only the command suffix differs.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Cg
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:CG?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The set command carries the same 15-significant-digit text as the other FACT
                    // parameters, so a value read back can differ from the one set beyond that
                    // precision.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:CG %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Cr uses FACT:CR; simulation, parsing and formatting match Cg.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Cr
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:CR?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:CR %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Ffi maps to FACT:FFI, with the same LastValue simulation defaulting to 0.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Ffi
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:FFI?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:FFI %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Ffu maps to FACT:FFU; it shares Ffi's prefix, so a slip in the suffix would silently
        /// address the other parameter.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Ffu
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:FFU?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:FACT:FFU %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Isc reads and writes FUNC:PHOT:STAN:SCC. It is separate from the read-only
        /// ShortCircuitCurrent, which queries FUNC:PHOT:SCC and in simulation always returns 0
        /// instead of this cached value.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Isc
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    // Only the STAN subtree is used from here on (SCC, MPP:CURR, MPP:VOLT, OCV),
                    // while the parameters above use FACT.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:SCC?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:SCC %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// MppCurrent and MppVoltage set STAN:MPP values. These are separate from the read-only MPP
        /// getters earlier, which query FUNC:PHOT:MPP and in simulation return 5 and 40 rather than
        /// anything cached here.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.MppCurrent
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:MPP:CURR?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The MPP current goes out formatted by %0.15g, so 4.25 is sent as 4.25 and
                    // 1234567.891 as 1234567.891.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:MPP:CURR %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// MppVoltage mirrors MppCurrent, with VOLT in place of CURR in both the query and the set
        /// command.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.MppVoltage
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:MPP:VOLT?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:MPP:VOLT %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        /// <summary>
        /// Uoc maps to STAN:OCV; like the other STAN parameters, its simulated value starts at 0
        /// and then follows the last simulated set.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Uoc
        {
            [NimbusCompilerModified]
            get
            {
                using (AcquireLock())
                {
                    double value;
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        value = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return value;
                    }
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:OCV?\n");
                    IO.FormattedIO.Scanf("%f%*t", out value);
                    PollInstrumentErrors();
                    return value;
                }
            }

            [NimbusCompilerModified]
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The set ends, like every other accessor here, with PollInstrumentErrors
                    // after the command is flushed and before the setter returns.
                    IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAN:OCV %0.15g\n", value);
                    PollInstrumentErrors();
                    return;
                }
            }
        }

        #endregion
    }
}
