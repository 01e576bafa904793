/*
 * Orders date-time granularities from Year down to Tick.
 */
namespace ALTEVO.CALLAREL.Client.Extensions
{
    public enum DateTimeResolution
    {
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Second,
        Millisecond,
        Tick
    }
}
