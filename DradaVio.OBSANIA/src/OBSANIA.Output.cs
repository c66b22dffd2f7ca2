/*
 * Implements the output-side settings of the OBSANIA driver. Each setting is an explicit interface
 * property that either talks to the instrument with a text query and a matching set command or,
 * when the session was opened with simulation enabled, reads and writes a cached value instead.
 * Every accessor takes the driver lock and calls CheckDisposed before doing its work, and all of
 * them except the three sub-interface getters end by calling PollInstrumentErrors. Enum settings
 * are sent as text through %s and read back up to the line break, while numeric settings are sent
 * through %0.15g and read back with %f. The Current, Power and Resistance getters do no I/O and
 * return this same object typed as a narrower interface.
 */
#pragma warning disable 1591

using System;

namespace DradaVio
{
	namespace OBSANIA
	{
		
		/// <summary>
		/// Represents the Ivi OBSANIA Driver
		/// </summary>
		public sealed partial class OBSANIA : global::ZennoVex.Nimbus.Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, global::Ivi.Driver.IIviDriver, global::System.IServiceProvider, global::System.IDisposable, global::Ivi.Driver.IIviDriverOperation, global::Ivi.Driver.IIviDriverIdentity, global::Ivi.Driver.IIviComponentIdentity, global::Ivi.Driver.IIviDriverUtility, global::Ivi.DCPwr.IIviDCPwrTrigger, global::Ivi.DCPwr.IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
		{
			#region IOBSANIAOutput
			
			/// <summary>
			/// Maps the setting queried with SYST:ALAR:ACT:PFA? to the PowerOnFailMode enum. In
			/// simulation, the text Auto from the attribute is the fallback whenever GetCacheValue
			/// finds nothing stored.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "Auto")]
			PowerOnFailMode IOBSANIAOutput.PowerOnFailMode 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					// Declared outside the using block so the hardware path can assign it while
					// the lock is held and return it after the lock has been released.
					PowerOnFailMode __retVal;
					// The lock stays held from the command to the reply, so another thread cannot
					// send its own command between this query and the reading of its answer. The
					// using block releases the lock on every exit, including the early simulation
					// return and any exception thrown by the I/O calls.
					using (AcquireLock())
					{
						// Called before both the cache path and the I/O path, so its check applies
						// to simulated and real sessions alike.
						CheckDisposed();
						// In simulation nothing is sent to the instrument, and the value comes
						// from the cache or from the default text.
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							// GetCacheValue reports whether a value is stored. In simulation, each
							// call to this property's setter passes its new value to
							// UpdateCacheValue.
							if (GetCacheValue(out __value))
                            {
                                // Unboxing cast, which succeeds only when the stored object is a
                                // PowerOnFailMode, as it is when the setter below stored it.
                                __retVal = (PowerOnFailMode)(__value);
                            }
							else
                            {
                                // With nothing cached, the default text is turned into an enum
                                // member by name. Enum.Parse throws ArgumentException if no member
                                // is named Auto.
                                __retVal = (PowerOnFailMode)Enum.Parse(typeof(PowerOnFailMode), @"Auto");
                            }
							// PollInstrumentErrors also runs on the simulated path, so both
							// branches finish with the same call before returning.
							PollInstrumentErrors();
							return __retVal;
						}
						// Sends the query with its trailing line break and flushes it at once, so
						// the instrument has the whole command before Scanf starts waiting for the
						// answer.
						IO.FormattedIO.PrintfAndFlush(@"SYST:ALAR:ACT:PFA?
");
// %[^\n] reads every character up to the first line break into the enum result. %*t then discards
// whatever is left of the response up to its terminator, so no part of this reply is left behind
// for the next query to read.
IO.FormattedIO.Scanf(@"%[^
]%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				set 
				{
					// The setter uses the same lock, disposed check and simulation branch as the
					// getter, so reads and writes of this property are serialized with each other.
					using (AcquireLock())
					{
						CheckDisposed();
						// In simulation the value is only cached, and a later simulated get
						// returns it unchanged.
						if (Session.InitOptions.SimulationEnabled)
						{
							// Stores the value that the getter's GetCacheValue branch unboxes.
							UpdateCacheValue(value);
							PollInstrumentErrors();
							return;
						}
						// %s places the value's text form after the command header, separated by
						// one space, and the line break ends the command.
						IO.FormattedIO.PrintfAndFlush(@"SYST:ALAR:ACT:PFA %s
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Follows the same pattern as PowerOnFailMode, but targets the SYST:CONF:OUTP:REST
			/// setting. The simulated default is again the member named Auto.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "Auto")]
			PowerOnMode IOBSANIAOutput.PowerOnMode 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					PowerOnMode __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (PowerOnMode)(__value);
                            }
							else
                            {
                                __retVal = (PowerOnMode)Enum.Parse(typeof(PowerOnMode), @"Auto");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The query and the setter's command share the header SYST:CONF:OUTP:REST,
						// so get and set address the same setting.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:OUTP:REST?
");
IO.FormattedIO.Scanf(@"%[^
]%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// Writes the PowerOnMode value as text, using the same %s formatting as
						// the other enum setters in this region.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:OUTP:REST %s
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Exposes the current-related members through this same object. Nothing is sent to the
			/// instrument, and the body makes no PollInstrumentErrors call.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty(SuppressPollInstrumentErrors = true)]
			IOBSANIAOutputCurrent IOBSANIAOutput.Current 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					IOBSANIAOutputCurrent __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						// Returns this because the class itself implements IOBSANIAOutputCurrent.
						// The lock and CheckDisposed still run before the reference is handed
						// back.
						__retVal = this;
					}
					return __retVal;
				}
			}
			
			/// <summary>
			/// Works like Current: it returns this object as IOBSANIAOutputPower and does no I/O.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty(SuppressPollInstrumentErrors = true)]
			IOBSANIAOutputPower IOBSANIAOutput.Power 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					IOBSANIAOutputPower __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						__retVal = this;
					}
					return __retVal;
				}
			}
			
