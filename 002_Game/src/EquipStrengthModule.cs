/*
 * Computes the red-dot hints for equipment strengthening, bonus upgrading and star raising, and
 * sends and handles the server requests for those actions and for dragon-seal level-ups. Init
 * registers the reply handlers, the red-dot check functions and the UI events that trigger a
 * recount, so it must run before any of these paths can work. The red-dot checks all start from
 * GetEquipLists and read costs from the strengthen and star tables, bag counts and gold. Reply
 * handlers show a tip, swap items in the bag or equipment model when needed, play a success or
 * fail sound and broadcast a UI event.
 */
using System.Collections.Generic;
using Google.Protobuf;

public class EquipStrengthModule : Singleton<EquipStrengthModule>
{
    /// <summary>
    /// Holds the last success sound started by a strengthen or star-up reply, shared by both
    /// handlers, so a new reply stops the previous sound before starting another.
    /// </summary>
    private AudioEffect _sucessAudio = null;
    /// <summary>
    /// Same as the success sound field, but for failed strengthen or star-up replies.
    /// </summary>
    private AudioEffect _failAudio = null;
    public override void Dispose()
    {
    }

    /// <summary>
    /// Registers server reply handlers, red-dot check functions and UI event listeners; none of
    /// these are removed in Dispose.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_EQUIPSTRENGTHEN_RET, OnEquipStrengthenAck);//强化
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_EQUIP_LVLUPSTAR, OnEquipLvLupStarAck);//提升星级
        // The bonus reply carries the same EquipStrengthen message as ReqEquipAddTo sends, so it
        // shares the strengthen handler and its tips and sounds.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_EQUIP_ADDTO_RET, OnEquipStrengthenAck);//加成

        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BADGE_UPLEVEL_ACK, OnDragonEquipUpLevelAck);//龙印升级

        Singleton<RedManager>.Instance.AddRedPointFun(RedEnum.EquipFeedRed, UpdateEquipFeedRed, EnumFunctionId.EquipStrength);
        Singleton<RedManager>.Instance.AddRedPointFun(RedEnum.EquipStrengthenRed, CheckEquipStrengthRed, EnumFunctionId.EquipStrength);
        Singleton<RedManager>.Instance.AddRedPointFun(RedEnum.EquipAddBeiMeterial, CheckEquipAddRed, EnumFunctionId.EquipFeed);
        Singleton<RedManager>.Instance.AddRedPointFun(RedEnum.EquipUpgrade, CheckEquipUpgradeRed, EnumFunctionId.EquipUpgrade);


        // Bag, money, function-open and equipment changes can all alter material or gold counts,
        // so each triggers a refresh of all four equipment red types.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagInit, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnMoneysChange, UpdateAllRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.SetEquipData, UpdateAllRed);

    }

    #region Red

    /// <summary>
    /// Asks RedManager to update the four equipment red types; the event argument is ignored.
    /// </summary>
    private void UpdateAllRed(object obj)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.EquipFeedRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.EquipStrengthenRed);
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.EquipAddBeiMeterial);
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.EquipUpgrade);
    }

    /// <summary>
    /// 装备强化加成红点
    /// </summary>
    private bool UpdateEquipFeedRed()
    {
        // All three checks run before combining, and each checks its own function-open gate, so a
        // closed feature only removes its own part of the result.
        bool strengthRed = CheckEquipStrengthRed();
        bool addRed = CheckEquipAddRed();
        bool upgradeRed = CheckEquipUpgradeRed();
        return strengthRed || addRed || upgradeRed;
    }


    /// <summary>
    /// Builds a new list on each call from the equipped items, leaving out DragonClaw slots and any
    /// item whose Cultivate value is not 1; an empty equipment dictionary gives an empty list.
    /// </summary>
    private List<ItemPropertyData> GetEquipLists()
    {
        Dictionary<int, ItemPropertyData> equipDatas = Singleton<EquipModel>.Instance.GetEquipDatas();

        List<ItemPropertyData> campEquip = new List<ItemPropertyData>();
        foreach (var data in equipDatas)
        {
            if (data.Value.GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw) continue;//龙纹特殊，不做重铸强化
            if (data.Value.GetEquipMeta().Cultivate != 1) continue;//不能培养的装备，不主动在红点中提示
            campEquip.Add(data.Value);
        }

        return campEquip;
    }


    /// <summary>
    /// Returns true as soon as one listed item, other than a WenShi slot, has enough strengthen
    /// material and gold for its next level and is below its strengthen cap.
    /// </summary>
    public bool CheckEquipStrengthRed()
    {
        //装备强化功能开启
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipStrength))
            return false;
        List<ItemPropertyData> campEquip = GetEquipLists();

        //条件：
        for (int i = 0; i < campEquip.Count; i++)
        {
            if (campEquip[i].GetEquipMeta().EquipPos == EnumEquipPos.WenShi)
                continue;

            //1，有可强化的装备
            int nextKey = campEquip[i].GetEquipStrengthNextKey();
            // The next strengthen key selects the table row whose ExpendMat and ExpendMoney give
            // the cost of the next level.
            EquipStrengthenMeta readMaterial = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
            // ExpendMat is read as "id:count"; for example "1001:5" gives materialId 1001 and
            // materialNum 5.
            int materialId = int.Parse(readMaterial.ExpendMat.Split(":")[0]);
            int materialNum = int.Parse(readMaterial.ExpendMat.Split(":")[1]);


            // The cap check comes after the material lookup, so an item at its cap still needs a
            // table row for its next key.
            if (Singleton<ItemModel>.Instance.CheckItemCount(materialId, materialNum) &&
                Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, readMaterial.ExpendMoney) &&
                campEquip[i].GetEquipStrengthenLv() < campEquip[i].GetEquipMeta().StrengthenLevelMax)
            {
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// 装备强化加成红点
    /// </summary>
    public bool CheckEquipAddRed()
    {
        //装备强化功能开启
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipFeed))
            return false;
        List<ItemPropertyData> campEquip = GetEquipLists();

        //条件：
        for (int i = 0; i < campEquip.Count; i++)
        {
            if (campEquip[i].GetEquipMeta().EquipPos == EnumEquipPos.WenShi)
                continue;

            //1，有可强化的装备
            int nextKey = campEquip[i].GetEquipStrengthNextKey(true);
            if (nextKey == 0) continue;
            EquipStrengthenMeta readMaterial = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;



            // AdditionalExpendMat uses the same "id:count" form as ExpendMat.
            int materialId = int.Parse(readMaterial.AdditionalExpendMat.Split(":")[0]);
            int materialNum = int.Parse(readMaterial.AdditionalExpendMat.Split(":")[1]);

            if (Singleton<ItemModel>.Instance.CheckItemCount(materialId, materialNum))
            {
                // When the first item with enough bonus material lacks the gold, the method
                // returns false at once and later items are not checked.
                if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, readMaterial.AdditionalExpendMoney))
                {
                    return false;
                }
                else
                {
                    // Only an item still below AdditionalLevelMax makes the hint show; one at its
                    // cap lets the loop go on to the next item.
                    if (campEquip[i].GetEquipAddToLevel() < campEquip[i].GetEquipMeta().AdditionalLevelMax)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 装备升级
    /// </summary>
    public bool CheckEquipUpgradeRed()
    {
        //装备升星功能开启
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipUpgrade))
            return false;

        List<ItemPropertyData> campEquip = GetEquipLists();

        // The bag equipment list is fetched once and reused as the candidate fodder for every
        // listed item.
        List<ItemPropertyData> itemList = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
        List<ItemPropertyData> materialsList = new List<ItemPropertyData>();
        for (int i = 0; i < campEquip.Count; i++)
        {

            // The next star is clamped to 1..10; items already at 10 stars are skipped on the
            // following line.
            int nextStarLv = UnityEngine.Mathf.Clamp(campEquip[i].GetEquipStar() + 1, 1, 10);
            if (campEquip[i].GetEquipStar() == 10) continue;


            // Row key is the item's star group id times 100 plus the target star; group 5 at 3
            // stars looks up 504.
            int starLvId = campEquip[i].GetEquipMeta().EquipAscendingStarId * 100 + nextStarLv;
            EquipAscendingStarMeta metaStarLv = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starLvId) as EquipAscendingStarMeta;

            int conditions = metaStarLv.UpstarCost;

            // The fodder list is reused across items, so it is cleared before counting candidates
            // for each one.
            materialsList.Clear();
            if (itemList != null && campEquip[i] != null)
            {
                for (int j = 0; j < itemList.Count; j++)
                {
                    ItemEquipMeta fodderMeta = itemList[j].GetEquipMeta();
                    ItemEquipMeta currItemMeta = campEquip[i].GetEquipMeta();
                    // The item being raised is never counted as its own fodder.
                    if (itemList[j].ObjId == campEquip[i].ObjId)
                    {
                        continue;
                    }
                    // Fodder must match on grade, quality, first required job, slot and weapon
                    // type.
                    if ((fodderMeta.Grade == currItemMeta.Grade) &&
                        (fodderMeta.Quality == currItemMeta.Quality) &&
                        (fodderMeta.NeedJob[0] == currItemMeta.NeedJob[0]) &&
                        (fodderMeta.EquipPos == currItemMeta.EquipPos) &&
                        (fodderMeta.WeaponType == currItemMeta.WeaponType))
                    {
                        materialsList.Add(itemList[j]);
                    }
                }
            }

            // For example, an UpstarCost of 2 needs two matching bag items as well as ExpendMoney
            // gold.
            if (materialsList.Count >= conditions && Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, metaStarLv.ExpendMoney))
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Applies the star-up rule of CheckEquipUpgradeRed to one given item, with no function-open
    /// gate and no slot or Cultivate filter; returns false at 10 stars.
    /// </summary>
    public bool IsUpgradeItemRed(ItemPropertyData data)
    {
        int nextStarLv = UnityEngine.Mathf.Clamp(data.GetEquipStar() + 1, 1, 10);
        if (data.GetEquipStar() == 10) return false;

        List<ItemPropertyData> itemList = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
        List<ItemPropertyData> materialsList = new List<ItemPropertyData>();

        // Same key form as in CheckEquipUpgradeRed: star group id times 100 plus the target star.
        int starLvId = data.GetEquipMeta().EquipAscendingStarId * 100 + nextStarLv;
        EquipAscendingStarMeta metaStarLv = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, starLvId) as EquipAscendingStarMeta;

        int conditions = metaStarLv.UpstarCost;

        materialsList.Clear();
        if (itemList != null && data != null)
        {
            for (int j = 0; j < itemList.Count; j++)
            {
                ItemEquipMeta fodderMeta = itemList[j].GetEquipMeta();
                ItemEquipMeta currItemMeta = data.GetEquipMeta();
                if (itemList[j].ObjId == data.ObjId)
                {
                    continue;
                }
                // Uses the same five-field match as the star-up red check, so both give the same
                // answer for the same item.
                if ((fodderMeta.Grade == currItemMeta.Grade) &&
                    (fodderMeta.Quality == currItemMeta.Quality) &&
                    (fodderMeta.NeedJob[0] == currItemMeta.NeedJob[0]) &&
                    (fodderMeta.EquipPos == currItemMeta.EquipPos) &&
                    (fodderMeta.WeaponType == currItemMeta.WeaponType))
                {
                    materialsList.Add(itemList[j]);
                }
            }
        }

        if (materialsList.Count >= conditions && Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, metaStarLv.ExpendMoney))
        {
            return true;
        }

        return false;
    }
    #endregion


    #region 龙印升级
    /// <summary>
    /// Sends a dragon-seal level-up request; the object id is sent as uint and newItemIdx defaults
    /// to 0.
    /// </summary>
    public void ReqDragonEquipLevelUp(int bagType, int objId, int itemNum, int newItemIdx = 0)
    {
        NetCmd.BadgeUp up = new NetCmd.BadgeUp();
        up.BagType = bagType;
        up.ItemObj = (uint)objId;
        up.ItemNum = itemNum;
        up.NewItemIdx = newItemIdx;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BADGE_UPLEVEL_REQ, up);
    }



    /// <summary>
    /// On success shows a tip and, when the server returns a new object, replaces the old item
    /// where it lives; on failure shows a failure tip.
    /// </summary>
    private void OnDragonEquipUpLevelAck(IMessage message)
    {
        NetCmd.BadgeUp ack = message as NetCmd.BadgeUp;
        if (ack.Res == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DragonEquipProto0"));
            // A NewItemObj of 0 means no replacement item, so bag and equipment data are left as
            // they are.
            if (ack.NewItemObj != 0)
            {
                if (ack.BagType == (int)EnumItemLoactionType.BAG)
                {
                    // In the bag the old object is removed before the new item is added.
                    Singleton<ItemModel>.Instance.RemoveBagItem(ack.ItemObj);
                    Singleton<ItemModel>.Instance.AddBagItem(ack.NewItem);
                }
                else if (ack.BagType == (int)EnumItemLoactionType.EQUIP)
                {                    
                    ItemPropertyData itemProperty = new ItemPropertyData(ack.NewItem.Objprops, ack.NewItemObj);
                    Singleton<EquipModel>.Instance.AddEquipData(13, itemProperty);
                    // If the new seal needs a higher level than the hero has, an unload request
                    // for the DragonClaw slot is sent at once.
                    if (itemProperty.GetItemMeta().NeedLv > Singleton<HeroModel>.Instance.GetLevel())
                    {
                        Singleton<ItemModule>.Instance.SendUnloadEquip(itemProperty.ObjId, (uint)EnumEquipPos.DragonClaw);
                    }
                }
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DragonEquipProto1"));
        }
        // The broadcast and the dragon-seal red refresh run on success and on failure alike.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DragonEquipLevelUp, ack);
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.DragonEquip);
    }


    #endregion

    #region 装备强化
    /// <summary>
    /// 装备强化
    /// </summary>
    public void ReqEquipStrengthen(int objId, int successRate)
    {
        NetCmd.EquipStrengthen st = new NetCmd.EquipStrengthen();
        st.ObjID = (uint)objId;
        st.SuccessRate = successRate;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_EQUIP_STRENGTHEN_REQ, st);
    }

    /// <summary>
    /// 装备强化 -- 返回
    /// </summary>
    public void OnEquipStrengthenAck(IMessage obj)
    {
        // A message of another type yields null and the reply is ignored, with no tip, sound or
        // broadcast.
        NetCmd.EquipStrengthen st = obj as NetCmd.EquipStrengthen;
        if (st != null)
        {
            if (st.Ret == 0)
            {
                // The tip key is built from the return code, so Ret 0 reads "StrengthenCode0_0".
                string tips = LanguageManager.Get($"StrengthenCode0_{st.Ret.ToString()}");
                // A SuccessRate of -1 in a successful reply shows its own tip instead of the code
                // 0 tip.
                if (st.SuccessRate == -1)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("StrengthenCode0_14"));
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(tips);
                }

                // Stops any sound still held from an earlier reply before starting the new one, so
                // sounds do not stack.
                if (_sucessAudio != null)
                {
                    _sucessAudio.Stop();
                    _sucessAudio = null;
                }
                // The 3D sound is played at the hero's position and only when a hero agent exists;
                // otherwise the field stays null.
                if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                    _sucessAudio = MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Cube_Composition_Success.wav",
                    0.0f, true, false, true,
                    MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
            }
            else
            {
                // Failure codes map to keys the same way; for example Ret 3 reads
                // "StrengthenCode0_3".
                string tips = LanguageManager.Get($"StrengthenCode0_{st.Ret.ToString()}");
                Singleton<ToolManager>.Instance.ShowLineTip(tips);
                if (_failAudio != null)
                {
                    _failAudio.Stop();
                    _failAudio = null;
                }
                if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                    _failAudio = MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Cube_Composition_Fail.wav",
                 0.0f, true, false, true,
                 MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
            }

            // Broadcast after both success and failure so the strengthen UI can refresh.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.EquipStrength);
        }
    }

    /// <summary>
    /// 装备升星
    /// </summary>
    public void ReqEquipLvLupStar(int objId, List<uint> costObjId, uint addRateItemIdx = 0, uint addRateItemCount = 0)
    {
        NetCmd.EquipLvlupStar st = new NetCmd.EquipLvlupStar();
        st.ObjID = (uint)objId;
        st.CostObjId.Add(costObjId);
        st.AddRateItemIdx = addRateItemIdx;
        st.AddRateItemCount = addRateItemCount;

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_EQUIP_LVLUPSTAR, st);
    }


    /// <summary>
    /// 装备升星  -- 返回
    /// </summary>
    public void OnEquipLvLupStarAck(IMessage obj)
    {
        // Like the strengthen reply, a message of another type is ignored.
        NetCmd.EquipLvlupStar ack = obj as NetCmd.EquipLvlupStar;
        if (ack != null)
        {
            if (ack.Result == 0)
            {
                // EquipLvup is broadcast only on success, before the tip and sound; a failed reply
                // sends no UI event.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.EquipLvup);

                string tips = LanguageManager.Get($"eErr_LvlupStar_{ack.Result.ToString()}");
                Singleton<ToolManager>.Instance.ShowLineTip(tips);

                if (_sucessAudio != null)
                {
                    _sucessAudio.Stop();
                    _sucessAudio = null;
                }
                if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                    _sucessAudio = MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Cube_Composition_Success.wav",
               0.0f, true, false, true,
               MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
            }
            else
            {
                // Failure tips use "eErr_LvlupStar_" plus the result code.
                string tips = LanguageManager.Get($"eErr_LvlupStar_{ack.Result.ToString()}");
                Singleton<ToolManager>.Instance.ShowLineTip(tips);

                if (_failAudio != null)
                {
                    _failAudio.Stop();
                    _failAudio = null;
                }
                if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                    _failAudio = MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Cube_Composition_Fail.wav",
                        0.0f, true, false, true,
                MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
            }
        }
    }

    /// <summary>
    /// 装备添加加成属性
    /// </summary>
    public void ReqEquipAddTo(int objId, int successRate)
    {
        NetCmd.EquipStrengthen st = new NetCmd.EquipStrengthen();
        st.ObjID = (uint)objId;
        st.SuccessRate = successRate;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_EQUIP_ADDTO, st);
    }
    #endregion
}
