using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Describes the form of logical non-switched pin
    /// </summary>
    public enum AnalogLineSense
    {
        /// <summary>
        /// The command text differs from the member names only in letter case.
        /// </summary>
        [Command("NORMAL")]
        Normal,

        [Command("INVERTED")]
        Inverted
    }
}
