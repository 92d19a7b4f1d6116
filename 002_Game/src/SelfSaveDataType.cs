/*
 * Category ids for locally saved data, numbered 1 through 7.
 */
using UnityEngine;

public enum SelfSaveDataType
{
    Guide = 1,

    Skill = 2,
    
    Item = 3,

    SkillInterval = 4, //技能、战斗间隔值
    
    ACMonsterRefreshIgnore = 5,//本地覆盖服务器主场忽略值

    LockEquip = 6,

    LockItem = 7,
}
