/*
 * Implements the MPP4 point settings and the battery-test function as explicit interface members
 * of the OBSANIA driver, turning each property access or method call into text commands and
 * replies over IO.FormattedIO. Every member takes the driver lock, checks that the driver is not
 * disposed, and then branches on simulation. In simulation a member returns a cached last value, a
 * fixed default or a new empty result. Otherwise it writes a command, parses the reply with Scanf
 * and ends with PollInstrumentErrors. The MPP4 members share an index register on the instrument,
 * so each one writes FUNC:GEN:MPP:IND before its DATA command, and the dynamic battery-test
 * members do the same with BATT:IND. Holding the lock across these multi-command sequences keeps
 * another call on the same driver from changing the selected index in between.
 */
namespace DradaVio.OBSANIA
{
	using System;
	using System.Globalization;
	using Ivi.Driver;
	using Ivi.DCPwr;
	using ZennoVex.Nimbus;
	using DradaVio.OBSANIA;
	
	public sealed partial class OBSANIA : Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, IIviDriver, IServiceProvider, IDisposable, IIviDriverOperation, IIviDriverIdentity, IIviComponentIdentity, IIviDriverUtility, IIviDCPwrTrigger, IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
	{
		/// <summary>
		/// MPP4 start point, kept in the instrument slot selected by index 11. The attributes
		/// declare a simulated default of 1 and an inclusive range of 1 to 100, which the setter
		/// checks itself when range checking is on.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "1")]
		[RangeCheckMinMax(1.00, 100.00, MinInclusive = true, MaxInclusive = true)]
		byte IOBSANIAFunctionGeneratorMPPMPP4.StartPoint {
			get
				{
					// The lock is released when the using block ends, even if Scanf or the error
					// poll throws.
					using (AcquireLock())
					{
						byte value,
						     returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							// In simulation this returns the value last written through the
							// setter; before any write, the text "1" is converted, matching the
							// Simulation attribute default.
							returnValue = GetCacheValue(out cached) ? (byte)cached : Convert.ToByte("1", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							// Index selection and the DATA query go out as one line separated by a
							// semicolon, so the query reads the slot selected just before it.
							IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 11;FUNC:GEN:MPP:DATA?\n");
							// %d parses the integer, and %*t reads and discards the rest of the
							// response up to the terminator, so no leftover text reaches the next
							// read.
							IO.FormattedIO.Scanf("%d%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
					}
				}
			[NimbusCompilerModified()]
			set
				{
					using (AcquireLock())
					{
						CheckDisposed();
						// This parses as (below 1 and not near 1) or (above 100 and not near 100).
						// For example, 0 throws OutOfRange, while 1 and 100 pass because both
						// bounds are inclusive. The check runs before the simulation branch, so it
						// applies in both modes; with range checking off, any byte up to 255 is
						// sent unchanged.
						if (Session.InitOptions.RangeCheckingEnabled)
							if (!AlmostEqual(value, 1.00) && (value < 1.00) || (!AlmostEqual(value, 100.00) && (value > 100.00)))
								throw ErrorService.OutOfRange("value", value.ToString(CultureInfo.CurrentCulture), 1.00, 100.00, true, true);
						if (Session.InitOptions.SimulationEnabled)
						{
							// A simulated write only updates the cache read by the getter; nothing
							// is sent.
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							// Uses the same index-then-data line as the getter, with the value
							// written as a decimal integer.
							IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 11;FUNC:GEN:MPP:DATA %d\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Works like StartPoint through index 12 of the same register, with the same range and
		/// default.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "1")]
		[RangeCheckMinMax(1.00, 100.00, MinInclusive = true, MaxInclusive = true)]
		byte IOBSANIAFunctionGeneratorMPPMPP4.EndPoint {
			get
				{
					using (AcquireLock())
					{
						byte value,
						     returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (byte)cached : Convert.ToByte("1", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 12;FUNC:GEN:MPP:DATA?\n");
							IO.FormattedIO.Scanf("%d%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
					}
				}
			[NimbusCompilerModified()]
			set
				{
					using (AcquireLock())
					{
						CheckDisposed();
						if (Session.InitOptions.RangeCheckingEnabled)
							if (!AlmostEqual(value, 1.00) && (value < 1.00) || (!AlmostEqual(value, 100.00) && (value > 100.00)))
								throw ErrorService.OutOfRange("value", value.ToString(CultureInfo.CurrentCulture), 1.00, 100.00, true, true);
						if (Session.InitOptions.SimulationEnabled)
						{
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 12;FUNC:GEN:MPP:DATA %d\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Works like StartPoint through index 13, but as an int with an inclusive range of 0 to
		/// 65535 and a default of 0.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "0")]
		[RangeCheckMinMax(0, 65535, MinInclusive = true, MaxInclusive = true)]
		int IOBSANIAFunctionGeneratorMPPMPP4.Repetitions {
			get
				{
					using (AcquireLock())
					{
						int value,
						    returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (int)cached : Convert.ToInt32("0", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 13;FUNC:GEN:MPP:DATA?\n");
							IO.FormattedIO.Scanf("%d%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
					}
				}
			[NimbusCompilerModified()]
			set
				{					
					using (AcquireLock())
					{
						CheckDisposed();
						// The int is compared with double bounds: -1 or 65536 throws, while 0 and
						// 65535 pass.
						if (Session.InitOptions.RangeCheckingEnabled)
							if (!AlmostEqual(value, 0.00) && (value < 0.00) || (!AlmostEqual(value, 65535.00) && (value > 65535.00)))
								throw ErrorService.OutOfRange("value", value.ToString(CultureInfo.CurrentCulture), 0.00, 65535.00, true, true);
						if (Session.InitOptions.SimulationEnabled)
						{
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 13;FUNC:GEN:MPP:DATA %d\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Writes one data point as three separately flushed commands: index 8 is selected, LEV
		/// picks the point number, and DATA sets its value. The lock keeps the three commands
		/// together. Simulation caches nothing here, so GetData cannot return a value written in
		/// simulation.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		void IOBSANIAFunctionGeneratorMPPMPP4.SetData(byte index, double val)
		{
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					PollInstrumentErrors();
				}
				else 
				{
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 8\n");
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:LEV %d\n", index);
					// %0.15g writes up to 15 significant digits; for example, 12.5 is sent as 12.5
					// and 1/3 as 0.333333333333333.
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:DATA %0.15g\n", val);
					PollInstrumentErrors();
				}
			}
		}
		
		/// <summary>
		/// Reads back one data point after making the same IND 8 and LEV selection as SetData. In
		/// simulation it always returns 0, whatever the index.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		double IOBSANIAFunctionGeneratorMPPMPP4.GetData(byte index)
		{
			double data;
			double returnValue = 0.0;
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					returnValue = 0;
					PollInstrumentErrors();
				}
				else
				{
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:IND 8\n");
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:LEV %d\n", index);
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:MPP:DATA?\n");
					// The reply is parsed as a number followed by a V unit. DiscardBuffers then
					// drops what remains of the response so that the next Scanf does not read it.
					IO.FormattedIO.Scanf("%f V", out data);
					IO.FormattedIO.DiscardBuffers();
					returnValue = data;
					PollInstrumentErrors();
				}
			}
			return returnValue;
		}

		#region IOBSANIAFunctionGeneratorBatteryTest
		
		/// <summary>
		/// Queries the battery test result as a single response and splits it into capacity, energy
		/// and elapsed time. Simulation returns a new, unpopulated BatteryTestResult.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		BatteryTestResult IOBSANIAFunctionGeneratorBatteryTest.GetBatteryTestResult()
		{
			byte hours,
				minutes,
				seconds;
			int milliseconds;
			double capacity,
				energy;
			// Initialized so the variable has a value on every path; both branches replace it.
			BatteryTestResult returnValue = new BatteryTestResult();
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					returnValue = new BatteryTestResult();
					PollInstrumentErrors();
				}
				else
				{
					IO.FormattedIO.PrintfAndFlush("BATT:TEST?\n");
					// A reply such as "12.5 Ah, 150 Wh, 01:02:03.450" yields capacity 12.5, energy
					// 150, hours 1, minutes 2, seconds 3 and milliseconds 450. The literal text
					// between fields has to match for the later fields to be read.
					IO.FormattedIO.Scanf("%f Ah, %f Wh, %d:%d:%d.%d", out capacity, out energy, out hours, out minutes, out seconds, out milliseconds);
					IO.FormattedIO.DiscardBuffers();
					returnValue = new BatteryTestResult()
					{
						Capacity = capacity,
						Energy = energy,
						Hours = hours,
						Minutes = minutes,
						Seconds = seconds,
						Milliseconds = milliseconds
					};
					PollInstrumentErrors();
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Read-only test state. With ConstantValue simulation it always reports Stopped, so
		/// calling Start in simulation does not change what this returns.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.ConstantValue, Default = "Stopped")]
		BatteryState IOBSANIAFunctionGeneratorBatteryTest.State {
			get
				{
					using (AcquireLock())
					{
						BatteryState value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							returnValue = (BatteryState)Enum.Parse(typeof(BatteryState), "Stopped");
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:STAT?\n");
							// %[^\n] reads the reply text up to the newline into the BatteryState
							// out parameter, and %*t discards the rest of the response.
							IO.FormattedIO.Scanf("%[^\n]%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
					}
				}
		}
		
		/// <summary>
		/// Read-only like State and fixed to Idle in simulation; its reply line is parsed the same
		/// way.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.ConstantValue, Default = "Idle")]
		BatteryCondition IOBSANIAFunctionGeneratorBatteryTest.Condition {
			get
				{
					using (AcquireLock())
					{
						BatteryCondition value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							returnValue = (BatteryCondition)Enum.Parse(typeof(BatteryCondition), "Idle");
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:COND?\n");
							IO.FormattedIO.Scanf("%[^\n]%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
					}
				}
		}
		
		/// <summary>
		/// Unlike State and Condition, Mode is writable, and in simulation it keeps the last
		/// written value, falling back to Idle before the first write.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "Idle")]
		BatteryMode IOBSANIAFunctionGeneratorBatteryTest.Mode {
			get
				{
					using (AcquireLock())
					{
						BatteryMode value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (BatteryMode)cached : (BatteryMode)Enum.Parse(typeof(BatteryMode), "Idle");
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:MOD?\n");
							IO.FormattedIO.Scanf("%[^\n]%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							// %s sends the enum argument as text; this setter applies no range
							// check.
							IO.FormattedIO.PrintfAndFlush("BATT:MOD %s\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Battery test current, read with BATT:CURR? and written with up to 15 significant digits.
		/// Unlike the MPP4 properties, the driver does no range check here, so limits are left to
		/// the instrument.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "0")]
		double IOBSANIAFunctionGeneratorBatteryTest.Current {
			get
				{
					using (AcquireLock())
					{
						double value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:CURR?\n");
							IO.FormattedIO.Scanf("%f%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:CURR %0.15g\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Same pattern as Current, using BATT:POW.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "0")]
		double IOBSANIAFunctionGeneratorBatteryTest.Power {
			get
				{
					using (AcquireLock())
					{
						double value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:POW?\n");
							IO.FormattedIO.Scanf("%f%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:POW %0.15g\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Same pattern as Current, using BATT:RES.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "0")]
		double IOBSANIAFunctionGeneratorBatteryTest.Resistance {
			get
				{
					using (AcquireLock())
					{
						double value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:RES?\n");
							IO.FormattedIO.Scanf("%f%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:RES %0.15g\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Discharge voltage stop condition under BATT:DISC:VOLT. The capacity and time stop
		/// conditions are set through their own members.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "0")]
		double IOBSANIAFunctionGeneratorBatteryTest.StopConditionVoltage {
			get
				{
					using (AcquireLock())
					{
						double value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:DISC:VOLT?\n");
							IO.FormattedIO.Scanf("%f%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:DISC:VOLT %0.15g\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Capacity stop value under BATT:DISC:CAP. Its action is a separate setting under
		/// BATT:ACT:CAP, exposed as StopConditionCapacityAction.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "0")]
		double IOBSANIAFunctionGeneratorBatteryTest.StopConditionCapacityValue {
			get
				{
					using (AcquireLock())
					{
						double value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (double)cached : Convert.ToDouble("0", CultureInfo.CurrentCulture);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:DISC:CAP?\n");
							IO.FormattedIO.Scanf("%f%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:DISC:CAP %0.15g\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Action for the capacity stop condition, sent and read as enum text, with a simulated
		/// default of None.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default = "None")]
		BatteryAction IOBSANIAFunctionGeneratorBatteryTest.StopConditionCapacityAction {
			get
				{
					using (AcquireLock())
					{
						BatteryAction value,
							returnValue;
						CheckDisposed();
						if (Session.InitOptions.SimulationEnabled)
						{
							object cached;
							returnValue = GetCacheValue(out cached) ? (BatteryAction)cached : (BatteryAction)Enum.Parse(typeof(BatteryAction), "None");
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:ACT:CAP?\n");
							IO.FormattedIO.Scanf("%[^\n]%*t", out value);
							returnValue = value;
							PollInstrumentErrors();
						}
						return returnValue;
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
							UpdateCacheValue(value);
							PollInstrumentErrors();
						}
						else
						{
							IO.FormattedIO.PrintfAndFlush("BATT:ACT:CAP %s\n", value);
							PollInstrumentErrors();
						}
					}
				}
		}
		
		/// <summary>
		/// Sends BATT:STAT RUN; in simulation only the error poll runs.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		void IOBSANIAFunctionGeneratorBatteryTest.Start()
		{
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					PollInstrumentErrors();
				}
				else
				{
					IO.FormattedIO.PrintfAndFlush("BATT:STAT RUN\n");
					PollInstrumentErrors();
				}
			}
		}
		
		/// <summary>
		/// Counterpart of Start, sending BATT:STAT STOP.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		void IOBSANIAFunctionGeneratorBatteryTest.Stop()
		{
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					PollInstrumentErrors();
				}
				else
				{
					IO.FormattedIO.PrintfAndFlush("BATT:STAT STOP\n");
					PollInstrumentErrors();
				}
			}
		}
		
		/// <summary>
		/// Writes one dynamic-test parameter: the parameter selects a slot through BATT:IND, and
		/// BATT:PULS then sets its value. The selection stays active on the instrument, which is
		/// why QueryDynamicTest sends it again instead of relying on an earlier call.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		void IOBSANIAFunctionGeneratorBatteryTest.ConfigureDynamicTest(BatteryTestParameter parameter, double value)
		{
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					PollInstrumentErrors();
				}
				else
				{
					// The cast sends the enum's underlying number rather than its name, unlike the
					// %s enum writes elsewhere in this class.
					IO.FormattedIO.PrintfAndFlush("BATT:IND %d\n", (int)parameter);
					IO.FormattedIO.PrintfAndFlush("BATT:PULS %0.15g\n", value);
					PollInstrumentErrors();
				}
			}
		}
		
		/// <summary>
		/// Selects the parameter slot and queries its value. Simulation returns 0 and ignores the
		/// parameter.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		double IOBSANIAFunctionGeneratorBatteryTest.QueryDynamicTest(BatteryTestParameter parameter)
		{
			double data;
			double returnValue;
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					returnValue = 0.0;
					PollInstrumentErrors();
				}
				else
				{
					IO.FormattedIO.PrintfAndFlush("BATT:IND %d\n", (int)parameter);
					IO.FormattedIO.PrintfAndFlush("BATT:PULS?\n");
					IO.FormattedIO.Scanf("%f%*t", out data);
					returnValue = data;
					PollInstrumentErrors();
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Writes the time stop condition as two commands: first the duration as hh:mm:ss, then the
		/// action as enum text. In simulation nothing is stored.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		void IOBSANIAFunctionGeneratorBatteryTest.SetStopConditionTime(BatteryStopConditionTime time)
		{
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					PollInstrumentErrors();
				}
				else
				{
					// %02d pads each field to two digits, so Hours 1, Minutes 5, Seconds 0 is sent
					// as 01:05:00. No range check is applied to the fields.
					IO.FormattedIO.PrintfAndFlush("BATT:DISC:TIM %02d:%02d:%02d\n", time.Hours, time.Minutes, time.Seconds);
					IO.FormattedIO.PrintfAndFlush("BATT:ACT:TIM %s\n", time.Action);
					PollInstrumentErrors();
				}
			}
		}
		
		/// <summary>
		/// Reads the time stop condition with two queries. Simulation returns a new
		/// BatteryStopConditionTime, because SetStopConditionTime keeps nothing in simulation.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		BatteryStopConditionTime IOBSANIAFunctionGeneratorBatteryTest.GetStopConditionTime()
		{
			byte hours,
				minutes,
				seconds;
			BatteryAction action;
			BatteryStopConditionTime returnValue;
			using (AcquireLock())
			{
				CheckDisposed();
				if (Session.InitOptions.SimulationEnabled)
				{
					returnValue = new BatteryStopConditionTime();
					PollInstrumentErrors();
				}
				else
				{
					IO.FormattedIO.PrintfAndFlush("BATT:DISC:TIM?\n");
					// The duration reply is split on the colons into hours, minutes and seconds.
					IO.FormattedIO.Scanf("%d:%d:%d", out hours, out minutes, out seconds);
					// The rest of the first reply is discarded before the second query, so the
					// action read starts at the new response.
					IO.FormattedIO.DiscardBuffers();
					IO.FormattedIO.PrintfAndFlush("BATT:ACT:TIM?\n");
					// The action reply line is parsed into the BatteryAction out parameter in the
					// same way as the other enum getters.
					IO.FormattedIO.Scanf("%[^\n]%*t", out action);
					returnValue = new BatteryStopConditionTime()
						{
							Hours = hours,
							Minutes = minutes,
							Seconds = seconds,
							Action = action
						};
					PollInstrumentErrors();
				}
			}
			return returnValue;
		}

		#endregion
	}
}
