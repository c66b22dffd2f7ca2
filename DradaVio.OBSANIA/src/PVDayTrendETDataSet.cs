namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Structure type containing measurement values 
    /// of the solar power trend definition for electrical tests
    /// </summary>
    public struct PVDayTrendETDataSet
    {
        /// <summary>
        /// Irradiation in W/m²
        /// </summary>
		#pragma warning disable EZ1105
		public double Irradiation { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Temperatur in C
        /// </summary>
		#pragma warning disable EZ1105
		public double Temperature { get; internal set; }
        #pragma warning restore EZ1105

        /// <summary>
        /// Dwell time in seconds
        /// </summary>
		#pragma warning disable EZ1105
		public int DwellTime { get; internal set; }
        #pragma warning restore EZ1105
    }
}
