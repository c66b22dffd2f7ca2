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
namespace ZennoVex.Nimbus
{
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NclResources
    {
        
        /// <summary>
        /// The field starts null and is filled on the first read of ResourceManager. Code should go
        /// through the property, because reading the field directly before that returns null.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This is null until Culture is set. It is passed unchanged on every lookup below.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NclResources()
        {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The null check and the assignment below are not locked together. Two threads
                // reading this property for the first time can each build a ResourceManager, and
                // one assignment then overwrites the other. Every instance built here uses the
                // same base name and the same assembly, so a caller gets the same strings
                // whichever instance it ends up holding.
                if ((resourceMan == null))
                {
                    // The base name must match the full name of the embedded resources compiled
                    // for this class, namespace included. If the class or namespace moves without
                    // the embedded resources being renamed to match, the constructor still
                    // succeeds. The failure appears later, as a MissingManifestResourceException
                    // from the first GetString call below.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZennoVex.Nimbus.NclResources", typeof(NclResources).Assembly);
                    // The instance is built in a local before it is stored. The field therefore
                    // goes from null straight to a constructed instance, and this code never
                    // assigns it a partly set-up value.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // This stays null until something sets it. With a null culture, GetString uses the
                // current thread's CurrentUICulture and falls back through parent cultures to the
                // neutral resources.
                return resourceCulture;
            }
            set
            {
                // resourceCulture is static, so setting Culture changes the culture for every
                // later lookup in the process, on every thread, not only the caller's. Setting it
                // back to null makes lookups follow each calling thread's CurrentUICulture again.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute validation failed..
        /// </summary>
        internal static string AttributeValidationFailed
        {
            get
            {
                // Each getter passes a key literal that must stay identical to the name of its
                // entry in the resx. The property name can change freely, but changing only the
                // literal makes the lookup miss. When the resource set loads but the key is not in
                // it, GetString returns null instead of throwing, so the caller receives null
                // message text.
                return ResourceManager.GetString("AttributeValidationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute validation failed: {0}.
        /// </summary>
        internal static string AttributeValidationFailedWithDetails
        {
            get
            {
                // Unlike AttributeValidationFailed above, this text has a {0} slot for the detail.
                // It has to go through string.Format with at least one argument, or the formatting
                // call throws FormatException.
                return ResourceManager.GetString("AttributeValidationFailedWithDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A syntax error exists in the cache key specified by the cacheKey parameter..
        /// </summary>
        internal static string CacheKeySyntaxError
        {
            get
            {
                // CacheKeySyntaxError and SyntaxErrorInCacheKey carry the same text under two
                // different keys. Editing one resx entry leaves the other unchanged.
                return ResourceManager.GetString("CacheKeySyntaxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot read multiple repeated capabilities from a single attribute..
        /// </summary>
        internal static string CannotReadMutipleRepCaps
        {
            get
            {
                return ResourceManager.GetString("CannotReadMutipleRepCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot specify a parent on a repeated capability attribute for a selector style repeated capability..
        /// </summary>
        internal static string CannotSpecifyParentOnSelectorStyleRepeatedCapabilityAttribute
        {
            get
            {
                return ResourceManager.GetString("CannotSpecifyParentOnSelectorStyleRepeatedCapabilityAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The requested value was not valid in this context..
        /// </summary>
        internal static string CoercionEvent
        {
            get
            {
                return ResourceManager.GetString("CoercionEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found two initial settings with the same name..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeDuplicateKeyNameMessage
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeDuplicateKeyNameMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename one of the initial settings..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeDuplicateKeyNameResolution
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeDuplicateKeyNameResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial setting key name must not be empty..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeKeyNameEmptyMessage
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeKeyNameEmptyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provide a non-empty initial setting key name..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeKeyNameEmptyResolution
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeKeyNameEmptyResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found an overflow in initial setting value..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeValueOverflowMessage
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeValueOverflowMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify smaller initial setting value..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeValueOverflowResolution
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeValueOverflowResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found unsupported initial setting value type..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeValueTypeUnsupportedMessage
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeValueTypeUnsupportedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use different initial setting value type..
        /// </summary>
        internal static string ConfigurableInitialSettingAttributeValueTypeUnsupportedResolution
        {
            get
            {
                return ResourceManager.GetString("ConfigurableInitialSettingAttributeValueTypeUnsupportedResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a cache key for method &apos;{0}&apos;..
        /// </summary>
        internal static string CouldNotCreateCacheKeyForMethod
        {
            get
            {
                // This and the property variant below each take one argument, the member name, in
                // {0}.
                return ResourceManager.GetString("CouldNotCreateCacheKeyForMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a cache key for property &apos;{0}&apos;..
        /// </summary>
        internal static string CouldNotCreateCacheKeyForProperty
        {
            get
            {
                return ResourceManager.GetString("CouldNotCreateCacheKeyForProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a channel..
        /// </summary>
        internal static string CouldNotCreateRepCap
        {
            get
            {
                return ResourceManager.GetString("CouldNotCreateRepCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find a class implementing the repeated capability..
        /// </summary>
        internal static string CouldNotFindRepCapClass
        {
            get
            {
                return ResourceManager.GetString("CouldNotFindRepCapClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find a class implementing the repeated capability collection..
        /// </summary>
        internal static string CouldNotFindRepCapCollectionClass
        {
            get
            {
                return ResourceManager.GetString("CouldNotFindRepCapCollectionClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not perform error query..
        /// </summary>
        internal static string CouldNotPerformErrorQuery
        {
            get
            {
                return ResourceManager.GetString("CouldNotPerformErrorQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not perform self test..
        /// </summary>
        internal static string CouldNotPerformSelfTest
        {
            get
            {
                return ResourceManager.GetString("CouldNotPerformSelfTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default model must be in the list of supported models within the range of families of the attribute..
        /// </summary>
        internal static string DefaultModelMustBeInInstrumentModelsList
        {
            get
            {
                return ResourceManager.GetString("DefaultModelMustBeInInstrumentModelsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one DriverSessionAttribute requires interchange checking capability if any instrument-specific class declares capabilities..
        /// </summary>
        internal static string DriverSessionAndCapabilitiesAttributesRequireConsistentInterchangeChecking
        {
            get
            {
                return ResourceManager.GetString("DriverSessionAndCapabilitiesAttributesRequireConsistentInterchangeChecking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one DriverSessionAttribute specifies interchange checking capability inconsistently with instrument-specific capability definitions..
        /// </summary>
        internal static string DriverSessionAndCapabilitiesAttributesSpecifyInconsistentInterchangeChecking
        {
            get
            {
                return ResourceManager.GetString("DriverSessionAndCapabilitiesAttributesSpecifyInconsistentInterchangeChecking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver contains two InstrumentModelsAttributes that specify the same model..
        /// </summary>
        internal static string DuplicateFamiliesInInstrumentModelsAttributes
        {
            get
            {
                return ResourceManager.GetString("DuplicateFamiliesInInstrumentModelsAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver contains두가지 유형이 같은 이름 {0} 가지고..
        /// </summary>
        internal static string DuplicateInstrumentClassNames
        {
            get
            {
                return ResourceManager.GetString("DuplicateInstrumentClassNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver contains two InstrumentModelsAttributes that specify the same model..
        /// </summary>
        internal static string DuplicateModelsInInstrumentModelsAttributes
        {
            get
            {
                return ResourceManager.GetString("DuplicateModelsInInstrumentModelsAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The PhysicalNamesAttribute can be specified only once per repeated capability..
        /// </summary>
        internal static string DuplicatePhysicalNamesAttribute
        {
            get
            {
                return ResourceManager.GetString("DuplicatePhysicalNamesAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical names list in a PhysicalNamesAttribute can not be empty..
        /// </summary>
        internal static string EmptyPhysicalNamesListInPhysicalNamesAttribute
        {
            get
            {
                return ResourceManager.GetString("EmptyPhysicalNamesListInPhysicalNamesAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical names list in a RepeatedCapabilityAttribute can not be empty..
        /// </summary>
        internal static string EmptyPhysicalNamesListInRepeatedCapabilityAttribute
        {
            get
            {
                return ResourceManager.GetString("EmptyPhysicalNamesListInRepeatedCapabilityAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument error query did not report an error..
        /// </summary>
        internal static string ErrorQueryNoError
        {
            get
            {
                return ResourceManager.GetString("ErrorQueryNoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not parse response to error query..
        /// </summary>
        internal static string ErrorQueryParseError
        {
            get
            {
                return ResourceManager.GetString("ErrorQueryParseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to create VISA session using VISA resource descriptor &apos;{0}&apos;..
        /// </summary>
        internal static string FailedToCreateVisaSession
        {
            get
            {
                // The {0} slot takes the resource descriptor that failed. Passing this text to
                // string.Format with no arguments throws FormatException.
                return ResourceManager.GetString("FailedToCreateVisaSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument family &apos;{0}&apos; cannot be specified as the default model..
        /// </summary>
        internal static string FamilyCannotBeSetToModel
        {
            get
            {
                return ResourceManager.GetString("FamilyCannotBeSetToModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not parse response to identification query..
        /// </summary>
        internal static string IdnQueryParseError
        {
            get
            {
                return ResourceManager.GetString("IdnQueryParseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Item[] property is not available when driver is configured for interchangeability checking..
        /// </summary>
        internal static string IndexPropertyNotAvailable
        {
            get
            {
                return ResourceManager.GetString("IndexPropertyNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver macth or default model not specified for the InstrumentModelsAttribute..
        /// </summary>
        internal static string InstrumentModelsAttributeMustSpecifyDefaultModel
        {
            get
            {
                return ResourceManager.GetString("InstrumentModelsAttributeMustSpecifyDefaultModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid driver assembly name &apos;{0}&apos;..
        /// </summary>
        internal static string InvalidDriverAssemblyName
        {
            get
            {
                return ResourceManager.GetString("InvalidDriverAssemblyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The parent repeated capability &apos;{0}&apos; must be specified for the repeated capability to be nested..
        /// </summary>
        internal static string InvalidParentPhysicalNameSpecifiedOnNestedRepCap
        {
            get
            {
                return ResourceManager.GetString("InvalidParentPhysicalNameSpecifiedOnNestedRepCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical name &apos;{0}&apos; must be a range if a virtual name &apos;{1}&apos; is used in the PhysicalNames attribute..
        /// </summary>
        internal static string InvalidRangeInPhysicalNamesAttribute
        {
            get
            {
                // This message has two placeholders. Formatting it with only one argument throws
                // FormatException, because nothing fills index {1}.
                return ResourceManager.GetString("InvalidRangeInPhysicalNamesAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical name &apos;{0}&apos; must be a range if a virtual name &apos;{1}&apos; is used in the RepeatedCapability attribute..
        /// </summary>
        internal static string InvalidRangeInRepeatedCapabilityAttribute
        {
            get
            {
                // This has the same two placeholders as the PhysicalNames variant above. It is a
                // separate key, so the texts can diverge.
                return ResourceManager.GetString("InvalidRangeInRepeatedCapabilityAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot use the virtual name or selector or access the RepCapCollection if you are using cache..
        /// </summary>
        internal static string InvalidUseOfRepCapCollectionWithCache
        {
            get
            {
                return ResourceManager.GetString("InvalidUseOfRepCapCollectionWithCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This function must be manually implemented to function..
        /// </summary>
        internal static string IOFunctionMustBeManuallyImplemented
        {
            get
            {
                return ResourceManager.GetString("IOFunctionMustBeManuallyImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The definition of repeated capability &apos;{0}&apos; does not have a PhysicalNamesAttribute..
        /// </summary>
        internal static string MissingPhysicalNamesAttribute
        {
            get
            {
                return ResourceManager.GetString("MissingPhysicalNamesAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No SupportedInstrumentModelAttribute could be found on driver assembly..
        /// </summary>
        internal static string MustSpecifyPrimaryInstrumentClass
        {
            get
            {
                return ResourceManager.GetString("MustSpecifyPrimaryInstrumentClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid nested physical names list &apos;{1}&apos; in a PhysicalNamesAttribute for a repeated capability &apos;{0}&apos;. Nested lists must have a depth of two..
        /// </summary>
        internal static string NestedPhysicalNamesMustHaveDepthTwo
        {
            get
            {
                // The text prints {1} before {0}. string.Format fills placeholders by index, not
                // by position in the text, so the repeated capability name is the first argument
                // and the list is the second. For example, Format(text, "A", "B") puts B in the
                // list slot and A in the repeated capability slot.
                return ResourceManager.GetString("NestedPhysicalNamesMustHaveDepthTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical name list &apos;{0}&apos; in a RepeatedCapability attribute contains a name that does not separate a parent from a child..
        /// </summary>
        internal static string NestedPhysicalNameSpecifiedOnNonNestedRepCap
        {
            get
            {
                return ResourceManager.GetString("NestedPhysicalNameSpecifiedOnNonNestedRepCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing parent repeated capability for nested repeated capability &apos;{0}&apos;..
        /// </summary>
        internal static string NestedRepeatedCapabilitiesInvalidParentMessage
        {
            get
            {
                return ResourceManager.GetString("NestedRepeatedCapabilitiesInvalidParentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a RepeatedCapability attribute with the name &apos;{0}&apos; to the class implementing the repeated capability..
        /// </summary>
        internal static string NestedRepeatedCapabilitiesInvalidParentResolution
        {
            get
            {
                return ResourceManager.GetString("NestedRepeatedCapabilitiesInvalidParentResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one parent repeated capability must be defined in order to specify a nested repeated capability..
        /// </summary>
        internal static string NestedRepeatedCapabilitiesMustHaveParentMessage
        {
            get
            {
                return ResourceManager.GetString("NestedRepeatedCapabilitiesMustHaveParentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a repeated capability to the driver class..
        /// </summary>
        internal static string NestedRepeatedCapabilitiesMustHaveParentResolution
        {
            get
            {
                return ResourceManager.GetString("NestedRepeatedCapabilitiesMustHaveParentResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No SupportedInstrumentModelAttribute could be found on driver assembly..
        /// </summary>
        internal static string NoInstrumentModelDeclarationsFound
        {
            get
            {
                return ResourceManager.GetString("NoInstrumentModelDeclarationsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver contains two InstrumentModelsAttributes that do not specify the default model..
        /// </summary>
        internal static string OneInstrumentModelsAttributeMustSpecifyDefaultModel
        {
            get
            {
                return ResourceManager.GetString("OneInstrumentModelsAttributeMustSpecifyDefaultModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver contains 두개의 SupportedInstrumentModelAttributes 선언의 기본 모델.
        /// </summary>
        internal static string OnlyOneInstrumentModelsAttributeCanSpecifyDefaultModel
        {
            get
            {
                return ResourceManager.GetString("OnlyOneInstrumentModelsAttributeCanSpecifyDefaultModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only one SupportedInstrumentModelAttribute in driver assembly can be specified as the primary class..
        /// </summary>
        internal static string OnlyOneSupportedInstrumentClassAttributeCanSpecifyPrimary
        {
            get
            {
                return ResourceManager.GetString("OnlyOneSupportedInstrumentClassAttributeCanSpecifyPrimary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation not available in simulation mode..
        /// </summary>
        internal static string OperationNotAvailableInSimulationMode
        {
            get
            {
                return ResourceManager.GetString("OperationNotAvailableInSimulationMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This operation is not supported..
        /// </summary>
        internal static string OperationNotSupported
        {
            get
            {
                return ResourceManager.GetString("OperationNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified operation is not supported by this instrument model..
        /// </summary>
        internal static string OperationNotSupportedForModel
        {
            get
            {
                return ResourceManager.GetString("OperationNotSupportedForModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation requires a cache key with exactly one ‘&apos;...’ style key..
        /// </summary>
        internal static string OperationRequiresSingleEntryCacheKey
        {
            get
            {
                return ResourceManager.GetString("OperationRequiresSingleEntryCacheKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The parent repeated capability &apos;{0}&apos; could not be resolved..
        /// </summary>
        internal static string ParentRepeatedCapabilityNotFound
        {
            get
            {
                return ResourceManager.GetString("ParentRepeatedCapabilityNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The PhysicalName property is only available if the channel is not in a range or a Item[] is not used to set the current channel..
        /// </summary>
        internal static string PhysicalNamePropertyNotAvailable
        {
            get
            {
                return ResourceManager.GetString("PhysicalNamePropertyNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The PhysicalNamesAttribute can be specified only once per repeated capability class..
        /// </summary>
        internal static string PhysicalNamesAttributeAppliedToWrongClass
        {
            get
            {
                return ResourceManager.GetString("PhysicalNamesAttributeAppliedToWrongClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member &apos;{0}&apos; not guarenteed to be available in all models/versions..
        /// </summary>
        internal static string PropertyDoesNotExist
        {
            get
            {
                // The {0} slot takes the member name.
                return ResourceManager.GetString("PropertyDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not-a-number (NaN) is not allowed..
        /// </summary>
        internal static string RangeCheckDiscreteNaNMessage
        {
            get
            {
                return ResourceManager.GetString("RangeCheckDiscreteNaNMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not direct NaN values..
        /// </summary>
        internal static string RangeCheckDiscreteNaNResolution
        {
            get
            {
                return ResourceManager.GetString("RangeCheckDiscreteNaNResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DiscreteRangeAttribute has a duplicate AllowedValues..
        /// </summary>
        internal static string RangeCheckDuplicateAllowedValuesMessage
        {
            get
            {
                return ResourceManager.GetString("RangeCheckDuplicateAllowedValuesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the duplicate AllowedValues in the DiscreteRangeAttribute..
        /// </summary>
        internal static string RangeCheckDuplicateAllowedValuesResolution
        {
            get
            {
                return ResourceManager.GetString("RangeCheckDuplicateAllowedValuesResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DiscreteRangeAttribute AllowedValues is empty..
        /// </summary>
        internal static string RangeCheckEmptyAllowedValuesMessage
        {
            get
            {
                return ResourceManager.GetString("RangeCheckEmptyAllowedValuesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set at least one value in AllowedValues property of the DiscreteRangeAttribute..
        /// </summary>
        internal static string RangeCheckEmptyAllowedValuesResolution
        {
            get
            {
                return ResourceManager.GetString("RangeCheckEmptyAllowedValuesResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The min value must be strictly less than the max value..
        /// </summary>
        internal static string RangeCheckMinNotLessThanMaxMessage
        {
            get
            {
                return ResourceManager.GetString("RangeCheckMinNotLessThanMaxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change one of the max/min values..
        /// </summary>
        internal static string RangeCheckMinNotLessThanMaxResolution
        {
            get
            {
                return ResourceManager.GetString("RangeCheckMinNotLessThanMaxResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RepeatedCapabilityAttribute must specify non-empty repeated capability name..
        /// </summary>
        internal static string RepeatedCapabilityAttributeCannotHaveEmptyRepCapName
        {
            get
            {
                return ResourceManager.GetString("RepeatedCapabilityAttributeCannotHaveEmptyRepCapName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified repeated capability is not defined..
        /// </summary>
        internal static string RepeatedCapabilityNotDefined
        {
            get
            {
                return ResourceManager.GetString("RepeatedCapabilityNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified repeated capability is not defined as a parameter style repeated capability..
        /// </summary>
        internal static string RepeatedCapabilityNotDefinedAsParameterStyle
        {
            get
            {
                return ResourceManager.GetString("RepeatedCapabilityNotDefinedAsParameterStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified repeated capability is not defined as a selector style repeated capability..
        /// </summary>
        internal static string RepeatedCapabilityNotDefinedAsSelectorStyle
        {
            get
            {
                return ResourceManager.GetString("RepeatedCapabilityNotDefinedAsSelectorStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A selector name must be passed to Item[] when accessing a repcap collection directly..
        /// </summary>
        internal static string SelectorNameRequired
        {
            get
            {
                return ResourceManager.GetString("SelectorNameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not parse response to self test..
        /// </summary>
        internal static string SelfTestParseError
        {
            get
            {
                return ResourceManager.GetString("SelfTestParseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Self-test passed..
        /// </summary>
        internal static string SelfTestPassed
        {
            get
            {
                return ResourceManager.GetString("SelfTestPassed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to InitialValueAttribute should be specified for all attributes applied to members of a class with the SimulationAttribute..
        /// </summary>
        internal static string SimulationDefaultValueShouldBeSpecified
        {
            get
            {
                return ResourceManager.GetString("SimulationDefaultValueShouldBeSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This method only does one operation, and it cannot have a RepeatedCapabilityIndentifier parameter that is not specified..
        /// </summary>
        internal static string SingleRepeatedCapbilityIdentifierRequired
        {
            get
            {
                return ResourceManager.GetString("SingleRepeatedCapbilityIdentifierRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A syntax error exists in the cache key specified by the cacheKey parameter..
        /// </summary>
        internal static string SyntaxErrorInCacheKey
        {
            get
            {
                // This text duplicates CacheKeySyntaxError under its own key, so each must be
                // edited separately.
                return ResourceManager.GetString("SyntaxErrorInCacheKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical names list in the PhysicalNames attribute has a syntax error..
        /// </summary>
        internal static string SyntaxErrorInPhysicalNamesAttribute
        {
            get
            {
                return ResourceManager.GetString("SyntaxErrorInPhysicalNamesAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The physical names list in the RepeatedCapability attribute has a syntax error..
        /// </summary>
        internal static string SyntaxErrorInPhysicalNamesListInRepeatedCapabilityAttribute
        {
            get
            {
                return ResourceManager.GetString("SyntaxErrorInPhysicalNamesListInRepeatedCapabilityAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A syntax error exists in the repcap selector specified by the repCapSelector parameter..
        /// </summary>
        internal static string SyntaxErrorInRepCapSelector
        {
            get
            {
                return ResourceManager.GetString("SyntaxErrorInRepCapSelector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The validation expression has incorrect syntax..
        /// </summary>
        internal static string ValidationExpressionInvalid
        {
            get
            {
                return ResourceManager.GetString("ValidationExpressionInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The VirtualName property is not available if the channel is a range or when driver is configured for interchangeability checking..
        /// </summary>
        internal static string VirtualNamePropertyNotAvailable
        {
            get
            {
                return ResourceManager.GetString("VirtualNamePropertyNotAvailable", resourceCulture);
            }
        }
    }
}
