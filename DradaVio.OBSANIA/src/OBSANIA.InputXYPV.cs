using System;
using ZennoVex.Nimbus;
using Ivi.Driver;
using Ivi.DCPwr;

namespace DradaVio.OBSANIA
{
	/// <summary>
	/// Electronic load.
	/// </summary>
	public sealed partial class OBSANIA : Driver , IOBSANIA , IIviDCPwr
	{
		/// <summary>
		/// Specifies the current in A to which the instrument is constant.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAInputCurrent.Level
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					// Every member takes the lock first and checks disposal inside it, before any
					// cache access or I/O.
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						// Unboxing needs a boxed double in the cache, which holds because the
						// setter caches a double. Before any set, the simulation default of 0 is
						// returned.
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						// PollInstrumentErrors runs on every path, simulated or live, so each
						// member ends with the same call in both modes.
						this.PollInstrumentErrors();
						return val;
					}
					// The query is flushed before Scanf waits for the answer. The send and the
					// read both stay under the lock, so replies from concurrent callers cannot
					// interleave.
					IO.FormattedIO.PrintfAndFlush("SINK:CURR?\n");
					// %*t discards the rest of the reply up to the terminator. Leftover characters
					// are then not taken as the start of the next query's answer.
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					// The live branch writes to the instrument and returns. Only the simulated
					// branch falls through to the cache update below.
					if (Session.InitOptions.SimulationEnabled == false)
					{
						// %0.15g sends up to 15 significant digits and drops trailing zeros. For
						// example, 0.5 goes out as 0.5 and 1.0/3 as 0.333333333333333.
						IO.FormattedIO.PrintfAndFlush("SINK:CURR %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					// This point is reached only in simulation, because the live branch returns
					// before it. Outside simulation the cache is never written and the getter
					// always asks the instrument.
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Defines the type of reaction that is to be performed in case of overcurrent.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="None")]
		DradaVio.OBSANIA.EventDetectionAction IOBSANIAInputCurrent.OverCurrentAction
		{
			[NimbusCompilerModified]
			get
			{
				DradaVio.OBSANIA.EventDetectionAction val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (DradaVio.OBSANIA.EventDetectionAction)cacheVal;
						else val = (DradaVio.OBSANIA.EventDetectionAction)Enum.Parse(typeof(DradaVio.OBSANIA.EventDetectionAction), "None");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OCD:ACT?\n");
					// The reply is read as text up to the newline rather than as a number, so the
					// whole keyword is consumed. %*t then drops the terminator.
					IO.FormattedIO.Scanf("%[^\n]%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OCD:ACT %s\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Specifies the overcurrent threshold in A.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAInputCurrent.OverCurrentLevel
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OCD?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						// The threshold is sent with the same 15-digit formatting as the other
						// numeric setters. In simulation it is only cached.
						IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:OCD %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Specifies a protective current in A that cannot be exceeded. 
		/// If the load input receives a current higher than this value,
		/// the immediate input is cut-off (set to 0 A) to protect the load
		/// artificial.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAInputCurrent.ProtectionLevel
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("SINK:CURR:PROT?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						// In simulation the protection level is only cached and limits nothing.
						IO.FormattedIO.PrintfAndFlush("SINK:CURR:PROT %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Defines the type of reaction to be performed in case of
		/// undercurrent.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="None")]
		DradaVio.OBSANIA.EventDetectionAction IOBSANIAInputCurrent.UnderCurrentAction
		{
			[NimbusCompilerModified]
			get
			{
				DradaVio.OBSANIA.EventDetectionAction val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (DradaVio.OBSANIA.EventDetectionAction)cacheVal;
						else val = (DradaVio.OBSANIA.EventDetectionAction)Enum.Parse(typeof(DradaVio.OBSANIA.EventDetectionAction), "None");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:UCD:ACT?\n");
					IO.FormattedIO.Scanf("%[^\n]%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:UCD:ACT %s\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Specifies the amount of undercurrent in A.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAInputCurrent.UnderCurrentLevel
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:UCD?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						IO.FormattedIO.PrintfAndFlush("SYST:SINK:CONF:UCD %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Specifies the input resistance of the summary limit R_ext_max in &#8486;.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAInputResistance.Level
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("SINK:RES?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						// In simulation the resistance is only cached.
						IO.FormattedIO.PrintfAndFlush("SINK:RES %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Defines the maximum input resistance as the installed module allows.
		/// </summary>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAInputResistance.SetToMaximum()
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					// In simulation nothing is recorded here. InputResistance.Level keeps
					// returning its last cached value after SetToMaximum or SetToMinimum.
					IO.FormattedIO.PrintfAndFlush("SINK:RES MAX\n");
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Defines the minimum input resistance as the installed module allows.
		/// </summary>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAInputResistance.SetToMinimum()
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					IO.FormattedIO.PrintfAndFlush("SINK:RES MIN\n");
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Writes a single XY table entry to the given table.
		/// </summary>
		/// <param name="index"> specifies the index into the table to configure
		/// values range from 1 to 25 </param>
		/// <param name="value"> specifies the value to configure </param>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAFunctionGeneratorXY.ConfigureTableEntry(int index, double value)
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				// The index is sent as given. This method makes no check against the 1 to 25
				// range.
				if (Session.InitOptions.SimulationEnabled == false)
				{
					// LEV selects the row and DATA then writes to the selected row. The two
					// commands must stay in this order and under the same lock, so that no other
					// caller can move the row between them.
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:LEV %d\n", index);
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:DATA %0.15g\n", value);
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Reads a single XY table entry from the given table.
		/// </summary>
		/// <param name="index"> specifies the index into the table to read
		/// values range from 1 to 25 </param>
		/// <returns> The table entry read from the instrument </returns>
		[DriverMethod]
		[NimbusCompilerModified]
		double IOBSANIAFunctionGeneratorXY.QueryTableEntry(int index)
		{
			double data;
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == true)
				{
					// In simulation every entry reads back as 0, even after ConfigureTableEntry,
					// because table writes are never cached.
					data = 0;
					this.PollInstrumentErrors();
					return data;
				}
				// The row is selected first, and DATA? answers for that selection. Both steps
				// share one lock so the reply belongs to this index.
				IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:LEV %d\n", index);
				IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:DATA?\n");
				IO.FormattedIO.Scanf("%f%*t", out data);
				this.PollInstrumentErrors();
				return data;
			}
		}

		/// <summary>
		/// Activates secondary table to be operated with the primary table.
		/// </summary>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAFunctionGeneratorXY.Submit()
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					// Submit and SubmitSecond differ only in the argument to FUNC:GEN:XY:SUB. In
					// simulation neither has any effect.
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:SUB FIRS\n");
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Reabsorbs the secondary table from the primary table.
		/// </summary>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAFunctionGeneratorXY.SubmitSecond()
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:SUB SEC\n");
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Reads a single (secondary) XY table entry from the instrument.
		/// </summary>
		/// <param name="index"> specifies the index into the table to read
		/// values range from 1 to 25 </param>
		/// <returns> The table entry read from the instrument </returns>
		[DriverMethod]
		[NimbusCompilerModified]
		double IOBSANIAFunctionGeneratorXY.QuerySecondTableEntry(int index)
		{
			double data;
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == true)
				{
					data = 0;
					this.PollInstrumentErrors();
					return data;
				}
				// The secondary table is addressed only through SEC:LEV and SEC:DATA?, kept as a
				// pair in the same order as for the primary table.
				IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:SEC:LEV %d\n", index);
				IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:SEC:DATA?\n");
				IO.FormattedIO.Scanf("%f%*t", out data);
				this.PollInstrumentErrors();
				return data;
			}
		}

		/// <summary>
		/// Writes a second XY table entry to the secondary table.
		/// </summary>
		/// <param name="index"> specifies the index into the table to configure
		/// values range from 1 to 25 </param>
		/// <param name="value"> specifies the value to configure </param>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAFunctionGeneratorXY.ConfigureSecondTableEntry(int index, double value)
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:SEC:LEV %d\n", index);
					IO.FormattedIO.PrintfAndFlush("FUNC:GEN:XY:SEC:DATA %0.15g\n", value);
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Controls the execution of the PV simulation.
		/// </summary>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAFunctionGeneratorPV.Start()
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					// In simulation Start and Stop send nothing and keep no run state.
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAT RUN\n");
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Controls the execution of the PV simulation.
		/// </summary>
		[DriverMethod]
		[NimbusCompilerModified]
		void IOBSANIAFunctionGeneratorPV.Stop()
		{
			using (this.AcquireLock())
			{
				this.CheckDisposed();
				if (Session.InitOptions.SimulationEnabled == false)
				{
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:STAT STOP\n");
					this.PollInstrumentErrors();
					return;
				}
				this.PollInstrumentErrors();
			}
		}

		/// <summary>
		/// Returns the Data Recording interface of the instrument.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIAFunctionGeneratorPVDataRecording IOBSANIAFunctionGeneratorPV.DataRecording
		{
			[NimbusCompilerModified]
			get
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					// The sub-interface is this same object. The lock is taken only to check
					// disposal, and error polling is suppressed because no instrument I/O happens.
					return this;
				}
			}
		}

		/// <summary>
		/// Returns the Day Trend interface of the instrument.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIAFunctionGeneratorPVDayTrend IOBSANIAFunctionGeneratorPV.DayTrend
		{
			[NimbusCompilerModified]
			get
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					return this;
				}
			}
		}

		/// <summary>
		/// Specifies input mode of the PV simulation.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="Mpp")]
		DradaVio.OBSANIA.PVInputMode IOBSANIAFunctionGeneratorPV.InputMode
		{
			[NimbusCompilerModified]
			get
			{
				DradaVio.OBSANIA.PVInputMode val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (DradaVio.OBSANIA.PVInputMode)cacheVal;
						else val = (DradaVio.OBSANIA.PVInputMode)Enum.Parse(typeof(DradaVio.OBSANIA.PVInputMode), "Mpp");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:IMOD?\n");
					IO.FormattedIO.Scanf("%[^\n]%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:IMOD %s\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Sets/queries the simulated irradiation in W/m2.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAFunctionGeneratorPV.Irradiation
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:IRR?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						// Irradiation in simulation is only cached, and the value is kept as given
						// with no range check.
						IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:IRR %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Specifies how the input voltage is generated: from an
		/// external source or the instrument downstream from
		/// the internal PV-Simulation. 
		/// This function is also useful for solar inverter tests.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="ET")]
		DradaVio.OBSANIA.PVMode IOBSANIAFunctionGeneratorPV.Mode
		{
			[NimbusCompilerModified]
			get
			{
				DradaVio.OBSANIA.PVMode val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (DradaVio.OBSANIA.PVMode)cacheVal;
						else val = (DradaVio.OBSANIA.PVMode)Enum.Parse(typeof(DradaVio.OBSANIA.PVMode), "ET");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:MOD?\n");
					IO.FormattedIO.Scanf("%[^\n]%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:MOD %s\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Sets/queries the simulated temperature of the
		/// module in degrees Celsius.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.LastValue, Default="0")]
		double IOBSANIAFunctionGeneratorPV.ModuleTemperature
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						object cacheVal;
						if (GetCacheValue(out cacheVal) == true) val = (double)cacheVal;
						else val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:TEMP?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
			[NimbusCompilerModified]
			set
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == false)
					{
						IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:TEMP %0.15g\n", value);
						this.PollInstrumentErrors();
						return;
					}
					this.UpdateCacheValue(value);
					this.PollInstrumentErrors();
				}
			}
		}

		/// <summary>
		/// Returns the Mpp interface of the instrument.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIAFunctionGeneratorPVMpp IOBSANIAFunctionGeneratorPV.Mpp
		{
			[NimbusCompilerModified]
			get
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					return this;
				}
			}
		}

		/// <summary>
		/// Returns the simulated open circuit voltage in Volts.
		/// </summary>
		[DriverProperty]
		[Simulation(SimulationMode.ConstantValue, Default="0")]
		double IOBSANIAFunctionGeneratorPV.OpenCircuitVoltage
		{
			[NimbusCompilerModified]
			get
			{
				double val;
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					if (Session.InitOptions.SimulationEnabled == true)
					{
						// This property uses constant-value simulation: it always returns 0 in
						// simulation, with no cache and no setter.
						val = Convert.ToDouble("0");
						this.PollInstrumentErrors();
						return val;
					}
					IO.FormattedIO.PrintfAndFlush("FUNC:PHOT:OCV?\n");
					IO.FormattedIO.Scanf("%f%*t", out val);
					this.PollInstrumentErrors();
					return val;
				}
			}
		}

		/// <summary>
		/// Returns the Pv panel parameters interface of the instrument.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors=true)]
		IOBSANIAFunctionGeneratorPVPanelParameters IOBSANIAFunctionGeneratorPV.PanelParameters
		{
			[NimbusCompilerModified]
			get
			{
				using (this.AcquireLock())
				{
					this.CheckDisposed();
					return this;
				}
			}
		}
	}
}
