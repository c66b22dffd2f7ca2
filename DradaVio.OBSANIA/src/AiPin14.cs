using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines the signal which is set by Pin14
    /// </summary>
    public enum AiPin14
    {
        [Command("OVP")]
        Ovp,

        [Command("OCP")]
        Ocp,

        [Command("OPP")]
        Opp,

        /// <summary>
        /// Combined signals join their names with a slash in the command text, for example OVP/OCP.
        /// </summary>
        [Command("OVP/OCP")]
        OvpOcp,

        [Command("OVP/OPP")]
        OvpOpp,

        [Command("OCP/OPP")]
        OcpOpp,

        [Command("ALL")]
        All
    }
}
