/*
 * Implements the operation-mode, user-text, clock, error-list, restart, reset, status-register and
 * output-enable members of the driver's explicitly implemented interfaces, all on the one partial
 * driver class. Every member first takes the driver lock and calls CheckDisposed. Most members
 * then split on Session.InitOptions.SimulationEnabled: a simulated member returns a cached last
 * value, a fixed default or nothing, while a live member sends a text command and, for queries,
 * reads one reply line. Nearly every member ends by calling PollInstrumentErrors, in both modes.
 * The accessor properties send nothing and hand back this object cast to a sub-interface, so later
 * calls land on other explicit members of the same instance.
 */
namespace DradaVio.OBSANIA
{
    using System;
    using Ivi.Driver;
    using Ivi.DCPwr;
    using ZennoVex.Nimbus;

    public sealed partial class OBSANIA : Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, IIviDriver, IServiceProvider, IDisposable, IIviDriverOperation, IIviDriverIdentity, IIviComponentIdentity, IIviDriverUtility, IIviDCPwrTrigger, IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
    {
        /// <summary>
        /// Simulation keeps the last value written; before any write the getter parses the name UIP
        /// into the enum, so that name must stay a member of OperationMode or Enum.Parse throws at
        /// run time.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "UIP")]
        OperationMode IOBSANIASystem.OperationMode
        {
            get
            {
                // The lock is held across the whole write-then-read exchange, so no other caller
                // that uses this lock can send its own command between this query and its reply;
                // the using block releases it even when IO throws.
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        // GetCacheValue returns true only when an earlier simulated set stored a
                        // value, and the cast unboxes that stored OperationMode; otherwise the
                        // default name is parsed.
                        OperationMode simulated = GetCacheValue(out cached)
                            ? (OperationMode)cached
                            : (OperationMode)Enum.Parse(typeof(OperationMode), "UIP");
                        // Errors are polled on the simulated path as well as on the live one, so
                        // both paths run the same final step.
                        PollInstrumentErrors();
                        return simulated;
                    }
                    OperationMode mode;
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:MODE?\n");
                    // %[^\n] captures the reply text up to the newline and %*t discards the rest
                    // of the response through its terminator, leaving nothing unread for the next
                    // query; Scanf then converts the captured text to OperationMode.
                    IO.FormattedIO.Scanf<OperationMode>("%[^\n]%*t", out mode);
                    PollInstrumentErrors();
                    return mode;
                }
            }
            // The setter sends the command and reads no reply, so a value the instrument rejects
            // is seen only through PollInstrumentErrors.
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // In simulation the value is only cached, and the getter's GetCacheValue
                        // branch returns it.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:MODE %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// The simulated default is an empty string, and a cached string replaces it after the
        /// first simulated set.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "")]
        String IOBSANIASystem.UserText
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        String simulated = GetCacheValue(out cached) ? (String)cached : "";
                        PollInstrumentErrors();
                        return simulated;
                    }
                    String text;
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:USER:TEXT?\n");
                    // The whole reply line is returned as text, with no trimming or checks.
                    IO.FormattedIO.Scanf<String>("%[^\n]%*t", out text);
                    PollInstrumentErrors();
                    return text;
                }
            }
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // Null is rejected before the simulation branch, so a simulated driver refuses
                    // it just as a live one does; an empty string is accepted and sent.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:USER:TEXT %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Returns the instrument's answer to the all-errors query as one raw line of text, without
        /// splitting it into entries; in simulation it returns String.Empty and sends nothing.
        /// </summary>
        [DriverMethod]
        String IOBSANIASystem.ReadAllErrors()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return String.Empty;
                }
                String errors;
                IO.FormattedIO.PrintfAndFlush("SYST:ERR:ALL?\n");
                // Only the first line of the reply is kept, and %*t drops anything left before the
                // terminator.
                IO.FormattedIO.Scanf<String>("%[^\n]%*t", out errors);
                PollInstrumentErrors();
                return errors;
            }
        }

        /// <summary>
        /// Sends the restart command and reads no reply. In simulation it only polls errors, so no
        /// simulated state is reset.
        /// </summary>
        [DriverMethod]
        void IOBSANIASystem.Restart()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return;
                }
                // PollInstrumentErrors runs right after the restart command, so it talks to the
                // instrument while that instrument is handling the restart.
                IO.FormattedIO.PrintfAndFlush("SYST:CONF:REST REST\n");
                PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Returns this object typed as the sub-interface, so calls on the result go to other
        /// explicit members of this instance; the attribute turns off error polling for the
        /// property, and the getter sends nothing.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAdjustmentLimits IOBSANIASystem.AdjustmentLimits
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Same pattern as AdjustmentLimits: the lock and the disposed check run, and then this
        /// object is returned as the alarms interface.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAlarms IOBSANIASystem.Alarms
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Same pattern: this object is returned as the analog interface, with no instrument
        /// traffic.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAnalog IOBSANIASystem.Analog
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Same pattern: this object is returned as the limits interface, with no instrument
        /// traffic.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemLimits IOBSANIASystem.Limits
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Reads the instrument date as three comma-separated integers in the order day, month,
        /// year and packs them into a SystemDate.
        /// </summary>
        [DriverMethod]
        SystemDate IOBSANIASystem.ReadDate()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    // Simulation returns default(SystemDate) instead of a stored date; WriteDate
                    // caches nothing in simulation, so a simulated write is never read back.
                    return default(SystemDate);
                }
                byte day, month;
                int year;
                IO.FormattedIO.PrintfAndFlush("SYST:DAT?\n");
                // Day and month are scanned into bytes and the year into an int, matching the
                // field types set in the initializer below.
                IO.FormattedIO.Scanf<byte, byte, int>("%d,%d,%d%*t", out day, out month, out year);
                SystemDate date = new SystemDate { Day = day, Month = month, Year = year };
                PollInstrumentErrors();
                return date;
            }
        }

        /// <summary>
        /// Sends the time as three zero-padded fields. For example, Hours 7, Minutes 5 and Seconds
        /// 9 produce the command text SYST:TIM 07,05,09.
        /// </summary>
        [DriverMethod]
        void IOBSANIASystem.WriteTime(SystemTime time)
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return;
                }
                // Each field is cast to int for the %02d conversions; values are not
                // range-checked, so a field above 99 is written with three digits.
                IO.FormattedIO.PrintfAndFlush("SYST:TIM %02d,%02d,%02d\n", (int)time.Hours, (int)time.Minutes, (int)time.Seconds);
                PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Writes the date in the same day, month, year order that ReadDate parses. Day and month
        /// are zero-padded to two digits, and the year is written as a plain %d with no padding.
        /// </summary>
        [DriverMethod]
        void IOBSANIASystem.WriteDate(SystemDate date)
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return;
                }
                IO.FormattedIO.PrintfAndFlush("SYST:DAT %02d,%02d,%d\n", (int)date.Day, (int)date.Month, date.Year);
                PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Reads the clock as hours, minutes and seconds; in simulation it returns
        /// default(SystemTime), because WriteTime keeps nothing in simulation.
        /// </summary>
        [DriverMethod]
        SystemTime IOBSANIASystem.ReadTime()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return default(SystemTime);
                }
                byte hours, minutes, seconds;
                IO.FormattedIO.PrintfAndFlush("SYST:TIM?\n");
                // All three fields are scanned into bytes, the same types used to build SystemTime
                // below.
                IO.FormattedIO.Scanf<byte, byte, byte>("%d,%d,%d%*t", out hours, out minutes, out seconds);
                SystemTime time = new SystemTime { Hours = hours, Minutes = minutes, Seconds = seconds };
                PollInstrumentErrors();
                return time;
            }
        }

        /// <summary>
        /// Resets the instrument by writing a fixed raw byte sequence through System.WriteBytes
        /// instead of a formatted text command, then clears the IO session before polling errors.
        /// </summary>
        [DriverMethod]
        void IOBSANIASystem.ResetDeviceToDefaults()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return;
                }
                byte[] resetCommand = new byte[] { 0, 5, 1, 176, 255, 0, 141, 240 };
                // The bytes go straight through System.WriteBytes and skip the formatted IO buffer
                // that the other members use with PrintfAndFlush.
                this.System.WriteBytes(resetCommand);
                // IO.Clear runs after the raw write, so the session is cleared before
                // PollInstrumentErrors sends anything more.
                IO.Clear();
                PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Sends the IEEE 488.2 *CLS common command, which clears the instrument's event registers
        /// and error queue; in simulation nothing is sent.
        /// </summary>
        [DriverMethod]
        void IOBSANIAStatus.Clear()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return;
                }
                IO.FormattedIO.PrintfAndFlush("*CLS\n");
                PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Returns this object as the status-byte interface; no instrument IO happens, so error
        /// polling is suppressed.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusStatusByte IOBSANIAStatus.StatusByte
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Returns this object as the operation-status interface, with no instrument IO.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusOperation IOBSANIAStatus.Operation
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Returns this object as the questionable-status interface, with no instrument IO.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusQuestionable IOBSANIAStatus.Questionable
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Returns this object as the standard-event interface, with no instrument IO.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusStandardEvent IOBSANIAStatus.StandardEvent
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Condition register: the present operation state bits. Simulation uses a constant None,
        /// parsed from its name each time, because nothing writes this register.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        OperationStatusFlags IOBSANIAStatusOperation.ConditionRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        OperationStatusFlags simulated = (OperationStatusFlags)Enum.Parse(typeof(OperationStatusFlags), "None");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("STAT:OPER:COND?\n");
                    // The reply is read as a 64-bit integer, narrowed to int and cast to the flag
                    // enum. The enum cast does not check bits, so instrument bits with no named
                    // member stay set in the result without an error.
                    OperationStatusFlags flags = (OperationStatusFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Enable mask for the operation register. Simulation keeps the last value written, with 0
        /// before any write.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int32 IOBSANIAStatusOperation.EnableRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        // The cache holds the Int32 boxed by the setter, and unboxing works only
                        // for that exact type.
                        Int32 simulated = GetCacheValue(out cached) ? (Int32)cached : 0;
                        PollInstrumentErrors();
                        return simulated;
                    }
                    Int16 mask;
                    IO.FormattedIO.PrintfAndFlush("STAT:OPER:ENAB?\n");
                    // The reply is scanned into a 16-bit local and widened to Int32 on return.
                    IO.FormattedIO.Scanf<Int16>("%d%*t", out mask);
                    PollInstrumentErrors();
                    return mask;
                }
            }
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
                    // The mask is written as a decimal integer, and no reply is read.
                    IO.FormattedIO.PrintfAndFlush("STAT:OPER:ENAB %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Event register: in SCPI, querying the operation event register returns the latched bits
        /// and clears them on the instrument, so two reads in a row can differ. The condition
        /// register above is the one to read for current state.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        OperationStatusFlags IOBSANIAStatusOperation.EventRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        OperationStatusFlags simulated = (OperationStatusFlags)Enum.Parse(typeof(OperationStatusFlags), "None");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("STAT:OPER?\n");
                    // Narrowed from Int64 to int and cast in the same way as the condition
                    // register.
                    OperationStatusFlags flags = (OperationStatusFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Questionable event register; the query clears the latched bits just as it does for the
        /// operation event register, and simulation returns a constant None.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        QuestionableStatusFlags IOBSANIAStatusQuestionable.EventRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        QuestionableStatusFlags simulated = (QuestionableStatusFlags)Enum.Parse(typeof(QuestionableStatusFlags), "None");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("STAT:QUES?\n");
                    QuestionableStatusFlags flags = (QuestionableStatusFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Questionable enable mask, with the same cache, default and 16-bit scan as the operation
        /// enable register.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int32 IOBSANIAStatusQuestionable.EnableRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        Int32 simulated = GetCacheValue(out cached) ? (Int32)cached : 0;
                        PollInstrumentErrors();
                        return simulated;
                    }
                    Int16 mask;
                    IO.FormattedIO.PrintfAndFlush("STAT:QUES:ENAB?\n");
                    IO.FormattedIO.Scanf<Int16>("%d%*t", out mask);
                    PollInstrumentErrors();
                    return mask;
                }
            }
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
                    IO.FormattedIO.PrintfAndFlush("STAT:QUES:ENAB %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Questionable condition register. Unlike the other simulated condition registers, its
        /// constant default is Remote instead of None, so that enum member name must exist for
        /// Enum.Parse.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "Remote")]
        QuestionableStatusFlags IOBSANIAStatusQuestionable.ConditionRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        QuestionableStatusFlags simulated = (QuestionableStatusFlags)Enum.Parse(typeof(QuestionableStatusFlags), "Remote");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("STAT:QUES:COND?\n");
                    // The Int64 reading is narrowed to int before the flag cast, as in the other
                    // register reads.
                    QuestionableStatusFlags flags = (QuestionableStatusFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Condition bits of the second questionable register. It uses its own flag enum and the
        /// SEC command branch, and simulation returns None.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        SecondQuestionableStatusFlags IOBSANIAStatusQuestionable.SecondConditionRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        SecondQuestionableStatusFlags simulated = (SecondQuestionableStatusFlags)Enum.Parse(typeof(SecondQuestionableStatusFlags), "None");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("STAT:SEC:QUES:COND?\n");
                    SecondQuestionableStatusFlags flags = (SecondQuestionableStatusFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Enable mask for the second questionable register. Unlike the other enable registers, the
        /// reply is scanned straight into an Int32.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int32 IOBSANIAStatusQuestionable.EnableSecondRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        Int32 simulated = GetCacheValue(out cached) ? (Int32)cached : 0;
                        PollInstrumentErrors();
                        return simulated;
                    }
                    Int32 mask;
                    IO.FormattedIO.PrintfAndFlush("STAT:SEC:QUES:ENAB?\n");
                    IO.FormattedIO.Scanf<Int32>("%d%*t", out mask);
                    PollInstrumentErrors();
                    return mask;
                }
            }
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
                    // The setter writes the full Int32 as a decimal number.
                    IO.FormattedIO.PrintfAndFlush("STAT:SEC:QUES:ENAB %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Second questionable event register. This command names the EVEN node explicitly, while
        /// the first questionable event query uses the short form without it.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        SecondQuestionableStatusFlags IOBSANIAStatusQuestionable.SecondEventRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        SecondQuestionableStatusFlags simulated = (SecondQuestionableStatusFlags)Enum.Parse(typeof(SecondQuestionableStatusFlags), "None");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("STAT:SEC:QUES:EVEN?\n");
                    SecondQuestionableStatusFlags flags = (SecondQuestionableStatusFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Reads the status byte with *STB?, which reports the summary bits without clearing them;
        /// simulation returns a constant None.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        StatusByteFlags IOBSANIAStatusStatusByte.EventRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        StatusByteFlags simulated = (StatusByteFlags)Enum.Parse(typeof(StatusByteFlags), "None");
                        PollInstrumentErrors();
                        return simulated;
                    }
                    IO.FormattedIO.PrintfAndFlush("*STB?\n");
                    StatusByteFlags flags = (StatusByteFlags)(int)IO.FormattedIO.ReadLineInt64();
                    PollInstrumentErrors();
                    return flags;
                }
            }
        }

        /// <summary>
        /// Service request enable mask, typed Int16. The getter's cache cast unboxes the Int16 that
        /// the setter stored, and 0 is returned before any simulated write.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int16 IOBSANIAStatusStatusByte.EnableRegister
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        Int16 simulated = GetCacheValue(out cached) ? (Int16)cached : (Int16)0;
                        PollInstrumentErrors();
                        return simulated;
                    }
                    byte mask;
                    IO.FormattedIO.PrintfAndFlush("*SRE?\n");
                    // The live reply is scanned into a byte and widened to Int16 on return.
                    IO.FormattedIO.Scanf<byte>("%d%*t", out mask);
                    PollInstrumentErrors();
                    return mask;
                }
            }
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
                    // The Int16 is written as a decimal and sent with *SRE; the value is not
                    // checked against any range.
                    IO.FormattedIO.PrintfAndFlush("*SRE %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Returns this object as the output-voltage interface; error polling is suppressed, and
        /// nothing is sent.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAOutputVoltage IOBSANIAOutput.Voltage
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    return this;
                }
            }
        }

        /// <summary>
        /// Output or input enable state. Simulation keeps the last value written and starts as
        /// true, parsed from the Default text.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "True")]
        Boolean IOBSANIAOutput.Enabled
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cached;
                        Boolean simulated = GetCacheValue(out cached) ? (Boolean)cached : true;
                        PollInstrumentErrors();
                        return simulated;
                    }
                    // Instruments whose model string begins with this prefix are queried with INP
                    // in place of OUTP. The prefix includes a trailing space, so a model name that
                    // only starts with the same letters followed by more characters does not
                    // match.
                    if (Session.InstrumentModel.StartsWith("ELR "))
                    {
                        IO.FormattedIO.PrintfAndFlush("INP?\n");
                    }
                    else
                    {
                        IO.FormattedIO.PrintfAndFlush("OUTP?\n");
                    }
                    Boolean enabled;
                    // Either query returns one line, which Scanf converts to Boolean; the rest of
                    // the response is discarded up to the terminator.
                    IO.FormattedIO.Scanf<Boolean>("%[^\n]%*t", out enabled);
                    PollInstrumentErrors();
                    return enabled;
                }
            }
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
                    // The setter checks the model prefix in the same way as the getter, so reads
                    // and writes use the same command on a given instrument.
                    if (Session.InstrumentModel.StartsWith("ELR "))
                    {
                        IO.FormattedIO.PrintfAndFlush("INP %s\n", value);
                        PollInstrumentErrors();
                        // The early return after the INP write makes sure the OUTP command below
                        // is never sent to the same instrument as well.
                        return;
                    }
                    // Every other model takes the OUTP form, with the Boolean substituted through
                    // %s.
                    IO.FormattedIO.PrintfAndFlush("OUTP %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }
    }
}
