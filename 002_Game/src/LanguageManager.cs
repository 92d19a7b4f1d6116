/*
 * Looks up localized strings in LanguageText.dictText by key and optionally formats them,
 * returning an empty string whenever the key is missing. The GetZFormat overloads format through
 * GameFramework.zstring and call Intern on the result, while GetFormat uses string.Format.
 * ConvertNum abbreviates large numbers with 万, 亿 and 兆 units. FormatLangTextWithParams fills a
 * template from typed parameter pairs, which GetTextByParamTypeAndValue resolves mostly through
 * table lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    /// <summary>
    /// A missing key yields an empty string, not the key, so callers cannot tell a missing entry
    /// from an empty one.
    /// </summary>
    public static string Get(string key)
    {
        if (LanguageText.dictText.TryGetValue(key, out string value))
        {
            return value;
        }

        return "";
    }

    /// <summary>
    /// 高性能格式化(解决GC)
    /// </summary>
    public static string GetZFormat(string key, GameFramework.zstring param1, 
        GameFramework.zstring param2 = null, GameFramework.zstring param3 = null, 
        GameFramework.zstring param4 = null, GameFramework.zstring param5 = null)
    {
        if (LanguageText.dictText.TryGetValue(key, out string value))
        {
            // The five given arguments fill the first slots of the ten-argument Format, and the
            // remaining slots are passed as null.
            return GameFramework.zstring.Format(value, param1, param2, param3, param4, param5, null, null, null, null, null).Intern();
        }

        return "";
    }

    public static string GetZFormat(string key, GameFramework.zstring[] args)
    {
        if (LanguageText.dictText.TryGetValue(key, out string value))
        {
            return GameFramework.zstring.Format(value, args).Intern();
        }

        return "";
    }

    /// <summary>
    /// Parameters left at null format as empty text. A template placeholder beyond the fifth
    /// argument makes string.Format throw.
    /// </summary>
    public static string GetFormat(string key, object param1, object param2 = null, object param3 = null, object param4 = null, object param5 = null)
    {
        if (LanguageText.dictText.TryGetValue(key, out string value))
        {
            return string.Format(value, param1, param2, param3, param4, param5);
        }

        return "";
    }

    public static string GetFormat(string key, object[] args)
    {
        if (LanguageText.dictText.TryGetValue(key, out string value))
        {
            return string.Format(value, args);
        }

        return "";
    }

    public static string ConvertNum(int val)
    {
        return ConvertNum((long)val);
    }

    /// <summary>
    /// Picks a unit and precision by magnitude so results stay short. 亿 divides by 10^8 from 10^8
    /// upward, 兆 divides by 10^12 from 10^12 upward, and fewer decimals are kept as the value grows
    /// within each unit. For example, 123456789 gives 1.235亿. Zero and negative values fall through
    /// to plain digits.
    /// </summary>
    public static string ConvertNum(long val)
    {
        if (val >= 100000000000000)
        {
            return (val / 1000000000000.0).ToString("0.#兆");
        }
        else if (val >= 10000000000000)
        {
            return (val / 1000000000000.0).ToString("0.##兆");
        }
        else if (val >= 1000000000000)
        {
            return (val / 1000000000000.0).ToString("0.###兆");
        }
        else if (val >= 100000000000)
        {
            // From 10^11 the 亿 value has no decimals, so 123456789012 gives 1235亿.
            return (val / 100000000.0).ToString("0亿");
        }
        else if (val >= 10000000000)
        {
            return (val / 100000000.0).ToString("0.#亿");
        }
        else if (val >= 1000000000)
        {
            return (val / 100000000.0).ToString("0.##亿");
        }
        else if (val >= 100000000)
        {
            return (val / 100000000.0).ToString("0.###亿");
        }else if (val >= 10000000)
        {
            // From 10^7 up to 10^8, the value is rounded to whole 万, so 12345678 gives 1235万.
            return (val / 10000.0).ToString("0万");
        }else if (val >= 10000 && val % 10000 == 0)
        {
            // Below 10^7, 万 is used only for exact multiples such as 50000, which gives 5万, so no
            // digits are lost. 15000 stays 15000.
            return (val / 10000.0).ToString("0万");
        }

        return val.ToString();
    }
    
    // 参数列表中指定替换的字符 (0-9的替换内容 String|17003|String|2)
    // paramType paramValue paramType paramValue
    public static string FormatLangTextWithParams(string content, string[] paramList)
    {
        if (null == paramList || paramList.Length < 2)
        {
            return content;
        }

        var count = paramList.Length / 2;
        var paramContentList = new string[count];
        for(int i = 0; i < count; i++)
        {
            var paramType = (EnumParamType)int.Parse(paramList[i * 2]);
            var paramValue = paramList[i * 2 + 1];
            paramContentList[i] = GetTextByParamTypeAndValue(paramType, paramValue);
        }
        return string.Format(content, paramContentList);
    }

    /// <summary>
    /// A missing row or an unlisted type yields an empty string. MapId and NpcId pass the raw
    /// string as the query key. The other ID types parse it as int first, so non-numeric text
    /// throws for them.
    /// </summary>
    public static string GetTextByParamTypeAndValue(EnumParamType paramType, string paramValue)
    {
        switch (paramType)
        {
            case EnumParamType.String:
                return paramValue;
            case EnumParamType.ItemId:
            {
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(paramValue)) as ItemMeta;
                return itemMeta != null ? itemMeta.Name : ""; 
            }
            case EnumParamType.MonsterId:
            {
                var monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, int.Parse(paramValue)) as MonsterMeta;
                return monsterMeta != null ? monsterMeta.MonsterName : ""; 
            }
            case EnumParamType.MapId: {
                var mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, paramValue) as MapMeta;
                return mapMeta != null ? mapMeta.MapName : ""; 
            }
            case EnumParamType.PromptCode: {
                var promptMeta = Singleton<DaoManager>.Instance.Query(DBName.PromptDB, int.Parse(paramValue)) as PromptMeta;
                return promptMeta != null ? promptMeta.Text : ""; 
            }
            case EnumParamType.UnlockId: {
                var fnMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, int.Parse(paramValue)) as FunctionUnlockMeta;
                if(fnMeta != null) {
                    return fnMeta.Name;
                } else {
                    return "";
                }
            }
            case EnumParamType.NpcId: {
                var npcMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, paramValue) as NpcListMeta;
                if(npcMeta != null) {
                    return npcMeta.NpcName;
                } else {
                    return "";
                }
            }
            case EnumParamType.BuffGroupId: {
                var buffGroupMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, int.Parse(paramValue)) as BuffCombinationMeta;
                if(buffGroupMeta != null) {
                    // The name comes from the buff that the combination row returns from
                    // GetBuffIDInGuildChamber, not from the combination itself.
                    var buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, buffGroupMeta.GetBuffIDInGuildChamber()) as BuffMeta;
                    if(buffMeta != null) {
                        return buffMeta.Name;
                    } else {
                        return "";
                    }
                } else {
                    return "";
                }
            }
            case EnumParamType.PrivilegeType: {
                int privilegeType = int.Parse(paramValue);
                // Scans the whole table and returns the description of the first row with the
                // given privilege type.
                List<IMeta> privMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
                for(int i=0; i<privMetas.Count; ++i) {
                    var privMeta = privMetas[i] as PrivilegeV3Meta;
                    if(privMeta.PrivilegeType == privilegeType) {
                        return privMeta.Desc;
                    }
                }
                return "";
            }
            case EnumParamType.ChampionshipTeamId: {
                return Singleton<ChampionshipsModel>.Instance.FormatTeamName(paramValue);
            }
            case EnumParamType.TerritoryId: {
                // Territory rows are keyed by the current season combined with the ID, so the same
                // ID resolves differently per season.
                long key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), int.Parse(paramValue));
                var tMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
                if(tMeta != null) {
                    return tMeta.TerritoryName;
                }else {
                    return "";
                }
            }
            case EnumParamType.CouponId: {
                var meta = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponDB, int.Parse(paramValue)) as PDDCouponMeta;
                if(meta != null) {
                    return meta.Name;
                } else {
                    return "";
                }
            }
        }
        return "";
    }
}
