/*
 * Turns a requested automotive supply test, given as mode, test and, for LV123, a voltage range,
 * into a list of timed voltage segments, and for some tests also into a second list of finely
 * stepped points. CalculateSequence checks that the test belongs to the mode and copies the
 * per-test segment and cycle counts from the SequenceNumber and SequenceCycles tables into the
 * output. It then hands off to the LV123, LV124 or LV148 builder. Each builder sizes a segment
 * array from SequenceNumber and fills it slot by slot through SetupArbitrarySequence. The level
 * goes in the offset fields, with a duration written in microseconds that is converted to seconds
 * when iviTimeInSeconds is set. Cases that also fill the point list return ReturnManualSequence
 * and the rest ReturnArbitrarySequence; exceptions come back as MethodFault and an unmatched test
 * as CalculationError.
 */
namespace DradaVio.OBSANIA
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using Ivi.Driver;
    using Ivi.Visa;
    using Ivi.DCPwr;

/// <summary>
/// Class EAPC_IVI
/// This is an IviDCPwr driver class library
/// </summary>
public class EAPC_IVI
{
    #region Customization

    // The MANUAL_SEQUENCE_BUFFER_SIZE is the actual size of the test sequence that can be assigned to the equipment.
    // MANUAL_SEQUENCE_VOLTAGE_STEPS defines the voltage granulation of the test sequence.
    // Each pair of corresponding values produces an amplitude timing. 
    // If you set the steps to too small a value the number of data points can exceed 
    // the buffersize. In this case increase the size of the steps.
        private double MANUAL_SEQUENCE_VOLTAGE_STEPS = 0.01;
        /// <summary>
        /// Every manual point list is allocated at this length and filled from slot 0, and only the
        /// first UserSequenceCount slots carry data. The longest list built here reaches 3205
        /// points, for LV148 E48_07. A write past the end raises IndexOutOfRangeException inside
        /// the builder's try, and the builder then returns MethodFault instead of a partial list.
        /// </summary>
        private int MANUAL_SEQUENCE_BUFFER_SIZE = 4000;
    // Use 10_4_1 of LV123 of different HV range to set manual sequence. 4 range is (1)48V, (2a)24V,(2b)12V and (3)3V. 
    // Start amplitude = Array_10_4_1[range, 0]
    // Stop amplitude = Array_10_4_1[range, 1]
        private float [,] Array_10_4_1 = { {90, 190} ,{170, 340} , {250, 450}, {520, 750 }};
    // Use 10_4_2 of LV123 of different HV range to set manual sequence. 4 range is (1)48V, (2a)24V,(2b)12V and (3)3V. 
    // Start amplitude = Array_10_4_2[range, 1]    
    // Second step amplitude = Array_10_4_2[range, 2]
    // Third step amplitude = Array_10_4_2[range, 3]
    // Fourth step amplitude = Array_10_4_2[range, 4] 
        private float [,] Array_10_4_2 = {{90, 140, 190, 195, 200 }, {170, 255, 340, 350, 360 }, 
                                            {250, 350, 450, 460, 470 }, {520, 635, 750, 760, 770 }};   
    // Use 10_4_3 of LV123 of different HV range to set manual sequence. 4 range is (1)48V, (2a)24V,(2b)12V and (3)3V. 
    // Start amplitude = Array_10_4_3[range, 2]
    // Second step amplitude = Array_10_4_3[range, 3]
    // Third step amplitude = Array_10_4_3[range, 0]
    // Fourth step amplitude = Array_10_4_3[range, 1]
        private float [,]  Array_10_4_3 = {{80, 85, 90, 140, 190}, {160, 165, 170, 255, 340}, 
                                            {200, 225, 250, 350, 450}, {450, 485, 520, 635, 750 }};
                                        
    // Use 10_4_4 of LV123 of different HV range to set manual sequence. 4 range is (1)48V, (2a)24V,(2b)12V and (3)3V.                
    // Start amplitude = Array_10_4_4[range, 5]    
    // Second step amplitude = Array_10_4_4[range, 3]
    // Third step amplitude = Array_10_4_4[range, 0]
    // Fourth step amplitude = Array_10_4_4[range, 1] 
        private float [,] Array_10_4_4 = {{60, 70, 80, 85, 90, 140, 190}, {120, 140, 160, 165, 170, 255, 340 }, 
                                            {150, 175, 200, 225, 250, 350, 450},{450, 450, 450, 485, 520, 635, 750 }};
    // Use 10_4_7 of LV123 of different HV range to set manual sequence. 4 range is (1)48V, (2a)24V,(2b)12V and (3)3V.
    // Start amplitude = Array_10_4_7[range, 0]    
    // Second step amplitude = Array_10_4_7[range, 1]
    // Third step amplitude = Array_10_4_7[range, 2]
        private float [,] Array_10_4_7 = {{140, 200, 220},{255, 360, 410 }, {350, 470, 500},{635, 770, 800 }};
    // Use 10_4_8 of LV123 of different HV range to set manual sequence. 4 range is (1)48V, (2a)24V,(2b)12V and (3)3V.
    // Start amplitude = Array_10_4_8[range, 3]    
    // Second step amplitude = Array_10_4_8[range, 2]
    // Third step amplitude = Array_10_4_8[range, 0]
    // Fourth step amplitude = Array_10_4_8[range, 1]
        private float [,]  Array_10_4_8 = {{30, 60, 85, 140}, {60, 120, 165, 255 }, {75, 150, 225, 350}, {225, 450,485, 635}};
    // Use E_01_E48_01a of LV124/LV148 of E_01 and E48_01a. There have 2 test case. (1) 14V and (2) 48V
    // Start amplitude = Array_E_01_E48_01a[case, 0]
    // Second step amplitude = Array_E_01_E48_01a[case, 1]
        private float [,] Array_E_01_E48_01a = {{13.5f, 17}, {48, 60}};
    // Use E_02_E48_02 of LV124/LV148 of E_02 and E48_02. There have 2 test case. (1) 14V and (2) 48V
    // Start amplitude = Array_E_02_E48_02[case, 0]
    // Second step amplitude = Array_E_02_E48_02[case, 1]
    // Third step amplitude = Array_E_02_E48_02[case, 2]
        private float [,] Array_E_02_E48_02 = {{16, 17, 18}, {48, 58, 70}};
    // Use E_03_E48_03 of LV124/LV148 of E_03 and E48_03. There have 2 test case. (1) 14V and (2) 48V
    // Start amplitude = Array_E_03_E48_03[case, 0]
    // Second step amplitude = Array_E_03_E48_03[case, 1]
        private double [,] Array_E_03_E48_03 = {{9, 10.8},{24, 36}};
    // Use E_04_E48_04 of LV124/LV148 of E_04 and E48-04. There have 2 test case. (1) 14V and (2) 48V
    // Start amplitude = Array_E_04_E48_04[case, 0]
    // Second step amplitude = Array_E_04_E48_04[case, 1]
        private double [,] Array_E_04_E48_04 = {{10.8, 26}, {52, 54 }};
    // Use E_05_E48_05 of LV124/LV148 of E_05 and E48_05. There have 2 test case. (1) 14V and (2) 48V
    // Start amplitude = Array_E_05_E48_05[case, 0]
    // Second step amplitude = Array_E_05_E48_05[case, 1]
        private float [,]Array_E_05_E48_05 = {{13.5f, 27}, {0, 0 }};
    // Use E_07_E48_06a of LV124/LV148 of E_07 and E48_06a. There have 2 test case. (1) 14V and (2) 48V
    // Start amplitude = Array_E_07_E48_06a[case, 0]
    // Second step amplitude = Array_E_07_E48_06a[case, 1]
    // Third step amplitude = Array_E_07_E48_06a[case, 2]
        private float [,]Array_E_07_E48_06a = {{0,6,16},{0,36,52}};
    // Use E48_06b of LV148 of E48_06b. There have 1 case.
    // Under voltage = Array_E48_06b[0]
    // Normal voltage = Array_E48_06b[1]
    // Floading voltage = Array_E48_06b[2]
        private float [] Array_E48_06b = {20,36,52};
 
    // Use E48_06c of LV148 of E48_06c. There have 1 case.
    // Drop Under voltage = Array_E48_06c[0]
    // Normal voltage = Array_E48_06c[1]
    // Bump unusual voltage = Array_E48_06c[2]
        private float [] Array_E48_06c = {0,20,48};

    // Use E08 of LV124 of E08. There have 3 levels.
    // Under voltage = Array_E_08[0]
    // Normal voltage = Array_E_08[1]
    // Floading voltage = Array_E_08[2]
        private float [] Array_E_08 = {0,6,16};    
   
    // Use E48_07 of LV148 of E48_07. There have 1 case.
    // Under voltage = Array_E48_07[0]
    // Maximum voltage = Array_E48_07[1]
    // Normal voltage = Array_E48_07[2]
    // Drop under voltage = Array_E48_07[3]
    // Inverse voltage level = Array_E48_07[4]

        private float [] Array_E48_07 = {0,20,36,48,52};
        
    // Number of sequence steps per test
        private byte[] SequenceNumber = {
            4, 11, 11, 9, 9, 9, 5, 7, 5, 5,
            5, 6, 5, 77, 93, 6, 8, 8, 4, 4,
            4, 5, 7, 5, 5, 6, 6, 6, 9, 13,
            97, 95, 5, 5, 7, 9, 9, 13, 13
        };

