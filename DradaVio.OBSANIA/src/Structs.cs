using System;
using System.Text;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;

using Ivi.Driver;
using Ivi.Visa;
using ZennoVex.Nimbus;
using Ivi.DCPwr;



namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines structure AutomotiveInput
    /// </summary>
    public struct AutomotiveInput
    {
        
        
        /// <summary>
        /// Get and set member mode.
        /// </summary>
        public AutomotiveMode Mode
        {
            // AutomotiveInput is a struct, so it is copied on assignment and whenever it is passed
            // by value. No constructor forces the three members to be set, and
            // default(AutomotiveInput) holds the default of each member type. Assigning Mode
            // directly on a value returned from a property or method is rejected by the compiler.
            // Assigning it on a local copy leaves the original untouched.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member test.
        /// </summary>
        public AutomotiveTest Test
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member range.
        /// </summary>
        public LV123VoltageRange Range
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines structure AutomotiveOutput
    /// </summary>
    public struct AutomotiveOutput
    {
        
        
        /// <summary>
        /// Get and set member sequence.
        /// </summary>
        public ArbitrarySequence[] Sequence
        {
            // This array is a reference held inside a value type. Copying an AutomotiveOutput
            // copies only the reference, so both copies share the same ArbitrarySequence elements.
            // A change made to an element through one copy is seen through the other. In a
            // default-constructed value, Sequence and UserSequence are null, not empty arrays.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member sequenceCycles.
        /// </summary>
        public short SequenceCycles
        {
            // As a short, the cycle count is limited to -32768..32767. Nothing here rejects zero
            // or negative values.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member sequenceStart.
        /// </summary>
        public byte SequenceStart
        {
            // SequenceStart, SequenceEnd and SequenceNumber are bytes, so each is limited to
            // 0..255. A larger int only fits through an explicit cast, which wraps in an unchecked
            // context: (byte)300 becomes 44. Nothing here keeps SequenceStart at or below
            // SequenceEnd, or ties any of the three to the length of Sequence.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member sequenceEnd.
        /// </summary>
        public byte SequenceEnd
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member sequenceNumber.
        /// </summary>
        public byte SequenceNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member userSequence.
        /// </summary>
        public ManualSequence[] UserSequence
        {
            // This is null in a default value. Like Sequence, it is shared between copies of the
            // struct.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member userSequenceCount.
        /// </summary>
        public short UserSequenceCount
        {
            // The count is stored apart from UserSequence, and nothing in this struct keeps it
            // equal to UserSequence.Length. Because it is a short, it cannot describe more than
            // 32767 entries, even though an array can hold more.
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines structure ArbitrarySequence
    /// </summary>
    public struct ArbitrarySequence
    {
        
        
        /// <summary>
        /// Get and set member startAmplitude.
        /// </summary>
        public double StartAmplitude
        {
            // No validation happens in this struct. Every field accepts any double, including NaN,
            // infinities and negatives. Each Start and End pair is stored independently, with no
            // ordering enforced between the two values.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member endAmplitude.
        /// </summary>
        public double EndAmplitude
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member startFrequency.
        /// </summary>
        public double StartFrequency
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member endFrequency.
        /// </summary>
        public double EndFrequency
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member phase.
        /// </summary>
        public double Phase
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member startOffset.
        /// </summary>
        public double StartOffset
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member endOffset.
        /// </summary>
        public double EndOffset
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member time.
        /// </summary>
        public double Time
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines structure BatteryTestResult
    /// </summary>
    public struct BatteryTestResult
    {
        
        
        /// <summary>
        /// Get and set member Capacity.
        /// </summary>
        public double Capacity
        {
            // The setters are internal, so only code in this assembly, or in one it grants
            // internal access to, can fill a result. Callers outside can only read it.
            // default(BatteryTestResult) reads as all zeros, which cannot be told apart from a
            // real result with zero capacity, zero energy and zero elapsed time.
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Energy.
        /// </summary>
        public double Energy
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Hours.
        /// </summary>
        public byte Hours
        {
            // Hours is a byte and holds at most 255. Minutes and Seconds are bytes as well.
            // Milliseconds is an int, and nothing here limits it to 0..999. If the four fields are
            // read together as one span, 1 h 2 min 3 s 4 ms adds up to 3,723,004 ms.
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Minutes.
        /// </summary>
        public byte Minutes
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Seconds.
        /// </summary>
        public byte Seconds
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Milliseconds.
        /// </summary>
        public int Milliseconds
        {
            get;
            internal set;
        }
    }
    
    /// <summary>
    /// Defines structure BatteryStopConditionTime
    /// </summary>
    public struct BatteryStopConditionTime
    {
        
        
        /// <summary>
        /// Get and set member hours.
        /// </summary>
        public byte Hours
        {
            // Hours, Minutes and Seconds are bytes with public setters, so each accepts 0..255.
            // Nothing here caps minutes or seconds at 59. Read as one span, 1 h 30 min 0 s adds up
            // to 5,400 s, and the largest value the three fields can hold adds up to 255·3600 +
            // 255·60 + 255 = 933,555 s.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member minutes.
        /// </summary>
        public byte Minutes
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member seconds.
        /// </summary>
        public byte Seconds
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member action.
        /// </summary>
        public BatteryAction Action
        {
            // Unlike BatteryTestResult, every member here has a public setter, so callers build
            // this value themselves. In a default value, Action holds the default of its type.
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines structure ManualSequence
    /// </summary>
    public struct ManualSequence
    {
        
        
        /// <summary>
        /// Get and set member pointValue.
        /// </summary>
        public double PointValue
        {
            // Neither member is validated. Any double, including NaN and negatives, is accepted
            // for the value and the time.
            get;
            set;
        }
        
        /// <summary>
        /// Get and set member pointTime.
        /// </summary>
        public double PointTime
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Defines supported instrument families.
    /// </summary>
    [InstrumentFamilies()]
    internal static class Families
    {
        
        /// <summary>
        /// Each family constant's value is spelled exactly like its own name. Each also pairs by
        /// name with a Members array further down. Being internal const, the value is compiled into
        /// every use site inside the assembly.
        /// </summary>
        internal const string PSB10000 = "PSB10000";
        
        internal const string PSI10000 = "PSI10000";
        
        internal const string ELR10000 = "ELR10000";
        
        internal const string PSBE10000 = "PSBE10000";
        
        internal const string PS10000 = "PS10000";
        
        /// <summary>
        /// readonly only stops the field from being reassigned. The array elements can still be
        /// overwritten at run time. There is one shared array per family, so any such change is
        /// seen by every reader. Each array currently lists a single model string.
        /// </summary>
        internal readonly static string[] PSI10000Members = new string[] {
                "PSI 10080-1000"};
        
        internal readonly static string[] PSB10000Members = new string[] {
                "PSB 10080-1000"};
        
        internal readonly static string[] ELR10000Members = new string[] {
                "ELR 10080-1000"};
        
        internal readonly static string[] PSBE10000Members = new string[] {
                "PSBE 10080-1000"};
        
        internal readonly static string[] PS10000Members = new string[] {
                "PS 10080-1000"};
    }
    
    /// <summary>
    /// Defines structure Mpp4MeasuredValues
    /// </summary>
    public struct Mpp4MeasuredValues
    {
        
        
        /// <summary>
        /// Get and set member Uact.
        /// </summary>
        public double Uact
        {
            // The setters are internal, so these values are read-only outside the assembly. The
            // three doubles are stored separately, and nothing here computes one from the others
            // or checks that they agree.
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Iact.
        /// </summary>
        public double Iact
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Pact.
        /// </summary>
        public double Pact
        {
            get;
            internal set;
        }
    }
    
    /// <summary>
    /// Defines structure MppTrackingResult
    /// </summary>
    public struct MppTrackingResult
    {
        
        
        /// <summary>
        /// Get and set member Umpp.
        /// </summary>
        public double Umpp
        {
            // This follows the same pattern as Mpp4MeasuredValues: internal setters and three
            // independent doubles. A default value of all zeros looks the same as a result that
            // really reads zero.
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Impp.
        /// </summary>
        public double Impp
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Get and set member Pmpp.
        /// </summary>
        public double Pmpp
        {
            get;
            internal set;
        }
    }
}
