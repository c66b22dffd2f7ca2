using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines the signal which is set by Pin 6
    /// </summary>
    public enum AiPin6
    {
        /// <summary>
        /// Mixed error (ERR) signal
        /// (TYP 6 of PSI 9000)
        /// </summary>
        [Command("ALL")]
        All,

        /// <summary>
        /// Overtemperature protection (OT)
        /// </summary>
        [Command("OT")]
        OT,

        /// <summary>
        /// Phase failure detection (PF)
        /// </summary>
        [Command("PF")]
        PF,
    }
}
