/// <summary>
/// A rank tier's state as StageView hands it to BattleTaskItem (1 passed, 2 current, 3 upcoming), the numbers of
/// StageModule.TaskPassState.
/// </summary>
public enum StagePassState
{
    Passed = StageModule.TaskPassState.Passed,
    Upcoming = StageModule.TaskPassState.PassWill,
    Passing = StageModule.TaskPassState.Passing,
}
