/*
 * Holds one season ranking activity row. It covers ids for the activity, type, reward and reward
 * mail, a time type and value, two tab jump targets with an icon and text each, and three display
 * ints. Init reads all of them directly from JSON. It casts timetype to EnumTimeType without
 * checking that the number is a defined member.
 */
using System;
using LitJson;

public class SeasonRankingMeta : IMeta
{
    public int ID { get; private set; }

    public int ActivityId { get; private set; }

    public int Type { get; private set; }

    public int RewardId { get; private set; }

    public int RewardMailId { get; private set; }

    public EnumTimeType timetype { get; private set; }

    public string timevalue { get; private set; }

    // 标签1跳转
    public int Jump1 { get; private set; }

    /// <summary>
    /// JumpIcon1 and JumpText1 go with Jump1, and the 2-suffixed fields form the second tab in the
    /// same way.
    /// </summary>
    public string JumpIcon1 { get; private set; }

    public string JumpText1 { get; private set; }

    // 标签2跳转
    public int Jump2 { get; private set; }

    public string JumpIcon2 { get; private set; }

    public string JumpText2 { get; private set; }

    /// <summary>
    /// PetDisplay, IconDisplay and TitleDisplay are copied as plain ints, and Init gives them no
    /// special meaning.
    /// </summary>
    public int PetDisplay { get; private set; }

    public int IconDisplay { get; private set; }

    public int TitleDisplay { get; private set; }

    public void Init(JsonData jsonData) {
        ID = (int) jsonData["ID"];
        ActivityId = (int) jsonData["ActivityId"];
        Type = (int) jsonData["Type"];
        RewardId = (int) jsonData["RewardId"];
        RewardMailId = (int) jsonData["RewardMailId"];
        timetype = (EnumTimeType) (int) jsonData["timetype"];
        timevalue = (string) jsonData["timevalue"];
        Jump1 = (int) jsonData["Jump1"];
        JumpIcon1 = (string) jsonData["JumpIcon1"];
        JumpText1 = (string) jsonData["JumpText1"];
        Jump2 = (int) jsonData["Jump2"];
        JumpIcon2 = (string) jsonData["JumpIcon2"];
        JumpText2 = (string) jsonData["JumpText2"];
        PetDisplay = (int) jsonData["PetDisplay"];
        IconDisplay = (int) jsonData["IconDisplay"];
        TitleDisplay = (int) jsonData["TitleDisplay"];
    }
}
