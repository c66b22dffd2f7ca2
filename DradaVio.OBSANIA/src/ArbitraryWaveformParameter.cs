using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Describes possible parameters for 
    /// Arbitrary Waveform functions
    /// </summary>
    public enum ArbitraryWaveformParameter
    {
        /// <summary>
        /// These members carry no Command attribute. Their values follow declaration order, from 0
        /// through 7.
        /// </summary>
        StartACLevel,

        EndACLevel,

        StartFrequency,

        EndFrequency,

        StartAngle,

        StartDCLevel,

        EndDCLevel,

        Duration
    }
}
