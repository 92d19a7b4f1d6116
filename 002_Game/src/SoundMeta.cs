using LitJson;

/// <summary>
/// 怪物触发声音配置
/// </summary>
public class SoundMonsterMeta : IMeta
{
    /// <summary> 声音ID </summary>
    public int ID { get; private set; }

    /// <summary> 模板编号 </summary>
    public int ModelIdx { get; private set; }

    /// <summary> 类型标识（Sound.SoundMonsterType）</summary>
    public int Type { get; private set; }

    /// <summary> 声音范围 </summary>
    public string Sound { get; private set; }

    /// <summary> 同一类型中播放的概率 </summary>
    public int Probability { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        // Unlike the player table, this row has no speed column. Every listed key must be present,
        // or the cast throws.
        ID = (int)jsonData["ID"];
        ModelIdx = (int)jsonData["ModelIdx"];
        Type = (int)jsonData["Type"];
        Sound = (string)jsonData["Sound"];
        Probability = (int)jsonData["Probability"];
    }
}

/// <summary>
/// 角色触发声音配置
/// </summary>
public class SoundPlayerMeta : IMeta
{
    /// <summary> 声音ID </summary>
    public int ID { get; private set; }

    /// <summary> 职业标识（0：勇者 / 1：战神 / 2：刺客 / 3：召唤 / 4 龙战士） </summary>
    public int Job { get; private set; }

    /// <summary> 类型标识（Sound.SoundPlayerType）</summary>
    public int Type { get; private set; }

    /// <summary> 声音路径 </summary>
    public string Sound { get; private set; }

    /// <summary> 同一类型中播放的概率 </summary>
    public int Probability { get; private set; }

    /// <summary> 播放速度 </summary>
    public float SoundSpeed { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Job = (int)jsonData["Job"];
        Type = (int)jsonData["Type"];
        Sound = (string)jsonData["Sound"];
        Probability = (int)jsonData["Probability"];
        // The table stores speed times 100, so 150 plays at 1.5.
        SoundSpeed = (long)jsonData["SoundSpeed"] * 0.01f;
        // A 0 in the column is treated as speed 1, so a row left at 0 plays at normal speed rather
        // than 0.
        if (SoundSpeed == 0)
        {
            SoundSpeed = 1;
        }
    }
}
