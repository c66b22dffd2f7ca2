// Stand-in for the IVI Foundation assembly Ivi.DCPwr: the IviDCPwr class interfaces and enums
// that the driver implements.
using Ivi.Driver;

namespace Ivi.DCPwr
{
    public interface IIviDCPwr : IIviDriver
    {
        IIviDCPwrOutputCollection Outputs { get; }
        IIviDCPwrTrigger Trigger { get; }
    }

    public interface IIviDCPwrTrigger
    {
        void Abort();
        void Initiate();
        void SendSoftwareTrigger();
    }

    public interface IIviDCPwrOutputCollection : IIviRepeatedCapabilityCollection<IIviDCPwrOutput>
    {
    }

    public interface IIviDCPwrOutput : IIviRepeatedCapabilityIdentification
    {
        double CurrentLimit { get; set; }
        CurrentLimitBehavior CurrentLimitBehavior { get; set; }
        bool Enabled { get; set; }
        double OvpLimit { get; set; }
        bool OvpEnabled { get; set; }
        string TriggerSource { get; set; }
        double TriggeredCurrentLimit { get; set; }
        double TriggeredVoltageLevel { get; set; }
        double VoltageLevel { get; set; }
        void ConfigureCurrentLimit(CurrentLimitBehavior behavior, double limit);
        void ConfigureRange(RangeType rangeType, double range);
        void ConfigureOvp(bool enabled, double limit);
        double Measure(MeasurementType measurementType);
        double QueryCurrentLimitMax(double voltageLevel);
        bool QueryState(OutputState outputState);
        double QueryVoltageLevelMax(double currentLimit);
        void ResetOutputProtection();
    }

    public enum CurrentLimitBehavior
    {
        Regulate = 0,
        Trip = 1
    }

    public enum OutputState
    {
        ConstantVoltage = 0,
        ConstantCurrent = 1,
        OverVoltage = 2,
        OverCurrent = 3,
        Unregulated = 4
    }

    public enum RangeType
    {
        Current = 0,
        Voltage = 1
    }

    public enum MeasurementType
    {
        Current = 0,
        Voltage = 1
    }
}
