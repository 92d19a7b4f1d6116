/// <summary>
/// Begin and end stamps for one stage, filled by InitStageTime.
/// </summary>
public class StageTime
{
    public int begainTime;
    public int endTime;

    public StageTime(int begainTime, int endTime)
    {
        this.begainTime = begainTime;
        this.endTime = endTime;
    }
}
