/*
 * Adapts the standard IVI DC power output interface to one channel of this instrument, and adds a
 * collection class that exposes that channel through IIviDCPwrOutputCollection. Each interface
 * member takes the node lock and checks disposal. In simulation, properties read or write a
 * per-property cache instead of the instrument. Otherwise supported settings go to
 * instrument-specific subsystems obtained through PrimaryRoot; features the instrument lacks
 * either throw OperationNotSupportedException or accept only one fixed value. Instrument errors
 * are polled after most operations so device faults surface at the call that caused them, while
 * the name, count and indexer members skip that poll.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Ivi.Driver;
using Ivi.DCPwr;

using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
	#region RepCap declaration

	/// <summary>
	/// Declares CH1 as the only physical name for this repeated capability.
	/// </summary>
	[PhysicalNames("CH1", UseQualifiedNames = false)]
	internal sealed class OBSANIAOutputChannel : RepCap, IIviDCPwrOutput
	{
        #region Constructors

		// default constructor
        public OBSANIAOutputChannel()
            : base()
        {
        }
        #endregion Constructors

        #region IIviDCPwrOutput Members


			#region CurrentLimit
			
		/// <summary>
		/// CurrentLimit is backed by OverCurrentLevel of the IOBSANIAOutputCurrent subsystem; the
		/// Default string here matches the fallback the simulated getter parses when nothing is
		/// cached.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "0")]
		[DriverProperty()]
		double IIviDCPwrOutput.CurrentLimit
		{

			[NimbusCompilerModified()]
			get
			{
				double returnValue;
				// The lock covers the simulation check, the instrument read and the error poll,
				// and the using block releases it even when the read throws.
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						// With nothing cached yet the getter falls back to 0, the same value named
						// as Default in the Simulation attribute.
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToDouble("0");
						else
							returnValue = (double)cachedValue;

						// The simulated path returns here, still inside the lock, after polling
						// errors just as the instrument path does.
						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					returnValue = PrimaryRoot<IOBSANIAOutputCurrent>().OverCurrentLevel;
					PollInstrumentErrors();
				}

				return returnValue;
			}
			[NimbusCompilerModified()]
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
				    
					if (Session.InitOptions.SimulationEnabled)
					{
            // The value is cached without any range check, so a later simulated get returns
            // exactly what was written, even values the instrument would refuse.
            UpdateCacheValue(value);
						PollInstrumentErrors();
						return;
					}

            // Custom code //
            PrimaryRoot<IOBSANIAOutputCurrent>().OverCurrentLevel = value;
            // Polling after the write reports any error the instrument raised for this setting
            // from this same call.
            PollInstrumentErrors();
				}
			}
		}


			#endregion	//CurrentLimit			
			#region CurrentLimitBehavior
			
		/// <summary>
		/// Outside simulation this behavior is never read from the instrument: the getter always
		/// reports Trip and the setter accepts only Trip.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "Trip")]
		[DriverProperty]
		CurrentLimitBehavior IIviDCPwrOutput.CurrentLimitBehavior
		{

			[NimbusCompilerModified()]
			get
			{
				CurrentLimitBehavior returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = (CurrentLimitBehavior)Enum.Parse(typeof(CurrentLimitBehavior), "Trip");
						else
							returnValue = (CurrentLimitBehavior)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
                    returnValue = CurrentLimitBehavior.Trip;
					PollInstrumentErrors();
				}

				return returnValue;
			}
			[NimbusCompilerModified()]
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
				    
					if (Session.InitOptions.SimulationEnabled)
					{
            // In simulation any behavior, Regulate included, is cached and returned later; only
            // the instrument path rejects values other than Trip.
            UpdateCacheValue(value);
						PollInstrumentErrors();
						return;
					}

            // Custom code //
            if (value != CurrentLimitBehavior.Trip)
                throw ErrorService.ValueNotSupported("value", value.ToString());
            // Reached only when value is Trip, so a valid setting sends nothing to the instrument.
            PollInstrumentErrors();
				}
			}
		}


			#endregion	//CurrentLimitBehavior			
			#region Enabled
			
		/// <summary>
		/// Enabled reads and writes the Enabled flag of the IOBSANIAOutput subsystem; an uncached
		/// simulated read reports True.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "True")]
		[DriverProperty()]
		bool IIviDCPwrOutput.Enabled
		{

			[NimbusCompilerModified()]
			get
			{
				bool returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToBoolean("True");
						else
							returnValue = (bool)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					returnValue = PrimaryRoot<IOBSANIAOutput>().Enabled;
					PollInstrumentErrors();
				}

				return returnValue;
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
						return;
					}

            // Custom code //
            PrimaryRoot<IOBSANIAOutput>().Enabled = value;
            PollInstrumentErrors();
				}
			}
		}


			#endregion	//Enabled			
			#region OvpLimit
			
		/// <summary>
		/// OvpLimit is backed by ProtectionLevel of the IOBSANIAOutputVoltage subsystem; an
		/// uncached simulated read reports 0.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "0")]
		[DriverProperty()]
		double IIviDCPwrOutput.OvpLimit
		{

			[NimbusCompilerModified()]
			get
			{
				double returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToDouble("0");
						else
							returnValue = (double)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					returnValue = PrimaryRoot<IOBSANIAOutputVoltage>().ProtectionLevel;
					PollInstrumentErrors();
				}

				return returnValue;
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
						return;
					}

            // Custom code //
            PrimaryRoot<IOBSANIAOutputVoltage>().ProtectionLevel = value;
            PollInstrumentErrors();
				}
			}
		}


			#endregion	//OvpLimit			
			#region OvpEnabled
			
		/// <summary>
		/// Outside simulation over-voltage protection is reported as always on: the getter returns
		/// true without querying the device, setting false throws ValueNotSupported, and setting
		/// true only polls errors.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "True")]
		[DriverProperty()]
		bool IIviDCPwrOutput.OvpEnabled
		{

			[NimbusCompilerModified()]
			get 
			{
				bool returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToBoolean("True");
						else
							returnValue = (bool)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					returnValue = true;
					PollInstrumentErrors();
				}

				return returnValue;
			}
			[NimbusCompilerModified()]
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
				    
					if (Session.InitOptions.SimulationEnabled)
					{
            // Simulation caches false as readily as true, so ConfigureOvp with enabled false
            // succeeds here but throws on the instrument.
            UpdateCacheValue(value);
						PollInstrumentErrors();
						return;
					}

            // Custom code //
            if (value != true)
                throw ErrorService.ValueNotSupported( "OvpEnabled", "False");
            PollInstrumentErrors();
				}
			}
		}


			#endregion	//OvpEnabled			
			#region TriggerSource
			
		/// <summary>
		/// TriggerSource exists only in the simulation cache, where an uncached read gives an empty
		/// string; on the instrument both get and set throw OperationNotSupportedException.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "")]
		[DriverProperty()]
		string IIviDCPwrOutput.TriggerSource
		{

			[NimbusCompilerModified()]
			get 
			{
				string returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = "";
						else
							returnValue = (string)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					throw new OperationNotSupportedException("IIviDCPwrOutput", "TriggerSource");
				}

			}
			[NimbusCompilerModified()]
			set
			{
				using (AcquireLock())
				{
					CheckDisposed();
				    
					// The null check comes before the simulation branch, so a null source is
					// rejected in both modes and never reaches the cache.
					if(value == null) throw new ArgumentNullException("value");
                    
					if (Session.InitOptions.SimulationEnabled)
					{
            UpdateCacheValue(value);
						PollInstrumentErrors();
						return;
					}

            // Custom code //
            throw new OperationNotSupportedException("IIviDCPwrOutput", "TriggerSource");
				}
			}
		}


			#endregion	//TriggerSource			
			#region TriggeredCurrentLimit
			
		/// <summary>
		/// Like TriggerSource, this value lives only in the simulation cache with a default of 0;
		/// the instrument path throws from inside the lock, which the using block still releases.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "0")]
		[DriverProperty()]
		double IIviDCPwrOutput.TriggeredCurrentLimit
		{

			[NimbusCompilerModified()]
			get 
			{
				double returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToDouble("0");
						else
							returnValue = (double)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					throw new OperationNotSupportedException("IIviDCPwrOutput", "TriggeredCurrentLimit");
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
						return;
					}

            // Custom code //
            throw new OperationNotSupportedException("IIviDCPwrOutput", "TriggeredCurrentLimit");
				}
			}
		}


			#endregion	//TriggeredCurrentLimit			
			#region TriggeredVoltageLevel
			
		/// <summary>
		/// Same pattern as TriggeredCurrentLimit: cached in simulation with a default of 0, and
		/// unsupported on the instrument.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "0")]
		[DriverProperty()]
		double IIviDCPwrOutput.TriggeredVoltageLevel
		{

			[NimbusCompilerModified()]
			get 
			{
				double returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToDouble("0");
						else
							returnValue = (double)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					throw new OperationNotSupportedException("IIviDCPwrOutput", "TriggeredVoltageLevel");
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
						return;
					}

            // Custom code //
            throw new OperationNotSupportedException("IIviDCPwrOutput", "TriggeredVoltageLevel");
				}
			}
		}


			#endregion	//TriggeredVoltageLevel			
			#region VoltageLevel
			
		/// <summary>
		/// VoltageLevel reads and writes Level of the IOBSANIAOutputVoltage subsystem; an uncached
		/// simulated read reports 0.
		/// </summary>
		[Simulation(SimulationMode.LastValue,
		 Default = "0")]
		[DriverProperty()]
		double IIviDCPwrOutput.VoltageLevel
		{

			[NimbusCompilerModified()]
			get
			{
				double returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
                    if (Session.InitOptions.SimulationEnabled)
					{
						if (!GetCacheValue(out object cachedValue))
							returnValue = Convert.ToDouble("0");
						else
							returnValue = (double)cachedValue;

						PollInstrumentErrors();
						return returnValue;
					}

					// Custom code //
					returnValue = PrimaryRoot<IOBSANIAOutputVoltage>().Level;
					PollInstrumentErrors();
				}

				return returnValue;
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
						return;
					}

            // Custom code //
            PrimaryRoot<IOBSANIAOutputVoltage>().Level = value;
            PollInstrumentErrors();
				}
			}
		}


			#endregion	//VoltageLevel			
			#region ConfigureCurrentLimit
			
		[NimbusCompilerModified()]
		[DriverMethod]
		void IIviDCPwrOutput.ConfigureCurrentLimit(CurrentLimitBehavior behavior, double limit)
		{

			using (AcquireLock())
			{
				CheckDisposed();
			    
				// Explicit interface properties are reachable only through an interface reference;
				// going through them reuses each setter's simulation handling and validation.
				IIviDCPwrOutput selfReference = this;
				// Behavior is set before the limit, so on the instrument a non-Trip behavior
				// throws before the current limit is changed.
				selfReference.CurrentLimitBehavior = behavior;
				selfReference.CurrentLimit = limit;
				PollInstrumentErrors();
			}
		}


			#endregion	//ConfigureCurrentLimit			
			#region ConfigureRange
			
		[NimbusCompilerModified()]
		[DriverMethod]
		void IIviDCPwrOutput.ConfigureRange(RangeType rangeType, double range)
		{

			using (AcquireLock())
			{
				CheckDisposed();
			    
            // Simulation returns without checking the range, so any value passes there.
            if (Session.InitOptions.SimulationEnabled)
            {
            PollInstrumentErrors();
            return;
            }

            // The range is checked against the instrument's adjustment limits; for example, with
            // MinimumVoltage 0 and MaximumVoltage 80, a voltage range of 100 throws OutOfRange
            // citing "0 to 80", while 50 passes.
            var adjustmentLimits = PrimaryRoot<IOBSANIASystemAdjustmentLimits>();

            if (rangeType == RangeType.Current)
            {
                // Validity check on range
                double minRange = adjustmentLimits.MinimumCurrent;
                double maxRange = adjustmentLimits.MaximumCurrent;

                // Both bounds are inclusive, so a range equal to the minimum or the maximum is
                // accepted.
                if (range < minRange || range > maxRange)
                {
                    throw ErrorService.OutOfRange("range", range.ToString(), string.Format("{0} to {1}",
                                                                                           minRange, maxRange));
                }
            }
            else if (rangeType == RangeType.Voltage)
            {
                // Validity check on range
                double minRange = adjustmentLimits.MinimumVoltage;
                double maxRange = adjustmentLimits.MaximumVoltage;

                if (range < minRange || range > maxRange)
                {
                    throw ErrorService.OutOfRange("range", range.ToString(), string.Format("{0} to {1}",
                                                                                           minRange, maxRange));
                }
            }
            else
            {
                // Any RangeType other than Current or Voltage is rejected here.
                throw ErrorService.ValueNotSupported("rangeType", rangeType.ToString());
            }
        
            PollInstrumentErrors();
            // There is no set/query of the range
            return;
        
				}
			}


			#endregion	//ConfigureRange			
			#region ConfigureOvp
			
		[NimbusCompilerModified()]
		[DriverMethod]
		void IIviDCPwrOutput.ConfigureOvp(bool enabled, double limit)
		{

			using (AcquireLock())
			{
				CheckDisposed();
				// OvpEnabled is set first, so on the instrument enabled false throws before the
				// limit is written; with true the limit goes to the voltage protection level.
				IIviDCPwrOutput selfReference = this;
				selfReference.OvpEnabled = enabled;
				selfReference.OvpLimit = limit;
				PollInstrumentErrors();
			}
		}


			#endregion	//ConfigureOvp			
			#region Measure
			
		/// <summary>
		/// Each supported type takes a fresh reading from the matching subsystem of IOBSANIAOutput;
		/// any other MeasurementType throws ValueNotSupported, and that path returns without
		/// polling errors.
		/// </summary>
		[NimbusCompilerModified()]
		[DriverMethod]
		double IIviDCPwrOutput.Measure(MeasurementType measurementType)
		{

			double measurement;
			using (AcquireLock())
			{
				CheckDisposed();
            // Custom code //
            if (measurementType == MeasurementType.Current)
            {
					measurement =  PrimaryRoot<IOBSANIAOutput>().Current.Measure();
                PollInstrumentErrors();
                return measurement;
            }
            if (measurementType == MeasurementType.Voltage)
            {
					measurement =  PrimaryRoot<IOBSANIAOutput>().Voltage.Measure();
                PollInstrumentErrors();
                return measurement;
            }

            throw ErrorService.ValueNotSupported("measurementType", measurementType.ToString());
        
				}
			}


			#endregion	//Measure			
			#region QueryCurrentLimitMax
			
		[NimbusCompilerModified()]
		[DriverMethod]
		double IIviDCPwrOutput.QueryCurrentLimitMax(double voltageLevel)
		{

			double currentLimitMax;
			using (AcquireLock())
			{
				CheckDisposed();
            // Simulation returns a fixed 20.0 whatever the argument.
            if (Session.InitOptions.SimulationEnabled)
            {
                currentLimitMax = 20.0;
                PollInstrumentErrors();
                return currentLimitMax;
            }
            // Custom code //
            double maxPower = PrimaryRoot<IOBSANIASystemLimits>().MaximumPower;
            double maxVoltage = PrimaryRoot<IOBSANIASystemLimits>().MaximumVoltage;
            // Derived from the system power and voltage limits; for example, MaximumPower 1000 and
            // MaximumVoltage 80 give 12.5.
            currentLimitMax = maxPower / maxVoltage;
            PollInstrumentErrors();
				}

				return currentLimitMax;
			}


			#endregion	//QueryCurrentLimitMax			
			#region QueryState
			
		[NimbusCompilerModified()]
		[DriverMethod]
		bool IIviDCPwrOutput.QueryState(OutputState outputState)
		{

			bool returnValue;
			using (AcquireLock())
			{
				CheckDisposed();
                // In simulation the output always reports constant-voltage mode: only
                // ConstantVoltage yields true, every other state yields false, and no state
                // throws.
                if (Session.InitOptions.SimulationEnabled)
                {
                    returnValue = outputState == OutputState.ConstantVoltage;
                    PollInstrumentErrors();
                    return returnValue;
                }
                    
                // Custom code //
                switch (outputState)
                {
                    // Each state is one bit of a status condition register: regulation modes come
                    // from the operation register, protection trips from the questionable
                    // register, and the bit is tested by masking and comparing with zero.
                    case OutputState.ConstantVoltage:
                        returnValue = (PrimaryRoot<IOBSANIAStatusOperation>().ConditionRegister &
                                   OperationStatusFlags.ConstantVoltage) != 0;
                        PollInstrumentErrors();
                        return returnValue;
                    case OutputState.ConstantCurrent:
                        returnValue = (PrimaryRoot<IOBSANIAStatusOperation>().ConditionRegister &
                                   OperationStatusFlags.ConstantCurrent) != 0;
                        PollInstrumentErrors();
                        return returnValue;
                    case OutputState.OverVoltage:

                        returnValue = (PrimaryRoot<IOBSANIAStatusQuestionable>().ConditionRegister &
                                   QuestionableStatusFlags.OverVoltageProtection) != 0;
                        PollInstrumentErrors();
                        return returnValue;
                    case OutputState.OverCurrent:

                        returnValue = (PrimaryRoot<IOBSANIAStatusQuestionable>().ConditionRegister &
                                   QuestionableStatusFlags.OverCurrentProtection) != 0;
                        PollInstrumentErrors();
                        return returnValue;
                    // Unregulated is reported through the constant-power bit of the operation
                    // register.
                    case OutputState.Unregulated:
                        returnValue = (PrimaryRoot<IOBSANIAStatusOperation>().ConditionRegister &
                                   OperationStatusFlags.ConstantPower) != 0;
                        PollInstrumentErrors();
                        return returnValue;
                    default:
                // Any other OutputState throws ValueNotSupported without polling errors.
                throw ErrorService.ValueNotSupported("outputState", outputState.ToString());
            }
				}
			}


			#endregion	//QueryState			
			#region QueryVoltageLevelMax
			
		[NimbusCompilerModified()]
		[DriverMethod]
		double IIviDCPwrOutput.QueryVoltageLevelMax(double currentLimit)
		{

			double voltageLevelMax;
			using (AcquireLock())
			{
				CheckDisposed();
            if (Session.InitOptions.SimulationEnabled)
            {
                // Simulation returns a fixed 100.0 whatever the argument.
                voltageLevelMax = 100.0;
                PollInstrumentErrors();
                return voltageLevelMax;
            }
				double maxPower;
            double maxCurrent;
            maxPower = PrimaryRoot<IOBSANIASystemLimits>().MaximumPower;
            maxCurrent = PrimaryRoot<IOBSANIASystemLimits>().MaximumCurrent;
            // Derived from the system power and current limits; for example, MaximumPower 1000 and
            // MaximumCurrent 40 give 25.
            voltageLevelMax = maxPower / maxCurrent;
            PollInstrumentErrors();
				}

				return voltageLevelMax;
			}


			#endregion	//QueryVoltageLevelMax			
			#region ResetOutputProtection
			
		[NimbusCompilerModified()]
		[DriverMethod]
		void IIviDCPwrOutput.ResetOutputProtection()
		{

			using (AcquireLock())
			{
				CheckDisposed();

				// Resetting protection only re-enables the output through the Enabled setter, so
				// in simulation it just caches true.
				IIviDCPwrOutput selfReference = this;
				selfReference.Enabled = true;
				PollInstrumentErrors();
			}
		}
			#endregion	//ResetOutputProtection			

        #endregion

        #region properties
		[DriverProperty(SuppressPollInstrumentErrors = true)]
		string IIviRepeatedCapabilityIdentification.Name
		{
			[NimbusCompilerModified()]
			get
			{
				string returnValue;

				using (AcquireLock())
				{
					CheckDisposed();
				    
					// Name resolves to the name held by the RepCap base, not to this explicit
					// interface property.
					returnValue = Name;
				}

				// This property has PollInstrumentErrors suppressed because...
				// ... it may be called by PollInstrumentErrors

				return returnValue;
			}
		}

        #endregion
	}
	#endregion	//RepCap declaration

	#region RepCap Collection

	/// <summary>
	/// Exposes OBSANIAOutputChannel instances through the IVI output collection interface;
	/// enumeration, count and lookup by name all rely on the RepCapCollection base.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal sealed class OBSANIAOutputChannelCollection
		: RepCapCollection<OBSANIAOutputChannel>, IIviDCPwrOutputCollection
	{
        #region Constructors
		/// <summary>
		/// parent and repCapName are passed unchanged to the base collection.
		/// </summary>
		public OBSANIAOutputChannelCollection(DriverNode parent, string repCapName)
		  : base(parent, repCapName)
		{
		}

		#endregion
        #region IEnumerable<IIviDCPwrOutput> Members

			[NimbusCompilerModified()]
			[DriverMethod()]
			IEnumerator<IIviDCPwrOutput> IEnumerable<IIviDCPwrOutput>.GetEnumerator()
			{

				IEnumerator<IIviDCPwrOutput> returnValue;
				using (AcquireLock())
				{
					CheckDisposed();
				    
					// Enumerate the objects and return the enumerator...
					returnValue = EnumerateOutputs();

					// Errors are polled once the enumerator is created, before any element has
					// been visited.
					PollInstrumentErrors();
				}

				return returnValue;
			}

			/// <summary>
			/// As an iterator, this body runs lazily on each MoveNext, so elements are read from
			/// the base collection after GetEnumerator has returned and released its lock.
			/// </summary>
			private IEnumerator<IIviDCPwrOutput> EnumerateOutputs()
			{
				foreach (IIviDCPwrOutput element in this)
				{
					yield return element;
				}
			}


		#endregion
        #region IReadOnlyCollection<IIviDCPwrOutput> Members

        [DriverProperty(SuppressPollInstrumentErrors = true)]
		int IIviRepeatedCapabilityCollection<IIviDCPwrOutput>.Count
		{
			[NimbusCompilerModified()]
			get
			{
				int returnValue;

				using (AcquireLock())
				{
					CheckDisposed();
				    
					// Count here is the base collection's Count, not this explicit interface
					// property, so the getter does not call itself.
					returnValue = Count;
				}

				// This property has PollInstrumentErrors suppressed because...
				// ...it is called by PollInstrumentErrors

				return returnValue;
			}
		}

		/// <summary>
		/// NullAllowed marks the name parameter as accepting null; the lookup itself is done by the
		/// base class indexer.
		/// </summary>
		[DriverProperty(SuppressPollInstrumentErrors = true)]
		IIviDCPwrOutput IIviRepeatedCapabilityCollection<IIviDCPwrOutput>.this[
			[NullAllowed()] 
			string name]
		{
			[NimbusCompilerModified()]
			get
			{
				IIviDCPwrOutput returnValue;

				using (AcquireLock())
				{
					CheckDisposed();
				
					// Inside the class, this[name] binds to the base collection's indexer, because
					// explicit interface members cannot be reached through this, so there is no
					// recursion.
					returnValue = this[name];
				}

				// This property has PollInstrumentErrors suppressed because...
				// ...it is called by PollInstrumentErrors

				return returnValue;
			}
		}
		#endregion
	}
	#endregion	//RepCap Collection
}
