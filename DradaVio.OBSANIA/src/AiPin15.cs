using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines the signal which is set by Pin15
    /// </summary>
    public enum AiPin15
    {
        /// <summary>
        /// Controller definition
        /// </summary>
        [Command("CONT")]
        Cont,

        /// <summary>
        /// Staus bit of "constant power"
        /// </summary>
        [Command("POW")]
        Pow
    }
}
