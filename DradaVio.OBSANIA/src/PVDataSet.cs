namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Structure type containing measurement values
    /// of solar panels' V/A-curve 
    /// </summary>
    public struct PVDataSet
    {
        /// <summary>
        /// Voltage of the current V/A-curve operating point
        /// </summary>
		#pragma warning disable EZ1105
		public double Voltage { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Current of the current V/A-curve operating point
        /// </summary>
		#pragma warning disable EZ1105
		public double Current { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Power of the current V/A-curve operating point
        /// </summary>
		#pragma warning disable EZ1105
		public double Power { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Gets the U(MPP) voltage provided by the device
        /// </summary>
		#pragma warning disable EZ1105
		public double Umpp { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Gets the I(MPP) current provided by the device
        /// </summary>
		#pragma warning disable EZ1105
		public double Impp { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Gets the P(MPP) power provided by the device
        /// </summary>
		#pragma warning disable EZ1105
		public double Pmpp { get; internal set; }
        #pragma warning restore EZ1105

    }
}
