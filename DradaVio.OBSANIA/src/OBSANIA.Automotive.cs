/*
 * Implements the driver's automotive function-generator calls: calculating a sequence and then
 * sending it to the instrument. CalculateSequence hands the caller's output and input structures
 * by reference to a new EAPC_IVI calculator. SendSequence calculates first only when no sequence
 * is supplied. If the result asks for an arbitrary sequence, it programs the arbitrary-voltage
 * generator step by step and submits it. Both methods run under the driver lock, check disposal
 * first and poll instrument errors before returning.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.Versioning;
using Ivi.Driver;
using Ivi.Visa;
using ZennoVex.Nimbus;
using ErrorException = Ivi.Driver.ErrorException;
using EventArgs = System.EventArgs;

namespace DradaVio.OBSANIA {
	public sealed partial class OBSANIA :
		Driver,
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
		IOBSANIAMasterSlave  {

		/// <summary>
		/// Output and input are passed by ref, so whatever the calculator changes in them reaches
		/// the caller; a new EAPC_IVI is made on every call.
		/// </summary>
		[DriverMethod(), NimbusCompilerModified]
		AutomotiveResult IOBSANIAFunctionGeneratorAutomotive.CalculateSequence(ref AutomotiveOutput output, ref AutomotiveInput input) {
			using (this.AcquireLock()) {
				this.CheckDisposed();
				EAPC_IVI eapc = new EAPC_IVI();
				var result = eapc.CalculateSequence(ref output, ref input, true);
				this.PollInstrumentErrors();
				return result;
			}
		}

		[DriverMethod(), NimbusCompilerModified]
		AutomotiveResult IOBSANIAFunctionGeneratorAutomotive.SendSequence(ref AutomotiveOutput output, ref AutomotiveInput input) {
			using (this.AcquireLock()) {
				this.CheckDisposed();
				// A sequence the caller already filled in is treated as an arbitrary sequence
				// without recalculating; only a null Sequence triggers calculation.
				AutomotiveResult result = AutomotiveResult.ReturnArbitrarySequence;
				if (output.Sequence == null) {
					result = this.FunctionGenerator.Automotive.CalculateSequence(ref output, ref input);
				}
				// In simulation nothing is written to the instrument, but the calculated result is
				// still returned.
				if (Session.InitOptions.SimulationEnabled) {
					PollInstrumentErrors();
					return result;
				}
				switch (result) {
					case AutomotiveResult.ReturnArbitrarySequence:
						// The generator type, the point range and the cycle count are set before
						// any step is configured.
						this.FunctionGenerator.Type = FunctionGeneratorType.ArbitraryVoltage;
						this.FunctionGenerator.Arbitrary.StartPoint = output.SequenceStart;
						this.FunctionGenerator.Arbitrary.EndPoint = output.SequenceEnd;
						this.FunctionGenerator.Arbitrary.SequenceCount = output.SequenceCycles;
						// At most 99 steps are written, step i to sequence point i + 1 (points 1 to
						// 99, as SequenceStart and SequenceEnd count them); steps beyond
						// SequenceNumber or the array length are skipped.
						for (int i = 0; i < output.SequenceNumber && i < 99 && i < output.Sequence.Length; i++) {
							// Example: with SequenceNumber 5 and a Sequence array of length 3,
							// steps 0 to 2 go to points 1 to 3. The byte cast cannot overflow
							// because i stays below 99.
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.StartDCLevel, output.Sequence[i].StartOffset);
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.EndDCLevel, output.Sequence[i].EndOffset);
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.StartACLevel, output.Sequence[i].StartAmplitude);
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.EndACLevel, output.Sequence[i].EndAmplitude);
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.StartFrequency, output.Sequence[i].StartFrequency);
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.EndFrequency, output.Sequence[i].EndFrequency);
							// Every step's start angle is written as zero, whatever the sequence
							// entry holds.
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.StartAngle, 0d);
							this.FunctionGenerator.Arbitrary.ConfigureSequence((byte)(i + 1), ArbitraryWaveformParameter.Duration, output.Sequence[i].Time);
						}
						// Submit is called once, after all steps have been configured.
						this.FunctionGenerator.Arbitrary.Submit();
						break;
					// Manual sequences and any other results write nothing to the instrument; only
					// errors are polled.
					case AutomotiveResult.ReturnManualSequence:
						break;
					default:
						break;
				}
				PollInstrumentErrors();
				return result;
			}
		}
	}
}