    // Table of test cycles per test for arbitrary sequences
        private short[] SequenceCycles = {  3, 3, 3, 3, 1, 2, 1, 3, 3, 1,
                                            10, 1, 1, 1, 1, 10, 10, 10, 10, 10,
                                            10, 1, 3, 1, 1, 1, 1, 1, 1, 1,
                                            1, 1, 10, 10, 10, 10, 10, 10, 10
        };
    #endregion

// Setup an ArbitrarySequence
private void SetupArbitrarySequence(ref ArbitrarySequence array, double StartAmplitude, double EndAmplitude, 
                                  double StartFrequency, double EndFrequency, double Phase, double StartOffset, 
                                  double EndOffset, double Time, bool iviTimeInSeconds)
{
    // Writes one segment directly into the caller's array slot through the ref parameter, so
    // nothing is returned. The builders pass the level as StartOffset and EndOffset, equal for a
    // hold and different for a ramp. They leave amplitude, frequency and phase at 0 except in a
    // few overlay segments. Any exception raised while assigning is caught and dropped here, so
    // the caller carries on and its own try never sees it. An index past the array end is
    // different, because it is thrown while the caller evaluates the ref argument, before this
    // method runs.
    try
    {
        array.StartAmplitude = StartAmplitude;
        array.EndAmplitude = EndAmplitude;
        array.StartFrequency = StartFrequency;
        array.EndFrequency = EndFrequency;
        array.Phase = Phase;
        array.StartOffset = StartOffset;
        array.EndOffset = EndOffset;
        // Durations arrive in microseconds. With iviTimeInSeconds true they are divided by
        // 1,000,000, so 2,000,000 becomes 2.0 and 1800 becomes 0.0018 seconds; otherwise the
        // microsecond count is stored as given.
        if(iviTimeInSeconds)
        {          
            array.Time = Time / (1000*1000);
        }
        else
        {
            array.Time = Time;
        }
    }
    catch (System.Exception)
    {
    }
}    

// Setup the time curve for the LV123 specification
private AutomotiveResult setupLV123Curve(ref AutomotiveOutput output, ref AutomotiveInput input, bool iviTimeInSeconds)
{
    // Builds one of six LV123 profiles from the 10_4_x tables, with the table row taken from the
    // voltage range. Ramp times come from the level difference as difference / 20.0 × 1000 µs,
    // which is 50 µs per unit of change; the Overvoltage fast moves use 250.0 instead, which is 4
    // µs per unit. Hold times are fixed constants. Every case returns ReturnArbitrarySequence. An
    // unmatched test gives CalculationError, and any exception, such as a row index outside the
    // tables, gives MethodFault.
    ArbitrarySequence[] SequenceArray;
    // SequenceArrayIndex moves forward one slot with every SetupArbitrarySequence call, so the
    // number of calls in a case must not exceed the SequenceNumber entry used to size the array.
    // One call too many throws IndexOutOfRangeException and the method returns MethodFault; fewer
    // calls leave trailing slots unfilled.
    int SequenceArrayIndex = 0;

    // The range's integer value is used directly as the row of every 10_4_x table. Each of those
    // tables has four rows, so only values 0 to 3 give a result, and anything else throws and
    // becomes MethodFault.
    int idx = (int)input.Range;

    // Arbitrary Sequence
    try
    {
        double StartAmplitude, EndAmplitude, EndAmplitude2, EndAmplitude3, EndAmplitude4, EndAmplitude5, EndAmplitude6, EndAmplitude7;
        uint DelayTimeUnlimited, DelayTimeUpperLimited, DelayTimeLowerLimited,DelayTimeTransition, DelayTimeShortTransition;
        // C# switch sections share one scope, so a local declared in one case, such as
        // DelayTimeAllOver in the upper-limited case, is also visible in later cases. Each case
        // assigns such locals before it reads them.
        switch (input.Test)
        {
            case AutomotiveTest.LV123_Range_of_unlimited_operating_capability:
                StartAmplitude = Array_10_4_1[idx, 0];
                EndAmplitude = Array_10_4_1[idx, 1];   
                DelayTimeUnlimited = (uint)(2 * 1000 * 1000);
                // Both ramp times start from the same formula. Row 1 gives (340 − 170) / 20 × 1000
                // = 8500 µs, row 2 gives (450 − 250) / 20 × 1000 = 10,000 µs and row 3 gives (750
                // − 520) / 20 × 1000 = 11,500 µs. The cast to uint drops any fraction.
                DelayTimeTransition = (uint)((EndAmplitude - StartAmplitude) / 20.0 * 1000);
                DelayTimeShortTransition = (uint)((EndAmplitude - StartAmplitude) / 20.0 * 1000);
                // Row 0 replaces the computed rise and fall times with fixed values, 3330
                // µs up and 6660 µs down. The computed value for that row would be 5000 µs for
                // both.
                if (idx == 0)
                {
                    DelayTimeTransition = (uint)3330; // to avoid overload at 60V
                    DelayTimeShortTransition = (uint)6660;
                }
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // Four segments that come back to the start: ramp up from Start to End, hold End
                // for 2 s, ramp back down, then hold Start for 2 s. The 2,000,000 µs hold is
                // stored as 2.0 when times are converted to seconds.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                // The builder's own array replaces the placeholder that CalculateSequence assigned
                // before dispatch.
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;            
            case AutomotiveTest.LV123_Range_of_upper_limited_operating_capability:
                // Column 0 of Array_10_4_2 is never read here; columns 1 to 4 supply the four
                // levels. Row 0 gives Start 140, End 190, End2 195 and End3 200.
                StartAmplitude = Array_10_4_2[idx, 1];
                EndAmplitude = Array_10_4_2[idx, 2];
                EndAmplitude2 = Array_10_4_2[idx, 3];
                EndAmplitude3 = Array_10_4_2[idx, 4];
                DelayTimeUnlimited = (uint)(60 * 1000 * 1000);
               
                // Row 0 worked through: Transition is (190 − 140) / 20 × 1000 = 2500 µs, Short is
                // (195 − 190) / 20 × 1000 = 250 µs and AllOver is (195 − 140) / 20 × 1000 = 2750
                // µs. Each difference is written as higher minus lower, which keeps it positive
                // for every row before the uint cast.
                DelayTimeTransition = (uint)((EndAmplitude - StartAmplitude) / 20.0 * 1000);
                DelayTimeShortTransition = (uint)((EndAmplitude2 - EndAmplitude) / 20.0 * 1000);
                uint DelayTimeAllOver = (uint)((EndAmplitude2 - StartAmplitude) / 20.0 *1000);
                // Only row 1 has its first ramp replaced. The formula would give (340 − 255) / 20
                // × 1000 = 4250 µs, and the fixed 5660 µs is longer. Short and AllOver keep their
                // computed 500 µs and 4750 µs for that row.
                if (1 == idx)
                {
                    DelayTimeTransition = (uint)5660; // to avoid overload at 60V
                }
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // Eleven segments: 60 s at Start, a ramp to End, a 60 s hold, a 60 s ramp up to
                // End3, a 60 s hold, a 60 s ramp back to End, a 60 s hold, a Short ramp to End2, a
                // 60 s hold, the AllOver ramp down to Start and a last 60 s hold. The moves
                // between End and End3 reuse the 60 s hold time as their ramp duration, so they
                // are far slower than the computed ramps.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude2, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeAllOver, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV123_Range_of_lower_limited_operating_capability:
                // Columns 2, 3, 0 and 1 are read in that order, and column 4 is not read. Row 0
                // gives Start 90, End 140, End2 80 and End3 85, so End2 and End3 lie below Start.
                StartAmplitude = Array_10_4_3[idx, 2];
                EndAmplitude = Array_10_4_3[idx, 3];
                EndAmplitude2 = Array_10_4_3[idx, 0];
                EndAmplitude3 = Array_10_4_3[idx, 1];
                DelayTimeUnlimited = (uint)(60 * 1000 * 1000);
                // Row 0 worked through: Transition is (140 − 90) / 20 × 1000 = 2500 µs, Short is
                // (90 − 85) / 20 × 1000 = 250 µs and AllOver is (140 − 85) / 20 × 1000 = 2750 µs.
                DelayTimeTransition = (uint)((EndAmplitude - StartAmplitude) / 20.0 * 1000);
                DelayTimeShortTransition = (uint)((StartAmplitude - EndAmplitude3) / 20.0 * 1000);
                DelayTimeAllOver = (uint)((EndAmplitude - EndAmplitude3) / 20.0 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // The profile starts and ends at End, the highest of the four levels. It holds End
                // for 60 s, ramps down to Start and holds 60 s, ramps down to End2 over 60 s and
                // holds 60 s, then ramps back to Start over 60 s and holds 60 s. It then takes a
                // Short drop to End3 and holds 60 s, and finishes with the AllOver rise to End and
                // 60 s more, eleven segments in all.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude2, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude3, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude, DelayTimeAllOver, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;
            
            case AutomotiveTest.LV123_Range_of_highly_limited_operating_capability:
                // Columns 5, 3, 0 and 1 are read, and columns 2, 4 and 6 are not. Row 0 gives
                // Start 140, End 85, End2 60 and End3 70, so every other level lies below Start.
                StartAmplitude = Array_10_4_4[idx, 5];
                EndAmplitude = Array_10_4_4[idx, 3];
                EndAmplitude2 = Array_10_4_4[idx, 0];
                EndAmplitude3 = Array_10_4_4[idx, 1];
                DelayTimeUnlimited = (uint)(60 * 1000 * 1000);
                // Row 0 gives a Transition of (140 − 60) / 20 × 1000 = 4000 µs and a Short of (140
                // − 70) / 20 × 1000 = 3500 µs. In row 3, End2 and End3 are both 450, so both come
                // to (635 − 450) / 20 × 1000 = 9250 µs.
                DelayTimeTransition = (uint)((StartAmplitude - EndAmplitude2) / 20.0 * 1000);
                DelayTimeShortTransition = (uint)((StartAmplitude - EndAmplitude3) / 20.0 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // Nine segments: 60 s at Start, a Transition ramp down to End2, 60 s, a 60 s ramp
                // up to End, 60 s, a 60 s ramp down to End3, 60 s, the Short ramp back up to Start
                // and a final 60 s. Transition is used for a falling ramp, and its difference is
                // taken Start minus End2 so that it stays positive.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude2, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, StartAmplitude, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;
            
            case AutomotiveTest.LV123_Overvoltage:
                // Row 0 gives Start 140, End 200 and End2 220; End2 is the peak the profile visits
                // twice.
                StartAmplitude = Array_10_4_7[idx, 0];
                EndAmplitude = Array_10_4_7[idx, 1];
                EndAmplitude2 = Array_10_4_7[idx, 2];
                DelayTimeUnlimited = (uint)(60 * 1000 * 1000);
                // Each visit to End2 lasts 10 s, against 60 s at the other levels.
                DelayTimeUpperLimited = (uint)(10 * 1000 * 1000);
                // The first rise divides by 20, while the two later moves divide by 250, so they
                // take 12.5 times less time per unit of change. Row 0 gives a Transition of (220 −
                // 140) / 20 × 1000 = 4000 µs, a Short of (220 − 200) / 250 × 1000 = 80 µs and an
                // AllOver of (220 − 140) / 250 × 1000 = 320 µs.
                DelayTimeTransition = (uint)((EndAmplitude2 - StartAmplitude) / 20.0 * 1000);
                DelayTimeShortTransition = (uint)((EndAmplitude2 - EndAmplitude) / 250.0 * 1000);
                DelayTimeAllOver = (uint)((EndAmplitude2 - StartAmplitude) / 250.0 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // Nine segments: 60 s at Start, a Transition rise to End2, 10 s there, a Short
                // drop to End, 60 s, a Short rise back to End2, 10 s, an AllOver fall to Start and
                // 60 s. The same Short value serves both directions between End and End2.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude2, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude2, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeAllOver, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV123_Undervoltage:
                // Columns 3, 2, 0 and 1 are read. Row 0 gives Start 140, End 85, End2 30 and End3
                // 60, so the profile steps down below Start, partly recovers to End and dips again
                // to End3.
                StartAmplitude = Array_10_4_8[idx, 3];
                EndAmplitude = Array_10_4_8[idx, 2];
                EndAmplitude2 = Array_10_4_8[idx, 0];
                EndAmplitude3 = Array_10_4_8[idx, 1];
                uint DelayTimeUpperUnlimited;
                // The holds are 120 s, 720 s and 60 s. 720 × 1000 × 1000 = 720,000,000 stays below
                // int's maximum of 2,147,483,647, so these constants compile without unsigned
                // suffixes.
                DelayTimeUnlimited = (uint)(120 * 1000 * 1000);
                DelayTimeUpperUnlimited = (uint)(720 * 1000 * 1000);
                DelayTimeLowerLimited = (uint)(60 * 1000 * 1000);
                // Row 0 gives a Transition of (140 − 30) / 20 × 1000 = 5500 µs, a Short of (85 −
                // 30) / 20 × 1000 = 2750 µs, an Inverse of (85 − 60) / 20 × 1000 = 1250 µs and an
                // AllOver of (140 − 60) / 20 × 1000 = 4000 µs.
                DelayTimeTransition = (uint)((StartAmplitude - EndAmplitude2) / 20.0 * 1000);
                DelayTimeShortTransition = (uint)((EndAmplitude - EndAmplitude2) / 20.0 * 1000);
                uint DelayTimeInverse = (uint)((EndAmplitude - EndAmplitude3) / 20.0 * 1000);
                DelayTimeAllOver = (uint)((StartAmplitude - EndAmplitude3) / 20.0 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // Nine segments: 120 s at Start, a Transition ramp to End2, 720 s there, a Short
                // rise to End, 120 s, an Inverse drop to End3, 120 s, an AllOver rise to Start and
                // a closing hold of 60 s rather than 120 s.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude2, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUpperUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude, DelayTimeShortTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude3, DelayTimeInverse, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, StartAmplitude, DelayTimeAllOver, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeLowerLimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

        }
    }
    catch (System.Exception)
    {
        // Normal method errors occurred (such as out of memory). Individual
        // elements of Sequence may still be NULL.
        return AutomotiveResult.MethodFault;
    }
    
    // Reached when input.Test matches none of the six LV123 cases. CalculateSequence lets only
    // these six tests through to this method.
    return AutomotiveResult.CalculationError;    
}

 
//	LV 124 Profile E test pulses for 12 V models, operating mode E.  
private AutomotiveResult setupLV124Curve(ref AutomotiveOutput output, ref AutomotiveInput input, bool iviTimeInSeconds)
{
    // Builds the LV124 profiles. Cases that use the shared two-row E tables read row 0, while
    // setupLV148Curve reads row 1 of the same tables, and the other cases use literal levels.
    // Durations are microsecond constants. E07 and E08 also produce a manual point list that walks
    // the same path in small voltage steps, and they return ReturnManualSequence. Unmatched tests
    // fall through to CalculationError and exceptions end as MethodFault.
    ArbitrarySequence[] SequenceArray;
    ManualSequence[] UserSequenceArray;
    int SequenceArrayIndex = 0;

    double StartAmplitude, EndAmplitude, EndAmplitude2, EndAmplitude3;
    uint DelayTimeUnlimited, DelayTimeUpperLimited, DelayTimeTransition;
    // Dwell, StepSize and Count drive the stepped loops of E09 and E10, which set the values they
    // use before reading them.
    double Dwell = 0;
    double StepSize = 1;
    int Count = 1;
    double StartAmplitude1, StartAmplitude2, StartAmplitude3;
    // i is declared at method level so that E07 and E08 can carry it across several loops as the
    // write position in the manual list and then report it as the point count. E10 reuses it as a
    // plain loop counter.
    int i;
    uint TimeInSeconds;
    // Manual point times are computed in seconds, and this multiplier brings them to the unit of
    // the arbitrary segments. A value of 1 keeps seconds and 1,000,000 gives microseconds, so a
    // 1.2 s step is stored as 1,200,000 when iviTimeInSeconds is false.
    if (iviTimeInSeconds)
    {
        TimeInSeconds = 1;
    }
    else
    {
        TimeInSeconds = (1000 * 1000);
    }
    double[] ArrayForE12 = { 0.0, 0.7, 2.0 };	// offsets of the E12 test cases
    // Arbitrary Sequence
    try
    {
        switch (input.Test)
        {
            // E.01
            case AutomotiveTest.LV124_E01:  
                // Row 0 of the shared table gives 13.5 and 17.
                StartAmplitude = Array_E_01_E48_01a[0 ,0];
                EndAmplitude = Array_E_01_E48_01a[0 ,1];

                DelayTimeUnlimited = (uint) (1 * 1000 * 1000);
                // The u suffixes make this uint arithmetic. As int constants, 3600 × 1000 × 1000 =
                // 3,600,000,000 exceeds int's maximum of 2,147,483,647 and would not compile,
                // while as uint it fits below 4,294,967,295. Converted to seconds it is 3600.
                DelayTimeUpperLimited = 3600u * 1000u * 1000u;
                DelayTimeTransition = (uint) (10 * 1000);

                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Five segments: 1 s at 13.5, a 10 ms ramp up to 17, 3600 s at 17, a 10 ms ramp
                // back down and 1 s at 13.5.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds );              
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude,StartAmplitude ,  DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );    
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence; 

            // E.02
            case AutomotiveTest.LV124_E02: 
                // Row 0 gives 16, 17 and 18.
                StartAmplitude = Array_E_02_E48_02[0 ,0];
                EndAmplitude = Array_E_02_E48_02[0 ,1];
                EndAmplitude2 = Array_E_02_E48_02[0 ,2];

                DelayTimeUnlimited = (uint) (100 * 1000);
                DelayTimeUpperLimited = (uint) (400 * 1000);
                uint DelayTimeLimited = (uint) (600 * 1000);
                DelayTimeTransition = (uint) (1 * 1000);

                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Seven segments: 100 ms at 16, a 1 ms jump straight to the top level 18, 400 ms
                // there, 1 ms down to 17, 600 ms there, 1 ms back to 16, then a literal 2,000,000
                // µs (2 s) hold.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude2, DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2,EndAmplitude ,  DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeLimited, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude,StartAmplitude ,  DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, 2*1000*1000, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

             // E.03
            case AutomotiveTest.LV124_E03:
                // Row 0 gives 9 and 10.8; this profile begins at the higher value and dips.
                StartAmplitude = Array_E_03_E48_03[0 ,0];
                EndAmplitude = Array_E_03_E48_03[0 ,1];
                DelayTimeUnlimited = (uint) (1 * 1000 * 1000);
                DelayTimeUpperLimited = (uint) (500 * 1000);
                DelayTimeTransition = (uint) (1800);
                
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Five segments: a literal 1000 µs (1 ms) at 10.8, an 1800 µs fall to 9, 500 ms
                // there, an 1800 µs rise, then a literal 1 s at 10.8.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, 1 * 1000, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude, DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, 1 * 1000 * 1000, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;
               
                // E.04
            case AutomotiveTest.LV124_E04:
                // Row 0 gives 10.8 and 26.
                StartAmplitude = Array_E_04_E48_04[0,0];
                EndAmplitude = Array_E_04_E48_04[0,1];
                DelayTimeUnlimited = (uint) (60 * 1000 * 1000);
                DelayTimeTransition = (uint) (10 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Five segments: 60 s at 10.8, a 10 ms ramp to 26, 60 s there, 10 ms back and 60 s
                // at 10.8.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude,  DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude,  DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude,  DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,  DelayTimeTransition, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude,  DelayTimeUnlimited, iviTimeInSeconds );  
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

                // E.05. High temperature maximum voltage 
            case AutomotiveTest.LV124_E05:           
                // Row 0 gives 13.5 and 27.
                StartAmplitude = Array_E_05_E48_05[0,0];
                EndAmplitude = Array_E_05_E48_05[0,1];
                DelayTimeUnlimited = (uint) (60 * 1000 * 1000);
                DelayTimeTransition = (uint) (2 * 1000);
                // DelayTimeTransition2 and DelayTimeTransition3 are declared in this case; the E11
                // cases assign and reuse them through the shared switch scope.
                uint DelayTimeTransition2 = (uint) (300 * 1000);
                uint DelayTimeTransition3 = (uint) (30* 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Five segments: 60 s at 13.5, a 2 ms rise to 27, 300 ms there, a slower 30 ms
                // fall and 60 s at 13.5.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude,  DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude,  DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude,  DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,  DelayTimeTransition3, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude,  DelayTimeUnlimited, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

                /*
                 * E.07
                 * arbitrary sequence and manual sequence
                 * 0.5V/min slopes
                 */
            case AutomotiveTest.LV124_E07:
                // Row 0 gives Start 0, End 6 and End2 16, so the profile runs 16, 6, 0, 6, 16.
                StartAmplitude = Array_E_07_E48_06a[0,0];
                EndAmplitude = Array_E_07_E48_06a[0,1];
                EndAmplitude2 = Array_E_07_E48_06a[0,2];
                uint Stop = (uint) (500 * 1000);

                // Worked through: (16 − 6) / 0.5 × 60 × 1,000,000 = 1,200,000,000 µs, which is
                // 1200 s, and 6 / 0.5 × 60 × 1,000,000 = 720,000,000 µs, which is 720 s. The
                // product is formed in double before the cast, and both results fit uint, whose
                // maximum is 4,294,967,295.
                uint Slope1Time = (uint) ((EndAmplitude2 - EndAmplitude) / 0.5 * 1.0 * 60.0 * 1000.0 * 1000.0);
                uint Slope2Time = (uint) (EndAmplitude / 0.5 * 1.0 * 60.0 * 1000.0 * 1000.0);
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Six segments: a 1200 s ramp from 16 to 6, 0.5 s at 6, 720 s down to 0, 720 s
                // back to 6, 0.5 s at 6 and 1200 s up to 16. There is no hold at 0 between the two
                // 720 s ramps.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude,  Slope1Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Stop, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,  Slope2Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude,  Slope2Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Stop, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude2,  Slope1Time, iviTimeInSeconds );                
                output.Sequence = SequenceArray;

                // The 500,000 µs pause expressed in seconds, 0.5, for use in the manual list.
                double stopTime = Stop / (1.0 * 1000.0 * 1000.0);

                // Integer division by 1,000,000 leaves whole seconds, 1200 and 720; any fraction
                // of a second would be dropped here.
                Slope1Time /= (1000 * 1000);       
                Slope2Time /= (1000 * 1000);
                // The manual list retraces the arbitrary path in MANUAL_SEQUENCE_VOLTAGE_STEPS
                // increments of 0.01, and each point gets an equal share of its ramp's time.
                UserSequenceArray = new ManualSequence[MANUAL_SEQUENCE_BUFFER_SIZE];
                // n1 = (16 − 6) / 0.01 ≈ 1000 points, so each point lasts 1200 / 1000 = 1.2 s. n1
                // stays a double, and the loop compares the int index against it.
                double n1 = (EndAmplitude2 - EndAmplitude) / MANUAL_SEQUENCE_VOLTAGE_STEPS; 
                double PointTime1 = Slope1Time / n1;
                // Slots 0 to 999 hold 16.00 down to 6.01; 6 itself is written just after, as the
                // pause point.
                for (i = 0; i < n1; i++)
                {
                    UserSequenceArray[i].PointValue = EndAmplitude2 - i*MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                }
                // Slot 1000 is the 0.5 s pause at 6, matching the arbitrary segment of the same
                // length.
                UserSequenceArray[i].PointValue = EndAmplitude;
                UserSequenceArray[i].PointTime = stopTime * TimeInSeconds;
                i++;
                // n1 = 6 / 0.01 ≈ 600, so PointTime1 = 720 / 600 = 1.2 s.
                n1 = EndAmplitude / MANUAL_SEQUENCE_VOLTAGE_STEPS;
                PointTime1 = Slope2Time / n1;
                // The value is built from the running index i, not j, so it continues the descent
                // from 16. i = 1001 gives 16 − 10.01 = 5.99 and i = 1600 gives 0.00, 600 points in
                // all.
                for (int j=0;j<n1;j++)
                {
                    UserSequenceArray[i].PointValue = EndAmplitude2 - i*MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                    i++;
                } 
                // Starting j at 1 avoids a second 0 point. This loop writes 0.01 up to 5.99, 599
                // points, after which i is 2200.
                for (int j=1;j<n1;j++)
                {
                    UserSequenceArray[i].PointValue = j*MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                    i++;
                }
                // Slot 2200 is the second 0.5 s pause at 6.
                UserSequenceArray[i].PointValue = EndAmplitude;
                UserSequenceArray[i].PointTime = stopTime * TimeInSeconds;
                i++;
                     
                // j = 1 to 1000 writes 6.01 up to 16.00. PointTime1 is not recomputed and keeps
                // the 1.2 s from the leg down to 0; with these table values the leg from 16 to 6
                // works out to the same 1.2 s.
                n1 = (EndAmplitude2 - EndAmplitude )/ MANUAL_SEQUENCE_VOLTAGE_STEPS;
                for (int j=1;j<=n1;j++)
                {
                    UserSequenceArray[i].PointValue = EndAmplitude + j *  MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                    i++;
                }
                // The count ends at 3201 (1000 + 1 + 600 + 599 + 1 + 1000), inside the 4000-slot
                // buffer. The cast to short would wrap above 32,767.
                output.UserSequence = UserSequenceArray;
                output.UserSequenceCount = (short) i;
                return AutomotiveResult.ReturnManualSequence;
                /*
                 * E.08
                 * arbitrary sequence and manual sequence
                 */
            
            case AutomotiveTest.LV124_E08:
                // Array_E_08 holds the same three levels as row 0 of the E07 table: 0, 6 and 16.
                StartAmplitude = Array_E_08[0];
                EndAmplitude = Array_E_08[1];
                EndAmplitude2 = Array_E_08[2];
                // Hold and Hold2 are 60 s each, and Hold3 is 0.5 s.
                uint Hold = (uint) (60 * 1000 * 1000);
                uint Hold2 = (uint) (60 * 1000 * 1000);
                // Slope1Time, Slope2Time, n1, PointTime1 and stopTime come from the declarations
                // in the E07 case. Here Slope2Time = (16 − 6) / 0.5 × 60 s = 1200 s and Slope1Time
                // = (6 − 0) / 0.5 × 60 s = 720 s, both held in µs.
                Slope2Time = (uint) ((EndAmplitude2 - EndAmplitude) / 0.5 * 1.0 * 60.0 * 1000.0 * 1000.0);
                Slope1Time = (uint) ((EndAmplitude - StartAmplitude) / 0.5 * 1.0 * 60.0 * 1000.0 * 1000.0);
                uint Hold3 = (uint) (500 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Five segments: a 1200 s ramp from 16 to 6, 60 s at 6, 720 s down to 0, 60 s at
                // 0, then a 0.5 s rise straight back to 16.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude,  Slope2Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Hold, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,  Slope1Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, Hold2, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude2,  Hold3, iviTimeInSeconds );                
                output.Sequence = SequenceArray;       
                // The manual list takes the same shape, pausing at 6 for Hold's 60 s instead of
                // E07's 0.5 s.
                stopTime = Hold / (1.0 * 1000.0 * 1000.0);
                Slope2Time /= (1000 * 1000);
                Slope1Time /= (1000 * 1000); 
                UserSequenceArray = new ManualSequence[MANUAL_SEQUENCE_BUFFER_SIZE];
                // n1 ≈ 1000 points of 1200 / 1000 = 1.2 s each, 16.00 down to 6.01, in slots 0 to
                // 999.
                n1 = (EndAmplitude2 - EndAmplitude) / MANUAL_SEQUENCE_VOLTAGE_STEPS; 
                PointTime1 = Slope2Time / n1;
                for (i = 0; i < n1; i++)
                {
                    UserSequenceArray[i].PointValue = EndAmplitude2 - i*MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                }
                // Slot 1000 holds 6 for 60 s.
                UserSequenceArray[i].PointValue = EndAmplitude;
                UserSequenceArray[i].PointTime = stopTime * TimeInSeconds;
                i++;
                n1 = EndAmplitude / MANUAL_SEQUENCE_VOLTAGE_STEPS;
                PointTime1 = Slope1Time / n1;
                // As in E07, the running index continues the descent: 5.99 at i = 1001 down to
                // 0.00 at i = 1600, each point lasting 720 / 600 = 1.2 s.
                for (int j=0;j<n1;j++)
                {
                    UserSequenceArray[i].PointValue = EndAmplitude2 - i*MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                    i++;
                } 
                // Slot 1601 holds 0 for Hold2's 60 s.
                stopTime = (Hold2) / (1.0 * 1000.0 * 1000.0); 
                UserSequenceArray[i].PointValue = StartAmplitude;
                UserSequenceArray[i].PointTime = stopTime * TimeInSeconds;
                i++;
              
                // The closing rise uses steps of 1.6 lasting 0.05 s each. (16 − 0) / 1.6 = 10
                // points at 1.6, 3.2 and so on up to 16.0, which add up to the 0.5 s of Hold3.
                PointTime1 = 1.0 / 20.0;
                n1 = ( EndAmplitude2 - StartAmplitude )/ 1.6;
                for ( int j = 1; j <= n1; j++)
                {
                    UserSequenceArray[i].PointValue = StartAmplitude + j * 1.6;
                    UserSequenceArray[i].PointTime = PointTime1 * TimeInSeconds;
                    i++;
                }
                // The count ends at 1612 (1000 + 1 + 600 + 1 + 10).
                output.UserSequence = UserSequenceArray;
		        output.UserSequenceCount = (short) i;
                return AutomotiveResult.ReturnManualSequence;

                /*
                 * // E.09. Low voltage ripple
                 * use arbitrary sequence
                 */
                   case AutomotiveTest.LV124_E09:
                // The base level is 9.8, held for 10 s between dips that each last 5 s.
                StartAmplitude = 9.8;
                Dwell = 1.0;
                StepSize = 1;
                Count = 1;
                StartAmplitude1 = StartAmplitude;
                // The first loop's test reads StartAmplitude2 before the body recomputes it, so it
                // is seeded here with the first dip, 9.3.
                StartAmplitude2 = StartAmplitude - Dwell * 0.5;
                DelayTimeUnlimited = 5 * 1000 * 1000;
                DelayTimeUpperLimited = 10 * 1000 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude1, StartAmplitude1, DelayTimeUpperLimited, iviTimeInSeconds);
                // Dips fall by 0.5 from 9.3. Because the test sees the previous dip, the loop runs
                // once more after falling below 6: 6.3 passes the test, 5.8 is written, then the
                // loop stops. That gives eight dips, 16 segments and a Count of 17. Count tracks
                // the segments written, and the 99 bound caps both loops.
                while (StartAmplitude2 > 6.0&& Count < 99) {   
                    StartAmplitude2 = StartAmplitude - Dwell * 0.5;
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude2, StartAmplitude2, DelayTimeUnlimited, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude1, StartAmplitude1, DelayTimeUpperLimited, iviTimeInSeconds);
	                Dwell += StepSize;
                    Count += 2;
                }
                // Dwell restarts at 1 for steps of 0.2 below 6: 5.8, 5.6 and so on until a dip of
                // 0 has been written, 30 dips in all. 5.8 therefore appears twice, and the total
                // is 1 + 16 + 60 = 77 segments.
                Dwell = 1.0;
	            while ( StartAmplitude2 > 0.0 && Count < 99) {
                    StartAmplitude2 = 6.0 - Dwell * 0.2;
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude2, StartAmplitude2, DelayTimeUnlimited, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude1, StartAmplitude1, DelayTimeUpperLimited, iviTimeInSeconds);
			        Dwell += StepSize;
                    Count += 2;
                }
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence; 

                /* 
                 * // E.10. Noise voltage
                 * use arbitrary sequence
                 * 11V hold, then drops to 0V of growing length
                */
            case AutomotiveTest.LV124_E10: 
                // The level alternates between 11, held for 10 s, and drops to 0 whose length
                // grows group by group.
                Dwell = 1.0;
                Count = 1;
                StartAmplitude = 11;
                EndAmplitude = 0.0;
                uint DelayTimeUnlimited1 = 10 * 1000 * 1000;
                uint Delay;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                // Ten drops of a fixed 100 µs each.
                for (i=0;i<10;i++)
                {
                    Delay = 100;
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Delay, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                    Count += 2;
                }
                // The later groups start at i = 1, so each begins just above the previous group's
                // last value: 200 to 1000, 2000 to 10,000, 20,000 to 100,000 and 200,000 to
                // 1,000,000 µs. With the first group that makes 10 + 4 × 9 = 46 drops, each
                // followed by 10 s at 11. Adding the opening hold gives 93 segments.
                for (i = 1;i<10;i++)
                {
                    Delay = (uint)(100 + 100 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Delay, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                    Count += 2;
                }
                for ( i=1;i<10;i++)
                {
                    Delay = (uint)(1000 + 1000 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Delay, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                    Count += 2;
                }
                for ( i=1;i<10;i++)
                {
                    Delay = (uint)(10000 + 10000 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Delay, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                    Count += 2;
                }
                for ( i=1;i<10;i++)
                {
                    Delay = (uint)(100000 + 100000 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Delay, iviTimeInSeconds);
					SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                    Count += 2;
                }
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence; 

            case AutomotiveTest.LV124_E11_Cold_Start_Normal: // Cold temperature & Normal
                // The levels are 11 before and after, a drop to 4.5, then 7.5.
                StartAmplitude = 11;
                EndAmplitude = 4.5;
                EndAmplitude2 = 7.5;
                // Holds of 2 s, 19 ms and 10 s; ramps of 1 ms, 50 ms and 100 ms.
                uint DelayTimeUpperLimited1 = 2000 * 1000;
                uint DelayTimeUpperLimited2 = 19 * 1000;
                uint DelayTimeUpperLimited3 = 10 * 1000 * 1000;
                uint DelayTimeTransition1 = 1 * 1000;
                DelayTimeTransition2 = 50 * 1000;
                DelayTimeTransition3 = 100 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Six segments: 2 s at 11, a 1 ms drop to 4.5, 19 ms there, a 50 ms rise to 7.5,
                // 10 s at 7.5 and a 100 ms return to 11, with no closing hold.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude2, DelayTimeTransition2, iviTimeInSeconds);
                // Only this segment sets the amplitude pair to 1 and the frequency pair to 2 on
                // top of the 7.5 offset; phase stays 0.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 1, 1, 2, 2, 0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited3, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeTransition3, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;
                
            case AutomotiveTest.LV124_E11_Cold_Start_Severe: // Cold Temperature & Severe
                // The levels are 11, a deeper drop to 3.2, an intermediate 5, then 7.
                StartAmplitude = 11;
                EndAmplitude = 3.2;
                EndAmplitude2 = 7;
                EndAmplitude3 = 5;
                DelayTimeUpperLimited1 = 2000 * 1000;
                DelayTimeUpperLimited2 = 19 * 1000;
                DelayTimeUpperLimited3 = 10 * 1000 * 1000;
                DelayTimeTransition1 = 1 * 1000;
                DelayTimeTransition2 = 50 * 1000;
                DelayTimeTransition3 = 100 * 1000;
                // The hold at 5, 329 ms.
                uint DelayTimeShort1 = 329 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Eight segments: 2 s at 11, a 1 ms drop to 3.2, 19 ms there, 1 ms up to 5, 329 ms
                // there, 50 ms to 7, 10 s at 7 with the same 1 and 2 overlay as the normal case,
                // and 100 ms back to 11.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude3, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude3, DelayTimeShort1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude2, DelayTimeTransition2, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 1, 1, 2, 2, 0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited3, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeTransition3, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;
                
            case AutomotiveTest.LV124_E11_Hot_Start_Short: // hot start & short cranking pulse
                // The levels are 11, a drop to 7, then 8 and 9 on the way back.
                StartAmplitude = 11;
                EndAmplitude = 7;
                EndAmplitude2 = 9;
                EndAmplitude3 = 8;
                DelayTimeUpperLimited1 = 5000 * 1000;
                DelayTimeUpperLimited2 = 15 * 1000;
                DelayTimeUpperLimited3 = 240 * 1000;
                DelayTimeTransition1 = 600 * 1000;
                DelayTimeTransition2 = 1 * 1000;
                DelayTimeTransition3 = 70 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Eight segments: 5 s at 11, a 1 ms drop to 7, 15 ms there, 70 ms to 8, 240 ms
                // there, 70 ms to 9, 600 ms at 9 and 1 ms back to 11. The 600 ms hold reuses
                // DelayTimeTransition1, and the 1 ms moves use DelayTimeTransition2.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition2, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude3, DelayTimeTransition3, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude3, DelayTimeUpperLimited3, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude3, EndAmplitude2, DelayTimeTransition3, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeTransition2, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV124_E12_TestCase_1:
                // These first two assignments are replaced below; the levels become 11.8 and 15.0
                // less this case's offset from ArrayForE12.
                StartAmplitude = 11.8;
                EndAmplitude = 15;
                
                int loopCount = 0;
                // Offset 0.0 keeps 11.8 and 15.0.
                StartAmplitude = 11.8 - ArrayForE12[loopCount];
                EndAmplitude = 15.0 - ArrayForE12[loopCount];
                DelayTimeUnlimited1 = 2 * 1000 * 1000;
                DelayTimeTransition1 = 300 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                // Four segments: a 300 ms ramp up, a 2 s hold, a 300 ms ramp down and a 2 s hold,
                // so the list starts with the ramp rather than a hold. DelayTimeUnlimited1 and
                // DelayTimeTransition1 were declared in the E10 and E11 cases.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV124_E12_TestCase_2:
                StartAmplitude = 11.8;
                EndAmplitude = 15;
                // loopCount comes from the previous case's declaration. Offset 0.7 gives 11.1 and
                // 14.3.
                loopCount = 1;
                StartAmplitude = 11.8 - ArrayForE12[loopCount];
                EndAmplitude = 15.0 - ArrayForE12[loopCount];
                DelayTimeUnlimited1 = 2 * 1000 * 1000;
                DelayTimeTransition1 = 300 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV124_E12_TestCase_3:
                StartAmplitude = 11.8;
                EndAmplitude = 15;
                // Offset 2.0 gives 9.8 and 13.0, and the four segments repeat case 1's timing.
                loopCount = 2;
                StartAmplitude = 11.8 - ArrayForE12[loopCount];
                EndAmplitude = 15.0 - ArrayForE12[loopCount];
                DelayTimeUnlimited1 = 2 * 1000 * 1000;
                DelayTimeTransition1 = 300 * 1000;
                SequenceArray = new ArbitrarySequence[SequenceNumber[ (int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition1, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited1, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;


            // LV124 tests without a case of their own fall out of the switch to CalculationError.
            default:
                break;
        }
    }
    catch (Exception)
    {
        // Exceptions from array allocation, from table indexing, or from writing past the segment
        // array or the 4000-slot manual buffer all end here.
        return AutomotiveResult.MethodFault;
    }
    
    return AutomotiveResult.CalculationError;    
}
// LV 148 Profile E - Test pulses for 48 V models, operating mode E 

private AutomotiveResult setupLV148Curve(ref AutomotiveOutput output, ref AutomotiveInput input, bool iviTimeInSeconds)
{
    // Builds the LV148 profiles. Cases that use the shared two-row E tables fix idx at 1 and read
    // the second row, and the rest use their own tables or literals. Durations and return codes
    // follow setupLV124Curve. Here the manual write position is ManualSequenceArrayIndex, and loop
    // counters are declared per loop.
    ArbitrarySequence[] SequenceArray;
    ManualSequence[] UserSequenceArray;
    int SequenceArrayIndex = 0;
    // The running write position in the manual list, carried across all the loops of a case and
    // finally stored as UserSequenceCount. Some loops compare it directly with a point count, so
    // its starting value decides how many points those loops write.
    int ManualSequenceArrayIndex = 0;
    double StartAmplitude, EndAmplitude, EndAmplitude2, EndAmplitude3, EndAmplitude4;
    uint DelayTimeUnlimited, DelayTimeUpperLimited, DelayTimeUpperLimited2, DelayTimeTransition;
    uint DelayTimeTransition2, DelayTimeTransition3, Hold;
    // The same multiplier as in setupLV124Curve: manual times computed in seconds are stored
    // unchanged when iviTimeInSeconds is true and multiplied by 1,000,000 otherwise.
    uint TimeInSeconds;
    if (iviTimeInSeconds)
    {
        TimeInSeconds = 1;
    }
    else
    {
        TimeInSeconds = (1000 * 1000);
    }

    /*
     *  Amplitude time table for LV 148
	 *  Profile E - Test pulses for 48 V models, operating mode E 
	 * 
	 * E48-01a     Low temperature cold start  
	 * 
	 * E48-02      Continuous operation  
	 * 
	 * E48-03      Low temperature warm state  
	 * 
	 * E48-04      Normal temperature warm state  
	 * 
	 * E48-06a     mixed Load dump  
	 * E48-06b     Under-voltage Load dump  
	 * E48-06c     RUN Under-voltage Load dump  
	 * 
	 * E48-07      Temporary and regular operating voltages  
	 * 
	 * E48-08_1    Strong charging ripple  
	 * E48-08_2    Strong charging rings  
	 *  
	 * E48-09      Low-voltage ripple   
	 * 
	 * E48-10      Charge acceptance and charging current  
	 * 
	 * E48-15     IDLE Voltage level 
	 * E48-16     Load reduction  
	 * E48-17     Open circuit load reduction  
	 * E48-18     Switch-off accident 
	 * E48-19     Switch-off regenerative voltage  
	 * 
	*/

    // Arbitrary Sequence
    try
    {
        switch (input.Test)
        {
            case AutomotiveTest.LV148_E48_01a:
                // idx is fixed at 1, which gives 48 and 60, and only the else branch below runs.
                int idx = 1;
                StartAmplitude = Array_E_01_E48_01a[idx, 0];
                EndAmplitude = Array_E_01_E48_01a[idx, 1];
                
                DelayTimeUnlimited = (uint)(1 * 1000 * 1000);
                // The u suffixes keep 3,600,000,000 in uint range; as an int constant it would
                // exceed 2,147,483,647 and not compile.
                DelayTimeUpperLimited = 3600u * 1000u * 1000u;
                
                if(idx == 0)
                {
                    DelayTimeTransition = (uint) (10 * 1000);
                } else {
                    DelayTimeTransition = (uint) (100 * 1000);
                }
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Five segments: 1 s at 48, 100 ms to 60, 3600 s there, 100 ms back and 1 s at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_02:
                idx = 1;
	            // Row 1 gives Start 48, End 58 and End2 70.
	            StartAmplitude = Array_E_02_E48_02[idx,0];
	            EndAmplitude = Array_E_02_E48_02[idx,1];
	            EndAmplitude2 = Array_E_02_E48_02[idx,2];
                
                DelayTimeUnlimited = (uint) (100 * 1000);	
	            DelayTimeTransition = (uint) (40 * 1000);	
	            DelayTimeUpperLimited = (uint) (600 * 1000);	
	            DelayTimeTransition2 = (uint) (1 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Seven segments: 100 ms at 48, a 1 ms jump to 70, 40 ms there with
                // DelayTimeTransition used as a hold, 1 ms down to 58, 600 ms there, 1 ms to 48,
                // then a literal 2,500,000 µs (2.5 s).
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude2, DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude2,EndAmplitude2, DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude2,EndAmplitude,DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude,EndAmplitude,DelayTimeUpperLimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude,StartAmplitude,DelayTimeTransition2, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, 2500 * 1000, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_03:
	            idx = 1;
		        // Row 1 gives Start 24 and End 36.
		        StartAmplitude = Array_E_03_E48_03[idx,0];
	            EndAmplitude = Array_E_03_E48_03[idx,1];

	            DelayTimeUnlimited = (uint) (60 * 1000 * 1000);
                DelayTimeUpperLimited = (uint) (500 * 1000);	
		        DelayTimeTransition2 = (uint) (2000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Five segments: 60 s at 36, a 2 ms fall to 24, 500 ms there, a 2 ms rise and 500
                // ms at 36.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition2, iviTimeInSeconds );      
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_04:
            // Normal temperature warm state

	            idx = 1;
		        // Row 1 gives 52 and 54; with idx fixed at 1 the transition is 100 ms.
		        StartAmplitude = Array_E_04_E48_04[idx,0];
	            EndAmplitude = Array_E_04_E48_04[idx,1];
	            DelayTimeUnlimited = (uint) (60 * 1000 * 1000);	
                if (idx == 0)
                {
                    DelayTimeTransition = (uint)(10 * 1000);
                } else {
                    DelayTimeTransition = (uint)(100 * 1000);
                }
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Five segments: 60 s at 52, 100 ms to 54, 60 s there, 100 ms back and 60 s at 52.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0,EndAmplitude,EndAmplitude,DelayTimeUnlimited, iviTimeInSeconds );              
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude,  DelayTimeUnlimited, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

                /*
                 * E48_06a   mixed Load dump
                 * arbitrary sequence and manual sequence
                 */
            case AutomotiveTest.LV148_E48_06a:
	            idx = 1;
		        // Row 1 gives Start 0, End 36 and End2 52.
		        StartAmplitude = Array_E_07_E48_06a[idx, 0];
	            EndAmplitude = Array_E_07_E48_06a[idx, 1];
	            EndAmplitude2 = Array_E_07_E48_06a[idx, 2];
                uint Stop = (uint) (500 * 1000);
                // The slope divisor here is 2.0, against 0.5 in LV124 E07. (52 − 36) / 2 × 60 ×
                // 1,000,000 = 480,000,000 µs, which is 480 s, and 36 / 2 × 60 × 1,000,000 =
                // 1,080,000,000 µs, which is 1080 s.
                uint Slope1Time = (uint) ((EndAmplitude2 - EndAmplitude) / 2.0 * 1.0 * 60.0 * 1000.0 * 1000.0);
                uint Slope2Time = (uint) (EndAmplitude / 2.0 * 1.0 * 60.0 * 1000.0 * 1000.0);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Six segments: a 480 s ramp from 52 to 36, 0.5 s at 36, 1080 s down to 0, 1080 s
                // back to 36, 0.5 s at 36 and 480 s up to 52.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude, Slope1Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Stop, iviTimeInSeconds );  
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, Slope2Time, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, Slope2Time, iviTimeInSeconds );            
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, Stop, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude2, Slope1Time, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;

                // Declared here and reused by E48_06b and E48_07 through the shared switch scope.
                double stopTime;

                stopTime = Stop / (1.0 * 1000.0 * 1000.0);
                Slope1Time /= (1000 * 1000);
                Slope2Time /= (1000 * 1000); 
                UserSequenceArray = new ManualSequence[MANUAL_SEQUENCE_BUFFER_SIZE];
                // This list steps by a literal 0.05 rather than MANUAL_SEQUENCE_VOLTAGE_STEPS. e1
                // = 16 / 0.05 ≈ 320 points of 480 / 320 = 1.5 s each, running from 52.00 down to
                // 36.05.
                double e1 = (EndAmplitude2 - EndAmplitude) / 0.05;
                double PointTime22 = Slope1Time / e1;
                for (int i = 0; i < e1; i++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude2 - i * 0.05;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                    ManualSequenceArrayIndex++;
                }
                // Slot 320 holds 36 for 0.5 s.
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // e1 = 36 / 0.05 ≈ 720, so PointTime22 = 1080 / 720 = 1.5 s.
                e1 = EndAmplitude / 0.05;
                PointTime22 = Slope2Time / e1;
                // The value uses the write position, not i. The first pass gives 52 − 321 × 0.05 =
                // 35.95 and the last gives 52 − 1040 × 0.05 = 0.00.
                for (int i = 0; i < e1; i++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude2 - ManualSequenceArrayIndex * 0.05;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                    ManualSequenceArrayIndex++;
                }
                // Starting at 1 avoids a second 0 point; this loop writes 0.05 up to 35.95, 719
                // points.
                for (int i = 1; i < e1; i++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = i * 0.05;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                    ManualSequenceArrayIndex++;

                }
                // Slot 1760 holds 36 for 0.5 s.
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // This loop writes 36.05 up to 52.00 in 320 points, still 1.5 s each from the leg
                // down to 0. The list ends with 2081 points.
                e1 = (EndAmplitude2 - EndAmplitude) / 0.05;
                for (int i = 1; i <= e1; i++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude + i * 0.05;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                    ManualSequenceArrayIndex++;
                }
                output.UserSequence = UserSequenceArray;
                output.UserSequenceCount = (short)ManualSequenceArrayIndex;
                return AutomotiveResult.ReturnManualSequence;

                 // E48_06b   Under-voltage Load dump
            case AutomotiveTest.LV148_E48_06b:
                   
                // Start 20, End 36 and End2 52; this profile only descends.
                StartAmplitude = Array_E48_06b[0];
                EndAmplitude = Array_E48_06b[1];
                EndAmplitude2 = Array_E48_06b[2];
                // A 100 ms lead-in, 60 s holds and 480 s ramps.
                DelayTimeUpperLimited = (uint) (100 * 1000);	
                DelayTimeUnlimited = (uint) (60 * 1000 * 1000);	
                DelayTimeUpperLimited2 = (uint) (60 * 1000 * 1000);	
                DelayTimeTransition = (uint) (480 * 1000 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Six segments: 100 ms at 52, a 480 s ramp to 36, 60 s there, a 480 s ramp to 20,
                // 60 s there, then 63 s at 0, with both offsets given as literal zeros.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited, iviTimeInSeconds );      
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2,EndAmplitude,DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude,EndAmplitude,DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds );       
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, 0, 0 ,  63 * 1000 * 1000, iviTimeInSeconds );                // To end    
                output.Sequence = SequenceArray;

                // The first manual point holds 52 for 0.1 s, and integer division turns
                // DelayTimeTransition into 480 whole seconds.
                stopTime = DelayTimeUpperLimited / (1.0 * 1000.0 * 1000.0);
                DelayTimeTransition /= (1 * 1000 * 1000);
                ManualSequenceArrayIndex = 0;
                UserSequenceArray = new ManualSequence[MANUAL_SEQUENCE_BUFFER_SIZE];
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude2;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // e1 = (52 − 36) / 0.01 ≈ 1600, so PointTime22 = 480 / 1600 = 0.3 s.
                e1 = (EndAmplitude2 - EndAmplitude) / MANUAL_SEQUENCE_VOLTAGE_STEPS; 
                PointTime22 = DelayTimeTransition / e1; 
                // The write position is compared directly with e1 and already stands at 1, so slot
                // 0's 52 point counts as the first of the 1600 steps. Slots 1 to 1599 give 51.99
                // down to 36.01.
                for (; ManualSequenceArrayIndex < e1; ManualSequenceArrayIndex++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude2 - ManualSequenceArrayIndex * MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                }
                // Slot 1600 holds 36 for 60 s.
                stopTime = DelayTimeUnlimited / (1.0 * 1000.0 * 1000.0);
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // e1 = (36 − 20) / 0.01 ≈ 1600, again 0.3 s per point.
                e1 = (EndAmplitude - StartAmplitude) / MANUAL_SEQUENCE_VOLTAGE_STEPS; 
                PointTime22 = DelayTimeTransition / e1; 
                // The values keep counting down from 52 by write position: 52 − 1601 × 0.01 =
                // 35.99, down to 52 − 3200 × 0.01 = 20.00.
                for (int i = 0; i < e1; i++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude2 - ManualSequenceArrayIndex * MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                    ManualSequenceArrayIndex++;
                }
                // Slot 3201 holds 20 for 60 s and slot 3202 holds 0, leaving 3203 points.
                stopTime = DelayTimeUpperLimited2 / (1.0 * 1000.0 * 1000.0);
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = StartAmplitude;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;
     
                stopTime = 63.0; // 63 seconds at 0V
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = 0;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                output.UserSequence = UserSequenceArray;
                output.UserSequenceCount = (short) ManualSequenceArrayIndex;
                return AutomotiveResult.ReturnManualSequence;
            
                // E48_06c    RUN Under-voltage Load dump
            case AutomotiveTest.LV148_E48_06c:
                // Start 0, End 20 and End2 48.
                StartAmplitude = Array_E48_06c[0];
                EndAmplitude = Array_E48_06c[1];
                EndAmplitude2 = Array_E48_06c[2];
                // 100 ms holds, 300 ms steps, a 60 s hold with an overlay and an 840 s ramp. 840 ×
                // 1000 × 1000 = 840,000,000 still fits int.
                DelayTimeUnlimited = (uint) (100 * 1000);	    
                DelayTimeTransition = (uint) (60 * 1000 * 1000);	
                DelayTimeTransition2 = (uint) (300 * 1000);	
                DelayTimeTransition3 = (uint) (840 * 1000 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Six segments: 100 ms at 0, a 300 ms rise to 48, 60 s at 48 with amplitude 3 and
                // frequency 10000 set on top, a 300 ms fall to 20, an 840 s ramp back to 48 and
                // 100 ms there. No manual list is built for this test.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude2,DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],3,3,10000,10000,0,EndAmplitude2,EndAmplitude2,DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude2,EndAmplitude,DelayTimeTransition2, iviTimeInSeconds );           
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude,EndAmplitude2,DelayTimeTransition3, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0,EndAmplitude2,EndAmplitude2,DelayTimeUnlimited, iviTimeInSeconds );                 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

                // E48_07   Temporary and regular operating voltages
            case AutomotiveTest.LV148_E48_07:
                
                // Start 0, End 20, End2 36, End3 48 and End4 52.
                StartAmplitude = Array_E48_07[0];
                EndAmplitude = Array_E48_07[1];
                EndAmplitude2 = Array_E48_07[2];
                EndAmplitude3 = Array_E48_07[3];
                EndAmplitude4 = Array_E48_07[4];
                // Durations of 100 ms, 303 s, 60 s, 480 s and 300 s.
                DelayTimeUnlimited = (uint) (100 * 1000);	
                DelayTimeTransition = (uint) (303 * 1000 * 1000);	
                DelayTimeTransition2 = (uint) (60 * 1000 * 1000);	
                DelayTimeTransition3 = (uint) (480 * 1000 * 1000);	
                uint DelayTimeTransition4 = (uint) (300 * 1000 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Nine segments: 100 ms at 52, 480 s down to 36, 60 s there, 480 s down to 20, 60
                // s there, a 100 ms drop to 0, 303 s at 0, a 300 s ramp to 48 and 100 ms at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude4, EndAmplitude4, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude4, EndAmplitude2,  DelayTimeTransition3, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2,  DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2,EndAmplitude, DelayTimeTransition3, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeTransition, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude3, DelayTimeTransition4, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude3,EndAmplitude3, DelayTimeUnlimited, iviTimeInSeconds );                //To end       
                output.Sequence = SequenceArray;

                // SlopeTime is the 480 s ramp in whole seconds and serves both manual descents.
                stopTime = DelayTimeUnlimited / (1.0 * 1000.0 * 1000.0);
                uint SlopeTime = DelayTimeTransition3 / (1000 * 1000);
                ManualSequenceArrayIndex = 0;
                UserSequenceArray = new ManualSequence[MANUAL_SEQUENCE_BUFFER_SIZE];
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude4;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // e1 = (52 − 36) / 0.01 ≈ 1600, so PointTime22 = 480 / 1600 = 0.3 s.
                e1 = (EndAmplitude4 - EndAmplitude2) / MANUAL_SEQUENCE_VOLTAGE_STEPS;
                PointTime22 = SlopeTime / e1; 
                // As in E48_06b, the write position is the loop variable, so slot 0's 52 point
                // counts as the first step. Slots 1 to 1599 give 51.99 down to 36.01.
                for (; ManualSequenceArrayIndex < e1; ManualSequenceArrayIndex++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude4 - ManualSequenceArrayIndex *  MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                }
                // Slot 1600 holds 36 for 60 s.
                stopTime = DelayTimeTransition2 / (1.0 * 1000.0 * 1000.0);
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude2;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                e1 = (EndAmplitude2 - EndAmplitude) / MANUAL_SEQUENCE_VOLTAGE_STEPS;
                PointTime22 = SlopeTime / e1; 
                // Slots 1601 to 3200 give 35.99 down to 20.00, 0.3 s each.
                for (int i = 0; i < e1; i++)
                {
                    UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude4 - ManualSequenceArrayIndex * MANUAL_SEQUENCE_VOLTAGE_STEPS;
                    UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                    ManualSequenceArrayIndex++;
                }
                // Slot 3201 holds 20 for 60 s.
                stopTime = DelayTimeTransition2 / (1.0 * 1000.0 * 1000.0);
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // Slot 3202 holds 0 for 303 s, taken from DelayTimeTransition.
                stopTime = DelayTimeTransition / (1.0 * 1000.0 * 1000.0);
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = StartAmplitude;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = stopTime * TimeInSeconds;
                ManualSequenceArrayIndex++;

                // The return to 48 is two points: half of End3, 24, for 0.05 s, then 48 for 0.1 s.
                // The list ends at 3205 points.
                PointTime22 = 0.05; 
                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude3 / 2.0;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = PointTime22 * TimeInSeconds;
                ManualSequenceArrayIndex++;

                UserSequenceArray[ManualSequenceArrayIndex].PointValue = EndAmplitude3;
                UserSequenceArray[ManualSequenceArrayIndex].PointTime = 0.1 * TimeInSeconds;
                ManualSequenceArrayIndex++;

                output.UserSequence = UserSequenceArray;
                output.UserSequenceCount = (short) ManualSequenceArrayIndex;
                return AutomotiveResult.ReturnManualSequence;
                 // E48_08_1   Strong charging ripple    centered on 36V drop 2V steps
            case AutomotiveTest.LV148_E48_08_1:
                // loopCount sets the dip depth, and loopCount2 counts the segments written,
                // starting at 1 for the opening hold.
                int loopCount = 1;
                int loopCount2 = 1;
                StartAmplitude = 36.0;
                Hold = (uint) (10 * 1000 * 1000);
                EndAmplitude = StartAmplitude;
                // End2 is seeded with the first dip, 34, only so that the loop test passes on
                // entry.
                EndAmplitude2 = StartAmplitude - loopCount * 2;
                DelayTimeUnlimited = (uint) (5 * 1000 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, Hold, iviTimeInSeconds );               
                // Each step dips 2 lower below 36 and holds the dip for 5 s, then returns to 36
                // for 10 s. The test sees the previous dip, so 26 passes and 24 is written before
                // the loop stops. That gives six dips, from 34 to 24, and 13 segments.
                while (EndAmplitude2 > 24 && loopCount2 < 99 )
                {   
                    EndAmplitude2 = StartAmplitude - loopCount * 2.0;
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUnlimited, iviTimeInSeconds );                
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, Hold, iviTimeInSeconds ); 
                    loopCount++;
                    loopCount2 += 2;
                }
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;
                 // E48_08_2    Strong charge ring below 24V in 0.5V steps

	            case AutomotiveTest.LV148_E48_08_2:
                loopCount = 1;
                loopCount2 = 1;
                StartAmplitude = 36.0; 
                Hold = (uint) (10 * 1000 * 1000);
                EndAmplitude = StartAmplitude;
                // Seeded at 34 only so the loop is entered; the dips themselves are computed from
                // 24.
                EndAmplitude2 = StartAmplitude - loopCount * 2.0;
                DelayTimeUnlimited = (uint) (5 * 1000 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, Hold, iviTimeInSeconds );                
                // Dips start at 23.5 and fall by 0.5 while the previous dip was above 0, so the
                // last one written is 0. That gives 48 dips and 1 + 96 = 97 segments. loopCount2
                // ends at 97, so the 99 bound is not what ends the loop.
                while (EndAmplitude2 > 0 && loopCount2 < 99 )
                {   
                    EndAmplitude2 = 24.0 - loopCount * 0.5;
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUnlimited, iviTimeInSeconds );                
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude,Hold, iviTimeInSeconds ); 
                    loopCount++;
                    loopCount2 += 2;
                }
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_09:
            
                // E48_09   Low-voltage ripple: 48V with 0V drops of growing length

                loopCount = 1;
                loopCount2 = 1;
                StartAmplitude = 48;
                EndAmplitude = 0;
                DelayTimeUnlimited = (uint)(10 * 1000 * 1000);

                SequenceArray = new ArbitrarySequence[SequenceNumber[(int)input.Test]];
                // An opening 10 s at 48; each later drop to 0 is also followed by 10 s at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                // The groups give 10 + 9 + 9 + 19 = 47 drops to 0 V, each followed by 10 s at 48
                // V, for 95 entries. The last group runs drops from 200,000 µs up to 2,000,000 µs.
                for (int i = 0; i < 10; i++)
                {
                    DelayTimeTransition = (uint)(100 + 100 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                    loopCount2 += 2;
                }
                // Each group after the first starts at i = 1, so its first drop, for example 2000
                // µs, follows the previous group's last, 1000 µs, without repeating it.
                for (int i = 1; i < 10; i++)
                {
                    DelayTimeTransition = (uint)(1000 + 1000 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                    loopCount2 += 2;
                }
                for (int i = 1; i < 10; i++)
                {
                    DelayTimeTransition = (uint)(10000 + 10000 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                    loopCount2 += 2;
                }
                for (int i = 1; i < 20; i++)
                {
                    DelayTimeTransition = (uint)(100000 + 100000 * i);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                    SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                    loopCount2 += 2;
                }
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence; 
	          
            /*
             * E48_10   Charge acceptance and charging current            
			 * E48_10 Normal     Start-up voltage 48  
			 * E48_10 Severe     Start-up voltage 40 
             */
            case AutomotiveTest.LV148_E48_10_Normal:
                // Five segments: 2 s at 48, a 1 ms drop to 24, 1 s there, 1 ms back and 2 s at 48.
                StartAmplitude = 48;
                EndAmplitude = 24;
                DelayTimeUnlimited = (uint) (2 * 1000 * 1000);
                DelayTimeUpperLimited = (uint) (1000 * 1000);
                DelayTimeTransition = (uint) (1 * 1000);	
                DelayTimeTransition2 = (uint) (70 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude,  DelayTimeTransition, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude,  DelayTimeUpperLimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,  DelayTimeTransition, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_10_Severe:
                // The same five segments as the normal case, but starting from 40.
                StartAmplitude = 40;
                EndAmplitude = 24; 
                DelayTimeUnlimited = (uint) (2 * 1000 * 1000);
                DelayTimeUpperLimited = (uint) (1000 * 1000);
                DelayTimeTransition = (uint) (1 * 1000);	
                DelayTimeTransition2 = (uint) (70 * 1000);	
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, StartAmplitude, DelayTimeTransition, iviTimeInSeconds);
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds);
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_15:
                StartAmplitude = 48;
                EndAmplitude = 36;
                EndAmplitude2 = 52;
                DelayTimeUnlimited = (uint) (100 * 1000);
                DelayTimeUpperLimited = (uint) (1000 * 1000);
                uint DelayTimeTransition5 = (uint) (1 * 1000);
                uint DelayTimeUpperLimited5 = (uint) (10 * 1000 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Seven segments: 100 ms at 48, a 1 ms drop to 36, 1 s there, a 1 s ramp to 52, 10
                // s there, 1 s back to 48 and 100 ms at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, EndAmplitude,  DelayTimeTransition5, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude, EndAmplitude2, DelayTimeUpperLimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, EndAmplitude2, StartAmplitude, DelayTimeUpperLimited,iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++], 0, 0, 0, 0, 0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds ); //To end     
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

              
            case AutomotiveTest.LV148_E48_16:
                StartAmplitude = 48;
                EndAmplitude = 54;
                EndAmplitude2 = 52;
                // EndAmplitude5 is a uint, 53 here and 25 in E48_17; it widens to double when
                // passed as an offset.
                uint EndAmplitude5 = 53;
                uint DelayTimeTransition6 = (uint) (4 * 1000 * 1000);
                uint DelayTimeTransition7 = (uint) (2 * 1000 * 1000);
                DelayTimeUnlimited = (uint) (100 * 1000);
                DelayTimeUpperLimited5 = (uint) (10 * 1000 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Nine segments: 100 ms at 48, a 4 s ramp to 54, 10 s there, 2 s to 52, 10 s
                // there, 2 s to 53, 10 s there, 2 s back to 48 and 100 ms at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                   
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude,  DelayTimeTransition6, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude,  DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude2, DelayTimeTransition7, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude5, DelayTimeTransition7, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude5, EndAmplitude5, DelayTimeUpperLimited5, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude5, StartAmplitude, DelayTimeTransition7, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds ); //To end  
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_17:
                StartAmplitude = 48;
                EndAmplitude = 24;
                EndAmplitude2 = 36;
                EndAmplitude5 = 25;
                DelayTimeUnlimited = (uint) (100 * 1000);
                DelayTimeTransition6 = (uint) (4 * 1000 * 1000);
                DelayTimeTransition7 = (uint) (2 * 1000 * 1000);
                DelayTimeUpperLimited5 = (uint) (10 * 1000 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Nine segments: 100 ms at 48, 2 s down to 24, 10 s there, 4 s up to 36, 10 s
                // there, 2 s down to 25, 10 s there, 2 s back to 48 and 100 ms at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeTransition7, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude2, DelayTimeTransition6, iviTimeInSeconds );               
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude5, DelayTimeTransition7, iviTimeInSeconds );                 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude5, EndAmplitude5, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude5, StartAmplitude, DelayTimeTransition7, iviTimeInSeconds );
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds ); //To end     
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_18:
                StartAmplitude = 48;
                EndAmplitude = 58;
                EndAmplitude2 = 53;
                DelayTimeUnlimited = (uint) (100 * 1000);
                DelayTimeUpperLimited2 = (uint) (1000 * 1000);	
                DelayTimeUpperLimited = (uint) (2000 * 1000);
                DelayTimeTransition2 = (uint) (10 * 1000);		
                DelayTimeTransition3 = (uint) (1 * 1000);
                DelayTimeUpperLimited5 = (uint) (10 * 1000 * 1000);
                uint DelayTimeUpperLimited6 = (uint) (5 * 1000 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Thirteen segments in two bursts. The first: 100 ms at 48, 10 ms to 58, 1 s
                // there, 1 s to 53, 10 s there, 1 ms back to 58, 2 s there, 1 s to 48 and 5 s at
                // 48. The second: a 10 s ramp to 58, 2 s there, a 10 s ramp back to 48 and 100 ms
                // at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );               
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude2, DelayTimeUpperLimited2, iviTimeInSeconds );              
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude, DelayTimeTransition3, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds );               
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited6, iviTimeInSeconds );                 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeUpperLimited5, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds ); 
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            case AutomotiveTest.LV148_E48_19:
                StartAmplitude = 48;
                EndAmplitude = 20;
                EndAmplitude2 = 30;
                DelayTimeUnlimited = (uint) (100 * 1000);
                DelayTimeUpperLimited2 = (uint) (1000 * 1000);	
                DelayTimeUpperLimited = (uint) (2000 * 1000);
                DelayTimeTransition2 = (uint) (10 * 1000);
                DelayTimeTransition3 = (uint) (1 * 1000);
                DelayTimeUpperLimited5 = (uint) (10 * 1000 * 1000);		
                DelayTimeUpperLimited6 = (uint) (5 * 1000 * 1000);
                SequenceArray = new ArbitrarySequence[SequenceNumber[(int) input.Test]];
                // Thirteen segments going below 48. The first part: 100 ms at 48, 1 s to 20, 1 s
                // there, 10 ms to 30, 10 s there, 1 s back to 20, 2 s there, 1 ms to 48 and 5 s at
                // 48. The second: a 10 s ramp to 20, 2 s there, a 10 s ramp back to 48 and 100 ms
                // at 48.
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited2, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude2,  DelayTimeTransition2, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude2, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude2, EndAmplitude, DelayTimeUpperLimited2,iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude,  DelayTimeTransition3, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUpperLimited6, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, EndAmplitude, DelayTimeUpperLimited5, iviTimeInSeconds ); 
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, EndAmplitude, DelayTimeUpperLimited, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, EndAmplitude, StartAmplitude, DelayTimeUpperLimited5, iviTimeInSeconds );                
                SetupArbitrarySequence(ref SequenceArray[SequenceArrayIndex++],0,0,0,0,0, StartAmplitude, StartAmplitude, DelayTimeUnlimited, iviTimeInSeconds );                
                output.Sequence = SequenceArray;
                return AutomotiveResult.ReturnArbitrarySequence;

            // LV148 tests without a case of their own fall out of the switch to CalculationError.
            default:
                break;
        }
    }
    catch (Exception)
    {
        // Normal method errors occurred (such as out of memory). Individual
        // elements of Sequence may still be NULL.
        return AutomotiveResult.MethodFault;
    }
    
    return AutomotiveResult.CalculationError;    
}


///<summary>
/// <para>Calculates the test sequence for the selected automotive test.</para>
/// </summary>
/// <param name="output">Specifies the <see cref="AutomotiveOutput"/>.</param>
/// <param name="input">Specifies the <see cref="AutomotiveInput"/>.</param>
/// <param name="iviTimeInSeconds">Specifies the <see cref="Boolean"/>.</param>
/// <returns>Returns the <see cref="AutomotiveResult"/>.</returns>

[ZennoVex.Nimbus.DriverMethod]
    public AutomotiveResult CalculateSequence(ref AutomotiveOutput output, ref AutomotiveInput input, bool iviTimeInSeconds)
	{
	// Validates the request, fills the output's counts and dispatches to the builder for the mode.
	// Start, end, cycles and count are set to 1 before any check, so a request rejected with
	// UnknownRange, UnknownTest or UnknowMode still leaves these values in the output.
	output.SequenceStart = 1;
	output.SequenceEnd = 1;
	output.SequenceCycles = 1;
	output.SequenceNumber = 1;
	// Check parameters
    switch (input.Mode)
    {
        // Each mode accepts only its own tests, so a test listed under another mode returns
        // UnknownTest.
        case AutomotiveMode.LV123:
            switch (input.Test)
            {
                case AutomotiveTest.LV123_Range_of_unlimited_operating_capability:
                case AutomotiveTest.LV123_Range_of_upper_limited_operating_capability:
                case AutomotiveTest.LV123_Range_of_lower_limited_operating_capability:
                case AutomotiveTest.LV123_Range_of_highly_limited_operating_capability:
                    case AutomotiveTest.LV123_Overvoltage:
                    case AutomotiveTest.LV123_Undervoltage:
                    // Only LV123 checks Range, because its builder uses the range as a table row;
                    // LV124 and LV148 ignore it.
                    switch (input.Range)
                    {
                        case LV123VoltageRange.LV123_HV_1:
                        case LV123VoltageRange.LV123_HV_2a:
                        case LV123VoltageRange.LV123_HV_2b:
                        case LV123VoltageRange.LV123_HV_3:
                            // OK
                            break;  
                        default:
                            return AutomotiveResult.UnknownRange;
                    }
                    break;
                default:
                    return AutomotiveResult.UnknownTest;
            }
            break;
        case AutomotiveMode.LV124:
            switch (input.Test)
            {
                case AutomotiveTest.LV124_E01:
                case AutomotiveTest.LV124_E02:
                case AutomotiveTest.LV124_E03:
                case AutomotiveTest.LV124_E04:
                case AutomotiveTest.LV124_E05:
                case AutomotiveTest.LV124_E07:
                case AutomotiveTest.LV124_E08: 
                case AutomotiveTest.LV124_E09:
                case AutomotiveTest.LV124_E10:
                case AutomotiveTest.LV124_E11_Cold_Start_Normal:
                case AutomotiveTest.LV124_E11_Cold_Start_Severe:
                case AutomotiveTest.LV124_E11_Hot_Start_Short:
                case AutomotiveTest.LV124_E12_TestCase_1:
                case AutomotiveTest.LV124_E12_TestCase_2:
                case AutomotiveTest.LV124_E12_TestCase_3:
                    break;
                default:
                    {
                        return AutomotiveResult.UnknownTest;
                    }
            }  
            break;
        case AutomotiveMode.LV148:
            switch (input.Test)
            {
                case AutomotiveTest.LV148_E48_01a:
                case AutomotiveTest.LV148_E48_02:
                case AutomotiveTest.LV148_E48_03:
                case AutomotiveTest.LV148_E48_04:
                case AutomotiveTest.LV148_E48_06a:
                case AutomotiveTest.LV148_E48_06b:
                case AutomotiveTest.LV148_E48_06c:
		        case AutomotiveTest.LV148_E48_07: 
		        case AutomotiveTest.LV148_E48_08_1: 
			    case AutomotiveTest.LV148_E48_08_2: 
		        case AutomotiveTest.LV148_E48_09: 
                case AutomotiveTest.LV148_E48_10_Normal:
                case AutomotiveTest.LV148_E48_10_Severe:
		        case AutomotiveTest.LV148_E48_15: 
		        case AutomotiveTest.LV148_E48_16: 
		        case AutomotiveTest.LV148_E48_17: 
		        case AutomotiveTest.LV148_E48_18: 
		        case AutomotiveTest.LV148_E48_19:
                    break;
                default:
                    return AutomotiveResult.UnknownTest;
            }
            break;
        default:
            return AutomotiveResult.UnknowMode;
    }
    // Arbitrary Sequence
    try
    {
        // Both tables are indexed by the test's integer value and hold 39 entries each, so a test
        // value outside 0 to 38 throws and comes back as MethodFault.
        output.SequenceCycles = SequenceCycles[(int) input.Test];
    
        output.SequenceNumber = SequenceNumber[(int) input.Test];
        // SequenceEnd becomes the segment count, the same number each builder uses to size its
        // array, while SequenceStart stays at 1.
        output.SequenceEnd = output.SequenceNumber;
        // A placeholder of that length. Each builder replaces it with its own array, and the
        // placeholder stays in the output when a builder returns before assigning one.
        ArbitrarySequence[] array = new ArbitrarySequence[output.SequenceEnd];
        output.Sequence = array;
        switch (input.Mode)
        {
            case AutomotiveMode.LV123:
                return setupLV123Curve(ref output, ref input, iviTimeInSeconds);
            case AutomotiveMode.LV124:
                return setupLV124Curve(ref output, ref input, iviTimeInSeconds);
            case AutomotiveMode.LV148:
                return setupLV148Curve(ref output, ref input, iviTimeInSeconds);
            default:
                return AutomotiveResult.CalculationError;
        }
                
    } // end try
    catch ( System.Exception )
    {
        // Catches exceptions from the table lookups or the allocation above; the builders catch
        // their own.
        return AutomotiveResult.MethodFault;
    }
}
}
}
