/*
 * Monster form of the character property data; both constructors pass their data or repeated
 * property list and object id unchanged to CharPropertyData.
 */
using UnityEngine;
using NetCmd;
using Proto;
using Google.Protobuf.Collections;

/// <summary>
/// 怪物数值数据类
/// </summary>
public class MonsterPropertyData : CharPropertyData
{
    public MonsterPropertyData(object _data, uint _objId)
        : base(_data, _objId)
    { 
    }

    public MonsterPropertyData(RepeatedField<PerProperty> _properties, uint _objId)
        : base(_properties, _objId)
    {
    }

}
