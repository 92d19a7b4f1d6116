/*
 * Stores one object's properties by PropCode. It builds them from a network PerProperty list and
 * applies later lists through the setters. A value is an integer (an original value minus a
 * temporary amount), a UTF-8 string, or raw bytes. The static byte-code set decides whether a
 * string-typed network value is kept as bytes or decoded as text, and which accessors are allowed
 * for that code. Setters that change a value notify PropertyObserverManager for this ObjId, and
 * also the hero listeners when this instance is HeroModel's heroData. Reads of missing codes give
 * zero or empty values, and GetIntValue adds display base values from the Constant tables.
 */
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using UnityEngine;
public class PropertyData
{
    /// <summary>
    /// Property codes PropCode does not declare; they continue the codes added after PropCode's last
    /// member (400000 on), so no other property uses them.
    /// </summary>
    public static class EnumProperty
    {
        public const int MENGDAOLVL = 400067;
        public const int observeChampionStatus = 400068;
    }

    /// <summary>
    /// Property codes by their PropCode sibling; the BLESS codes have none and continue the added
    /// codes (400070 on).
    /// </summary>
    public static class ID
    {
        public const int LEVEL = (int)PropCode.Attr_Level;
        public const int BLESS_VALUE = 400070;
        public const int BLESS_VALUE_PRIVILEGE = 400071;
        public const int BLESS_LEVEL_LIMIT = 400072;
    }

    /// <summary>
    /// Int alias of the ChangeFigure property code, so callers can compare it with raw property
    /// codes.
    /// </summary>
    public static class PN
    {
        public const int FIGURE = (int)PropCode.ChangeFigure;
    }

    public static class PropertyName
    {
        /// <summary>
        /// 血量
        /// </summary>
        public const int Blood = (int)PropCode.Attr_CurHp;
    }

    /// <summary>
    /// Passed to BroadcastAll with every change notification, so listeners can tell which object's
    /// property changed.
    /// </summary>
    private uint _objId;
    public uint ObjId
    {
        get { return _objId; }
        set { _objId = value; }
    }

    /// <summary>
    /// One Property per code. GetAllProperty hands out this same dictionary, so anything a caller
    /// changes in it changes this object's state directly.
    /// </summary>
    private Dictionary<PropCode, Property> _dictProperty = new Dictionary<PropCode, Property>();
    //属性值为string时，代表数据类型的值
    private const int VAL_TYPE_STRING = 8;
    /// <summary>
    /// Codes whose string-typed network value is kept as raw bytes instead of decoded text.
    /// Get/SetStrValue refuse these codes and Get/SetBytesValue accept only these codes.
    /// </summary>
    private static readonly HashSet<PropCode> _hsPropCodeUseBytes;
    /// <summary>
    /// Runs once before the type is first used. A code added here changes how it is parsed from the
    /// network and which accessors will accept it.
    /// </summary>
    static PropertyData()
    {
        _hsPropCodeUseBytes = new HashSet<PropCode>();
        _hsPropCodeUseBytes.Add(PropCode.Attr_GoldEquipAwakenAttrData);
        _hsPropCodeUseBytes.Add(PropCode.Attr_GoldEquipRefineAttrData);
        _hsPropCodeUseBytes.Add(PropCode.Attr_BubbleIdList);
        _hsPropCodeUseBytes.Add(PropCode.Attr_AliceGiftInfo);
        _hsPropCodeUseBytes.Add(PropCode.Attr_ChallengerEquipAwakenAttrData);
        _hsPropCodeUseBytes.Add(PropCode.Attr_ChallengerEquipRefineAttrData);
        _hsPropCodeUseBytes.Add(PropCode.Attr_PetBook);
        _hsPropCodeUseBytes.Add(PropCode.Attr_PetSkillCombo);
        _hsPropCodeUseBytes.Add(PropCode.Attr_MedalDecorateData);
        _hsPropCodeUseBytes.Add(PropCode.Attr_GameBoxWeekData);
        _hsPropCodeUseBytes.Add(PropCode.Attr_WingFlyRouteCD);
        
    }

