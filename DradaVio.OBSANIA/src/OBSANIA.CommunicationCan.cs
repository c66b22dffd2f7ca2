/*
 * Reads and writes the instrument's communication settings: module type, SCPI protocol switch,
 * serial timeout, and the CAN bus parameters and read intervals. Every accessor takes the driver
 * lock, checks disposal, and then either exchanges one SCPI command with the instrument or, when
 * simulation is enabled, works on a per-property value cache. Real reads write a query, flush it,
 * and scan the reply. Simulated reads return the last simulated write or the default named in the
 * Simulation attribute. PollInstrumentErrors runs at the end of both branches, except in the Can,
 * Lan and Profibus accessors, which only hand back this same object under another interface.
 */
using System;
using Ivi.Driver;
using Ivi.DCPwr;
using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
	public sealed partial class OBSANIA : Driver, IOBSANIA, IOBSANIACommunication, IOBSANIACommunicationCan, IOBSANIACommunicationLan, IOBSANIACommunicationProfibus, IOBSANIAFunctionGenerator, IOBSANIAFunctionGeneratorArbitrary, IOBSANIAFunctionGeneratorAutomotive, IOBSANIAFunctionGeneratorBatteryTest, IOBSANIAFunctionGeneratorMPP, IOBSANIAFunctionGeneratorMPPMPP4, IOBSANIAFunctionGeneratorPV, IOBSANIAFunctionGeneratorPVDataRecording, IOBSANIAFunctionGeneratorPVDayTrend, IOBSANIAFunctionGeneratorPVMpp, IOBSANIAFunctionGeneratorPVPanelParameters, IOBSANIAFunctionGeneratorXY, IOBSANIAInput, IOBSANIAInputCurrent, IOBSANIAInputPower, IOBSANIAInputResistance, IOBSANIAOutput, IOBSANIAOutputCurrent, IOBSANIAOutputPower, IOBSANIAOutputResistance, IOBSANIAOutputVoltage, IOBSANIAStatus, IOBSANIAStatusOperation, IOBSANIAStatusQuestionable, IOBSANIAStatusStandardEvent, IOBSANIAStatusStatusByte, IIviDriver, IServiceProvider, IDisposable, IIviDriverOperation, IIviDriverIdentity, IIviComponentIdentity, IIviDriverUtility, IIviDCPwrTrigger, IIviDCPwr, IOBSANIASystem, IOBSANIASystemAdjustmentLimits, IOBSANIASystemAlarms, IOBSANIASystemAnalog, IOBSANIASystemLimits, IOBSANIAMasterSlave
	{
		/// <summary>
		/// ConstantValue simulation means a simulated read returns Ethernet1P no matter what; there
		/// is no setter, so the module type can only be read.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.ConstantValue, Default="Ethernet1P")]
		CommunicationModuleType IOBSANIACommunication.ModuleType
		{
			get
			{
				using (AcquireLock())
				{
					// The disposal check runs after the lock is taken, so a thread that was
					// waiting on the lock still fails cleanly if another thread disposed the
					// driver meanwhile.
					CheckDisposed();
					// Simulation is fixed by the session's init options, so each accessor picks
					// its branch per call without any instrument traffic in simulation.
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						// PrintfAndFlush pushes the query out before Scanf blocks for the answer;
						// the lock is held across both, so another thread's command cannot slip
						// between query and reply.
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:CODE?\n");
						CommunicationModuleType result;
						// %[^\n] takes the reply text up to the newline, and the suppressed %*t
						// consumes the remainder of the response so it is not left for the next
						// read.
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						
						// Polling after the read, not before, lets an error the instrument raised
						// for this query surface from this property call.
						PollInstrumentErrors();
						return result;
					}
					else
					{
						// The constant is parsed from its name on every call, so renaming the
						// Ethernet1P member of CommunicationModuleType makes this throw at run
						// time instead of failing to compile.
						CommunicationModuleType result = (CommunicationModuleType)Enum.Parse(typeof(CommunicationModuleType), "Ethernet1P");
						// Simulation still polls, so callers see the same call sequence whether or
						// not an instrument is attached.
						PollInstrumentErrors();
						return result;
					}
				}
			}
		}

		/// <summary>
		/// LastValue simulation: a simulated read echoes the last simulated write, or True if none
		/// has been made.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="True")]
		bool IOBSANIACommunication.ScpiEnabled
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROT:SCP?\n");
						string response;
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out response);
						
						// Only an exact ENABLE after trimming yields true; for example "ENABLE\r"
						// trims to ENABLE and gives true, while "DISABLE", "enable" or an empty
						// reply all give false.
						bool result = response.Trim() == "ENABLE";
						PollInstrumentErrors();
						return result;
					}
					else
					{
						bool result;
						object cachedValue;
						// With nothing cached yet, the Simulation default string is converted;
						// once a value is cached, the unboxing cast works because the setter
						// stores a bool.
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToBoolean("True");
						else
							result = (bool)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 // The bool is mapped to the ENABLE/DISABLE keywords that the getter
						 // compares against, so a write followed by a read round-trips.
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROT:SCP %s\n", value ? "ENABLE" : "DISABLE");
						 
						PollInstrumentErrors();
					}
					else
					{
						// In simulation the value only goes into the cache; nothing is sent, and
						// later simulated reads return it.
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Read as a plain integer with %d; the simulated default is 0 until a value is written.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunication.SerialTimeout
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:TIMEOUT?\n");
						 int result;
						// %d parses the leading integer of the reply, and %*t discards the rest,
						// including the terminator.
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 // The value is written in decimal; for example, 500 sends
						 // "SYST:COMM:TIMEOUT 500\n".
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:TIMEOUT %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Suppressing instrument error polling fits here because this accessor sends nothing; it
		/// returns the same driver object typed as its CAN settings interface.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIACommunicationCan IOBSANIACommunication.Can
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					// Returning this means the CAN properties below share the lock, session and
					// cache of the driver object.
					return this;
				}
			}
		}

		/// <summary>
		/// Same pattern as Can: no instrument traffic, only the driver object viewed through its
		/// LAN interface.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIACommunicationLan IOBSANIACommunication.Lan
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
		/// Same pattern as Can and Lan, exposing the Profibus settings interface of the same
		/// object.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIACommunicationProfibus IOBSANIACommunication.Profibus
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
		/// The CAN read-interval properties from here on all follow one integer pattern under
		/// SYST:COMM:CAN:READ, each with its own mnemonic; this one uses ACT.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.ActualValuesReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:ACT?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:ACT %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// An enum property: the reply is scanned as text into CanAddressFormat, and the simulated
		/// default is the Base member.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="Base")]
		CanAddressFormat IOBSANIACommunicationCan.AddressFormat
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:FORM?\n");
						CanAddressFormat result;
						// The enum is scanned with the text conversion, so the instrument's reply
						// must be something the formatted I/O layer can turn into a
						// CanAddressFormat member.
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						CanAddressFormat result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = (CanAddressFormat)Enum.Parse(typeof(CanAddressFormat), "Base");
						else
							result = (CanAddressFormat)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 // The enum value is passed to the %s conversion, so the text the
						 // instrument receives is whatever that formatting produces for the
						 // member.
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:FORM %s\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// BaseId uses SYST:COMM:CAN:NOD, while ReadBaseId further down uses
		/// SYST:COMM:CAN:READ:NOD; the two are separate settings.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.BaseId
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:NOD?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:NOD %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Broadcast identifier, read and written as an integer with SYST:COMM:CAN:BRO; simulated
		/// default 0.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.BroadcastId
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:BRO?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:BRO %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Data length is an enum exchanged as text with SYST:COMM:CAN:DLC; the simulated default
		/// is the Auto member, resolved by name.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="Auto")]
		CanDataLength IOBSANIACommunicationCan.DataLength
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:DLC?\n");
						CanDataLength result;
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						CanDataLength result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = (CanDataLength)Enum.Parse(typeof(CanDataLength), "Auto");
						else
							result = (CanDataLength)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:DLC %s\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// This property name does not follow the mnemonic order: PRAdjustmentLimits maps to
		/// READ:BLIM, while UIAdjustmentLimits maps to READ:ALIM.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.PRAdjustmentLimitsReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:BLIM?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:BLIM %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Integer setting on SYST:COMM:CAN:READ:NOD, distinct from BaseId's NOD command.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.ReadBaseId
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:NOD?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:NOD %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Set-values read interval on READ:SETS; the sink variant further down uses READ:BSET
		/// instead.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.SetValuesReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:SETS?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:SETS %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// State read interval on READ:STAT, same integer pattern and default 0.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.StateReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:STAT?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:STAT %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// A bool scanned from reply text with %[^\n]; the simulated default is True.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="True")]
		bool IOBSANIACommunicationCan.TerminationResistanceEnabled
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:TERM?\n");
						bool result;
						this.IO.FormattedIO.Scanf("%[^\n]%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						bool result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToBoolean("True");
						else
							result = (bool)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 // Unlike ScpiEnabled, the bool is handed directly to %s rather than
						 // mapped to keywords, so the command text comes from the bool's own
						 // formatting.
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:TERM %s\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// UIAdjustmentLimits maps to READ:ALIM; see PRAdjustmentLimitsReadInterval for the BLIM
		/// counterpart.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.UIAdjustmentLimitsReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:ALIM?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:ALIM %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Sink variant of the PR adjustment-limits interval, using READ:CLIM.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.SinkPRAdjustmentLimitsReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:CLIM?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:CLIM %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}

		/// <summary>
		/// Sink variant of the set-values interval, using READ:BSET rather than READ:SETS.
		/// </summary>
		[DriverProperty()]
		[Simulation(SimulationMode.LastValue, Default="0")]
		int IOBSANIACommunicationCan.SinkSetValuesReadInterval
		{
			get
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						
						this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:BSET?\n");
						 int result;
						this.IO.FormattedIO.Scanf("%d%*t", out result);
						
						PollInstrumentErrors();
						return result;
					}
					else
					{
						int result;
						object cachedValue;
						if ( ! GetCacheValue(out cachedValue) )
							result = Convert.ToInt32("0");
						else
							result = (int)cachedValue;
						PollInstrumentErrors();
						return result;
					}
				}
			}
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
					if (!this.Session.InitOptions.SimulationEnabled)
					{
						 this.IO.FormattedIO.PrintfAndFlush("SYST:COMM:CAN:READ:BSET %d\n", value);
						 
						PollInstrumentErrors();
					}
					else
					{
						// As with every LastValue property, the simulated write only updates the
						// cache that the getter above reads back.
						UpdateCacheValue(value);
						PollInstrumentErrors();
					}
				}
			}
		}
	}
}
