/*
 * Defines enums for the load's polarity, angle unit, battery mode, dwell unit, arbitrary mode,
 * day-trend access mode and MPP state. It also implements the PV panel factor, PV day-trend and
 * MPP members of the driver class as explicit interface members. Apart from the MPP4 accessor,
 * each member takes the instance lock and checks disposal. It then either answers from a
 * simulation path or sends a text command through IO.FormattedIO and parses the reply, calling
 * PollInstrumentErrors before returning. MPP parameters share one command pair: FUNC:GEN:MPP:IND
 * selects an index, then FUNC:GEN:MPP:DATA reads or writes its value, so every access sends its
 * index first.
 */
using System;
using System.Threading;
using ZennoVex.Nimbus;
using Ivi.Driver;
namespace DradaVio.OBSANIA
{
    #region Enum Types
    /// <summary>
    /// defines the polarity types
    /// </summary>
    public enum InverterPolarity
    {
    	/// <summary>
        /// Inverter polarity normal.
        /// </summary>
    	Normal = 0,
    	/// <summary>
        /// Inverter polarity inverted.
        /// </summary>
    	Inverted = 1,
    }
    
    /// <summary>
    /// defines the angle unit
    /// </summary>
    public enum AngleUnit
    {
    	/// <summary>
        /// Degree mode is enabled
        /// </summary>
    	Degrees_Degree0 = 0,
    	/// <summary>
        /// Radian mode is enabled 
        /// </summary>
    	Radian_Rad = 1,
    	/// <summary>
        /// Grad mode is enabled
        /// </summary>
    	Grad_Grad = 2,
    }
    
    /// <summary>
    /// defines the master slave battery mode
    /// </summary>
    public enum MasterSlaveBatteryMode
    {
    	/// <summary>
        /// Batteries in parallel.
        /// </summary>
    	Standard = 0,
    	/// <summary>
        /// Serial battries.
        /// </summary>
    	PosNegMaster = 1,
    }
    
    /// <summary>
    /// defines the dwell time unit used in ET/UI trend mode
    /// </summary>
    public enum PVTrendDwellUnit
    {
    	/// <summary>
        /// Seconds
        /// </summary>
    	Sec = 0,
    	/// <summary>
        /// Milliseconds.
        /// </summary>
    	Ms = 1,
    }
    
    /// <summary>
    /// defines the arbitrary mode
    /// </summary>
    public enum ArbVoltageOrCurrent
    {
    	/// <summary>
        /// Arbitrary voltage
        /// </summary>
    	Voltage = 0,
    	/// <summary>
        /// Arbitrary current
        /// </summary>
    	Current = 1,
    }
    
    /// <summary>
    /// defines the PV data access mode
    /// </summary>
    public enum PVDayTrendDataAccessMode
    {
    	/// <summary>
        /// Day trend data access is set to read only.
        /// </summary>
        [Command( "READ" )]
    	ReadOnly = 0,
    	/// <summary>
        /// Day trend data access is set to read write.
        /// </summary>
    	ReadWrite = 1,

        /// <summary>
        /// Marked with the command word WRITE, as ReadOnly is marked with READ. DataAccessMode
        /// sends and parses this enum through FUNC:PHOT:DAY:MOD.
        /// </summary>
        [Command( "WRITE" )]
        WriteOnly = 2,
    }
    
    /// <summary>
    /// defines the MPP state
    /// </summary>
    public enum MppState
    {
    	/// <summary>
        /// The controller is stopped
        /// </summary>
        [Command( "STOP" )]
    	Stopped = 0,
    	/// <summary>
        /// The controller is in startup mode.
        /// </summary>
    	StartUp = 1,
    	/// <summary>
        /// The controller is slew scanning and the voltage at the crossing point is searched for.
        /// </summary>
    	Scan = 2,
    	/// <summary>
        /// The controller is regulating to find the MPP
        /// </summary>
    	Regulate = 3,
    	/// <summary>
        /// The controller has found the MPP and regulates on it
        /// </summary>
    	Mpp = 4,
    	/// <summary>
        /// The controller has found the MPP and stopped the regulation.
        /// </summary>
    	Stop = 5,

