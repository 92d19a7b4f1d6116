/// <summary>
/// Holds a pass season's start, end and claim-end times, compared against server seconds.
/// </summary>
public class PassTimeData
{
    public int startTime;
    public int endTime;
    public int getEndTime;
}
