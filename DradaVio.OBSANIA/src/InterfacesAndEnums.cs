/*
 * Declares the public surface of an instrument driver: a root interface, IOBSANIA, whose getters
 * hand out sub-interfaces for system, status, output, input, communication, function-generator and
 * master/slave settings, together with the enums those members use. Every interface declared here
 * can be reached by walking down from IOBSANIA through nested getters, for example
 * Output.Voltage.Level or FunctionGenerator.PV.DayTrend.ReadUIData. Most enum members carry a
 * Command attribute that pairs them with a text token, while the status enums use explicit bit
 * values instead. DriverProperty, DriverMethod and Simulation attributes mark selected members,
 * and Simulation gives each a mode and a default value. Nothing here holds state; the types only
 * fix names, value types and numeric values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Runtime.Remoting.Messaging;
using System.Threading;

using Ivi.Driver;
using Ivi.Visa;
using ZennoVex.Nimbus;

using ModelList = ZennoVex.Nimbus.InstrumentModelsAttribute;
using PrecisionTimeSpan = Ivi.Driver.PrecisionTimeSpan;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// The ModelList attribute names a single model string, which equals PSB_10080_1000; the PSI,
    /// ELR, PSBE and PS strings declared below are not listed in it.
    /// </summary>
    [ModelList( "PSB 10080-1000" )]
    internal static class Models
    {
        internal const string Any             = "";
        internal const string PSI_10080_1000  = "PSI 10080-1000";
        internal const string PSB_10080_1000  = "PSB 10080-1000";
        internal const string ELR_10080_1000  = "ELR 10080-1000";
        internal const string PSBE_10080_1000 = "PSBE 10080-1000";
        internal const string PS_10080_1000   = "PS 10080-1000";
    }

    /// <summary>
    /// The members have no explicit values, so they run from 0 upward in declaration order
    /// (LV123_Range_of_unlimited_operating_capability is 0 and LV148_E48_19 is 38). Inserting or
    /// removing a member shifts the number of every member after it.
    /// </summary>
    public enum AutomotiveTest
    {
        LV123_Range_of_unlimited_operating_capability,
        LV123_Range_of_upper_limited_operating_capability,
        LV123_Range_of_lower_limited_operating_capability,
        LV123_Range_of_highly_limited_operating_capability,
        LV123_Overvoltage,
        LV123_Undervoltage,
        LV124_E01,
        LV124_E02,
        LV124_E03,
        LV124_E04,
        LV124_E05,
        LV124_E07,
        LV124_E08,
        LV124_E09,
        LV124_E10,
        LV124_E11_Cold_Start_Normal,
        LV124_E11_Cold_Start_Severe,
        LV124_E11_Hot_Start_Short,
        LV124_E12_TestCase_1,
        LV124_E12_TestCase_2,
        LV124_E12_TestCase_3,
        LV148_E48_01a,
        LV148_E48_02,
        LV148_E48_03,
        LV148_E48_04,
        LV148_E48_06a,
        LV148_E48_06b,
        LV148_E48_06c,
        LV148_E48_07,
        LV148_E48_08_1,
        LV148_E48_08_2,
        LV148_E48_09,
        LV148_E48_10_Normal,
        LV148_E48_10_Severe,
        LV148_E48_15,
        LV148_E48_16,
        LV148_E48_17,
        LV148_E48_18,
        LV148_E48_19,
        /// <summary>
        /// AutomotiveTest_Items is 39, which equals the count of test members declared above it,
        /// and it grows by one for each member added before it.
        /// </summary>
        AutomotiveTest_Items
    }

    /// <summary>
    /// None is 0, Signal 1 and End 2, so default(BatteryAction) is None.
    /// </summary>
    public enum BatteryAction
    {
        [Command( "NONE" )]
        None,

        [Command( "SIGNAL" )]
        Signal,

        [Command( "END" )]
        End
    }

    /// <summary>
    /// Several Command tokens hold two words separated by a space, such as "SIGNAL AH" and "END
    /// TIME". Each token is a separate member, not a combination of flags.
    /// </summary>
    public enum BatteryCondition
    {
        [Command( "IDLE" )]
        Idle,

        [Command( "RUN" )]
        Running,

        [Command( "FINISHED" )]
        Finished,

        [Command( "ERROR" )]
        Error,

        [Command( "SIGNAL AH" )]
        SignalAh,

        [Command( "SIGNAL TIME" )]
        SignalTime,

        [Command( "END AH" )]
        EndAh,

        [Command( "END TIME" )]
        EndTime
    }

    /// <summary>
    /// Idle is 0, so default(BatteryMode) is Idle.
    /// </summary>
    public enum BatteryMode
    {
        [Command( "IDLE" )]
        Idle,

        [Command( "STATIC" )]
        Static,

        [Command( "DYNAMIC" )]
        Dynamic
    }

    /// <summary>
    /// Running is 0 here but 1 in BatteryCondition, even though both use the "RUN" token. A numeric
    /// cast between the two enums therefore does not keep the name.
    /// </summary>
    public enum BatteryState
    {
        [Command( "RUN" )]
        Running,

        [Command( "STOP" )]
        Stopped
    }

    /// <summary>
    /// The implicit numbers are CurrentLevel1 = 0, CurrentLevel2 = 1, TimeLevel1 = 2 and TimeLevel2
    /// = 3. ConfigureDynamicTest and QueryDynamicTest are both keyed by these values.
    /// </summary>
    public enum BatteryTestParameter
    {
        CurrentLevel1,
        CurrentLevel2,
        /// <summary>
        /// Each member's numeric value is sent as the BATT:IND index, so reordering changes the
        /// command; none of these carries a Command attribute, so the names are never sent as
        /// strings.
        /// </summary>
        TimeLevel1,
        TimeLevel2
    }

    /// <summary>
    /// Base is 0 and Extended is 1.
    /// </summary>
    public enum CanAddressFormat
    {
        [Command( "BASE" )]
        Base,

        /// <summary>
        /// Extended carries "EXTENDED" in AdditionalResponses alongside its "EXT" token, so one
        /// member is tied to two strings.
        /// </summary>
        [Command( "EXT", AdditionalResponses = "EXTENDED" )]
        Extended
    }

    public enum CanDataLength
    {
        [Command( "AUTO" )]
        Auto,

        [Command( "FILL" )]
        Fill
    }

    /// <summary>
    /// Each explicit number matches its Command text (Profibus = 5 with "5", EtherCAT = 26 with
    /// "26"). The numbers have gaps, so casting an int such as 6 yields a value with no name.
    /// default(CommunicationModuleType) is 0, which also names no member.
    /// </summary>
    public enum CommunicationModuleType
    {
        [Command( "5" )]
        Profibus    =  5,

        [Command( "9" )]
        RS232       =  9,

        [Command( "16" )]
        CANopen     = 16,

        [Command( "18" )]
        ModBus1P    = 18,

        [Command( "19" )]
        Profinet1P  = 19,

        [Command( "20" )]
        Ethernet1P  = 20,

        [Command( "21" )]
        Ethernet2P  = 21,

        [Command( "22" )]
        ModBus2P    = 22,

        [Command( "23" )]
        Profinet2P  = 23,

        [Command( "25" )]
        CAN         = 25,

        [Command( "26" )]
        EtherCAT    = 26
    }

    /// <summary>
    /// ControlOwner is exposed read-only on IOBSANIASystem; None is 0.
    /// </summary>
    public enum ControlOwner
    {
        [Command( "NONE" )]
        None,

        [Command( "LOCAL" )]
        Local,

        [Command( "REMOTE" )]
        Remote
    }

    /// <summary>
    /// Auto is 0 and Off is 1, the same layout as DcAfterRemote, PowerOnFailMode and PowerOnMode.
    /// </summary>
    public enum DcAfterOT
    {
        [Command( "AUTO" )]
        Auto,

        [Command( "OFF" )]
        Off
    }

    public enum DcAfterRemote
    {
        [Command( "AUTO" )]
        Auto,

        [Command( "OFF" )]
        Off
    }

    /// <summary>
    /// This single enum types every over- and under-level action property on both the input and the
    /// output sub-interfaces. None is 0, so an unset value reads as None.
    /// </summary>
    public enum EventDetectionAction
    {
        [Command( "NONE" )]
        None,

        [Command( "SIGNAL" )]
        Signal,

        [Command( "WARNING" )]
        Warning,

        [Command( "ALARM" )]
        Alarm
    }

    /// <summary>
    /// The members are declared out of numeric order: None is 0, ArbitraryCurrent 1, UI 2, IU 3, PV
    /// 4 and ArbitraryVoltage 6, and 5 has no name.
    /// </summary>
    public enum FunctionGeneratorType
    {
        [Command( "VOLTAGE" )]
        ArbitraryVoltage  = 6,

        [Command( "CURRENT" )]
        ArbitraryCurrent  = 1,

        [Command( "UI" )]
        UI                = 2,

        [Command( "IU" )]
        IU                = 3,

        [Command( "PV" )]
        PV                = 4,

        [Command( "NONE" )]
        None              = 0
    }

    /// <summary>
    /// The numbering differs from FunctionGeneratorType. For example, 2 is ArbitraryVoltage here
    /// but UI there, and IU is 6 here but 3 there. Converting between the two must go by name or
    /// Command token, not by a numeric cast.
    /// </summary>
    public enum FunctionGeneratorTypePsb
    {
        [Command( "NONE" )]
        None              = 0,

        [Command( "CURRENT" )]
        ArbitraryCurrent  = 1,

        [Command( "VOLTAGE" )]
        ArbitraryVoltage  = 2,

        [Command( "FC" )]
        FC                = 3,

        [Command( "IUPS" )]
        IUPS              = 4,

        [Command( "IUEL" )]
        IUEL              = 5,

        [Command( "IU" )]
        IU                = 6,

        [Command( "PVA" )]
        PVA               = 7,

        [Command( "PVB" )]
        PVB               = 8
    }

    public interface IOBSANIA
    {
        /// <summary>
        /// The sub-objects below are all reached through this interface. The OBSANIA class
        /// implements every one of these interfaces itself.
        /// </summary>
        IOBSANIASystem          System           { get; }
        IOBSANIAStatus          Status           { get; }
        IOBSANIAOutput          Output           { get; }
        IOBSANIACommunication   Communication    { get; }
        IOBSANIAFunctionGenerator FunctionGenerator { get; }
        IOBSANIAMasterSlave     MasterSlave      { get; }
        IOBSANIAInput           Input            { get; }
    }

    /// <summary>
    /// BaudRate, ModbusEnabled, ScpiEnabled and SerialTimeout can be written. ModuleName,
    /// ModuleSerialNumber and ModuleType are read-only, and the Can, Lan and Profibus getters
    /// return further sub-interfaces.
    /// </summary>
    public interface IOBSANIACommunication
    {
        int                           BaudRate       { get; set; }
        bool                          ModbusEnabled  { get; set; }
        string                        ModuleName     { get; }
        string                        ModuleSerialNumber { get; }
        CommunicationModuleType       ModuleType     { get; }
        bool                          ScpiEnabled    { get; set; }
        int                           SerialTimeout  { get; set; }
        IOBSANIACommunicationCan      Can            { get; }
        IOBSANIACommunicationLan      Lan            { get; }
        IOBSANIACommunicationProfibus Profibus       { get; }
    }

    //
    // CAN Bus Communication
    //
    
    public interface IOBSANIACommunicationCan
    {
        /// <summary>
        /// All interval properties, including the two Sink ones, are plain ints. This interface
        /// fixes no unit or range for them.
        /// </summary>
        int             ActualValuesReadInterval             { get; set; }
        CanAddressFormat AddressFormat                       { get; set; }
        int             BaseId                               { get; set; }
        int             BroadcastId                          { get; set; }
        CanDataLength   DataLength                           { get; set; }
        int             PRAdjustmentLimitsReadInterval       { get; set; }
        int             ReadBaseId                           { get; set; }
        int             SetValuesReadInterval                { get; set; }
        int             StateReadInterval                    { get; set; }
        bool            TerminationResistanceEnabled         { get; set; }
        int             UIAdjustmentLimitsReadInterval       { get; set; }
        int             SinkPRAdjustmentLimitsReadInterval   { get; set; }
        int             SinkSetValuesReadInterval            { get; set; }
    }

    //
    // Lan Communication
    //

    public interface IOBSANIACommunicationLan
    {
        /// <summary>
        /// Address-like values such as IPAddress, Gateway, SubnetMask and the two DNS entries are
        /// plain strings, so this interface imposes no format on them. MacAddress is the only
        /// member without a setter.
        /// </summary>
        bool     DhcpEnabled     { get; set; }
        string   Dns1            { get; set; }
        string   Dns2            { get; set; }
        string   Domain          { get; set; }
        string   Gateway         { get; set; }
        string   Hostname        { get; set; }
        string   IPAddress       { get; set; }
        bool     KeepAliveEnabled{ get; set; }
        string   MacAddress      { get; }
        int      Port            { get; set; }
        /// <summary>
        /// Speed1 and Speed2 are two independent LanSpeed settings; setting one does not set the
        /// other through this interface.
        /// </summary>
        LanSpeed Speed1          { get; set; }
        LanSpeed Speed2          { get; set; }
        string   SubnetMask      { get; set; }
        int      Timeout         { get; set; }
        int      LanIndex        { get; set; }
    }

    /// <summary>
    /// Address is a byte, so only 0 to 255 can be written. ID is the only member without a setter,
    /// and Date is a string rather than a date type.
    /// </summary>
    public interface IOBSANIACommunicationProfibus
    {
        byte    Address         { get; set; }
        string  Date            { get; set; }
        string  Description     { get; set; }
        string  Function        { get; set; }
        string  ID              { get; }
        string  Location        { get; set; }
        string  Name            { get; set; }
    }

    public interface IOBSANIAFunctionGenerator
    {
        /// <summary>
        /// There are two selector properties with different enums: Type takes
        /// FunctionGeneratorType, and TypePSB takes FunctionGeneratorTypePsb with its own
        /// numbering.
        /// </summary>
        FunctionGeneratorType               Type               { get; set; }
        IOBSANIAFunctionGeneratorArbitrary  Arbitrary          { get; }
        IOBSANIAFunctionGeneratorPV         PV                 { get; }
        IOBSANIAFunctionGeneratorXY         XY                 { get; }
        FunctionGeneratorTypePsb            TypePSB            { get; set; }
        IOBSANIAFunctionGeneratorMPP        MPP                { get; }
        IOBSANIAFunctionGeneratorBatteryTest BatteryTest       { get; }
        IOBSANIAFunctionGeneratorAutomotive  Automotive        { get; }
    }

    //
    // Arbitrary Function Generator
    //
    
    public interface IOBSANIAFunctionGeneratorArbitrary
    {
        /// <summary>
        /// StartPoint and EndPoint are bytes (0 to 255), and SequenceCount is a short. Submit,
        /// Start and Stop take no arguments, so they act on whatever points and sequences were set
        /// beforehand.
        /// </summary>
        byte                               EndPoint        { get; set; }
        short                              SequenceCount   { get; set; }
        byte                               StartPoint      { get; set; }
        ArbitraryFunctionGeneratorState    State           { get; }
        void                               Submit();
        /// <summary>
        /// ConfigureSequence and QuerySequence address the same value by a byte sequence number
        /// plus a parameter, so a value written with one can be read back with the other using the
        /// same pair.
        /// </summary>
        void                               ConfigureSequence( byte sequence, ArbitraryWaveformParameter parameter, double value );
        double                             QuerySequence( byte sequence, ArbitraryWaveformParameter parameter );
        void                               Start();
        void                               Stop();
    }

    //
    // Automotive Function Generator
    //

    public interface IOBSANIAFunctionGeneratorAutomotive
    {
        /// <summary>
        /// Both methods take their structs by ref, so a call can change the caller's output and
        /// input variables as well as return a result.
        /// </summary>
        AutomotiveResult CalculateSequence(
            ref AutomotiveOutput output,
            ref AutomotiveInput  input );

        AutomotiveResult SendSequence(
            ref AutomotiveOutput output,
            ref AutomotiveInput  input );
    }

    //
    // Battery Test
    //

    public interface IOBSANIAFunctionGeneratorBatteryTest
    {
        /// <summary>
        /// The stop conditions cover voltage, capacity value and action, and a time set through
        /// SetStopConditionTime and read through GetStopConditionTime. Mode, Current, Power and
        /// Resistance can be written, while State and Condition are read-only.
        /// </summary>
        BatteryTestResult GetBatteryTestResult();

        BatteryState          State                     { get; }
        BatteryCondition      Condition                 { get; }
        BatteryMode           Mode                      { get; set; }
        double                Current                   { get; set; }
        double                Power                     { get; set; }
        double                Resistance                { get; set; }
        double                StopConditionVoltage      { get; set; }
        double                StopConditionCapacityValue { get; set; }
        BatteryAction         StopConditionCapacityAction { get; set; }
        void                  Start();
        void                  Stop();
        /// <summary>
        /// ConfigureDynamicTest and QueryDynamicTest share the BatteryTestParameter key, so the
        /// same parameter writes and reads the same setting.
        /// </summary>
        void                  ConfigureDynamicTest( BatteryTestParameter parameter, double value );
        double                QueryDynamicTest( BatteryTestParameter parameter );
        void                  SetStopConditionTime( BatteryStopConditionTime time );
        BatteryStopConditionTime GetStopConditionTime();
    }

    //
    // MPP Test
    //

    public interface IOBSANIAFunctionGeneratorMPP
    {
        void                                Start();
        void                                Stop();
        /// <summary>
        /// Uoc, Isc, Umpp and Pmpp can be written here, while the PV sub-interface exposes
        /// similarly named values as read-only. GetMppResult returns a separate result object.
        /// </summary>
        MppMode                             Mode                  { get; set; }
        MppState                            State                 { get; }
        double                              Uoc                   { get; set; }
        double                              Isc                   { get; set; }
        double                              Umpp                  { get; set; }
        double                              Pmpp                  { get; set; }
        double                              DeltaP                { get; set; }
        /// <summary>
        /// MPP4 returns a nested interface that holds the point table and repetitions; it is only
        /// one part of this MPP interface.
        /// </summary>
        IOBSANIAFunctionGeneratorMPPMPP4    MPP4                  { get; }
        int                                 RegulationInterval    { get; set; }
        MppTrackingResult                   GetMppResult();
    }

    //
    // Measured values reading for MPP4 test
    //

    public interface IOBSANIAFunctionGeneratorMPPMPP4
    {
        /// <summary>
        /// Point indices are bytes, so ReadMeasuredValues, SetData and GetData can address at most
        /// 256 entries, and StartPoint and EndPoint share the same 0 to 255 range.
        /// </summary>
        Mpp4MeasuredValues  ReadMeasuredValues( byte index );
        byte                StartPoint          { get; set; }
        byte                EndPoint            { get; set; }
        int                 Repetitions         { get; set; }
        /// <summary>
        /// SetData and GetData form a write/read pair on the same byte index.
        /// </summary>
        void                SetData( byte index, double val );
        double              GetData( byte index );
    }

    //
    // Photovoltaic
    //

    public interface IOBSANIAFunctionGeneratorPV
    {
        /// <summary>
        /// InputMode, Mode, PanelTechnology, Irradiation and ModuleTemperature can be written.
        /// OpenCircuitVoltage, ShortCircuitCurrent and State are read-only, and Mpp returns
        /// read-only voltage, current and power.
        /// </summary>
        void                                  Start();
        void                                  Stop();
        IOBSANIAFunctionGeneratorPVDataRecording  DataRecording         { get; }
        IOBSANIAFunctionGeneratorPVDayTrend       DayTrend              { get; }
        PVInputMode                           InputMode               { get; set; }
        double                                Irradiation             { get; set; }
        PVMode                                Mode                    { get; set; }
        double                                ModuleTemperature       { get; set; }
        IOBSANIAFunctionGeneratorPVMpp            Mpp                     { get; }
        /// <summary>
        /// OpenCircuitVoltage has no setter, while PanelParameters.Uoc and PanelParameters.Isc do,
        /// so those values can only be written through PanelParameters.
        /// </summary>
        double                                OpenCircuitVoltage      { get; }
        IOBSANIAFunctionGeneratorPVPanelParameters PanelParameters        { get; }
        PVPanelTechnology                     PanelTechnology         { get; set; }
        double                                ShortCircuitCurrent     { get; }
        PVSimulationState                     State                   { get; }
    }
    
    public interface IOBSANIAFunctionGeneratorPVDataRecording
    {
        void                                  ClearAllData();
        PVDataSet                             ReadData( int index );
        int                                   DataSetCount            { get; }
        /// <summary>
        /// Enabled is typed as the PVDataRecording enum rather than bool. Enable is 0, so
        /// default(PVDataRecording) is Enable.
        /// </summary>
        PVDataRecording                       Enabled                 { get; set; }
    }

    public interface IOBSANIAFunctionGeneratorPVDayTrend
    {
        /// <summary>
        /// The UI and ET tables have separate write and read methods, each keyed by an int index.
        /// DataCount is one shared read-only count, and ClearAllData takes no table argument.
        /// </summary>
        PVDayTrendDataAccessMode  DataAccessMode    { get; set; }
        void                      ClearAllData();
        int                       DataCount         { get; }
        bool                      InterpolationEnabled { get; set; }
        /// <summary>
        /// dwellTime is an int, while the electrical and environmental values are doubles.
        /// </summary>
        void                      WriteUIData( int index, double umpp, double impp, int dwellTime );
        void                      WriteETData( int index, double irradiation, double temperature, int dwellTime );
        PVDayTrendETDataSet       ReadETData( int index );
        PVDayTrendUIDataSet       ReadUIData( int index );
    }

    public interface IOBSANIAFunctionGeneratorPVMpp
    {
        /// <summary>
        /// All three members are read-only; no setter exists on this interface.
        /// </summary>
        double Current           { get; }
        double Power             { get; }
        double Voltage           { get; }
    }
    
    public interface IOBSANIAFunctionGeneratorPVPanelParameters
    {
        /// <summary>
        /// Every panel coefficient is a settable double, and this interface checks no range.
        /// </summary>
        double Alpha             { get; set; }
        double Beta              { get; set; }
        double Cg                { get; set; }
        double Cr                { get; set; }
        double Ffi               { get; set; }
        double Ffu               { get; set; }
        double Isc               { get; set; }
        double MppCurrent        { get; set; }
        double MppVoltage        { get; set; }
        double Uoc               { get; set; }
        double Cu                { get; set; }
    }

    //
    // XY Function Generator
    //

    public interface IOBSANIAFunctionGeneratorXY
    {
        /// <summary>
        /// The two tables mirror each other, each with a configure, query and submit method. Submit
        /// and SubmitSecond are separate calls, so each table is submitted on its own.
        /// </summary>
        void      ConfigureTableEntry( int index, double value );
        double    QueryTableEntry( int index );
        void      Submit();
        void      SubmitSecond();
        double    QuerySecondTableEntry( int index );
        void      ConfigureSecondTableEntry( int index, double value );
    }

    /// <summary>
    /// Input returns power, current and resistance sub-interfaces. Unlike their Output
    /// counterparts, none of them has a Measure method.
    /// </summary>
    public interface IOBSANIAInput
    {
        IOBSANIAInputPower          Power          { get; }
        IOBSANIAInputCurrent        Current        { get; }
        IOBSANIAInputResistance     Resistance     { get; }
    }

    public interface IOBSANIAInputCurrent
    {
        /// <summary>
        /// Current is the only input member with both over- and under-level settings; power has
        /// only over-level ones.
        /// </summary>
        double                Level                  { get; set; }
        EventDetectionAction  OverCurrentAction      { get; set; }
        double                OverCurrentLevel       { get; set; }
        double                ProtectionLevel        { get; set; }
        EventDetectionAction  UnderCurrentAction     { get; set; }
        double                UnderCurrentLevel      { get; set; }
    }

    public interface IOBSANIAInputPower
    {
        double                Level                  { get; set; }
        EventDetectionAction  OverPowerAction        { get; set; }
        double                OverPowerLevel         { get; set; }
        double                ProtectionLevel        { get; set; }
    }

    public interface IOBSANIAInputResistance
    {
        /// <summary>
        /// Resistance offers SetToMaximum and SetToMinimum beside a settable Level.
        /// </summary>
        double                Level                  { get; set; }
        void                  SetToMaximum();
        void                  SetToMinimum();
    }
    
    //
    // Master/Slave
    //

    public interface IOBSANIAMasterSlave
    {
        /// <summary>
        /// Address, Enabled, Mode, ShareMode, Bias and Termination can be written. Initialized, the
        /// three totals and UnitCount are read-only, and Initialize is a separate call.
        /// </summary>
        int               Address        { get; set; }
        bool              Enabled        { get; set; }
        MasterSlaveMode   Mode           { get; set; }
        /// <summary>
        /// Initialized returns an MsCondition value, not a bool.
        /// </summary>
        MsCondition       Initialized    { get; }
        MasterSlaveMode   ShareMode      { get; set; }
        double            TotalCurrent   { get; }
        double            TotalPower     { get; }
        double            TotalVoltage   { get; }
        int               UnitCount      { get; }
        void              Initialize();
        MsBias            Bias           { get; set; }
        MsTermination     Termination    { get; set; }
    }

    public interface IOBSANIAOutput
    {
        /// <summary>
        /// Voltage suppresses poll instrument errors, while Enabled carries a plain DriverProperty
        /// with a simulated default of "True".
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAOutputVoltage      Voltage         { get; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "True")]
        bool                       Enabled         { get; set; }
        PowerOnFailMode            PowerOnFailMode { get; set; }
        PowerOnMode                PowerOnMode     { get; set; }
        IOBSANIAOutputCurrent      Current         { get; }
        IOBSANIAOutputPower        Power           { get; }
        IOBSANIAOutputResistance   Resistance      { get; }
        DcAfterOT                  DcAfterOTMode   { get; set; }
        DcAfterRemote              DcAfterRemote   { get; set; }
    }

    public interface IOBSANIAOutputCurrent
    {
        /// <summary>
        /// Only Measure is a method here; the level, protection and detection members are all
        /// read/write properties.
        /// </summary>
        double              Level                  { get; set; }
        double              ProtectionLevel        { get; set; }
        double              Measure();
        EventDetectionAction  OverCurrentAction    { get; set; }
        EventDetectionAction  UnderCurrentAction   { get; set; }
        double              OverCurrentLevel       { get; set; }
        double              UnderCurrentLevel      { get; set; }
    }

    public interface IOBSANIAOutputPower
    {
        double                Level                  { get; set; }
        double                ProtectionLevel        { get; set; }
        double                Measure();
        EventDetectionAction  OverPowerAction        { get; set; }
        double                OverPowerLevel         { get; set; }
    }

    public interface IOBSANIAOutputResistance
    {
        double   Level    { get; set; }
        void     SetToMinimum();
        void     SetToMaximum();
    }

    /// <summary>
    /// This interface has the same shape as the output current interface, with separate over and
    /// under actions and levels.
    /// </summary>
    public interface IOBSANIAOutputVoltage
    {
        double                Level                  { get; set; }
        double                ProtectionLevel        { get; set; }
        double                Measure();
        EventDetectionAction  OverVoltageAction      { get; set; }
        EventDetectionAction  UnderVoltageAction     { get; set; }
        double                OverVoltageLevel       { get; set; }
        double                UnderVoltageLevel      { get; set; }
    }

    /// <summary>
    /// Clear is a DriverMethod, and each of the four register sub-objects suppresses poll
    /// instrument errors.
    /// </summary>
    public interface IOBSANIAStatus
    {
        [DriverMethod]
        void                         Clear();
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusStatusByte         StatusByte        { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusOperation          Operation         { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusQuestionable       Questionable      { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIAStatusStandardEvent      StandardEvent     { get; }
    }

    public interface IOBSANIAStatusOperation
    {
        /// <summary>
        /// The condition register reflects the current state, while the event register holds
        /// latched transitions. The enable register is a plain int so that any combination of
        /// OperationStatusFlags bits can be written.
        /// ConstantValue means simulated reads always give the Default, whatever has been written
        /// to the enable registers.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        OperationStatusFlags    ConditionRegister    { get; }
        /// <summary>
        /// EnableRegister is an int rather than OperationStatusFlags, matching the existing note
        /// above. Its simulated default is "0".
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        int                     EnableRegister       { get; set; }
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        OperationStatusFlags    EventRegister        { get; }
    }

    public interface IOBSANIAStatusQuestionable
    {
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        QuestionableStatusFlags                EventRegister         { get; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        int                                    EnableRegister        { get; set; }
        /// <summary>
        /// In simulation, ConditionRegister reads as Remote, which is 1024, whereas the other
        /// read-only registers here read as None.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "Remote")]
        QuestionableStatusFlags                ConditionRegister     { get; }
        /// <summary>
        /// The second condition and event registers use SecondQuestionableStatusFlags.
        /// EnableSecondRegister is an int with a simulated default of "0".
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        SecondQuestionableStatusFlags          SecondConditionRegister { get; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        int                                    EnableSecondRegister   { get; set; }
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        SecondQuestionableStatusFlags          SecondEventRegister  { get; }
    }

    public interface IOBSANIAStatusStandardEvent
    {
        /// <summary>
        /// Neither member here has a DriverProperty or Simulation attribute, unlike the other
        /// register interfaces. EnableRegister is a short, not an int.
        /// </summary>
        short                    EnableRegister    { get; set; }
        StandardEventStatusFlags EventRegister     { get; }
    }

    public interface IOBSANIAStatusStatusByte
    {
        /// <summary>
        /// EnableRegister is a short, like the standard event one, and its simulated default is
        /// "0".
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "None")]
        StatusByteFlags     EventRegister    { get; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "0")]
        short               EnableRegister   { get; set; }
    }

    public interface IOBSANIASystem
    {
        /// <summary>
        /// The IOTimeout type is written with its full name, although the PrecisionTimeSpan alias
        /// at the top names the same type.
        /// </summary>
        Ivi.Driver.PrecisionTimeSpan           IOTimeout           { get; set; }
        /// <summary>
        /// DirectIO returns the VISA IMessageBasedFormattedIO object, while ReadBytes, ReadString,
        /// WriteBytes and WriteString offer raw I/O directly on this interface.
        /// </summary>
        Ivi.Visa.IMessageBasedFormattedIO      DirectIO            { get; }
        byte[]                                 ReadBytes();
        string                                 ReadString();
        void                                   WriteBytes( byte[] Buffer );
        void                                   WriteString( string Data );
        /// <summary>
        /// RemoteControlEnabled has a setter only, so it cannot be read back through this property.
        /// The read-only ControlOwner is a separate value.
        /// </summary>
        bool                                   RemoteControlEnabled  { set; }
        int                                    DeviceClass         { get; }
        ControlOwner                           ControlOwner        { get; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "UIP")]
        OperationMode                          OperationMode       { get; set; }
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, Default = "")]
        string                                 UserText            { get; set; }
        [DriverMethod]
        string                                 ReadAllErrors();
        [DriverMethod]
        void                                   Restart();
        /// <summary>
        /// AdjustmentLimits, Alarms, Analog and Limits are getters that suppress poll instrument
        /// errors. ReadDate, WriteDate, ReadTime and WriteTime use separate SystemDate and
        /// SystemTime types.
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAdjustmentLimits             AdjustmentLimits    { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAlarms                       Alarms              { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemAnalog                       Analog              { get; }
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IOBSANIASystemLimits                       Limits              { get; }
        [DriverMethod]
        SystemDate                             ReadDate();
        [DriverMethod]
        void                                   WriteTime(SystemTime time);
        [DriverMethod]
        void                                   WriteDate(SystemDate date);
        [DriverMethod]
        SystemTime                             ReadTime();
        [DriverMethod]
        void                                   ResetDeviceToDefaults();
    }
    
    /// <summary>
    /// Every value here is settable, whereas IOBSANIASystemLimits is read-only. This set has no
    /// minimum power but adds four Sink limits.
    /// </summary>
    public interface IOBSANIASystemAdjustmentLimits
    {
        double   MaximumCurrent    { get; set; }
        double   MaximumPower      { get; set; }
        double   MaximumVoltage    { get; set; }
        double   MaximumResistance { get; set; }
        double   MinimumCurrent    { get; set; }
        double   MinimumVoltage    { get; set; }
        double   SinkMinimumCurrent { get; set; }
        double   SinkMaximumResistance { get; set; }
        double   SinkMaximumPower { get; set; }
        double   SinkMaximumCurrent { get; set; }
    }
    
    public interface IOBSANIASystemAlarms
    {
        /// <summary>
        /// All alarm counters are read-only ints, with separate Sink counters for overcurrent and
        /// overpower.
        /// </summary>
        int  OverCurrentCount           { get; }
        int  OverPowerCount             { get; }
        int  OverTemperatureCount       { get; }
        int  OverVoltageCount           { get; }
        int  PowerFailCount             { get; }
        int  FloatOvpCount              { get; }
        int  SharebusFailCount          { get; }
        int  SinkOverCurrentCount       { get; }
        int  SinkOverPowerCount         { get; }
    }
    
    public interface IOBSANIASystemAnalog
    {
        /// <summary>
        /// RemSBAction and RemSBSense are typed by separate enums; the pin and monitor members use
        /// their own enum types.
        /// </summary>
        RemSBAction           RemSBAction        { get; set; }
        AnalogLineSense       RemSBSense         { get; set; }
        VoltageReferenceRange VoltageReference   { get; set; }
        AiPin6                Pin6               { get; set; }
        AiPin14               Pin14              { get; set; }
        AiPin15               Pin15              { get; set; }
        AiMonitor             Monitor            { get; set; }
    }
    
    public interface IOBSANIASystemLimits
    {
        /// <summary>
        /// All five values are read-only doubles, and MinimumResistance appears only here, not in
        /// the adjustment limits.
        /// </summary>
        double MaximumCurrent    { get; }
        double MaximumPower      { get; }
        double MaximumResistance { get; }
        double MaximumVoltage    { get; }
        double MinimumResistance { get; }
    }

    /// <summary>
    /// None of these members has a Command attribute; their implicit values are 0 to 3.
    /// </summary>
    public enum LV123VoltageRange
    {
        LV123_HV_1,
        LV123_HV_2a,
        LV123_HV_2b,
        LV123_HV_3
    }

    /// <summary>
    /// Auto is 0, so default(LanSpeed) is Auto. Each token places the speed digits before HALF or
    /// FULL, for example "100FULL".
    /// </summary>
    public enum LanSpeed
    {
        [Command( "AUTO" )]
        Auto,

        [Command( "10HALF" )]
        HalfDuplex10MBit,

        [Command( "10FULL" )]
        FullDuplex10MBit,

        [Command( "100HALF" )]
        HalfDuplex100MBit,

        [Command( "100FULL" )]
        FullDuplex100MBit
    }

    /// <summary>
    /// Master is 0 and Slave 1. MasterSlaveMode types both Mode and ShareMode.
    /// </summary>
    public enum MasterSlaveMode
    {
        [Command( "MASTER" )]
        Master,

        [Command( "SLAVE" )]
        Slave
    }

    /// <summary>
    /// defines the MPP mode
    /// </summary>
    public enum MppMode
    {
    	/// <summary>
        /// MPP mode is none.
        /// </summary>
        [Command( "NONE" )] 
        None,

        [Command( "MPP1" )]
        Mpp1,

        [Command( "MPP2" )]
        Mpp2,

        [Command( "MPP3" )]
        Mpp3,

        /// <summary>
        /// Mpp4 is 4. The Ui member after it is set to 5 explicitly and, unlike None through Mpp4,
        /// has no Command attribute.
        /// </summary>
        [Command( "MPP4" )]
        Mpp4,

    	/// <summary>
        /// MPP mode is UI.
        /// </summary>
    	Ui = 5,
    }

    /// <summary>
    /// Off is 0 and On 1, the same layout as MsTermination.
    /// </summary>
    public enum MsBias
    {
        [Command( "OFF" )] 
        Off,

        [Command( "ON" )] 
        On
    }

    /// <summary>
    /// The NoInit token "NO INIT" contains a space. Init is 0, so default(MsCondition) is Init.
    /// </summary>
    public enum MsCondition
    {
        [Command( "INIT" )] 
        Init,

        [Command( "NO INIT" )] 
        NoInit
    }

    public enum MsTermination
    {
        [Command( "OFF" )] 
        Off,

        [Command( "ON" )] 
        On
    }

    /// <summary>
    /// UIP is 0, matching the simulated default of OperationMode on IOBSANIASystem.
    /// </summary>
    public enum OperationMode
    {
        [Command( "UIP" )]
        UIP,

        [Command( "UIR" )]
        UIR
    }

    /// <summary>
    /// The values are separate bits 8 to 12, so several can be combined. The enum has no Flags
    /// attribute, so ToString on a combination such as ConstantVoltage | SourceSinkMode (0x1100)
    /// returns the number 4352 rather than the names.
    /// </summary>
    public enum OperationStatusFlags
    {
        ConstantVoltage  = 0x0100,
        ConstantCurrent  = 0x0200,
        ConstantPower    = 0x0400,
        ConstantResistance = 0x0800,
        None             = 0x0000,
        SourceSinkMode   = 0x1000
    }

    public enum PVDataRecording
    {
        [Command( "ENABLE" )]
        Enable,

        [Command( "DISABLE" )]
        Disable
    }

    /// <summary>
    /// Mpp is 0 and Ulik 1.
    /// </summary>
    public enum PVInputMode
    {
        [Command( "MPP" )]
        Mpp,

        [Command( "ULIK" )]
        Ulik
    }

    /// <summary>
    /// DayTrendET and DayTrendUI match the ET and UI write and read methods of the day-trend
    /// interface.
    /// </summary>
    public enum PVMode
    {
        [Command( "ET" )]
        ET,

        [Command( "UI" )]
        UI,

        [Command( "DAYET" )]
        DayTrendET,

        [Command( "DAYUI" )]
        DayTrendUI
    }

    /// <summary>
    /// Manual is 0, so default(PVPanelTechnology) is Manual.
    /// </summary>
    public enum PVPanelTechnology
    {
        [Command( "MAN" )]
        Manual,

        [Command( "CSI" )]
        Csi,

        [Command( "THIN" )]
        ThinFilm
    }

    /// <summary>
    /// Stopped (0) and Running (1) carry Command tokens. The four states after them have explicit
    /// numbers 2 to 5 and no attribute.
    /// </summary>
    public enum PVSimulationState
    {
        [Command( "STOP" )]
        Stopped,

        [Command( "RUN" )]
        Running,

        /// <summary>
        /// The declaration order is not numeric order: Alarm is 4 but is listed before
        /// DayTrendError, which is 3.
        /// </summary>
        Error           = 2,
        Alarm           = 4,
        DayTrendError   = 3,
        InterpolationError = 5
    }

    public enum PowerOnFailMode
    {
        [Command( "AUTO" )]
        Auto,

        [Command( "OFF" )]
        Off
    }

    public enum PowerOnMode
    {
        [Command( "AUTO" )]
        Auto,

        [Command( "OFF" )]
        Off
    }

    /// <summary>
    /// Each member is a single bit from 1 to 16384 (bits 0 to 14), so values combine by OR. For
    /// example, Remote | OutputOn is 1024 + 2048 = 3072. There is no Flags attribute.
    /// </summary>
    public enum QuestionableStatusFlags
    {
        OverVoltageProtection  = 1,
        OverCurrentProtection  = 2,
        OverPowerProtection    = 4,
        OverTemperature        = 8,
        OverVoltageDetection   = 16,
        UnderVoltageDetection  = 32,
        OverCurrentDetection   = 64,
        UnderCurrentDetection  = 128,
        OverPowerDetection     = 256,
        Local                  = 512,
        Remote                 = 1024,
        OutputOn               = 2048,
        Function               = 4096,
        PowerFail              = 8192,
        MSS                    = 16384,
        None                   = 0
    }
    
    /// <summary>
    /// Off is 0 and Auto is 1, the reverse of the Auto-first order used by DcAfterOT and
    /// PowerOnMode.
    /// </summary>
    public enum RemSBAction
    {
        [Command( "OFF" )]
        Off,

        [Command( "AUTO" )]
        Auto
    }
    
    /// <summary>
    /// Only bits 0 to 2 have names, so any higher bit read into this enum has no name.
    /// </summary>
    public enum SecondQuestionableStatusFlags
    {
        OcpOppSourceSinkCause         = 1,
        FloatingOverVoltageDetection = 2,
        ShareBusFailDetection        = 4,
        None                         = 0
    }
    
    /// <summary>
    /// Named bits are 0, 2, 3, 4 and 5. Bits 1, 6 and 7 have no member.
    /// </summary>
    public enum StandardEventStatusFlags
    {
        OperationComplete  = 0x01,
        QueryError         = 0x04,
        DeviceError        = 0x08,
        ExecutionError     = 0x10,
        CommandError       = 0x20,
        None               = 0x00
    }

    public enum StatusByteFlags
    {
        ErrorQueue          = 0x04,
        /// <summary>
        /// The value 8 is written in decimal, unlike its hex neighbors, and is bit 3. Overall,
        /// ErrorQueue is bit 2, StandardEvent bit 5 and OperationStatus bit 7.
        /// </summary>
        QuestionableStatus  = 8,
        OperationStatus     = 0x80,
        None                = 0x00,
        StandardEvent       = 0x20
    }

    /// <summary>
    /// The Command text is "5" or "10", but the numeric values are 0 and 1. Unlike
    /// CommunicationModuleType, casting the voltage number does not give the member.
    /// </summary>
    public enum VoltageReferenceRange
    {
        [Command( "5" )]
        Volt5,

        [Command( "10" )]
        Volt10
    }
}