    /// <summary>
    /// One property entry. Only one of the three value kinds is filled, depending on which
    /// constructor or setter created it.
    /// </summary>
    public class Property
    {
        public PropCode propCode;
        /// <summary>
        /// Value last received from the server or SetIntValue, before the temporary amount is taken
        /// off.
        /// </summary>
        public long oriIntVal;
        /// <summary>
        /// Amount taken off oriIntVal to get intVal. It is set only through SetTempIntValue.
        /// </summary>
        public long tempIntVal;
        public long intVal
        {
            // Example: oriIntVal 100 and tempIntVal 30 give 70. With no temporary amount the
            // effective value equals the original.
            get { return oriIntVal - tempIntVal; }
        }
        /// <summary>
        /// Effective value (intVal) as it was before the last SetIntValue. GetPreIntValue reads it,
        /// so listeners can compare old and new values.
        /// </summary>
        public long preIntVal;
        /// <summary>
        /// tempIntVal as it was before the last SetTempIntValue.
        /// </summary>
        public long preTempIntVal;
        public string strVal;
        public byte[] bytesVal;
        /// <summary>
        /// tempIntVal starts at 0, so intVal equals the given value. preIntVal equals it too, so
        /// there is no earlier value to compare against.
        /// </summary>
        public Property(PropCode propCode, long intVal)
        {
            this.propCode = propCode; 
            this.oriIntVal = intVal;
            this.preIntVal = intVal;
        }

        public Property(PropCode propCode, string strVal)
        {
            this.propCode = propCode;
            this.strVal = strVal;
        }
        
        public Property(PropCode propCode, byte[] bytesVal)
        {
            this.propCode = propCode;
            this.bytesVal = bytesVal;
        }

        /// <summary>
        /// A string-typed value becomes bytes or UTF-8 text depending on the byte-code set. Any
        /// other type is stored as an integer.
        /// </summary>
        public Property(NetCmd.PerProperty prop)
        {
            this.propCode = (PropCode)prop.ProperCode;
            if (prop.ValType == VAL_TYPE_STRING)
            {
                if (_hsPropCodeUseBytes.Contains(this.propCode))
                {
                    this.bytesVal = prop.StrValue.ToByteArray();
                }
                else
                {
                    this.strVal =  prop.StrValue.ToStringUtf8();
                }
            }
            else
            {
                this.oriIntVal = prop.IntValue;
                // tempIntVal is still 0 here, so preIntVal equals the received IntValue.
                this.preIntVal = this.intVal;
            }
        }
    }

    /// <summary>
    /// Accepts any object. If it is not a RepeatedField of PerProperty, the object starts with no
    /// properties. Dictionary.Add throws on a repeated code here, whereas the typed constructor
    /// logs the code and keeps the first entry.
    /// </summary>
    public PropertyData(object data, uint objId)
    {
        var properties = data as RepeatedField<NetCmd.PerProperty>;
        _objId = objId;
        if(null != properties)
        {
            for (int i = 0; i < properties.Count; i++)
            {
                _dictProperty.Add((PropCode)properties[i].ProperCode, new Property(properties[i]));
            }
        }
        // Called after the properties are loaded, so a subclass override can read them. It runs
        // before any subclass constructor body.
        InitData();
    }

    /// <summary>
    /// properties must not be null, because Count is read without a check.
    /// </summary>
    public PropertyData(RepeatedField<NetCmd.PerProperty> properties, uint objId)
    {
        _objId = objId;
        for (int i = 0; i < properties.Count; i++)
        {
            // For a repeated code, the error is logged and the first entry received is kept.
            if (_dictProperty.ContainsKey((PropCode)properties[i].ProperCode))
            {
                Logger.LogError(string.Format("属性id重复:({0}|{1}) objId:{2}", properties[i].ProperCode, (PropCode)properties[i].ProperCode, objId));
            }
            else
            {
                _dictProperty.Add((PropCode)properties[i].ProperCode, new Property(properties[i]));
            }
        }
        InitData();
    }
    /// <summary>
    /// Hook for subclasses. Both constructors call it once loading is done.
    /// </summary>
    protected virtual void InitData()
    {

    }
    /// <summary>
    /// Empties the dictionary without notifying any listener.
    /// </summary>
    public void ClearProperties()
    {
        _dictProperty.Clear();
    }
    /// <summary>
    /// Sends each received entry to the matching setter, so changed values are broadcast one by
    /// one, in the order the list gives them.
    /// </summary>
    public virtual void UpdateProperties(RepeatedField<NetCmd.PerProperty> properties)
    {
        for (int i = 0; i < properties.Count; i++)
        {
            var perPorperty = properties[i];
            if (perPorperty.ValType == VAL_TYPE_STRING)
            {
                if (_hsPropCodeUseBytes.Contains((PropCode)perPorperty.ProperCode))
                {
                    this.SetBytesValue((PropCode)perPorperty.ProperCode, perPorperty.StrValue.ToByteArray());
                }
                else
                {
                    // An empty string value is stored as "" rather than decoded.
                    if (!perPorperty.StrValue.IsEmpty)
                    {
                        this.SetStrValue((PropCode)perPorperty.ProperCode, perPorperty.StrValue.ToStringUtf8());
                    }
                    else
                    {
                        this.SetStrValue((PropCode)perPorperty.ProperCode, "");
                    }
                   
                }
                   
            }
            else
            {
                // Uses the default isBroadcast, so every changed integer is broadcast.
                this.SetIntValue((PropCode)perPorperty.ProperCode, perPorperty.IntValue);
            }
        }
    }

