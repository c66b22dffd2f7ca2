namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Structure type containing measurement values 
    /// of the solar power trend definition for UI tests
    /// </summary>
	public struct PVDayTrendUIDataSet
    {
        /// <summary>
        /// MPP voltage in V
        /// </summary>
		#pragma warning disable EZ1105
		public double Umpp { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// MPP current in A
        /// </summary>
		#pragma warning disable EZ1105
		public double Impp { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Dwell time in s
        /// </summary>
		#pragma warning disable EZ1105
		public int DwellTime { get; internal set; }
        #pragma warning restore EZ1105

    }
}