        /// <summary>
        /// Running is marked with RUN and Stopped with STOP, the same words that Start and Stop
        /// send to FUNC:GEN:MPP:STAT, whose query feeds the State property.
        /// </summary>
        [Command( "RUN" )]
        Running = 6,
    }
    
    #endregion
    
    public sealed partial class OBSANIA : global::ZennoVex.Nimbus.Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, global::Ivi.Driver.IIviDriver, global::System.IServiceProvider, global::System.IDisposable, global::Ivi.Driver.IIviDriverOperation, global::Ivi.Driver.IIviDriverIdentity, global::Ivi.Driver.IIviComponentIdentity, global::Ivi.Driver.IIviDriverUtility, global::Ivi.DCPwr.IIviDCPwrTrigger, global::Ivi.DCPwr.IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
    {
        #region Driver Data
        #region Property Backing Fields
        #endregion // Property Backing Fields
        #endregion // Driver Data
        #region Driver Infrastructure
        #endregion
        #region Initialize and Close
        #endregion
        #region IOBSANIA
        #region Per-Instance Data
        #region Interchangeable Check
        #endregion
        #endregion
        #endregion // IOBSANIA
        #region IOBSANIAInput
        #endregion // IOBSANIAInput
        #region IOBSANIAInputCurrent
        #endregion // IOBSANIAInputCurrent
        #region IOBSANIAInputPower
        #endregion // IOBSANIAInputPower
        #region IOBSANIAInputResistance
        #endregion // IOBSANIAInputResistance
        #region IOBSANIAOutput
        #endregion // IOBSANIAOutput
        #region IOBSANIAOutputCurrent
        #endregion // IOBSANIAOutputCurrent
        #region IOBSANIAOutputPower
        #endregion // IOBSANIAOutputPower
        #region IOBSANIAOutputResistance
        #endregion // IOBSANIAOutputResistance
        #region IOBSANIAOutputVoltage
        #endregion // IOBSANIAOutputVoltage
        #region IOBSANIAFunctionGeneratorPVPanelParameters
        /// <summary>
        /// Controls the current temperature factor (0...1). 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "0")]
        double IOBSANIAFunctionGeneratorPVPanelParameters.Cu
        {
            // Reads the factor with FUNC:PHOT:FACT:CU?. In simulation it returns the last value
            // set, or 0 when nothing is cached.
            [NimbusCompilerModified()]
            get
            {
                // The lock is held across the query and its Scanf, so no other call on this
                // instance can send a command between them and take this reply.
                using (this.AcquireLock())
                {
                    // Checked after the lock is taken and before any cache access or I/O.
                    this.CheckDisposed();
                    // Simulation is read from the session's init options on each call. When it is
                    // on, no command reaches the instrument.
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        double result;
                        // When GetCacheValue returns false, the simulation attribute's default
                        // string "0" is converted, giving 0.0.
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToDouble(@"0");
                        else result = (double)cachedResult;
                        // Errors are polled on the simulated path too, so both paths end the same
                        // way.
                        this.PollInstrumentErrors();
                        return result;
                    }
                    double reply;
                    // PrintfAndFlush sends the query with its newline terminator and flushes it,
                    // so the reply can be read at once.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:FACT:CU?" + "\n");
                    // %f parses one number, and %*t discards the rest of the reply up to the
                    // terminator, so no leftover text is taken as the next query's answer.
                    this.IO.FormattedIO.Scanf("%f%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        // In simulation the value is only stored in the cache, which the getter
                        // reads back.
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // %0.15g writes up to 15 significant digits. For example, 0.45 goes out as
                    // FUNC:PHOT:FACT:CU 0.45 and 1/3 as 0.333333333333333.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:FACT:CU %0.15g" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        #endregion
        #region IOBSANIAFunctionGeneratorPVDayTrend
        /// <summary>
        /// Controls the data access in day trend mode: only reading data form the device memory or writing twice to the device memory 
        /// to force interpolation.
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = @"ReadOnly")]
        PVDayTrendDataAccessMode IOBSANIAFunctionGeneratorPVDayTrend.DataAccessMode
        {
            // Queries FUNC:PHOT:DAY:MOD? and parses the reply line into the enum. In simulation it
            // returns the last mode set, or ReadOnly when nothing is cached.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        PVDayTrendDataAccessMode result;
                        // Enum.Parse turns the default text ReadOnly into
                        // PVDayTrendDataAccessMode.ReadOnly. This branch is taken only while no
                        // value is cached.
                        if (!this.GetCacheValue(out cachedResult)) result = (PVDayTrendDataAccessMode)global::System.Enum.Parse(typeof(PVDayTrendDataAccessMode), @"ReadOnly");
                        else result = (PVDayTrendDataAccessMode)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    PVDayTrendDataAccessMode reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:MOD?" + "\n");
                    // %[^\n] takes the reply text up to the newline, and the formatter converts it
                    // to the out parameter's enum type. %*t then drops the terminator.
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The enum value is handed to %s, so the formatter decides the text the
                    // instrument receives.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:MOD %s" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Erases all data points for ET/IU curve
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        void IOBSANIAFunctionGeneratorPVDayTrend.ClearAllData()
        {
            // Sends FUNC:PHOT:DAY CLE as one message and returns without waiting for the erase or
            // reading back the point count.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                // Simulation stores no day-trend points, so there is nothing to clear; only errors
                // are polled.
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY CLE" + "\n");
                this.PollInstrumentErrors();
            }
        }
        /// <summary>
        /// Returns information how many points the ET/UI curve has
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.ConstantValue, 
            new string[] { }, 
            Default = @"0")]
        int IOBSANIAFunctionGeneratorPVDayTrend.DataCount
        {
            // Reads the stored point count as an integer with FUNC:PHOT:DAY:NUMB?.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        // ConstantValue simulation: the count is always 0, even after simulated
                        // WriteUIData or WriteETData calls, since those store nothing.
                        int result = global::System.Convert.ToInt32(@"0");
                        this.PollInstrumentErrors();
                        return result;
                    }
                    int reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:NUMB?" + "\n");
                    // %d reads the count, and %*t discards the rest of the reply line.
                    this.IO.FormattedIO.Scanf("%d%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
        }
        /// <summary>
        /// Controls the interpolation function for ET/IU curve: off or on
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "True")]
        bool IOBSANIAFunctionGeneratorPVDayTrend.InterpolationEnabled
        {
            // Reads FUNC:PHOT:DAY:INT?. In simulation it returns the last flag set, or true from
            // the default text True when nothing is cached.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        bool result;
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToBoolean(@"True");
                        else result = (bool)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    bool reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:INT?" + "\n");
                    // The reply line is read as text and converted to bool by the formatter, so
                    // how the instrument's answer maps to true or false is decided there, not
                    // here.
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The bool is handed to %s, so its formatted text is what the instrument
                    // receives.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:INT %s" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Writes U/I PV void coordinates at the speci ed point 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        void IOBSANIAFunctionGeneratorPVDayTrend.WriteUIData(int index, double umpp, double impp, int dwellTime)
        {
            // The lock covers the single DATA message. Index and dwell time go out via %d and the
            // two values via %0.15g; for example, 3, 30.5, 8.2, 10 becomes FUNC:PHOT:DAY:DATA
            // 3,30.5,8.2,10.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                // In simulation the point is dropped: ReadUIData still returns the default data
                // set afterwards, and DataCount stays 0.
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                // This is the same command and argument order as WriteETData: index, two values,
                // dwell time. The command itself does not say whether the values are
                // voltage/current or irradiation/temperature.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:DATA %d,%0.15g,%0.15g,%d" + "\n", new object[] { index, umpp, impp, dwellTime });
                this.PollInstrumentErrors();
            }
        }
        /// <summary>
        /// Writes a ET PV void coordinate at the speci ed point 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        void IOBSANIAFunctionGeneratorPVDayTrend.WriteETData(int index, double irradiation, double temperature, int dwellTime)
        {
            // Index and dwell time are passed on as given, with no check here. A rejected value
            // only shows up through PollInstrumentErrors after the send.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                // As in WriteUIData, nothing is cached in simulation.
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                // This is the same DATA command as WriteUIData. Here the two values are irradiation
                // and temperature.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:DATA %d,%0.15g,%0.15g,%d" + "\n", new object[] { index, irradiation, temperature, dwellTime });
                this.PollInstrumentErrors();
            }
        }
        /// <summary>
        /// Reads ET/UI parameters at the specified voltage/current points from flash memory of the load in case of ET/UI points mode 
        /// &quot;Light&quot; 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        PVDayTrendETDataSet IOBSANIAFunctionGeneratorPVDayTrend.ReadETData(int index)
        {
            // The lock is held across the index selection, the pause and the query, so no other
            // call on this instance can change the selected point before it is read.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    // Simulation returns the type's default value, not any point written earlier.
                    PVDayTrendETDataSet returnValue = default(PVDayTrendETDataSet);
                    this.PollInstrumentErrors();
                    return returnValue;
                }
                // Selects which stored point the following FUNC:PHOT:DAY:DATA? query returns.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:IND %d" + "\n", new object[] { index });
                // A fixed 10 ms pause between the index command and the query. It runs while
                // holding the lock, so each read takes at least 10 ms and blocks other callers for
                // that time.
                Thread.Sleep(10);
                // Index and query go out as two separate messages, unlike the MPP getters, which
                // join IND and DATA? with a semicolon.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:DATA?" + "\n");
                double irradiation;
                double temperature;
                int dwellTime;
                // ReadDayTrendData fills two doubles and an int from the reply. Here the two
                // doubles are taken as irradiation and temperature.
                this.ReadDayTrendData(out irradiation, out temperature, out dwellTime);
                // The data set is built only from the parsed values; PollInstrumentErrors runs
                // after it is built.
                PVDayTrendETDataSet dataSet = new PVDayTrendETDataSet
                {
                    Irradiation   = irradiation,
                    Temperature   = temperature,
                    DwellTime   = dwellTime
                };
                this.PollInstrumentErrors();
                return dataSet;
            }
        }
        /// <summary>
        /// Reads UI parameters at the specified voltage/current points from flash memory of the load in case of ET/UI points mode 
        /// &quot;Light&quot; 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        PVDayTrendUIDataSet IOBSANIAFunctionGeneratorPVDayTrend.ReadUIData(int index)
        {
            // Same sequence as ReadETData: IND, a 10 ms pause, DATA?, then the shared
            // ReadDayTrendData parser. Only the meaning given to the two numbers differs.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    PVDayTrendUIDataSet returnValue = default(PVDayTrendUIDataSet);
                    this.PollInstrumentErrors();
                    return returnValue;
                }
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:IND %d" + "\n", new object[] { index });
                Thread.Sleep(10);
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:PHOT:DAY:DATA?" + "\n");
                double umpp;
                double impp;
                int dwellTime;
                // The same two doubles are here taken as voltage and current at the MPP.
                this.ReadDayTrendData(out umpp, out impp, out dwellTime);
                PVDayTrendUIDataSet dataSet = new PVDayTrendUIDataSet
                {
                    Umpp   = umpp,
                    Impp   = impp,
                    DwellTime   = dwellTime
                };
                this.PollInstrumentErrors();
                return dataSet;
            }
        }
        #endregion
        #region IOBSANIAFunctionGeneratorMPP
        /// <summary>
        /// Starts the controller operation of the MPP mode. 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        void IOBSANIAFunctionGeneratorMPP.Start()
        {
            // Sends FUNC:GEN:MPP:STAT RUN and returns without waiting for the controller's state
            // to change. State reads the same STAT node.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    // In simulation nothing changes, and State keeps returning Stopped after
                    // Start.
                    this.PollInstrumentErrors();
                    return;
                }
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:STAT RUN" + "\n");
                this.PollInstrumentErrors();
            }
        }
        /// <summary>
        /// Stops the controller operation of the MPP mode. 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        void IOBSANIAFunctionGeneratorMPP.Stop()
        {
            // Sends FUNC:GEN:MPP:STAT STOP on the same STAT node that Start writes.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:STAT STOP" + "\n");
                this.PollInstrumentErrors();
            }
        }
        /// <summary>
        /// Selects the MPP measurement mode.
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = @"None")]
        MppMode IOBSANIAFunctionGeneratorMPP.Mode
        {
            // Mode is index 0 of the MPP data list. In simulation it returns the last mode set, or
            // None when nothing is cached.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        MppMode result;
                        // Enum.Parse of the text None needs an MppMode member of that name, and
                        // throws if there is none.
                        if (!this.GetCacheValue(out cachedResult)) result = (MppMode)global::System.Enum.Parse(typeof(MppMode), @"None");
                        else result = (MppMode)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    MppMode reply;
                    // IND 0 and DATA? are joined with a semicolon into one message, so the index
                    // selection and the query travel together, and the reply is the value at index
                    // 0.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 0;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The same IND 0 prefix selects the slot before DATA writes the mode, leaving
                    // index 0 selected on the instrument.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 0;FUNC:GEN:MPP:DATA %s" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Returns the current state.
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.ConstantValue, 
            new string[] { }, 
            Default = @"Stopped")]
        MppState IOBSANIAFunctionGeneratorMPP.State
        {
            // Reads FUNC:GEN:MPP:STAT? and converts the reply text to MppState.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        // ConstantValue simulation: the state is always Stopped, whatever Start or
                        // Stop calls were made.
                        MppState result = (MppState)global::System.Enum.Parse(typeof(MppState), @"Stopped");
                        this.PollInstrumentErrors();
                        return result;
                    }
                    MppState reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:STAT?" + "\n");
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
        }
        /// <summary>
        /// Sets or returns the open-circuit voltage in Volt. 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "0")]
        double IOBSANIAFunctionGeneratorMPP.Uoc
        {
            // Open-circuit voltage is index 1, read and written as a double.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        double result;
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToDouble("0");
                        else result = (double)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    double reply;
                    // Each MPP getter sends its own IND before DATA?, so none depends on the index
                    // another call left selected.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 1;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // Written as IND 1 followed by DATA with the value. For example, 42.5 gives
                    // FUNC:GEN:MPP:IND 1;FUNC:GEN:MPP:DATA 42.5.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 1;FUNC:GEN:MPP:DATA %0.15g" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Sets or returns the short-circuit current in Ampere. 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "0")]
        double IOBSANIAFunctionGeneratorMPP.Isc
        {
            // Short-circuit current is index 2 in the same IND;DATA pattern.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        double result;
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToDouble("0");
                        else result = (double)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    double reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 2;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 2;FUNC:GEN:MPP:DATA %0.15g" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Sets or returns the voltage at the MPP. 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "0")]
        double IOBSANIAFunctionGeneratorMPP.Umpp
        {
            // MPP voltage is index 3.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        double result;
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToDouble("0");
                        else result = (double)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    double reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 3;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 3;FUNC:GEN:MPP:DATA %0.15g" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Sets or returns the power at the MPP. 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "0")]
        double IOBSANIAFunctionGeneratorMPP.Pmpp
        {
            // MPP power is index 5.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        double result;
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToDouble("0");
                        else result = (double)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    double reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 5;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 5;FUNC:GEN:MPP:DATA %0.15g" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Sets or returns the power deviation to the MPP. 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "0")]
        double IOBSANIAFunctionGeneratorMPP.DeltaP
        {
            // Power deviation is index 6, read and written as a double.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        double result;
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToDouble("0");
                        else result = (double)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    double reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 6;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 6;FUNC:GEN:MPP:DATA %0.15g" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Marked to suppress error polling, and the getter sends nothing to the instrument.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorMPPMPP4 IOBSANIAFunctionGeneratorMPP.MPP4
        {
            [NimbusCompilerModified()]
            get
            {
                IOBSANIAFunctionGeneratorMPPMPP4 returnValue;
                using (this.AcquireLock()) {
                    this.CheckDisposed();
                    // The driver itself implements IOBSANIAFunctionGeneratorMPPMPP4, so the
                    // returned view is this same object and shares its lock, session and cache.
                    returnValue = this;
                }
                // Returned after the using block. The lock is only taken for the disposal check.
                return returnValue;
            }
        }
        /// <summary>
        /// Defines the regulation interval in ms. 
        /// </summary>
        [DriverProperty()]
        [global::ZennoVex.Nimbus.Simulation(SimulationMode.LastValue, 
            new string[] { }, 
            Default = "5")]
        [global::ZennoVex.Nimbus.RangeCheckMinMax(5d, 60000d, 
            new string[] { }, 
            MinInclusive = true, MaxInclusive = true), 
        ]
        int IOBSANIAFunctionGeneratorMPP.RegulationInterval
        {
            // The regulation interval is index 10, read as an integer.
            [NimbusCompilerModified()]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        object cachedResult;
                        int result;
                        // When nothing is cached, simulation returns 5, the lower bound of the
                        // allowed range.
                        if (!this.GetCacheValue(out cachedResult)) result = global::System.Convert.ToInt32("5");
                        else result = (int)cachedResult;
                        this.PollInstrumentErrors();
                        return result;
                    }
                    int reply;
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 10;FUNC:GEN:MPP:DATA?" + "\n");
                    this.IO.FormattedIO.Scanf("%d%*t", out reply);
                    this.PollInstrumentErrors();
                    return reply;
                }
            }
            [NimbusCompilerModified()]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // The range test runs only when range checking is on, and it runs before the
                    // simulation branch, so simulated sets are checked too. For example, 4 throws,
                    // 5 and 60000 pass, and 60001 throws.
                    if (Session.InitOptions.RangeCheckingEnabled == true)
                        if ((DriverNode.AlmostEqual(value,5d) || value >= 5d) == false || (DriverNode.AlmostEqual(value,60000d) || value <= 60000d) == false)
                            throw ErrorService.OutOfRange("value", value.ToString(), 5d, 60000d, true, true);
                        
                    // Reached only with a value inside 5 to 60000, or with any value when range
                    // checking is off.
                    if (Session.InitOptions.SimulationEnabled == true)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // %d sends the integer. For example, 250 gives FUNC:GEN:MPP:IND
                    // 10;FUNC:GEN:MPP:DATA 250.
                    this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 10;FUNC:GEN:MPP:DATA %d" + "\n", new object[] { value });
                    this.PollInstrumentErrors();
                }
            }
        }
        /// <summary>
        /// Returns the MPP tracking result.
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        MppTrackingResult IOBSANIAFunctionGeneratorMPP.GetMppResult()
        {
            // Selects index 7 and queries it, reading voltage, current and power from one reply.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    MppTrackingResult returnValue = default(MppTrackingResult);
                    this.PollInstrumentErrors();
                    return returnValue;
                }
                // Here IND 7 and DATA? go out as two messages. The lock keeps other calls on this
                // instance from sending anything in between.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 7" + "\n");
                // The query for the index selected just above; its reply holds all three tracking
                // values.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:DATA?" + "\n");
                double umpp;
                double impp;
                double pmpp;
                // The format expects a reply shaped like 30.1 V,8.2 A,247 W: each number is
                // followed by its unit letter, and a comma separates the values.
                this.IO.FormattedIO.Scanf("%f V,%f A,%f W", out umpp, out impp, out pmpp);
                // This format has no %*t, so DiscardBuffers drops whatever is left of the reply
                // before the next query is read.
                this.IO.FormattedIO.DiscardBuffers();
                MppTrackingResult trackingResult = new MppTrackingResult
                {
                    Umpp   = umpp,
                    Impp   = impp,
                    Pmpp   = pmpp
                };
                this.PollInstrumentErrors();
                return trackingResult;
            }
        }
        #endregion
        #region IOBSANIAFunctionGeneratorMPPMPP4
        /// <summary>
        /// Reads the actual measured values from the source backed into the memory location. Index 0 refers to value in Actual, Index 1 
        /// refers to value in Stored. 
        /// </summary>
        [DriverMethod()]
        [NimbusCompilerModified()]
        Mpp4MeasuredValues IOBSANIAFunctionGeneratorMPPMPP4.ReadMeasuredValues(byte index)
        {
            // The byte goes to FUNC:GEN:MPP:LEV without a check, so values other than 0 and 1 are
            // passed to the instrument as given.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Session.InitOptions.SimulationEnabled == true)
                {
                    Mpp4MeasuredValues returnValue = default(Mpp4MeasuredValues);
                    this.PollInstrumentErrors();
                    return returnValue;
                }
                // Three messages in order: IND 9 selects the measured-values slot, LEV picks which
                // copy, and only then DATA? asks for it. The lock keeps the sequence together.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:IND 9" + "\n");
                // %d formats the byte index. For example, 1 gives FUNC:GEN:MPP:LEV 1.
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:LEV %d" + "\n", new object[] { index });
                this.IO.FormattedIO.PrintfAndFlush(@"FUNC:GEN:MPP:DATA?" + "\n");
                double uact;
                double iact;
                double pact;
                // Same V, A, W reply layout as GetMppResult, but here %*t discards the remainder
                // instead of DiscardBuffers.
                this.IO.FormattedIO.Scanf("%f V,%f A,%f W%*t", out uact, out iact, out pact);
                Mpp4MeasuredValues measuredValues = new Mpp4MeasuredValues
                {
                    Uact   = uact,
                    Iact   = iact,
                    Pact   = pact
                };
                this.PollInstrumentErrors();
                return measuredValues;
            }
        }
        #endregion
        #region IOBSANIASystem
        #endregion
        #region IOBSANIASystemAdjustmentLimits
        #endregion
        #region IOBSANIASystemAlarms
        #endregion
        #region IOBSANIASystemAnalog
        #endregion
        #region IOBSANIASystemLimits
        #endregion
        #region IOBSANIAStatus
        #endregion
        #region IOBSANIAStatusOperation
        #endregion
        #region IOBSANIAStatusQuestionable
        #endregion
        #region IOBSANIAStatusStandardEvent
        #endregion
        #region IOBSANIAStatusStatusByte
        #endregion
        #region IOBSANIACommunication
        #endregion
        #region IOBSANIACommunicationCan
        #endregion
        #region IOBSANIACommunicationLan
        #endregion
        #region IOBSANIAMasterSlave
        #endregion
        #region IOBSANIACommunicationProfibus
        #endregion
        #region IOBSANIAFunctionGenerator
        #endregion
        #region IOBSANIAFunctionGeneratorAutomotive
        #endregion
        #region IOBSANIAFunctionGeneratorArbitrary
        #endregion
        #region IOBSANIAFunctionGeneratorBatteryTest
        #endregion
        #region IOBSANIAFunctionGeneratorPV
        #endregion
        #region IOBSANIAFunctionGeneratorPVMpp
        #endregion
        #region IOBSANIAFunctionGeneratorXY
        #endregion
        #region IOBSANIAFunctionGeneratorPVDataRecording
        #endregion
    }
}
