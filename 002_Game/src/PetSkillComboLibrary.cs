//宠物技能组合对应的属性
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using NetCmd;
/// <summary>
/// Pairs an id with a level.
/// </summary>
public class FormationData
{
    public int id;
    public int lv;

    public FormationData(int _id, int _lv)
    {
        this.lv = _lv;
        this.id = _id;
    }
}

//总体,全部技能组合
public class AllPetSkillCombo
{
    public int curSchemeID { get; private set; }                    //默认， 当前 schemeId
    public List<OnePetSkillCombo> schemeList { get; private set; } //总体组合表
    public Dictionary<int, bool> slotUnlockMap { get; private set; }  //每个技能对应的模板解锁状态(通过技能的ID)

    /// <summary>
    /// Copies each server scheme into an OnePetSkillCombo and copies the unlock map into a new
    /// dictionary.
    /// </summary>
    public AllPetSkillCombo(NetCmd.AllPetSkillCombo proto)
    {
        curSchemeID = proto.CurSchemeID;
        schemeList = new List<OnePetSkillCombo>();
        for (int i = 0; i < proto.SchemeList.Count; ++i)
        {
            schemeList.Add(new OnePetSkillCombo(proto.SchemeList[i]));
        }
      
        slotUnlockMap = new Dictionary<int, bool>(proto.SlotUnlockMap);
    }

}

//负责一种方案

public class OnePetSkillCombo
{
    public int schemeId { get; private set; }                       //方案ID

    public Dictionary<int, PetSkillComboSlot> slotMap { get; private set; }   //每个方案对应的宠物信息(Key，1为战斗槽)
    /// <summary>
    /// Resolves each server slot's value as a pet UID, then renumbers: the first entry of the
    /// sorted view becomes key 1, and the rest take keys from 2 upward with empty slots moved
    /// toward the end. For example, keys 1–4 with slot 2 empty give former 3 and 4 as 2 and 3, and
    /// the empty slot as 4.
    /// </summary>
    public OnePetSkillCombo(NetCmd.OnePetSkillCombo proto)
    {
        schemeId = proto.SchemeId;
        slotMap = new Dictionary<int, PetSkillComboSlot>();
        foreach (KeyValuePair<int, long> pair in proto.SlotMap)
        {
            var slot = new PetSkillComboSlot((int)pair.Value);
            slotMap.Add(pair.Key, slot);
        }
        
        // 处理关卡首页战斗显示人数少的问题
        var rankSlots = DictionaryUtility.ToSortedView(slotMap).Values.ToList();
        var firstSlot = rankSlots[0];
        rankSlots.RemoveAt(0);
        rankSlots.Sort((a, b) => {
            if(a.pet == null || b.pet == null) {
                return a.pet == null ? 1 : -1;
            }
            return 0;
        });
        var newSlotMap = new Dictionary<int, PetSkillComboSlot>();
        for(int i = 0; i < rankSlots.Count; i++) {
            newSlotMap.Add(i + 2, rankSlots[i]);
        }
        newSlotMap.Add(1, firstSlot);
        slotMap = newSlotMap;
    }

    /// <summary>
    /// Returns the first slot holding that pet, or null; empty slots store petId 0, so a query for
    /// 0 matches an empty slot.
    /// </summary>
    public PetSkillComboSlot GetSkillSlot(long petId)
    {
        PetSkillComboSlot slot = null;
        foreach (var single in slotMap.Values)
        {
            if (single.petId == petId)
            {
                slot = single;
                break;
            }
        }

        return slot;
    }

}

public class PetSkillComboSlot
{
    public PetSkillComboSlot(int petid)
    {
        SetPetId(petid);
    }

    public uint petId { get; private set; }
    public PetPropertyData pet { get; private set; }
    /// <summary>
    /// Looks the pet up by UID but stores its ObjId, not the given UID; the value is 0 when no pet
    /// is found.
    /// </summary>
    public void SetPetId(int _petId)
    {
        this.pet = Singleton<PetModel>.Instance.GetPetByUID(_petId);
        this.petId = this.pet == null ? 0 : this.pet.ObjId;
    }

    /// <summary>
    /// Same as SetPetId but looks the pet up by object id.
    /// </summary>
    public void SetPetObjId(uint _petId)
    {
        this.pet = Singleton<PetModel>.Instance.GetPetByObjID(_petId);
        this.petId = this.pet == null ? 0 : this.pet.ObjId;
    }
}
