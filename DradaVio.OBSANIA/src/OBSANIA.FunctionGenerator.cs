/*
 * Implements one part of the driver class: the Profibus text attributes, the function-generator
 * selector and its sub-interface accessors, the arbitrary waveform sequence controls and the
 * output current settings, all as explicit interface members. Each interface member takes the
 * driver lock and calls CheckDisposed. It then either serves a simulated value or writes a text
 * command through IO.FormattedIO and, for queries, scans the reply. In simulation, settable
 * properties read back the last value their setter stored in the cache and otherwise fall back to
 * the default in their Simulation attribute; constant ones return a fixed value. Every interface
 * member except the sub-interface accessors ends with PollInstrumentErrors, while the private
 * day-trend reader takes no lock and polls nothing.
 */
namespace DradaVio.OBSANIA
{
    #region Using directives

    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Versioning;
    using Ivi.Driver;

    using ZennoVex.Nimbus;

    #endregion

    /// <summary>
    /// Features:
    /// 		OBSANIA
    /// </summary>
    public sealed partial class OBSANIA : Driver,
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
        /// <summary>
        /// Queries the device nameplate type identifier.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "SIMULATED PROFIBUS DESCRIPTION")]
        string IOBSANIACommunicationProfibus.Description
        {
            [NimbusCompilerModified]
            get
            {
                // The lock covers both the command write and the reply scan, so a query and its
                // reply stay paired while other members that take the same lock wait their turn.
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    string result;
                    // In simulation the instrument is never addressed. The getter returns the last
                    // value stored by the setter, or the attribute default when nothing has been
                    // stored yet. It still polls for errors, so both modes finish the same way.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            // The cached object is cast straight back to string; the setter stores
                            // only non-null strings through UpdateCacheValue.
                            result = (string)cacheResult;
                        }
                        else
                        {
                            result = "SIMULATED PROFIBUS DESCRIPTION";
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // The query is newline-terminated and flushed before reading, so the complete
                    // command has been written out before Scanf starts waiting for the reply.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:DESC?\n");
                    // %[^\n] copies the reply up to the first newline into result, and %*t reads
                    // and discards the rest up to the terminator, so nothing is left over for the
                    // next query. For example, a reply of "Bench 1" and a newline yields "Bench
                    // 1".
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    // Errors are polled only after the reply has been scanned, so the value is
                    // fully consumed before the error check talks to the instrument.
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Null is rejected before the simulation branch, so it throws in both modes.
                    // The cache never holds null, and "%s" is never sent with a null argument.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        // The value is stored unchanged, so the next simulated read returns
                        // exactly this string instead of the default text.
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // %s inserts the text without adding quotes or escaping, so "Bench 1" goes out
                    // as SYST:COMM:PROF:DESC Bench 1; nothing is read back.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:DESC %s\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Defines the device profibus function attribute.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "SIMULATED PROFIBUS FUNCTION")]
        string IOBSANIACommunicationProfibus.Function
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    string result;
                    // Same simulation path as Description: the cached text wins, and the default
                    // text is used only until the setter first stores a value.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (string)cacheResult;
                        }
                        else
                        {
                            result = "SIMULATED PROFIBUS FUNCTION";
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // Outside simulation the value always comes from the instrument, so nothing
                    // cached while simulating affects this read.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:FTAG?\n");
                    // The whole reply line becomes the function attribute; an empty line gives an
                    // empty string rather than an error here.
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // As with Description, a null value throws before either branch, so it is
                    // never cached and never formatted into the FTAG command.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The text is sent after FTAG with a single space and no quoting, so a value
                    // containing spaces reaches the instrument as several words.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:FTAG %s\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Returns a hexadecimal string, identifying the hardware and firmware configuration of the device. Note: this information is for device service purpose only.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "SIMULATED PROFIBUS ID")]
        string IOBSANIACommunicationProfibus.ID
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    string result;
                    // ID uses ConstantValue simulation and has no setter: there is no cache
                    // lookup, so every simulated read returns the same fixed text.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        result = "SIMULATED PROFIBUS ID";
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // Outside simulation the identifier is queried on every read and is never
                    // cached.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:ID?\n");
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Defines the device profibus location attribute.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "SIMULATED PROFIBUS LOCATION")]
        string IOBSANIACommunicationProfibus.Location
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    string result;
                    // Location follows the same pattern, with LTAG as the command word for both
                    // the query and the setting.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (string)cacheResult;
                        }
                        else
                        {
                            result = "SIMULATED PROFIBUS LOCATION";
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:LTAG?\n");
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Null is refused here in both modes, matching the other Profibus string
                    // setters.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The location text is sent unquoted after LTAG, and no reply is read.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:LTAG %s\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Defines the device profibus name attribute.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "SIMULATED PROFIBUS NAME")]
        string IOBSANIACommunicationProfibus.Name
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    string result;
                    // Name uses the same cache-then-default rule; the default applies only while
                    // the cache has no entry.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (string)cacheResult;
                        }
                        else
                        {
                            result = "SIMULATED PROFIBUS NAME";
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:NAME?\n");
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Null is rejected before the simulation branch, so a null name fails the same
                    // way with or without hardware.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The name is written unquoted after NAME; the new name is visible only
                    // through a later read.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:NAME %s\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Specifies the generator, which is controlled by the function generator.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "ArbitraryVoltage")]
        FunctionGeneratorType IOBSANIAFunctionGenerator.Type
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    FunctionGeneratorType result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (FunctionGeneratorType)cacheResult;
                        }
                        else
                        {
                            // Enum.Parse turns the attribute's default name into the enum member.
                            // If no member had that name, Enum.Parse would throw ArgumentException
                            // on the first uncached simulated read.
                            result = ((FunctionGeneratorType)(Enum.Parse(typeof(FunctionGeneratorType), "ArbitraryVoltage")));
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // Type and TypePSB both use FUNC:GEN:SEL, so on the instrument they read and
                    // set the same selection, exposed through two different enum types.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:SEL?\n");
                    // The reply line is scanned directly into the enum-typed result; the
                    // conversion from reply text to member is done by Scanf, not by code in this
                    // class.
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // An enum is a value type, so, unlike the string setters, there is no null
                    // check before caching or sending.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The chosen member is formatted with %s into one FUNC:GEN:SEL command; no
                    // reply is read.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:SEL %s\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Gets the driver interface to arbitrary function generator functionality.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorArbitrary IOBSANIAFunctionGenerator.Arbitrary
        {
            [NimbusCompilerModified]
            get
            {
                // The getter takes the lock and checks disposal, but it sends no command and does
                // not poll errors, which matches SuppressPollInstrumentErrors on the property.
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Returns this same driver object cast to the sub-interface the class
                    // declares. Arbitrary members therefore share the lock, session and cache with
                    // everything else, and no new object is created per call.
                    return this;
                }
            }
        }

        /// <summary>
        /// Gets the driver interface to PV function generator functionality.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorPV IOBSANIAFunctionGenerator.PV
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // PV is one of the interfaces in the class declaration, so this accessor also
                    // hands back the driver itself.
                    return this;
                }
            }
        }

        /// <summary>
        /// Gets the driver interface to XY function generator functionality.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorXY IOBSANIAFunctionGenerator.XY
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Same pattern for XY: a cast of this, with no instrument traffic.
                    return this;
                }
            }
        }

        /// <summary>
        /// Specifies the generator, which is controlled by the function generator.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "ArbitraryVoltage")]
        FunctionGeneratorTypePsb IOBSANIAFunctionGenerator.TypePSB
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    FunctionGeneratorTypePsb result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (FunctionGeneratorTypePsb)cacheResult;
                        }
                        else
                        {
                            // TypePSB has the same default name as Type, parsed into
                            // FunctionGeneratorTypePsb, so that enum must also have a member with
                            // that name.
                            result = ((FunctionGeneratorTypePsb)(Enum.Parse(typeof(FunctionGeneratorTypePsb), "ArbitraryVoltage")));
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // The same selector command as Type. Reading either property after setting the
                    // other returns the instrument's single current selection.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:SEL?\n");
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // Setting TypePSB also changes what Type reads from the instrument, because
                    // both write FUNC:GEN:SEL.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:SEL %s\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Gets the driver interface to the MPP function generator functionality.
        /// </summary>
        /// <required/>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorMPP IOBSANIAFunctionGenerator.MPP
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // MPP access is again the driver itself; MPP state lives wherever the MPP
                    // members keep it, not in a separate object.
                    return this;
                }
            }
        }

        /// <summary>
        /// Gets the driver interface to battery test function generator functionality.
        /// </summary>
        /// <required/>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorBatteryTest IOBSANIAFunctionGenerator.BatteryTest
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // BatteryTest is returned the same way, without polling errors.
                    return this;
                }
            }
        }

        /// <summary>
        /// Gets the driver interface to automotive function generator functionality.
        /// </summary>
        /// <required/>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAFunctionGeneratorAutomotive IOBSANIAFunctionGenerator.Automotive
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Automotive is returned the same way; a disposed driver is reported by
                    // CheckDisposed before the cast.
                    return this;
                }
            }
        }

        /// <summary>
        /// Defines at which sequence the arbitrary function generator ends.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        byte IOBSANIAFunctionGeneratorArbitrary.EndPoint
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    byte result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (byte)cacheResult;
                        }
                        else
                        {
                            // With nothing cached, the attribute's default text "0" is converted
                            // to byte 0.
                            result = Convert.ToByte("0");
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:END?\n");
                    // %d reads an integer reply into the byte result; a reply of "3" makes
                    // EndPoint return 3.
                    this.IO.FormattedIO.Scanf("%d%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // %d writes the byte in decimal, so EndPoint 5 goes out as FUNC:GEN:WAVE:END
                    // 5. The byte type already limits values to 0 to 255, and no further range
                    // check is made here.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:END %d\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Defines the amount of supported sequences in the arbitrary function generator. The value can also be -1, which stands for infinity iterations.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        short IOBSANIAFunctionGeneratorArbitrary.SequenceCount
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // short allows -1, which the summary gives as endless repetition, alongside
                    // positive counts up to 32767.
                    short result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (short)cacheResult;
                        }
                        else
                        {
                            result = Convert.ToInt16("0");
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:NUM?\n");
                    // The count is read as a signed integer, so a reply of -1 comes back as -1.
                    this.IO.FormattedIO.Scanf("%d%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The value is sent as signed decimal, for example -1 as FUNC:GEN:WAVE:NUM -1,
                    // without any range check in this code.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:NUM %d\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Defines which sequence the arbitrary function generator starts from.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        byte IOBSANIAFunctionGeneratorArbitrary.StartPoint
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    byte result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (byte)cacheResult;
                        }
                        else
                        {
                            // With nothing cached, the default start point is 0, the same as
                            // EndPoint, so a fresh simulation reports start and end both at 0.
                            result = Convert.ToByte("0");
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:STAR?\n");
                    this.IO.FormattedIO.Scanf("%d%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // The start point goes out in decimal like EndPoint; no check is made here
                    // that it does not exceed EndPoint.
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:STAR %d\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Defines whether the arbitrary function generator is currently running.
        /// </summary>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "Running")]
        ArbitraryFunctionGeneratorState IOBSANIAFunctionGeneratorArbitrary.State
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    ArbitraryFunctionGeneratorState result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        // State uses ConstantValue simulation and always reads Running while
                        // simulating, even after Stop, because Start and Stop send nothing and
                        // store nothing in simulation.
                        result = ((ArbitraryFunctionGeneratorState)(Enum.Parse(typeof(ArbitraryFunctionGeneratorState), "Running")));
                        this.PollInstrumentErrors();
                        return result;
                    }
                    this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:STAT?\n");
                    // State has no setter; it changes only through the RUN and STOP commands that
                    // Start and Stop send.
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
        }

        /// <summary>
        /// Submits a new arbitrary sequence to the device for running.
        /// </summary>
        /// <remarks>
        /// Driver Method Type: IIviDriverOperation
        /// </remarks>
        [DriverMethod]
        [NimbusCompilerModified]
        void IOBSANIAFunctionGeneratorArbitrary.Submit()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                // In simulation nothing is recorded, so Submit leaves every simulated value
                // unchanged.
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                // The submit command carries no arguments and nothing is read back. Per the
                // summaries, Start later runs whatever was last submitted.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:SUB\n");
                this.PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Configures a sequence of the arbitrary function generator.
        /// </summary>
        /// <remarks>
        /// Driver Method Type: IIviDriverOperation
        /// </remarks>
        [DriverMethod]
        [NimbusCompilerModified]
        void IOBSANIAFunctionGeneratorArbitrary.ConfigureSequence(byte sequence, ArbitraryWaveformParameter parameter, double value)
        {
            // The lock is held across all three writes, so no other locked member can send a
            // command between the selection commands and the data.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                // In simulation nothing is stored, so QuerySequence cannot read back data
                // configured here.
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                // The DATA command carries only the number, so the sequence and parameter are sent
                // first, as separate commands, in this order.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:LEV %d\n", sequence);
                // The parameter is sent as its underlying integer, not its name; a member whose
                // value is 2 goes out as FUNC:GEN:WAVE:IND 2.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:IND %d\n", ((int)(parameter)));
                // %0.15g keeps at most 15 significant digits, so 12.5 is sent as 12.5 and 0.1 as
                // 0.1, without binary rounding noise.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:DATA %0.15g\n", value);
                this.PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Queries a sequence of the arbitrary function generator.
        /// </summary>
        /// <remarks>
        /// Driver Method Type: IIviDriverOperation
        /// </remarks>
        [DriverMethod]
        [NimbusCompilerModified]
        double IOBSANIAFunctionGeneratorArbitrary.QuerySequence(byte sequence, ArbitraryWaveformParameter parameter)
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                double result;
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    // Simulated reads return 0 for every sequence and parameter pair.
                    result = 0;
                    this.PollInstrumentErrors();
                    return result;
                }
                // The same two selection commands as in ConfigureSequence come before DATA?, so
                // the query asks about the sequence and parameter passed in.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:LEV %d\n", sequence);
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:IND %d\n", ((int)(parameter)));
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:DATA?\n");
                // %f reads the reply as a double; a reply of "12.5" returns 12.5.
                this.IO.FormattedIO.Scanf("%f%*t", out result);
                this.PollInstrumentErrors();
                return result;
            }
        }

        /// <summary>
        /// Activates the latest submitted sequence to run on the device.
        /// </summary>
        /// <remarks>
        /// Driver Method Type: IIviDriverOperation
        /// </remarks>
        /// <notes>
        /// This method sets the value of the FunctionGenerator\Arbitrary\State property.
        /// </notes>
        [DriverMethod]
        [NimbusCompilerModified]
        void IOBSANIAFunctionGeneratorArbitrary.Start()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                // Run is requested with the text argument RUN. Nothing is read back, so the
                // resulting state is seen only by reading State.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:STAT RUN\n");
                this.PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Deactivates the arbitrary function generator.
        /// </summary>
        /// <remarks>
        /// Driver Method Type: IIviDriverOperation
        /// </remarks>
        /// <notes>
        /// This method sets the value of the FunctionGenerator\Arbitrary\State property.
        /// </notes>
        [DriverMethod]
        [NimbusCompilerModified]
        void IOBSANIAFunctionGeneratorArbitrary.Stop()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    this.PollInstrumentErrors();
                    return;
                }
                // Stop sends STOP to the same state command that Start uses.
                this.IO.FormattedIO.PrintfAndFlush("FUNC:GEN:WAVE:STAT STOP\n");
                this.PollInstrumentErrors();
            }
        }

        /// <summary>
        /// Parses one comma-separated reply into two doubles and an integer taken from fields 1 to
        /// 3; field 0 is read but not used. It sends no query of its own, so the caller must write
        /// the request first and hold the lock.
        /// </summary>
        private void ReadDayTrendData(out double firstValue, out double secondValue, out int dwellTime)
        {
            string data;
            // %T reads the response into a single string, which is then split here rather than by
            // the scanner.
            this.IO.FormattedIO.Scanf("%T", out data);
            try
            {
                // Parse comma-delimited results into values.
                string[] values = data.Split(new char[] { ',' });
                // Each field is trimmed and only the text before its first space is parsed, which
                // drops a unit suffix. For example, "A,12.5 V,3.2 A,60 s" gives 12.5, 3.2 and 60.
                // The invariant culture makes "." the decimal mark whatever the machine's locale.
                firstValue = double.Parse(values[1].Trim().Split(new char[] { ' ' })[0], CultureInfo.InvariantCulture);
                secondValue = double.Parse(values[2].Trim().Split(new char[] { ' ' })[0], CultureInfo.InvariantCulture);
                // The dwell time must be a whole number; a value such as "60.5" makes int.Parse
                // throw.
                dwellTime = int.Parse(values[3].Trim().Split(new char[] { ' ' })[0], CultureInfo.InvariantCulture);
            }
            catch
            {
                // Any failure above is replaced by the driver's unexpected-response error: fewer
                // than four fields, a null string, or text that does not parse. Callers see one
                // error type, and the underlying exception is not kept.
                throw ErrorService.UnexpectedResponse();
            }
        }

        /// <summary>
        /// If not in PowerW mode sets the current level of the output.
        /// </summary>
        /// <remarks>
        /// Instrument CURR property, UnitSys - Default
        /// </remarks>
        /// <notes>
        /// If not in PowerW mode sets the current level of the output.
        /// </notes>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAOutputCurrent.Level
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    double result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (double)cacheResult;
                        }
                        else
                        {
                            result = Convert.ToDouble("0");
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // CURR? is read with %f; a reply of "2.5" gives 2.5 amperes.
                    this.IO.FormattedIO.PrintfAndFlush("CURR?\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // In simulation the level is only cached; Measure does not read this cache and
                    // keeps returning 0.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // %0.15g sends the level with up to 15 significant digits, so 2.5 goes out as
                    // CURR 2.5; this code checks no range or mode.
                    this.IO.FormattedIO.PrintfAndFlush("CURR %0.15g\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// ProtecionLevel for the current in A
        /// </summary>
        /// <remarks>
        /// Instrument CURR:PROT property, UnitSys - Default
        /// </remarks>
        /// <notes>
        /// If not in PowerW mode sets the protection current level in A.
        /// </notes>
        /// <required/>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
        double IOBSANIAOutputCurrent.ProtectionLevel
        {
            [NimbusCompilerModified]
            get
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    double result;
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        object cacheResult;
                        if (this.GetCacheValue(out cacheResult))
                        {
                            result = (double)cacheResult;
                        }
                        else
                        {
                            result = Convert.ToDouble("0");
                        }
                        this.PollInstrumentErrors();
                        return result;
                    }
                    // The protection limit has its own query, separate from the level, and is read
                    // the same way with %f.
                    this.IO.FormattedIO.PrintfAndFlush("CURR:PROT?\n");
                    this.IO.FormattedIO.Scanf("%f%*t", out result);
                    this.PollInstrumentErrors();
                    return result;
                }
            }
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // Written like the level, as CURR:PROT followed by the number; no comparison
                    // with Level is made here.
                    this.IO.FormattedIO.PrintfAndFlush("CURR:PROT %0.15g\n", value);
                    this.PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// Measures the actual current at the outputs.
        /// </summary>
        /// <remarks>
        /// Driver Method Type: IIviDCPwr
        /// </remarks>
        [DriverMethod]
        [NimbusCompilerModified]
        double IOBSANIAOutputCurrent.Measure()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                double result;
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    // The simulated measurement is always 0, not the cached Level, so simulated
                    // readings do not follow the set current.
                    result = 0;
                    this.PollInstrumentErrors();
                    return result;
                }
                // Every call asks the instrument for a fresh reading, and the result is not
                // cached.
                this.IO.FormattedIO.PrintfAndFlush("MEAS:CURR?\n");
                this.IO.FormattedIO.Scanf("%f%*t", out result);
                this.PollInstrumentErrors();
                return result;
            }
        }
    }
}
