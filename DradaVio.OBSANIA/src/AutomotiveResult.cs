using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Defines automotive query result
    /// </summary>
    public enum AutomotiveResult
    {
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        CalculationError      = 0,
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        UnknowMode            = 1,
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        UnknownTest           = 2,
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        MethodFault           = 3,
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        UnknownRange          = 4,
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        ReturnArbitrarySequence = 6,
        /// <summary><see cref="AutomotiveResult"/> Enumeration Value</summary>
        ReturnManualSequence    = 7
    }
}
