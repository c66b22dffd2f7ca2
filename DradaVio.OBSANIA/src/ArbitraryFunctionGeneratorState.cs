using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Describes the state of
    /// Arbitrary Function Generator
    /// </summary>
    public enum ArbitraryFunctionGeneratorState
    {
        /// <summary>
        /// The member names differ from the command text: Running maps to RUN, Stopped to STOP.
        /// </summary>
        [Command("RUN")]
        Running,

        [Command("STOP")]
        Stopped
    }
}
