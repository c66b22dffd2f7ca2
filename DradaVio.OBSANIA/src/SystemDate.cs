/*
 * Carries a calendar date in separate fields: day and month each fit in a byte, the year is an
 * int, and no value is checked.
 */
namespace DradaVio.OBSANIA
{
    /// <summary>
    /// Structure representing date information
    /// </summary>
	public struct SystemDate
    {
		#pragma warning disable EZ1105
		public byte Day { get; set; }
        #pragma warning restore EZ1105

		#pragma warning disable EZ1105
		public byte Month { get; set; }
        #pragma warning restore EZ1105

		#pragma warning disable EZ1105
		public int Year { get; set; }
        #pragma warning restore EZ1105
    }
}
