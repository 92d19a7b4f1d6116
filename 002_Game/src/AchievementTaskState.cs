/*
 * Achievement task states in order; UnFinished is 0, the default value.
 */
using LGame;

public enum AchievementTaskState
{
    UnFinished,
    Finished,
    Rewarded
}