			/// <summary>
			/// Works like Current and Power: it returns this object as IOBSANIAOutputResistance, so
			/// all three getters hand back the same instance.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty(SuppressPollInstrumentErrors = true)]
			IOBSANIAOutputResistance IOBSANIAOutput.Resistance 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					IOBSANIAOutputResistance __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						__retVal = this;
					}
					return __retVal;
				}
			}
			
			/// <summary>
			/// Reads and writes the SYST:ALAR:ACT:OTEM setting as a DcAfterOT value. The simulated
			/// default is the member named Auto.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "Auto")]
			DcAfterOT IOBSANIAOutput.DcAfterOTMode 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					DcAfterOT __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (DcAfterOT)(__value);
                            }
							else
                            {
                                __retVal = (DcAfterOT)Enum.Parse(typeof(DcAfterOT), @"Auto");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// This query is answered by a text line that Scanf converts into a
						// DcAfterOT.
						IO.FormattedIO.PrintfAndFlush(@"SYST:ALAR:ACT:OTEM?
");
IO.FormattedIO.Scanf(@"%[^
]%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// The setter sends the same header without the question mark, followed by
						// the value as text.
						IO.FormattedIO.PrintfAndFlush(@"SYST:ALAR:ACT:OTEM %s
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Uses the POW:STAG:AFT:REM header. It is the only enum setting in this region outside
			/// the SYST tree, but it is cached and formatted the same way.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "Auto")]
			DcAfterRemote IOBSANIAOutput.DcAfterRemote 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					DcAfterRemote __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (DcAfterRemote)(__value);
                            }
							else
                            {
                                __retVal = (DcAfterRemote)Enum.Parse(typeof(DcAfterRemote), @"Auto");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The reply is read up to its line break, like the other enum queries.
						IO.FormattedIO.PrintfAndFlush(@"POW:STAG:AFT:REM?
");
IO.FormattedIO.Scanf(@"%[^
]%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// In the hardware case, the write is followed by PollInstrumentErrors
						// while the lock is still held.
						IO.FormattedIO.PrintfAndFlush(@"POW:STAG:AFT:REM %s
", value);
						PollInstrumentErrors();
					}
				}
			}
			#endregion
			
			#region IOBSANIAOutputVoltage
			
			/// <summary>
			/// The voltage set point is a double. In simulation it reads as 0 until a value is set
			/// and then returns whatever was last set.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIAOutputVoltage.Level 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// Queries the same setting that the setter writes with VOLT. Measure sends
						// MEAS:VOLT? instead.
						IO.FormattedIO.PrintfAndFlush(@"VOLT?
");
// %f parses the reply as a floating-point number, and %*t drops the rest of the response up to the
// terminator.
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// %0.15g writes up to 15 significant digits. For example, 12.5 is sent as
						// VOLT 12.5, and 1.0/3 is sent as VOLT 0.333333333333333, so any digits
						// beyond the fifteenth are not transmitted.
						IO.FormattedIO.PrintfAndFlush(@"VOLT %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Protection level, read with VOLT:PROT? and written with VOLT:PROT. Its simulated
			/// default is 0 and it is cached separately from Level.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIAOutputVoltage.ProtectionLevel 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The reply is parsed with %f, in the same way as the Level query.
						IO.FormattedIO.PrintfAndFlush(@"VOLT:PROT?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// Uses the same formatting as Level, so a value of 60 is sent as VOLT:PROT
						// 60.
						IO.FormattedIO.PrintfAndFlush(@"VOLT:PROT %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// This is a method rather than a cached property, so each hardware call sends a fresh
			/// query and nothing is kept between calls.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverMethod]
			[global::ZennoVex.Nimbus.NimbusCompilerModified]
			double IOBSANIAOutputVoltage.Measure()
			{
				double __retVal;
				using (AcquireLock())
				{
					CheckDisposed();
					if (Session.InitOptions.SimulationEnabled)
					{
						// Simulation returns a constant 0.0 whatever Level holds, because this
						// method never reads or writes the cache.
						__retVal = 0.0;
						PollInstrumentErrors();
						return __retVal;
					}
					// The measurement query and the %f read both happen while the lock is held, so
					// no other command can come between them.
					IO.FormattedIO.PrintfAndFlush(@"MEAS:VOLT?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
					PollInstrumentErrors();
				}
				return __retVal;
			}

			/// <summary>
			/// Reads and writes the SYST:CONF:OVD:ACT setting as an EventDetectionAction value. Its
			/// simulated default is the member named None, not Auto.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "None")]
			EventDetectionAction IOBSANIAOutputVoltage.OverVoltageAction 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					EventDetectionAction __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (EventDetectionAction)(__value);
                            }
							else
                            {
                                // Enum.Parse matches by name, so the text None must name a member
                                // of EventDetectionAction.
                                __retVal = (EventDetectionAction)Enum.Parse(typeof(EventDetectionAction), @"None");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// OverVoltageAction and UnderVoltageAction share the EventDetectionAction
						// type but use separate headers, ending in OVD:ACT and UVD:ACT
						// respectively.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:OVD:ACT?
");
IO.FormattedIO.Scanf(@"%[^
]%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// Writes the action as text after the header.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:OVD:ACT %s
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Mirrors OverVoltageAction, but targets the SYST:CONF:UVD:ACT setting and uses the
			/// same None default.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "None")]
			EventDetectionAction IOBSANIAOutputVoltage.UnderVoltageAction 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					EventDetectionAction __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (EventDetectionAction)(__value);
                            }
							else
                            {
                                __retVal = (EventDetectionAction)Enum.Parse(typeof(EventDetectionAction), @"None");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The reply is read up to its line break into the enum result.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:UVD:ACT?
");
IO.FormattedIO.Scanf(@"%[^
]%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:UVD:ACT %s
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Uses the SYST:CONF:OVD header, which OverVoltageAction extends with :ACT. It has a
			/// numeric value with a simulated default of 0.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIAOutputVoltage.OverVoltageLevel 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The reply is parsed with %f into the double result.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:OVD?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// A value of 0.5 is written as SYST:CONF:OVD 0.5.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:OVD %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Counterpart of OverVoltageLevel that uses the SYST:CONF:UVD header.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIAOutputVoltage.UnderVoltageLevel 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// Reads the UVD value as a double.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:UVD?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// Uses the same %0.15g formatting as the other numeric setters in this
						// file.
						IO.FormattedIO.PrintfAndFlush(@"SYST:CONF:UVD %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			#endregion
			
			#region IOBSANIASystemAdjustmentLimits
			
			/// <summary>
			/// Each adjustment-limit property queries a LIM:HIGH or LIM:LOW header and writes back
			/// to the same header. The simulated default is 0 for all of them.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIASystemAdjustmentLimits.MaximumCurrent 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// Reads the upper current limit as a double.
						IO.FormattedIO.PrintfAndFlush(@"CURR:LIM:HIGH?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// A limit of 10 is sent as CURR:LIM:HIGH 10.
						IO.FormattedIO.PrintfAndFlush(@"CURR:LIM:HIGH %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Upper power limit, using the POW:LIM:HIGH header.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIASystemAdjustmentLimits.MaximumPower 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The reply is parsed with %f.
						IO.FormattedIO.PrintfAndFlush(@"POW:LIM:HIGH?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						IO.FormattedIO.PrintfAndFlush(@"POW:LIM:HIGH %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Upper voltage limit, using the VOLT:LIM:HIGH header.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIASystemAdjustmentLimits.MaximumVoltage 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The query and the set command share the header, so a written value can
						// be read back through the same property.
						IO.FormattedIO.PrintfAndFlush(@"VOLT:LIM:HIGH?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						IO.FormattedIO.PrintfAndFlush(@"VOLT:LIM:HIGH %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Upper resistance limit, using the RES:LIM:HIGH header.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIASystemAdjustmentLimits.MaximumResistance 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// The reply is parsed with %f, and the rest of the response is discarded
						// by %*t.
						IO.FormattedIO.PrintfAndFlush(@"RES:LIM:HIGH?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						IO.FormattedIO.PrintfAndFlush(@"RES:LIM:HIGH %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			
			/// <summary>
			/// Lower current limit. Current is the only quantity in this region with a LOW header.
			/// </summary>
			[global::ZennoVex.Nimbus.DriverProperty]
			[global::ZennoVex.Nimbus.Simulation(global::ZennoVex.Nimbus.SimulationMode.LastValue, new string[] { }, Default = "0")]
			double IOBSANIASystemAdjustmentLimits.MinimumCurrent 
			{
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
				get 
				{
					double __retVal;
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object __value;
							if (GetCacheValue(out __value))
                            {
                                __retVal = (double)(__value);
                            }
							else
                            {
                                __retVal = Convert.ToDouble(@"0");
                            }
							PollInstrumentErrors();
							return __retVal;
						}
						// Reads the lower current limit as a double.
						IO.FormattedIO.PrintfAndFlush(@"CURR:LIM:LOW?
");
IO.FormattedIO.Scanf(@"%f%*t", out __retVal);
						PollInstrumentErrors();
					}
					return __retVal;
				}
				[global::ZennoVex.Nimbus.NimbusCompilerModified]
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
						// Formatted like the other limits, so 0 is sent as CURR:LIM:LOW 0.
						IO.FormattedIO.PrintfAndFlush(@"CURR:LIM:LOW %0.15g
", value);
						PollInstrumentErrors();
					}
				}
			}
			#endregion
		}
		
}} // namespace DradaVio.OBSANIA
