/*
 * Implements the driver's power-related members: sink power settings; output current, power and
 * resistance settings; the standard event registers; a power measurement; and resistance min/max
 * presets. Each is an explicit interface member on the one driver object. Every member takes the
 * driver lock and checks that the driver is not disposed. It then either reads or writes a
 * per-property cache when simulation is enabled, or exchanges a SCPI-style text command with the
 * instrument through IO.FormattedIO. The navigation properties return the driver itself, and every
 * other member polls for instrument errors before the lock is released.
 */
using System;
using Ivi.Driver;
using Ivi.DCPwr;
using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
	/// <summary>
	/// The Ivi DCPwr driver for OBSANIA.
	/// </summary>
	public sealed partial class OBSANIA : Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, IIviDriver, IServiceProvider, IDisposable, IIviDriverOperation, IIviDriverIdentity, IIviComponentIdentity, IIviDriverUtility, IIviDCPwrTrigger, IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
	{
		#region Public Instance Properties
		#region OBSANIA
		/// <summary>
		/// Returns the IOBSANIAInput object, which contains the input (sink) functionality.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors = true)]
		public IOBSANIAInput Input
		{
			[NimbusCompilerModified]
			get
			{
				IOBSANIAInput result;
				
				// The only work here is the disposal check; no instrument I/O takes place, so
				// unlike the members below this getter does not poll for instrument errors.
				using (AcquireLock())
				{
					this.CheckDisposed();
					// The driver itself implements IOBSANIAInput, so the result is this instance
					// seen through that interface; it is assigned inside the using block and
					// returned after the lock is released.
					result = this;
				}
				return result;
			}
		}
		#endregion

		#region IOBSANIAInput
		/// <summary>
		/// Returns the IOBSANIAInputPower object.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors = true)]
		IOBSANIAInputPower IOBSANIAInput.Power
		{
			[NimbusCompilerModified]
			get
			{
				IOBSANIAInputPower result;
				
				// Same pattern as Input: the driver object implements IOBSANIAInputPower, so
				// callers reach the sink power members by navigating from Input without any new
				// object being created.
				using (AcquireLock())
				{
					this.CheckDisposed();
					result = this;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Returns the IOBSANIAInputCurrent object.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors = true)]
		IOBSANIAInputCurrent IOBSANIAInput.Current
		{
			[NimbusCompilerModified]
			get
			{
				IOBSANIAInputCurrent result;
				
				// Returns the driver as IOBSANIAInputCurrent, following the same lock, disposal
				// check and self-return pattern as the other navigation getters.
				using (AcquireLock())
				{
					this.CheckDisposed();
					result = this;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Returns the IOBSANIAInputResistance object.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors = true)]
		IOBSANIAInputResistance IOBSANIAInput.Resistance
		{
			[NimbusCompilerModified]
			get
			{
				IOBSANIAInputResistance result;
				
				// Returns the driver as IOBSANIAInputResistance, following the same self-return
				// pattern; no command is sent to the instrument.
				using (AcquireLock())
				{
					this.CheckDisposed();
					result = this;
				}
				return result;
			}
		}
		#endregion

		#region IOBSANIAInputPower
		/// <summary>
		/// Represents the input (sink) power level in watts.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAInputPower.Level
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					// In simulation the instrument is never contacted: the getter returns the
					// value last stored by the setter, or the Simulation attribute's default when
					// nothing is cached.
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							// The cached object is unboxed directly to double, so it must be a
							// boxed double; any other boxed numeric type would throw
							// InvalidCastException here.
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						// Errors are polled in simulation as well, so both branches finish the
						// same way while the lock is still held.
						this.PollInstrumentErrors();
					}
					else
					{
						// The query is flushed before Scanf reads. %f parses the leading number
						// and %*t discards the rest of the reply up to the terminator, so a reply
						// of "250.0" yields 250.0.
						this.IO.FormattedIO.PrintfAndFlush("SINK:POW?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
			}
			[NimbusCompilerModified]
			set
			{
				// The lock is held across both the write and the error poll, so no other locked
				// call can place a command between them on the shared session.
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						// In simulation the setter only records the value, which later simulated
						// gets return; no range check is made here.
						this.UpdateCacheValue(value);
						this.PollInstrumentErrors();
					}
					else
					{
						// %0.15g writes up to 15 significant digits without trailing zeros, so
						// setting 250.0 sends "SINK:POW 250" and 0.125 sends "SINK:POW 0.125".
						this.IO.FormattedIO.PrintfAndFlush("SINK:POW %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the action taken when an input over power event is detected.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "None")]
		EventDetectionAction IOBSANIAInputPower.OverPowerAction
		{
			[NimbusCompilerModified]
			get
			{
				EventDetectionAction result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (EventDetectionAction)cachedValue;
						}
						else
						{
							// Enum.Parse turns the default text "None" into the
							// EventDetectionAction member of that name; it throws
							// ArgumentException if no such member exists.
							result = (EventDetectionAction)Enum.Parse(typeof(EventDetectionAction), "None");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Input over power uses the SYST:SINK:CONF branch, while the output over
						// power members below use SYST:CONF; exchanging the two strings would read
						// or change the other side's setting.
						this.IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OPD:ACT?\n");
						// %[^\n] takes the reply text up to the newline as the source for result,
						// and %*t drops the terminator so the next read starts clean.
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// %s passes the enum value in its text form, and the getter reads that
						// same text back with %[^\n].
						this.IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OPD:ACT %s\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the input over power detection level in watts.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAInputPower.OverPowerLevel
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Queries the sink over power detection threshold, which is a different
						// value from the sink power setpoint read by SINK:POW?.
						this.IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OPD?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// For example, setting 1500.0 sends "SYST:SINK:CONF:OPD 1500"; in
						// simulation the value is only cached.
						this.IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OPD %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the input power protection level in watts.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAInputPower.ProtectionLevel
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// The sink protection level lives under SINK:POW:PROT, a sub-node of the
						// setpoint command used by Level.
						this.IO.FormattedIO.PrintfAndFlush("SINK:POW:PROT?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// For example, 99.5 is written as "SINK:POW:PROT 99.5"; the value is
						// passed through without clamping.
						this.IO.FormattedIO.PrintfAndFlush("SINK:POW:PROT %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		#endregion

		#region IOBSANIAOutputCurrent
		/// <summary>
		/// Represents the action taken when an over current event is detected.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "None")]
		EventDetectionAction IOBSANIAOutputCurrent.OverCurrentAction
		{
			[NimbusCompilerModified]
			get
			{
				EventDetectionAction result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (EventDetectionAction)cachedValue;
						}
						else
						{
							result = (EventDetectionAction)Enum.Parse(typeof(EventDetectionAction), "None");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Over and under current share the SYST:CONF tree: OCD holds the over
						// current settings and UCD the under current ones, each with an :ACT node
						// for its action.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OCD:ACT?\n");
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// The action is written as text with %s; a name the instrument does not
						// accept is reported only through the following error poll.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OCD:ACT %s\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the action that the instrument should take when an under current event is detected.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "None")]
		EventDetectionAction IOBSANIAOutputCurrent.UnderCurrentAction
		{
			[NimbusCompilerModified]
			get
			{
				EventDetectionAction result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (EventDetectionAction)cachedValue;
						}
						else
						{
							result = (EventDetectionAction)Enum.Parse(typeof(EventDetectionAction), "None");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// The under current action is read with the same text scan as the over
						// current action, but from the UCD node.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:UCD:ACT?\n");
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:UCD:ACT %s\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the over current detection level in ampDCs.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAOutputCurrent.OverCurrentLevel
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Reads the over current threshold as a floating value with the same %f%*t
						// pattern used by the power levels.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OCD?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// For example, 10.5 sends "SYST:CONF:OCD 10.5" and 2 sends "SYST:CONF:OCD
						// 2".
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OCD %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the under current detection level in ampDCs.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAOutputCurrent.UnderCurrentLevel
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Reads the under current threshold from the UCD node, which sits beside
						// the OCD node used by OverCurrentLevel.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:UCD?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// Writes the under current threshold; in simulation it is kept in this
						// property's own cache, separate from OverCurrentLevel.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:UCD %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		#endregion

		#region IOBSANIAOutputPower
		/// <summary>
		/// Sets the power level in watts at which the instrument regulates when in CP mode.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAOutputPower.Level
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// POW without the SINK prefix addresses the source setpoint; the input
						// power Level above uses SINK:POW instead.
						this.IO.FormattedIO.PrintfAndFlush("POW?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// For example, 300.25 is sent as "POW 300.25".
						this.IO.FormattedIO.PrintfAndFlush("POW %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Sets the maximum power level in watts.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAOutputPower.ProtectionLevel
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Reads the source power protection limit, the counterpart of
						// SINK:POW:PROT on the input side.
						this.IO.FormattedIO.PrintfAndFlush("POW:PROT?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						this.IO.FormattedIO.PrintfAndFlush("POW:PROT %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the action taken when an over power event is detected.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "None")]
		EventDetectionAction IOBSANIAOutputPower.OverPowerAction
		{
			[NimbusCompilerModified]
			get
			{
				EventDetectionAction result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (EventDetectionAction)cachedValue;
						}
						else
						{
							result = (EventDetectionAction)Enum.Parse(typeof(EventDetectionAction), "None");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Reads the output over power action from SYST:CONF:OPD:ACT, not from the
						// SYST:SINK:CONF path used by the input member.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OPD:ACT?\n");
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// Writes the action name with %s, matching the text format the getter
						// scans.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OPD:ACT %s\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		/// <summary>
		/// Represents the over power detection level in watts.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		double IOBSANIAOutputPower.OverPowerLevel
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							result = Convert.ToDouble("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Reads the output over power detection level; the input over power level
						// is read separately through the SYST:SINK:CONF:OPD path.
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OPD?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// For example, 1200.0 sends "SYST:CONF:OPD 1200".
						this.IO.FormattedIO.PrintfAndFlush("SYST:CONF:OPD %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		#endregion

		#region IOBSANIAOutputResistance
		/// <summary>
		/// Represents the resistance level in ohms.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "40")]
		double IOBSANIAOutputResistance.Level
		{
			[NimbusCompilerModified]
			get
			{
				double result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							result = (double)cachedValue;
						}
						else
						{
							// The fallback here is 40 rather than the 0 used by the other numeric
							// properties, matching Default = "40" in this property's Simulation
							// attribute.
							result = Convert.ToDouble("40");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						// Reads the resistance setpoint in ohms; SetToMinimum and SetToMaximum
						// change this same setting on the instrument.
						this.IO.FormattedIO.PrintfAndFlush("RES?\n");
						this.IO.FormattedIO.Scanf("%f%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// For example, 12.5 sends "RES 12.5"; with %0.15g, a value such as
						// 0.000001 is written in exponent form as "1e-06".
						this.IO.FormattedIO.PrintfAndFlush("RES %0.15g\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		#endregion

		#region IOBSANIAStatusStandardEvent
		/// <summary>
		/// Enables specified events that occur in the status event register to send a summary bit to the status byte register.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, new string[] { }, Default = "0")]
		short IOBSANIAStatusStandardEvent.EnableRegister
		{
			[NimbusCompilerModified]
			get
			{
				short result;
				object cachedValue;
				
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					if (this.Session.InitOptions.SimulationEnabled)
					{
						if (this.GetCacheValue(out cachedValue))
						{
							// The cached object is unboxed to short, so it must be a boxed short;
							// a boxed int would fail the cast.
							result = (short)cachedValue;
						}
						else
						{
							result = Convert.ToInt16("0");
						}
						this.PollInstrumentErrors();
					}
					else
					{
						this.IO.FormattedIO.PrintfAndFlush("*ESE?\n");
						// %d reads the register as an integer, so a reply of "36" gives 36, which
						// has bits 2 and 5 set (4 + 32).
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						this.PollInstrumentErrors();
					}
				}
				return result;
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
					}
					else
					{
						// The mask is written as a decimal integer, so 36 sends "*ESE 36".
						this.IO.FormattedIO.PrintfAndFlush("*ESE %d\n", value);
						this.PollInstrumentErrors();
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the value of the standard event status register.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "None")]
		StandardEventStatusFlags IOBSANIAStatusStandardEvent.EventRegister
		{
			[NimbusCompilerModified]
			get
			{
				StandardEventStatusFlags result;
				using (AcquireLock())
				{
					this.CheckDisposed();
					
					// Under SimulationMode.ConstantValue no cache is kept, so simulation always
					// reports the default "None".
					if (this.Session.InitOptions.SimulationEnabled)
					{
						result = (StandardEventStatusFlags)Enum.Parse(typeof(StandardEventStatusFlags), "None");
						this.PollInstrumentErrors();
					}
					else
					{
						// Under IEEE 488.2, reading *ESR? also clears the register on the
						// instrument, so each get returns only the events set since the previous
						// read.
						this.IO.FormattedIO.PrintfAndFlush("*ESR?\n");
						// ReadLineInt64 reads the whole reply line as an integer, which is
						// narrowed to Int32 before the flags cast. A reply of "48" gives a value
						// with bits 4 and 5 set.
						result = (StandardEventStatusFlags) (Int32)this.IO.FormattedIO.ReadLineInt64();
						this.PollInstrumentErrors();
					}
				}
				return result;
			}
		}
		#endregion
		#endregion
		#region Public Instance Methods
		#region IOBSANIAOutputPower
    
		/// <summary>
		/// Instructs the device to make a measurement and return the measured power in watts.
		/// </summary>
		[DriverMethod()]
		[NimbusCompilerModified]
		double IOBSANIAOutputPower.Measure()
		{
			double result;
			
			using (AcquireLock())
			{
				this.CheckDisposed();
				
				// Simulation returns a fixed 0.0 and does not read any cache, so values set
				// through Level are not reflected in a simulated measurement.
				if (this.Session.InitOptions.SimulationEnabled)
				{
					result = Convert.ToDouble(0);
					this.PollInstrumentErrors();
				}
				else
				{
					// MEAS:POW? asks for a newly measured value, unlike POW?, which returns the
					// configured setpoint.
					this.IO.FormattedIO.PrintfAndFlush("MEAS:POW?\n");
					this.IO.FormattedIO.Scanf("%f%*t", out result);
					this.PollInstrumentErrors();
				}
			}
			
			return result;
		}
    
		#endregion

		#region IOBSANIAOutputResistance
		
		/// <summary>
		/// Sets the resistance level to its minimum value.
		/// </summary>
		[DriverMethod()]
		[NimbusCompilerModified]
		void IOBSANIAOutputResistance.SetToMinimum()
		{
			using (AcquireLock())
			{
				this.CheckDisposed();
				
				// In simulation nothing is sent and the cached resistance Level is not changed, so
				// a later simulated get of Level still returns the last set value, or 40.
				if (this.Session.InitOptions.SimulationEnabled)
				{
					this.PollInstrumentErrors();
				}
				else
				{
					// MIN lets the instrument apply its own lower limit; the driver does not learn
					// the resulting number, so read Level afterwards to find it.
					this.IO.FormattedIO.PrintfAndFlush("RES MIN\n");
					this.PollInstrumentErrors();
				}
			}
		}
    
		/// <summary>
		/// Sets the resistance level to its maximum value.
		/// </summary>
		[DriverMethod()]
		[NimbusCompilerModified]
		void IOBSANIAOutputResistance.SetToMaximum()
		{
			using (AcquireLock())
			{
				this.CheckDisposed();
				
				if (this.Session.InitOptions.SimulationEnabled)
				{
					this.PollInstrumentErrors();
				}
				else
				{
					// RES MAX mirrors SetToMinimum but uses the instrument's upper limit; errors
					// such as an unsupported keyword surface only through the error poll.
					this.IO.FormattedIO.PrintfAndFlush("RES MAX\n");
					this.PollInstrumentErrors();
				}
			}
		}
    
		#endregion
		#endregion
	}
}
