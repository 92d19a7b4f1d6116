/// <summary>
/// Maps a grade to its number of upgrade casts and the number of skill books each cast consumes,
/// all read directly as integers.
/// </summary>
public class PetLevelUpMeta : IMeta
{
    /// <summary>
    /// 阶级
    /// </summary>
    public int Grade { get; private set; }
    /// <summary>
    /// 提升次数
    /// </summary>
    public int Cast { get; private set; }

    /// <summary>
    /// 每次消耗技能书个数
    /// </summary>
    public int SkillNum { get; private set; }
    public void Init(LitJson.JsonData jsonData)
    {
        Grade = (int) jsonData["Grade"];
        Cast = (int) jsonData["Cast"];
        SkillNum = (int) jsonData["SkillNum"];
    }
}