    /// <summary>
    /// 设置临时IntVal值
    /// </summary>
    /// <param name="propCode"></param>
    /// <param name="intVal"></param>
    public void SetTempIntValue(PropCode propCode, long intVal)
    {
        // Stays false when the code is new, so creating an entry here sends no notification.
        bool bChange = false;
        if (_dictProperty.ContainsKey(propCode))
        {
            _dictProperty[propCode].preTempIntVal = _dictProperty[propCode].tempIntVal;
            _dictProperty[propCode].tempIntVal = intVal;
            // Example: a temporary amount going from 0 to 30 is broadcast; setting 30 again is
            // not.
            bChange = (_dictProperty[propCode].preTempIntVal != intVal);
        }
        else
        {
            _dictProperty.Add(propCode, new Property(propCode, intVal));
        }
        if (bChange)
        {
            if (Singleton<HeroModel>.Instance.heroData == this)
            {
                Singleton<PropertyObserverManager>.Instance.BroadcastHero(_dictProperty[propCode]);
            }
            Singleton<PropertyObserverManager>.Instance.BroadcastAll(this.ObjId, _dictProperty[propCode]);
        }
    }

    /// <summary>
    /// Records the effective value in preIntVal, then replaces oriIntVal; tempIntVal is left alone.
    /// With isBroadcast false the value is still stored, but nobody is notified.
    /// </summary>
    public virtual void SetIntValue(PropCode propCode, long intVal, bool isBroadcast = true)
    {
        bool bChange = false;
        if (_dictProperty.ContainsKey(propCode))
        {
            _dictProperty[propCode].preIntVal = _dictProperty[propCode].intVal;
            _dictProperty[propCode].oriIntVal = intVal;
            // The new original is compared with the old effective value. Example with no temporary
            // amount: 50 then 60 is a change, and 60 then 60 is not.
            bChange = (_dictProperty[propCode].preIntVal != intVal);
        }
        else
        {
            _dictProperty.Add(propCode, new Property(propCode, intVal));
            // A code seen for the first time always counts as a change.
            bChange = true;
        }
        if (bChange && isBroadcast)
        {
            // Hero listeners are notified before the all-object listeners, and only for the object
            // HeroModel holds as heroData.
            if (Singleton<HeroModel>.Instance.heroData == this)
            {
                Singleton<PropertyObserverManager>.Instance.BroadcastHero(_dictProperty[propCode]);
            }
            Singleton<PropertyObserverManager>.Instance.BroadcastAll(this.ObjId, _dictProperty[propCode]);
        }
    }

    /// <summary>
    /// Stores the string even when it equals the old one, and broadcasts only when it differs.
    /// </summary>
    public void SetStrValue(PropCode propCode, string strValue)
    {
        if (_hsPropCodeUseBytes.Contains(propCode))
        {
            Logger.LogError("配置在_hsPropCodeUseBytes中的属性不允许使用SetStrValue方法");
            return;
        }
        bool bChange = false;
        if (_dictProperty.ContainsKey(propCode))
        {
            bChange = !_dictProperty[propCode].strVal.Equals(strValue);
            _dictProperty[propCode].strVal = strValue;
        }
        else
        {
            _dictProperty.Add(propCode, new Property(propCode, strValue));
            bChange = true;
        }
        if (bChange)
        {
            if (Singleton<HeroModel>.Instance.heroData == this)
            {
                Singleton<PropertyObserverManager>.Instance.BroadcastHero(_dictProperty[propCode]);
            }
            Singleton<PropertyObserverManager>.Instance.BroadcastAll(this.ObjId, _dictProperty[propCode]);
        }
    }

