using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines automotive test mode
    /// </summary>
    public enum AutomotiveMode
    {
        /// <summary>
        /// LV 123
        /// </summary>
        LV123 = 0,
        
        /// <summary>
        /// LV 124
        /// </summary>
        LV124 = 1,

        /// <summary>
        /// LV 148
        /// </summary>
        LV148 = 2
    }
}
