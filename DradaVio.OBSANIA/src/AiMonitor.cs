using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines monitor output value
    /// comparable to Standard command "MON" for PSI 9000
    /// </summary>
    public enum AiMonitor
    {
        /// <summary>
        /// Each member maps to its Command text. Renaming a member leaves that text unchanged.
        /// </summary>
        [Command("DEFAULT")]
        Default,

        [Command("EL")]
        El,

        [Command("PS")]
        Ps,

        [Command("ELPS")]
        ELPS,

        [Command("PSEL")]
        PSEL,

        [Command("COMBINATION")]
        Combination
    }
}
