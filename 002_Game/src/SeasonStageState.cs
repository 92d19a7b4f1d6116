public enum SeasonStageState
{
    /// <summary>
    /// Pass is 0, so an unset SeasonStageState reads as Pass.
    /// </summary>
    Pass = 0,       //通过
    During = 1,     //进行中
    Next = 2,       //未开启
}
