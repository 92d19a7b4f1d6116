/// <summary>
/// A pass task's Geted value: BattlePassData sets Complete when its reward is taken, and the mission views
/// read Geted == 1 (and Geted > 0) as taken.
/// </summary>
public enum PassTaskStatus
{
    Complete = 1,
}