    /// <summary>
    /// Returns string.Empty for byte codes and for codes that have no entry.
    /// </summary>
    public string GetStrValue(PropCode propCode)
    {
        if (_hsPropCodeUseBytes.Contains(propCode))
        {
            Logger.LogError("配置在_hsPropCodeUseBytes中的属性不允许使用GetStrValue方法");
            return string.Empty;
        }
        if (_dictProperty.ContainsKey(propCode))
        {
            return _dictProperty[propCode].strVal;
        }
        else
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// The array is stored as given, without a copy.
    /// </summary>
    public void SetBytesValue(PropCode propCode, byte[] bytesVal)
    {
        if (!_hsPropCodeUseBytes.Contains(propCode))
        {
            Logger.LogError("未配置在_hsPropCodeUseBytes中的属性不允许使用SetBytesValue方法");
            return;
        }
        bool bChange = false;
        if (_dictProperty.ContainsKey(propCode))
        {
            // Arrays compare by reference, so any new array counts as a change and is broadcast,
            // even if its contents are equal.
            bChange = !_dictProperty[propCode].bytesVal.Equals(bytesVal);
            if (bChange)
            {
                _dictProperty[propCode].bytesVal = bytesVal;
            }
        }
        else
        {
            _dictProperty.Add(propCode, new Property(propCode, bytesVal));
            bChange = true;
        }
        if (bChange)
        {
            if (Singleton<HeroModel>.Instance.heroData == this)
            {
                Singleton<PropertyObserverManager>.Instance.BroadcastHero(_dictProperty[propCode]);
            }
            Singleton<PropertyObserverManager>.Instance.BroadcastAll(this.ObjId, _dictProperty[propCode]);
        }
    }

    /// <summary>
    /// Returns the stored array itself, so changing its bytes changes the stored value. A new empty
    /// array is returned for codes outside the set and for missing entries.
    /// </summary>
    public byte[] GetBytesValue(PropCode propCode)
    {
        if (!_hsPropCodeUseBytes.Contains(propCode))
        {
            Logger.LogError("未配置在_hsPropCodeUseBytes中的属性不允许使用GetBytesValue方法");
            return new byte[0];
        }
        if (_dictProperty.ContainsKey(propCode))
        {
            return _dictProperty[propCode].bytesVal;
        }
        else
        {
            return new byte[0];
        }
    }
    /// <summary>
    /// 得到临时IntVal值
    /// </summary>
    /// <param name="propCode"></param>
    /// <returns></returns>
    public long GetTempIntValue(PropCode propCode)
    {
        // Returns 0 when the code has no entry.
        if (_dictProperty.ContainsKey(propCode))
        {
            return _dictProperty[propCode].tempIntVal;
        }
        else
        {
            return 0;
        }
    }
    //新需求:属性在界面上需要显示， 基础属性+属性
    public long GetIntValue(PropCode propCode, bool isOri = false)
    {
        // Stays 0 when the code has no entry, so only the base values are returned.
        long val = 0;
        if (_dictProperty.ContainsKey(propCode))
        {

            if (isOri)
            {
                val = _dictProperty[propCode].oriIntVal;
            }
            else
            {
                val = _dictProperty[propCode].intVal;
            }
        }
        //属性在界面上需要显示， 基础属性+属性
        Constant.BaseProp.TryGetValue((int)propCode, out int basePropVal); 
        Constant.BaseSubProp.TryGetValue((int)propCode, out int basePropSubVal);
        // TryGetValue leaves 0 when a table has no row for the code. A nonzero subtract base
        // counts down: with val 20, base 5 and sub base 100 the result is 100 - 20 + 5 = 85.
        // Without one, the result is 20 + 5 = 25.
        if (basePropSubVal != 0)
        {
            val = basePropSubVal - val + basePropVal;
        }
        else
        {
            val = val + basePropVal;
        }
        return val;
    }

    /// <summary>
    /// Returns 0 when the code has no entry. String and byte entries also keep 0 here.
    /// </summary>
    public long GetPreIntValue(PropCode propCode)
    {
        if (_dictProperty.ContainsKey(propCode))
        {
            return _dictProperty[propCode].preIntVal;

        }
        return 0;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<PropCode, Property> GetAllProperty()
    {
        return _dictProperty;
    }
}
