namespace DradaVio.OBSANIA
{
    using System;
    using Ivi.Driver;
    using Ivi.Visa;
    using ZennoVex.Nimbus;

    public partial interface IOBSANIA
    {
        /// <summary>
        /// The sub-objects below are all reached through this interface. The OBSANIA class
        /// implements every one of these interfaces itself.
        /// </summary>
        IOBSANIASystem System { get; }
    }

    public partial interface IOBSANIASystem
    {
        /// <summary>
        /// In simulation this returns the last value set, or UIP before any set. The getter parses
        /// the same literal, so both strings must name the same OperationMode member.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "UIP")]
        OperationMode OperationMode { get; set; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "")]
        String UserText { get; set; }
        /// <summary>
        /// Returns the device's error reply as one string. In simulation it is always empty.
        /// </summary>
        [DriverMethod]
        String ReadAllErrors();
        [DriverMethod]
        void Restart();

        /// <summary>
        /// These accessors return the driver itself and do no I/O, so there is nothing to poll for
        /// errors.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAdjustmentLimits AdjustmentLimits { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAlarms Alarms { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAnalog Analog { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemLimits Limits { get; }
        /// <summary>
        /// In simulation ReadDate and ReadTime return default values. WriteDate and WriteTime cache
        /// nothing, so simulated reads never reflect a simulated write.
        /// </summary>
        [DriverMethod]
        SystemDate ReadDate();
        [DriverMethod]
        void WriteTime(SystemTime time);
        [DriverMethod]
        void WriteDate(SystemDate date);
        [DriverMethod]
        SystemTime ReadTime();
        [DriverMethod]
        void ResetDeviceToDefaults();

    }

    public interface IOBSANIASystemAdjustmentLimits
    {
    }

    public interface IOBSANIASystemAlarms
    {
    }

    public interface IOBSANIASystemAnalog
    {
    }

    public interface IOBSANIASystemLimits
    {
    }

    public partial interface IOBSANIAStatus
    {
        [DriverMethod]
        void Clear();
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusStatusByte StatusByte { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusOperation Operation { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusQuestionable Questionable { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusStandardEvent StandardEvent { get; }

    }

    public interface IOBSANIAStatusOperation
    {
        /// <summary>
        /// ConstantValue means simulated reads always give the Default, whatever has been written
        /// to the enable registers.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        OperationStatusFlags ConditionRegister { get; }
        /// <summary>
        /// Declared Int32, but the getter parses the device reply as Int16, so a readback is
        /// limited to -32768..32767.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int32 EnableRegister { get; set; }
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        OperationStatusFlags EventRegister { get; }
    }

    public interface IOBSANIAStatusQuestionable
    {
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        QuestionableStatusFlags EventRegister { get; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int32 EnableRegister { get; set; }
        /// <summary>
        /// This is simulated as Remote, not None like the other flag registers.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "Remote")]
        QuestionableStatusFlags ConditionRegister { get; }
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        SecondQuestionableStatusFlags SecondConditionRegister { get; }
        /// <summary>
        /// Unlike the other enable registers, this one is parsed as a full Int32 on readback.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int32 EnableSecondRegister { get; set; }
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        SecondQuestionableStatusFlags SecondEventRegister { get; }
    }

    public interface IOBSANIAStatusStatusByte
    {
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        StatusByteFlags EventRegister { get; }
        /// <summary>
        /// Declared Int16, but the device reply is read into a byte, so a readback is 0..255.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        Int16 EnableRegister { get; set; }
    }

    public partial interface IOBSANIAOutput
    {
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAOutputVoltage Voltage { get; }
        /// <summary>
        /// Because the simulation default is True, an output that has never been set reads as
        /// enabled.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "True")]
        Boolean Enabled { get; set; }
    }
}
