/*
 * Exposes the instrument's analog monitor setting, its nominal limits, its master-slave group
 * settings and its communication module settings as explicit interface members of the driver, each
 * mapped to one SCPI command or query. Every accessor follows the same order: take the driver
 * lock, call CheckDisposed, then branch on Session.InitOptions.SimulationEnabled. In simulation no
 * I/O happens, and the accessor returns a fixed literal or a value remembered by UpdateCacheValue.
 * Otherwise it sends a query and parses the reply with Scanf, or it sends a set command.
 * PollInstrumentErrors is the last call on every path, simulated or real.
 */
namespace DradaVio.OBSANIA
{
    using System;

    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIA"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIACommunication"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIACommunicationCan"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIACommunicationLan"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIACommunicationProfibus"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGenerator"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorArbitrary"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorAutomotive"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorBatteryTest"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorMPP"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorMPPMPP4"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorPV"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorPVDataRecording"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorPVDayTrend"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorPVMpp"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorPVPanelParameters"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAFunctionGeneratorXY"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAInput"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAInputCurrent"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAInputPower"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAInputResistance"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAOutput"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAOutputCurrent"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAOutputPower"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAOutputResistance"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAOutputVoltage"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAStatus"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAStatusOperation"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAStatusQuestionable"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAStatusStandardEvent"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAStatusStatusByte"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIASystem"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIASystemAdjustmentLimits"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIASystemAlarms"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIASystemAnalog"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIASystemLimits"]' />
    /// <include file='OBSANIA.xml' path='OBSANIA/DriverModelFacadePage/*[@name="IOBSANIAMasterSlave"]' />
    public sealed partial class OBSANIA :
        ZennoVex.Nimbus.Driver,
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
        Ivi.Driver.IIviDriver,
        IServiceProvider,
        IDisposable,
        Ivi.Driver.IIviDriverOperation,
        Ivi.Driver.IIviDriverIdentity,
        Ivi.Driver.IIviComponentIdentity,
        Ivi.Driver.IIviDriverUtility,
        Ivi.DCPwr.IIviDCPwrTrigger,
        Ivi.DCPwr.IIviDCPwr,
        IOBSANIASystem,
        IOBSANIASystemAdjustmentLimits,
        IOBSANIASystemAlarms,
        IOBSANIASystemAnalog,
        IOBSANIASystemLimits,
        IOBSANIAMasterSlave
    {
        // Read-write analog monitor selection on SYST:CONF:ANA:MON. It is an explicit interface
        // member, so callers reach it only through an IOBSANIASystemAnalog reference, as in
        // ((IOBSANIASystemAnalog)driver).Monitor. The LastValue simulation mode means a simulated
        // read returns whatever a simulated write stored before it.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "Default")]
        AiMonitor IOBSANIASystemAnalog.Monitor
        {
            // Getter: in simulation it returns the cached value or the default, otherwise the
            // parsed reply to the monitor query.
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                // Every accessor in this document takes the same lock before any I/O and holds it
                // until the reply is parsed, so one query and its Scanf cannot be split by a
                // command from another accessor here. The using block releases the lock even when
                // Scanf or PollInstrumentErrors throws.
                using (AcquireLock())
                {
                    // CheckDisposed runs inside the lock and before the simulation branch, so a
                    // simulated session is checked the same way as a real one.
                    CheckDisposed();
                    // With simulation on, the instrument is never contacted, and the value comes
                    // from the cache or from the literal default below.
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        AiMonitor _monitor;
                        // The cached object is cast back to AiMonitor. If anything other than an
                        // AiMonitor were stored, the cast would throw InvalidCastException.
                        if (GetCacheValue(out object cached))
                            _monitor = (AiMonitor)cached;
                        else
                            _monitor = (AiMonitor)Enum.Parse(typeof(AiMonitor), "Default");
                        
                        // Called in simulation too, so both branches end with the same error poll
                        // and callers see the same call sequence in either mode.
                        PollInstrumentErrors();
                        
                        return _monitor;
                    }

                    // A SCPI query, marked by the trailing '?', and ended by the newline that the
                    // instrument expects as a terminator.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:MON?\n");
                    // %[^\n] takes the reply text up to the newline, and %*t reads and discards
                    // the rest through the terminator, so no stray reply text is left for the next
                    // query to pick up.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out AiMonitor monitor);

                    // Runs only after Scanf has consumed the reply, so the poll is never sent
                    // while a reply is still pending.
                    PollInstrumentErrors();
                    
                    return monitor;
                }
            }

            // Setter: stores the value in simulation, otherwise writes it to the instrument;
            // nothing is read back.
            [ZennoVex.Nimbus.NimbusCompilerModified] set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // This stored value is what the getter's GetCacheValue returns on the next
                        // simulated read.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }

                    // The enum value is formatted into the command through %s. For example, the
                    // write goes out as "SYST:CONF:ANA:MON " followed by the formatted value and a
                    // newline.
                    IO.FormattedIO.PrintfAndFlush("SYST:CONF:ANA:MON %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-only nominal current limit. ConstantValue mode means the simulated read never
        // consults the cache, and it returns 60 on every call.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "60")]
        double IOBSANIASystemLimits.MaximumCurrent
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _maximum_current = Convert.ToDouble("60");
                        PollInstrumentErrors();
                        return _maximum_current;
                    }

                    // Asks for the nominal current.
                    IO.FormattedIO.PrintfAndFlush("SYST:NOM:CURR?\n");
                    // %f parses the numeric reply into a double, and %*t discards the remainder
                    // through the terminator.
                    IO.FormattedIO.Scanf("%f%*t", out double maximum_current);

                    PollInstrumentErrors();
                    
                    return maximum_current;
                }
            }
        }

        // Read-only nominal power limit. In simulation it returns a constant 1500.0 and leaves the
        // cache untouched.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "1500")]
        double IOBSANIASystemLimits.MaximumPower
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _maximum_power = Convert.ToDouble("1500");
                        PollInstrumentErrors();
                        return _maximum_power;
                    }

                    // Asks for the nominal power. The reply is parsed with %f, just as for
                    // current.
                    IO.FormattedIO.PrintfAndFlush("SYST:NOM:POW?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double maximum_power);

                    PollInstrumentErrors();
                    
                    return maximum_power;
                }
            }
        }

        // Read-only upper resistance limit, read from the MAX branch of SYST:NOM:RES. Together
        // with MinimumResistance it gives a simulated range of 0 to 20.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "20")]
        double IOBSANIASystemLimits.MaximumResistance
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _maximum_resistance = Convert.ToDouble("20");
                        PollInstrumentErrors();
                        return _maximum_resistance;
                    }

                    // Same node as MinimumResistance; only the MAX and MIN suffixes differ.
                    IO.FormattedIO.PrintfAndFlush("SYST:NOM:RES:MAX?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double maximum_resistance);

                    PollInstrumentErrors();
                    
                    return maximum_resistance;
                }
            }
        }

        // Read-only nominal voltage limit. In simulation it returns a constant 40.0.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "40")]
        double IOBSANIASystemLimits.MaximumVoltage
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _maximum_voltage = Convert.ToDouble("40");
                        PollInstrumentErrors();
                        return _maximum_voltage;
                    }

                    // Asks for the nominal voltage. The reply is parsed as a double with %f.
                    IO.FormattedIO.PrintfAndFlush("SYST:NOM:VOLT?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double maximum_voltage);

                    PollInstrumentErrors();
                    
                    return maximum_voltage;
                }
            }
        }

        // Read-only lower resistance limit. In simulation it returns 0.0, the bottom of the
        // simulated 0 to 20 range.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "0")]
        double IOBSANIASystemLimits.MinimumResistance
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _minimum_resistance = Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return _minimum_resistance;
                    }

                    // Asks for the minimum resistance from the MIN branch of SYST:NOM:RES.
                    IO.FormattedIO.PrintfAndFlush("SYST:NOM:RES:MIN?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double minimum_resistance);

                    PollInstrumentErrors();
                    
                    return minimum_resistance;
                }
            }
        }

        // Read-write address on SYST:MS:ADDR. It is an integer both on the wire and in simulation,
        // and a simulated read defaults to 0 until a value is written.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "0")]
        int IOBSANIAMasterSlave.Address
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        int _address;
                        // A cached int is unboxed with (int). That unboxing needs the boxed object
                        // to be exactly an int; a boxed long, for instance, would throw.
                        if (GetCacheValue(out object cached))
                            _address = (int)cached;
                        else
                            _address = Convert.ToInt32("0");
                        
                        PollInstrumentErrors();
                        
                        return _address;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:MS:ADDR?\n");
                    // %d parses the reply as a decimal integer.
                    IO.FormattedIO.Scanf("%d%*t", out int address);

                    PollInstrumentErrors();
                    
                    return address;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulated writes store any int without range checks, and later simulated
                        // reads return it unchanged.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }

                    // %d writes the integer in decimal. For example, value 3 sends "SYST:MS:ADDR
                    // 3\n".
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:ADDR %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-write enable flag on SYST:MS:ENAB. In simulation it defaults to true until a value
        // is written.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "True")]
        bool IOBSANIAMasterSlave.Enabled
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Convert.ToBoolean("True") is case-insensitive and yields true. That
                        // default applies only while nothing is cached.
                        bool _enabled;
                        if (GetCacheValue(out object cached))
                            _enabled = (bool)cached;
                        else
                            _enabled = Convert.ToBoolean("True");
                        
                        PollInstrumentErrors();
                        
                        return _enabled;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:MS:ENAB?\n");
                    // The reply is read up to the newline into a bool out parameter. How the text
                    // becomes true or false is decided inside Scanf.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out bool enabled);

                    PollInstrumentErrors();
                    
                    return enabled;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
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

                    // The bool is formatted through %s. Unlike ModbusEnabled, no explicit word
                    // mapping happens here.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:ENAB %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-write link mode on SYST:MS:LINK, typed as MasterSlaveMode. In simulation it
        // defaults to "Master", which Enum.Parse must find among the enum's members.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "Master")]
        MasterSlaveMode IOBSANIAMasterSlave.Mode
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        MasterSlaveMode _mode;
                        if (GetCacheValue(out object cached))
                            _mode = (MasterSlaveMode)cached;
                        else
                            _mode = (MasterSlaveMode)Enum.Parse(typeof(MasterSlaveMode), "Master");
                        
                        PollInstrumentErrors();
                        
                        return _mode;
                    }

                    // Queries the link setting. The reply text is converted to MasterSlaveMode by
                    // Scanf through the enum-typed out parameter.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:LINK?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out MasterSlaveMode mode);

                    PollInstrumentErrors();
                    
                    return mode;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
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

                    // Sends the new link mode, formatted with %s.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:LINK %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-only condition from SYST:MS:COND?. In simulation the getter parses "Init" on each
        // call without consulting GetCacheValue, so every simulated read returns the same value.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "Init")]
        MsCondition IOBSANIAMasterSlave.Initialized
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Enum.Parse needs "Init" to name an MsCondition member, or it throws
                        // ArgumentException.
                        MsCondition _initialized = (MsCondition)Enum.Parse(typeof(MsCondition), "Init");
                        PollInstrumentErrors();
                        return _initialized;
                    }

                    // Queries the condition only. Sending the command itself is the job of the
                    // separate Initialize method.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:COND?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out MsCondition initialized);

                    PollInstrumentErrors();
                    
                    return initialized;
                }
            }
        }

        // Read-write mode on the SYST:SHAR:LINK node rather than SYST:MS. It reuses the
        // MasterSlaveMode type that Mode uses, with the same "Master" simulation default.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "Master")]
        MasterSlaveMode IOBSANIAMasterSlave.ShareMode
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        MasterSlaveMode _share_mode;
                        if (GetCacheValue(out object cached))
                            _share_mode = (MasterSlaveMode)cached;
                        else
                            _share_mode = (MasterSlaveMode)Enum.Parse(typeof(MasterSlaveMode), "Master");
                        
                        PollInstrumentErrors();
                        
                        return _share_mode;
                    }

                    // Queries the SHAR link setting. The reply is parsed with %[^\n] into
                    // MasterSlaveMode, just as Mode's is.
                    IO.FormattedIO.PrintfAndFlush("SYST:SHAR:LINK?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out MasterSlaveMode share_mode);

                    PollInstrumentErrors();
                    
                    return share_mode;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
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

                    // Writes the SHAR link setting; Mode's SYST:MS:LINK value is not touched.
                    IO.FormattedIO.PrintfAndFlush("SYST:SHAR:LINK %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-only total current reported for the group. In simulation it returns a constant 0.0.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "0")]
        double IOBSANIAMasterSlave.TotalCurrent
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _total_current = Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return _total_current;
                    }

                    // Uses the NOM:CURR leaf under SYST:MS, in contrast to MaximumCurrent's
                    // SYST:NOM:CURR.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:NOM:CURR?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double total_current);

                    PollInstrumentErrors();
                    
                    return total_current;
                }
            }
        }

        // Read-only total power. In simulation it returns 0.0 on every call.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "0")]
        double IOBSANIAMasterSlave.TotalPower
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _total_power = Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return _total_power;
                    }

                    // Queries SYST:MS:NOM:POW? and parses the reply as a double.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:NOM:POW?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double total_power);

                    PollInstrumentErrors();
                    
                    return total_power;
                }
            }
        }

        // Read-only total voltage. In simulation it returns 0.0 on every call.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "0")]
        double IOBSANIAMasterSlave.TotalVoltage
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        double _total_voltage = Convert.ToDouble("0");
                        PollInstrumentErrors();
                        return _total_voltage;
                    }

                    // Queries SYST:MS:NOM:VOLT? and parses the reply as a double.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:NOM:VOLT?\n");
                    IO.FormattedIO.Scanf("%f%*t", out double total_voltage);

                    PollInstrumentErrors();
                    
                    return total_voltage;
                }
            }
        }

        // Read-only unit count. In simulation it returns 0 on every call, whatever Address,
        // Enabled or Initialize have been given.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "0")]
        int IOBSANIAMasterSlave.UnitCount
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        int _unit_count = Convert.ToInt32("0");
                        PollInstrumentErrors();
                        return _unit_count;
                    }

                    // Queries the unit count and parses the reply as a decimal integer with %d.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:UNIT?\n");
                    IO.FormattedIO.Scanf("%d%*t", out int unit_count);

                    PollInstrumentErrors();
                    
                    return unit_count;
                }
            }
        }

        // Sends the SYST:MS:INIT command and returns nothing. In simulation it only polls for
        // errors, so calling it does not change what Initialized or UnitCount return afterwards.
        [ZennoVex.Nimbus.DriverMethod]
        [ZennoVex.Nimbus.NimbusCompilerModified] void IOBSANIAMasterSlave.Initialize()
        {
            using (AcquireLock())
            {
                CheckDisposed();
                if (Session.InitOptions.SimulationEnabled)
                {
                    PollInstrumentErrors();
                    return;
                }

                // No '?' and no Scanf: the command expects no reply, so only the error poll
                // follows it.
                IO.FormattedIO.PrintfAndFlush("SYST:MS:INIT\n");
                PollInstrumentErrors();
            }
        }

        // Read-write bias on SYST:MS:BIAS. Its simulation default "0" is numeric, and Enum.Parse
        // accepts numeric strings, so the fallback is the MsBias value whose underlying number is
        // 0.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "0")]
        MsBias IOBSANIAMasterSlave.Bias
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Falls back to Enum.Parse(typeof(MsBias), "0"), which succeeds even if no
                        // member is named "0", because the string is read as the number 0.
                        MsBias _bias;
                        if (GetCacheValue(out object cached))
                            _bias = (MsBias)cached;
                        else
                            _bias = (MsBias)Enum.Parse(typeof(MsBias), "0");
                        
                        PollInstrumentErrors();
                        
                        return _bias;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:MS:BIAS?\n");
                    // Queries the bias and parses the reply into MsBias through the enum-typed out
                    // parameter.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out MsBias bias);

                    PollInstrumentErrors();
                    
                    return bias;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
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

                    // Sends the bias, formatted with %s.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:BIAS %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-write termination setting on SYST:MS:TERM. In simulation it defaults to "Off" until
        // a value is written.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "Off")]
        MsTermination IOBSANIAMasterSlave.Termination
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        MsTermination _termination;
                        if (GetCacheValue(out object cached))
                            _termination = (MsTermination)cached;
                        else
                            _termination = (MsTermination)Enum.Parse(typeof(MsTermination), "Off");
                        
                        PollInstrumentErrors();
                        
                        return _termination;
                    }

                    // Queries the termination. The reply is read up to the newline and converted
                    // to MsTermination by Scanf.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:TERM?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out MsTermination termination);

                    PollInstrumentErrors();
                    
                    return termination;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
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

                    // Sends the termination value, formatted with %s.
                    IO.FormattedIO.PrintfAndFlush("SYST:MS:TERM %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-write interface baud rate on SYST:COMM:INT:BAUD, carried as a plain int. A
        // simulated read returns 0 until a value is written.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "0")]
        int IOBSANIACommunication.BaudRate
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        int _baud_rate;
                        if (GetCacheValue(out object cached))
                            _baud_rate = (int)cached;
                        else
                            _baud_rate = Convert.ToInt32("0");
                        
                        PollInstrumentErrors();
                        
                        return _baud_rate;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:BAUD?\n");
                    // Parses the reply as a decimal integer with %d, then discards the rest
                    // through the terminator.
                    IO.FormattedIO.Scanf("%d%*t", out int baud_rate);

                    PollInstrumentErrors();
                    
                    return baud_rate;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Simulation stores any integer, including 0 or negative values, without
                        // validation.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }

                    // For example, value 9600 sends "SYST:COMM:INT:BAUD 9600\n".
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:BAUD %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        // Read-write Modbus flag. This is the only bool here that is mapped explicitly to the
        // words ENABLE and DISABLE in both directions, so the getter and setter agree on the wire
        // format.
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.LastValue, Default = "True")]
        bool IOBSANIACommunication.ModbusEnabled
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        bool _modbus_enabled;
                        if (GetCacheValue(out object cached))
                            _modbus_enabled = (bool)cached;
                        else
                            _modbus_enabled = Convert.ToBoolean("True");
                        
                        PollInstrumentErrors();
                        
                        return _modbus_enabled;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROT:MODB?\n");
                    // Reads the raw reply as a string so the word can be compared directly rather
                    // than converted by Scanf.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string reply);
                    // Trim removes surrounding whitespace, and == compares ordinally and
                    // case-sensitively. For example, " ENABLE " gives true, while "DISABLE",
                    // "enable" or an empty reply all give false.
                    bool modbus_enabled = reply.Trim() == "ENABLE";
                    
                    PollInstrumentErrors();
                    
                    return modbus_enabled;
                }
            }

            [ZennoVex.Nimbus.NimbusCompilerModified] set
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

                    // true sends "SYST:COMM:PROT:MODB ENABLE\n" and false sends "...MODB
                    // DISABLE\n", the same words the getter tests for.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROT:MODB %s\n", value ? "ENABLE" : "DISABLE");
                    PollInstrumentErrors();
                }
            }
        }

        // Read-only module name, taken from the SYST:COMM:INT:TYPE query. In simulation it always
        // returns the literal "SimulatedModuleName".
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "SimulatedModuleName")]
        string IOBSANIACommunication.ModuleName
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        string _module_name = "SimulatedModuleName";
                        PollInstrumentErrors();
                        return _module_name;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:TYPE?\n");
                    // The string is returned as read, without the Trim used by ModbusEnabled, so
                    // any spaces before the newline stay in the result.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string module_name);

                    PollInstrumentErrors();
                    
                    return module_name;
                }
            }
        }

        // Read-only module serial number. In simulation it always returns "SimulatedSerialNumber".
        [ZennoVex.Nimbus.DriverProperty]
        [ZennoVex.Nimbus.Simulation(ZennoVex.Nimbus.SimulationMode.ConstantValue, Default = "SimulatedSerialNumber")]
        string IOBSANIACommunication.ModuleSerialNumber
        {
            [ZennoVex.Nimbus.NimbusCompilerModified] get
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        string _module_serial_number = "SimulatedSerialNumber";
                        PollInstrumentErrors();
                        return _module_serial_number;
                    }

                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:SER?\n");
                    // Reads the whole reply up to the newline as an untrimmed string, then
                    // discards the remainder through the terminator.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string module_serial_number);

                    PollInstrumentErrors();
                    
                    return module_serial_number;
                }
            }
        }
    }
}
