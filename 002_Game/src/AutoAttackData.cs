/*
 * Holds the auto-battle settings, in four parts: item slots, pickup filters, attack switches and
 * quick-use item slots. Each part is filled from a saved string by its Init method. When the
 * string is empty, defaults apply: base values for item slots, and AutoAttackModel's allowed lists
 * for pickup filters. Pickup lists are then cut down to the values that AutoAttackModel allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutoAttackData
{
    public class ItemInfo
    {
        /// <summary>
        /// Default slot values for the six item slots when no saved string exists.
        /// </summary>
        readonly int[] baseValue = new int[] {90, 70, 50, 90, 70, 50};
        public List<ItemInfoSetting> settings;
        public AutoAttackReviveType reviveType;

        /// <summary>
        /// Always leaves exactly six settings whose index equals their position.
        /// </summary>
        public void InitItemData(string str)
        {
            settings = new List<ItemInfoSetting>();
            if (string.IsNullOrEmpty(str))
            {
                for (int i = 0; i < 6; i++)
                {
                    var setting = new ItemInfoSetting {index = i, value = baseValue[i]};
                    // Defaults: slots 0 to 2 get item type 0 and slots 3 to 5 get type 1, with
                    // itemId 0.
                    setting.itemType = (AutoAttackItemType) (i < 3 ? 0 : 1);
                    settings.Add(setting);
                }

                return;
            }

            // Saved form is entries split by "|" with fields split by ","; entries 0 to 5 are read
            // as [itemType, itemId, value].
            var data = Singleton<ToolManager>.Instance.ConverStringToDicListInt(str, "|", ",");
            for (int k = 0; k < 6; k++)
            {
                var one = data[k];
                var analog = new ItemInfoSetting();
                analog.index = k;
                analog.itemType = (AutoAttackItemType) one[0];
                analog.itemId = one[1];
                analog.value = one[2];
                settings.Add(analog);
            }
        }
    }

    public struct ItemInfoSetting
    {
        public AutoAttackItemType itemType;
        public int itemId;
        public int value;
        public int index;

        /// <summary>
        /// Copies all four fields from another setting.
        /// </summary>
        public ItemInfoSetting(ItemInfoSetting data)
        {
            this.itemType = data.itemType;
            itemId = data.itemId;
            value = data.value;
            index = data.index;
        }
    }

    public class PickInfo
    {
        public List<int> itemQualityDatas;
        public void InitItemQualityData(string str)
        {
            // A missing string starts from a copy of the allowed list, so later removals don't
            // change the model's list.
            itemQualityDatas = string.IsNullOrEmpty(str)
                ? new List<int>(Singleton<AutoAttackModel>.Instance.AutoItemQuality)
                : Singleton<ToolManager>.Instance.ConvertStringToListInt(str);

            // Values that are not allowed are removed, so allowed [1,2,3] with "2,5" leaves [2].
            var disallowedQualities = itemQualityDatas.Except(Singleton<AutoAttackModel>.Instance.AutoItemQuality).ToList();
            if (disallowedQualities.Count > 0)
            {
                foreach (var quality in disallowedQualities)
                {
                    itemQualityDatas.Remove(quality);
                }
            }
        }
        
        public List<int> itemKindDatas;
        public void InitItemKindData(string str)
        {
            itemKindDatas = string.IsNullOrEmpty(str)
                ? new List<int>(Singleton<AutoAttackModel>.Instance.AutoItemKind)
                : Singleton<ToolManager>.Instance.ConvertStringToListInt(str);

            var disallowedKinds = itemKindDatas.Except(Singleton<AutoAttackModel>.Instance.AutoItemKind).ToList();
            if (disallowedKinds.Count > 0)
            {
                foreach (var kind in disallowedKinds)
                {
                    itemKindDatas.Remove(kind);
                }
            }
        }
        
        public List<int> equipQualityDatas;

        /// <summary>
        /// 初始化装备
        /// 装备的开关默认开
        /// </summary>
        /// <param name="str"></param>
        public void InitEquipQualityData(string str)
        {
            // Equipment quality is filtered against the same AutoItemQuality list as item quality.
            equipQualityDatas = string.IsNullOrEmpty(str)
                ? new List<int>(Singleton<AutoAttackModel>.Instance.AutoItemQuality)
                : Singleton<ToolManager>.Instance.ConvertStringToListInt(str);

            var disallowedQualities = equipQualityDatas.Except(Singleton<AutoAttackModel>.Instance.AutoItemQuality).ToList();
            if (disallowedQualities.Count > 0)
            {
                foreach (var quality in disallowedQualities)
                {
                    equipQualityDatas.Remove(quality);
                }
            }
        }
    }
    
    public class AttackInfo
    {
        public int attackScope;
        public int orAutoBeat;   //模型中枚举
        public int orAutoAttack;
        public int autoBuyDrug;
        public int autoPetSkill;
        public int autoPetFood;
        public AttackMode PVPInterest;
    }
    
    public class QuickInfo
    {
        public List<int> quickItemDatas;

      
        /// <summary>
        /// Always ends with five slots, with 0 marking an empty slot: "101,202" becomes
        /// [101,202,0,0,0], and extra ids after the fifth are dropped. int.Parse throws on a
        /// non-numeric entry.
        /// </summary>
        public void InitQuickItemDatas(string str)
        {
            // Treats null like an empty string, so a null input gives five empty slots.
            str ??= "";
            if (string.IsNullOrEmpty(str))
            {
                quickItemDatas = new List<int>();
            }
            else
            {
                var itemIdTexts = str.Split(',');
                quickItemDatas = itemIdTexts.Select(x => int.Parse(x)).ToList();
            }

            while (quickItemDatas.Count < 5)
            {
                quickItemDatas.Add(0);
            }

            if (quickItemDatas.Count > 5)
            {
                quickItemDatas.RemoveRange(5, quickItemDatas.Count - 5);
            }
        }
    }
    
    /// <summary>
    /// The four sections are created with the object, but their lists stay null until the matching
    /// Init method runs.
    /// </summary>
    public ItemInfo item = new ItemInfo();
    public PickInfo pick = new PickInfo();
    public AttackInfo attack = new AttackInfo();
    public QuickInfo quick = new QuickInfo();
}
