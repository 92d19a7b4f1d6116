public enum StagePassState
{
    Passed = 0,
    Upcoming = 1,
    Passing = 2,
}
