/*
 * Carries a time of day as hours, minutes and seconds, each held in its own byte field with plain
 * get and set accessors.
 */
namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Structure representing time information
    /// </summary>
	public struct SystemTime
    {
		#pragma warning disable EZ1105
		public byte Hours { get; set; }
        #pragma warning restore EZ1105

		#pragma warning disable EZ1105
		public byte Minutes { get; set; }
        #pragma warning restore EZ1105

		#pragma warning disable EZ1105
		public byte Seconds { get; set; }
        #pragma warning restore EZ1105
    }
}
