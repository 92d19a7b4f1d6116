/*
 * Routes item-related server traffic for the client. Init registers one handler per server command
 * on HallConnector, and each handler casts the IMessage to its NetCmd type and passes the data to
 * the matching model singleton (ItemModel, EquipModel, WardrobeModel, WarehouseModel and others).
 * Handlers then show tips, chat lines, sounds or UI broadcasts. The Send methods build requests
 * and send them through SendGSMessage, and their results come back only through the handlers, so
 * Init must have run first. The only state kept here is the cached auto-recycling settings,
 * written by the settings notification and by a successful set reply.
 */
using Google.Protobuf;
using LGame;
using UnityEngine;
using Module;

public class ItemModule : Singleton<ItemModule>
{
    /// <summary>
    /// Last auto-recycling settings received from the server. It stays unset until
    /// S_AUTORECYCLING_SETTINGS arrives or a set request succeeds, and each write replaces it
    /// wholesale.
    /// </summary>
    private NetCmd.AutoRecyclingSettings autoRecyclingSettings;
    public void StartUp()
    {

    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Read-only access to the cached settings; callers receive the same object the field holds.
    /// </summary>
    public NetCmd.AutoRecyclingSettings AutoRecyclingSettings => autoRecyclingSettings;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // Each listener is keyed by a server command id. A command with no listener in this list
        // is not handled by this module.
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.PACKAGEITEM, OnPackageItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.EQUIPMENT, OnEquipment);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.ITEM_EQUIP_ACK, OnEquipAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.ITEM_UNEQUIP_ACK, OnUnloadEquipAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.USEITEM_ACK, OnItemUseAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_USEITEMS_ACK, OnUseSelectItemACK);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.PECK_ITEM_ACK, OnItemPeckAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_CLEAR_PACK, OnClearPack);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_DELETE_ITEM_ACK, OnDeleteItemAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.TAKEBACK_ITEM, OnTakeBackItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.ITEM_PROPERTY_CHANGE, OnItemPropChange);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.ITEM_INTO_PACKAGE, OnAddItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_USE_ITEM_EFFECT, OnUseItemEffect);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.SPLIT_ITEM_ACK, OnItemResolveAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_EQUIP_STRENGTHEN_DOWNGRADE, OnEquipStrengthenDowngrade);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_DRESSROOM_DATA, UpdateDressRoomData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_DRESS_SAVE_APPEAR_ACK, SaveDressApprAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_DRESS_SHINE_UPLV_ACK, OnShineUpLevelAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_DRESSPACKAGE_ITEMLIST, OnDressPackItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_AUTOTIDY_PAKAGE_ITEM_ACK, OnAutotidyPakageItem);

        var propertyObserverManager = Singleton<PropertyObserverManager>.Instance;
        // Only the player's own level changes trigger the recheck of bag equipment.
        propertyObserverManager.AddMineListener((int)PropCode.Attr_Level, OnLevelChange);

        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_AUTO_RECYCLING_SET, OnRecyclingSetAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_AUTORECYCLING_SETTINGS, OnAutoRecyclingSettingsNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_AUTO_RECYCLING_ITEM_NTF, OnAutoRecyclingItemNtf);

        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_UNLOCK_PACKAGE, OnUnlockPackage);//扩充背包格子
    }

    /// <summary>
    /// Shows a tip only for red or excellent-green name colors; any other color ends silently. The
    /// object is looked up among worn equipment first, then in the bag, and if neither holds it no
    /// tip appears. The tip text is filled with the item name and SubLevel.
    /// </summary>
    private void OnEquipStrengthenDowngrade(IMessage message)
    {
        NetCmd.RandomStrengthenDowngrade acknowledgeMessage = message as NetCmd.RandomStrengthenDowngrade;
        string languageId = string.Empty;
        switch (acknowledgeMessage.NameColor)
        {
            case (uint)NetCmd.ItemColor.Color_RedItem:
                languageId = "PVP_10";
                break;
            case (uint)NetCmd.ItemColor.Color_ExcGreenItem:
                languageId = "PVP_11";
                break;
        }

        if (!string.IsNullOrEmpty(languageId))
        {
            ItemPropertyData itemData = Singleton<EquipModel>.Instance.GetEquipDataByObjId(acknowledgeMessage.ObjID);
            if (itemData == null)
            {
                itemData = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(acknowledgeMessage.ObjID);
            }
            if (itemData == null)
            {
                return;
            }
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat(languageId, itemData.GetItemMeta().Name, acknowledgeMessage.SubLevel));
        }
    }

    /// <summary>
    /// Forwards the changed level property so ItemModel can recheck bag equipment against the new
    /// level.
    /// </summary>
    private void OnLevelChange(PropertyData.Property property)
    {
        Singleton<ItemModel>.Instance.CheckBagEquipByLvUp(property);
    }

    /// <summary>
    /// 收到时装背包道具
    /// </summary>
    /// <param name="message"></param>
    private void OnDressPackItem(IMessage message)
    {
        // Null entries are skipped. Every other entry becomes a new ItemPropertyData built from
        // its props and object id, and is stored under the Wardrobe position with the flag false.
        NetCmd.DressPakageItem Item = message as NetCmd.DressPakageItem;

        for (int i = 0; i < Item.DresspakageItem.Count; i++)
        {
            if (Item.DresspakageItem[i] == null)
            {
                continue;
            }
            //时装背包传来的objid全部储存在wardrobe中
            //将背包物品加入时装背包中
            Singleton<WardrobeModel>.Instance.SetFashionPosNum(EnumFashionPosType.Wardrobe, false, new ItemPropertyData(Item.DresspakageItem[i].Objprops, Item.DresspakageItem[i].ObjID));
        }
    }
    /// <summary>
    /// 收到背包数据
    /// </summary>
    /// <param name="data"></param>
    public void OnPackageItem(IMessage data)
    {
        NetCmd.PakageItem ack = data as NetCmd.PakageItem;
        // Hands the whole bag message to ItemModel, which applies it as the bag contents.
        Singleton<ItemModel>.Instance.SetBagData(ack);
    }

    /// <summary>
    /// 收到装备列表
    /// </summary>
    /// <param name="data"></param>
    public void OnEquipment(IMessage data)
    {
        NetCmd.EquipItem ack = data as NetCmd.EquipItem;
        // Hands the full worn-equipment list to EquipModel.
        Singleton<EquipModel>.Instance.SetData(ack);
    }

    /// <summary>
    /// 发送装备穿戴
    /// </summary>
    public void SendUseEquip(uint objId, uint pos)
    {
        // Slots 14 and 15 return before anything is sent, so no ITEM_EQUIP_ACK follows and no
        // failure broadcast reaches the caller for them.
        if (pos == 14u)//金装
        {//开发中
            return;
        }
        else if (pos == 15u)//时装
        {//暂时不开放
            return;
        }

        NetCmd.Equip msg = new NetCmd.Equip();
        msg.ObjID = objId;
        msg.Pos = pos;
        msg.IsDecompose = false;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.EQUIP, msg);
    }

    /// <summary>
    /// 收到装备穿戴回包
    /// </summary>
    public void OnEquipAck(IMessage data)
    {
        NetCmd.Equip ack = data as NetCmd.Equip;
        // On success the item is read from the bag by object id and filed under ack.Pos in
        // EquipModel, so the bag must still hold that object when this reply arrives. If it does
        // not, only an error is logged and no sound plays.
        if (ack.Ret == 0)
        {
            ItemPropertyData equipDataOld = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(ack.ObjID);
            if (equipDataOld != null)
            {
                Singleton<EquipModel>.Instance.AddEquipData((int)ack.Pos, equipDataOld);
                //穿装备成功声音
                if (ack.Pos == (uint)(EnumEquipPos.Weapon))//武器
                {
                    MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_steel_weapon.wav");
                }
                else
                {
                    MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_armor.wav");
                }
            }
            else
            {
                Logger.LogError("####服务器协议下发顺序错误导致背包中找不到装备");
            }
        }
        else
        {
            // On failure a generic tip shows, and OnUseEquipFailure carries the object id so
            // listeners can tell which equip attempt failed.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipAck_Error_1"));

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnUseEquipFailure, ack.ObjID);
        }
    }

    /// <summary>
    /// 发送装备卸载
    /// </summary>
    public void SendUnloadEquip(uint objId, uint pos)
    {
        NetCmd.UnEquip msg = new NetCmd.UnEquip();
        msg.ObjID = objId;
        msg.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.UNEQUIP, msg);
        Logger.LogDebug("发送装备卸载消息");
    }

    /// <summary>
    /// 收到装备卸载回包
    /// </summary>
    public void OnUnloadEquipAck(IMessage data)
    {
        Logger.LogDebug("收到装备卸载回包");
        NetCmd.UnEquip ack = data as NetCmd.UnEquip;
        // Success removes the worn item by object id alone; ack.Pos only picks the weapon or armor
        // sound. Failure shows a tip and logs the return code.
        if (ack.Ret == 0)
        {
            Singleton<EquipModel>.Instance.RemoveEquipItem(ack.ObjID);
            //穿装备成功声音
            if (ack.Pos == (uint)(EnumEquipPos.Weapon))//武器
            {
                MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_steel_weapon.wav");
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_armor.wav");
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipAck_Error_2"));
            Logger.LogDebug(string.Format("装备卸载失败->{0}", ack.Ret));
        }
    }

    /// <summary>
    /// 发送道具使用
    /// </summary>
    public void SendItemUse(uint objId, int count)
    {
        // count is cast to uint with no range check, so it must be non-negative: -1 would go out
        // as 4294967295.
        NetCmd.UseItem msg = new NetCmd.UseItem();
        msg.ObjID = objId;
        msg.Num = (uint)count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.USE_ITEM, msg);
        Logger.LogDebug("发送道具使用消息");
    }
    /// <summary>
    /// 收到道具使用回包
    /// </summary>
    private void OnItemUseAck(IMessage data)
    {
        Logger.LogDebug("收到道具使用回包");
        NetCmd.UseItem ack = data as NetCmd.UseItem;
        // When the bag item is already gone, the method returns here before any error tip.
        // Otherwise its cooldown is reset and UseItem is broadcast with the item id.
        if (ack.Ret == 0 || ack.Ret == 7/*ret:7表示使用类型为礼包类的道具到达上限*/)// 使用道具成功
        {
            ItemPropertyData item = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(ack.ObjID);
            if (item == null)
            {
                return;
            }
            Singleton<ItemModel>.Instance.ResetItemCD(item);
            int itemId = item.GetItemId();
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UseItem, itemId);
        }
        // Reached for every return code except a success whose item has left the bag. The code
        // goes to ShowGeneralErrorCode with the ItemMoudle_UseErr_ key pattern.
        Singleton<ToolManager>.Instance.ShowGeneralErrorCode(ack.Ret, "ItemMoudle_UseErr_{0}");
    }

    /// <summary>
    /// Builds one BatchUseItem holding the item being used, its count, and each chosen entry as an
    /// index with its count; Level is fixed at 0. An empty dictionary sends an empty list. The
    /// request goes out as C_EXCHARGE_GIFT.
    /// </summary>
    public void UseSelfSelectItem(uint objId, uint itemId, uint num, System.Collections.Generic.Dictionary<uint, uint> itemList)
    {
        var msg = new NetCmd.BatchUseItem();

        msg.ObjID = objId;
        msg.ItemId = itemId;
        msg.ItemNum = num;
        foreach (var kv in itemList)
        {
            var info = new NetCmd.ItemInfo();
            info.Idx = kv.Key;
            info.Count = kv.Value;
            info.Level = 0;
            msg.Itemlist.Add(info);
        }

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_EXCHARGE_GIFT, msg);
    }

    /// <summary>
    /// 使用自选道具返回  Cmd.msg_batchUseItem //新增自选道具使用
    /// </summary>
    private void OnUseSelectItemACK(IMessage data)
    {
        // A message of another type is ignored and success is silent. A failure builds the
        // language id by appending the code, so Ret 3 looks up ItemMoudle_UseErr_3.
        var ack = data as NetCmd.BatchUseItem;
        if (ack == null) { return; }
        if (ack.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ItemMoudle_UseErr_" + ack.Ret);
        }
    }


    /// <summary>
    /// 发送道具丢弃
    /// </summary>
    public void SendItemPeck(uint objId)
    {
        NetCmd.Peck msg = new NetCmd.Peck();
        msg.ObjID = objId;
        // Discard always targets the main bag, whichever package the object id belongs to.
        msg.PackId = (int)PackageType.PACK_BAG;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.PECK, msg);
        Logger.LogDebug("发送道具丢弃消息");
    }
    /// <summary>
    /// 收到道具丢弃回包
    /// </summary>
    private void OnItemPeckAck(IMessage data)
    {
        // Only logs; this reply changes no model.
        Logger.LogDebug("收到道具丢弃回包");
    }

    /// <summary>
    /// 收到移除全部道具包
    /// </summary>
    /// <param name="data"></param>
    private void OnClearPack(IMessage data)
    {
        // Empties every bag item in ItemModel when the server sends its clear command.
        Singleton<ItemModel>.Instance.ClearAllBagItem();
    }

    /// <summary>
    /// 收到道具删除消息包
    /// </summary>
    public void OnDeleteItemAck(IMessage data)
    {
        Logger.LogDebug("收到道具删除包");
        NetCmd.DeleteItem ack = data as NetCmd.DeleteItem;
        // Removes the item from the bag model only.
        Singleton<ItemModel>.Instance.RemoveBagItem(ack.ItemobjID);
    }

    /// <summary>
    /// 收到道具回收消息包
    /// </summary>
    public void OnTakeBackItem(IMessage data)
    {
        Logger.LogDebug("收到道具回收包");
        NetCmd.DeductItem ack = data as NetCmd.DeductItem;
        // The item is fetched from all bags and passed to EquipModel before any removal, because
        // after the branch below runs the object may no longer be found. ParcelId then picks the
        // model that drops it: 1 bag, 2 worn, 3 warehouse, 7 wardrobe, plus the inscription and
        // wing packages. Any other id gets only the lock refresh.
        ItemPropertyData itemPropertyData = Singleton<ItemModel>.Instance.GetItemInAllBagByObjId(ack.ObjID);
        Singleton<EquipModel>.Instance.OnRemoveItemRefashEquipLockData(itemPropertyData);

        if (ack.ParcelId == 1)//背包
        {
            Singleton<ItemModel>.Instance.RemoveBagItem(ack.ObjID);
        }
        else if (ack.ParcelId == 2)//已装备包
        {
            Singleton<EquipModel>.Instance.RemoveEquipItem(ack.ObjID);
        }
        else if (ack.ParcelId == 3)//仓库包
        {
            Singleton<WarehouseModel>.Instance.RemoveWarehouseItem(ack.ObjID);
        }
        else if (ack.ParcelId == 7)//时装库 
        {
            Singleton<WardrobeModel>.Instance.RemoveFashionItem(ack.ObjID);
        }
        else if (ack.ParcelId == (int)PackageType.PACK_INSCRIPTION)
        {
            Singleton<FragmentInlayModel>.Instance.RemoveBagItem(ack.ObjID);
        }
        else if (ack.ParcelId == (int)PackageType.PACK_WING_INFO)
        {
            Singleton<WingModel>.Instance.RemoveBagItem(ack.ObjID);
        }
    }

    /// <summary>
    /// 收到道具属性变动消息包
    /// </summary>
    public void OnItemPropChange(IMessage data)
    {
        Logger.LogDebug("收到道具属性变动包");
        // ParcelId selects which model receives the changed properties; ids not listed below are
        // ignored.
        NetCmd.ItemProperChange ack = data as NetCmd.ItemProperChange;
        // 玩家背包中道具的属性变动
        if (ack.ParcelId == 1)
        {
            // With Tip set, the gain is measured before SetBagItemProp overwrites the stored
            // count, because the old count is read back from the model.
            if (ack.Tip != 0)
            {
                ItemPropertyData itemDataOld = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(ack.ItemProp.ObjID);
                if (itemDataOld != null)
                {
                    int oldCount = itemDataOld.GetItemCount();
                    int addCount = 0;
                    for (int i = 0; i < ack.ItemProp.Objprops.Count; i++)
                    {
                        if (ack.ItemProp.Objprops[i].ProperCode == (int)PropCode.ItemConut)
                        {
                            // The new total comes from the ItemConut property: an old count of 5
                            // and a new value of 8 give addCount 3, shown in chat and as a tip. A
                            // lower value, or no count property, leaves addCount at 0 or below and
                            // nothing is shown.
                            addCount = (int)ack.ItemProp.Objprops[i].IntValue - oldCount;
                            break;
                        }
                    }
                    if (addCount > 0)
                    {
                        Singleton<ChatModule>.Instance.ShowGetItemMsgInChatUI(itemDataOld.GetItemId(), addCount);
                        Singleton<ToolManager>.Instance.ShowLineTipGetItem(itemDataOld.GetItemId(), addCount);
                    }
                }

            }
            Singleton<ItemModel>.Instance.SetBagItemProp(ack.ItemProp);
            return;
        }
        // 玩家已穿戴装备道具的属性变动
        else if (ack.ParcelId == 2)
        {
            // After the worn item is updated, a dragon-arm strengthen level change is copied into
            // hero data only when the artifact slot holds this same object id. The first matching
            // property ends the scan.
            Singleton<EquipModel>.Instance.SetEquipProp(ack.ItemProp);
            for (int i = 0; i < ack.ItemProp.Objprops.Count; i++)
            {
                if (ack.ItemProp.Objprops[i].ProperCode == (int)PropCode.ArmAttr_DragonArmStrenth_Level
                    && Singleton<EquipModel>.Instance.GetEquipDataByPos((int)NetCmd.ItemSlot.EquipArtifact) != null
                    && Singleton<EquipModel>.Instance.GetEquipDataByPos((int)NetCmd.ItemSlot.EquipArtifact).ObjId == ack.ItemProp.ObjID)
                {

                    Singleton<HeroModel>.Instance.heroData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, ack.ItemProp.Objprops[i].IntValue, true);
                    break;
                }
            }
        }
        // ITEM_PROPERTY_CHANGE协议收哪个包的ProperChange也包含自己的包名
        // 玩家仓库中道具的属性变动
        else if (ack.ParcelId == 3)
        {
            Singleton<WarehouseModel>.Instance.SetWarehouseItemProp(ack.ItemProp);
            return;
        }
        else if (ack.ParcelId == (int)PackageType.PACK_MERIT_ARMOR)
        {
            Singleton<GoldEquipModel>.Instance.SetEquipProp(ack.ItemProp);
        }
        else if (ack.ParcelId == (int)PackageType.PACK_WING_INFO)
        {
            Singleton<WingModel>.Instance.SetEquipProp(ack.ItemProp);
        }
        else if (ack.ParcelId == (int)PackageType.PACK_EQUIPAPEX)
        {
            Singleton<ChallengerEquipModel>.Instance.SetEquipProp(ack.ItemProp);
            return;
        }
        else if (ack.ParcelId == (int)PackageType.PACK_EQUIPIORNAMENT)
        {
            Singleton<OrnamentModel>.Instance.SetEquipProp(ack.ItemProp);
            return;
        }
        else if (ack.ParcelId == (int)PackageType.PACK_INHERTIE_GUARD)
        {
            Singleton<GuardModel>.Instance.SetEquipProp(ack.ItemProp);
        }
        else if (ack.ParcelId == (int)PackageType.PACK_INSCRIPTION)
        {
            // Uses the same gain calculation as the bag branch, but against FragmentInlayModel,
            // and the chat line uses the TipLine_2 key.
            if (ack.Tip != 0)
            {
                ItemPropertyData itemDataOld = Singleton<FragmentInlayModel>.Instance.GetItemPropertyDataInBagByObjId(ack.ItemProp.ObjID);

                if (itemDataOld != null)
                {
                    int oldCount = itemDataOld.GetItemCount();
                    int addCount = 0;
                    for (int i = 0; i < ack.ItemProp.Objprops.Count; i++)
                    {
                        if (ack.ItemProp.Objprops[i].ProperCode == (int)PropCode.ItemConut)
                        {
                            addCount = (int)ack.ItemProp.Objprops[i].IntValue - oldCount;
                            break;
                        }
                    }
                    if (addCount > 0)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTipGetItem(itemDataOld.GetItemId(), addCount);
                        Singleton<ChatModule>.Instance.ShowGetItemMsgInChatUI(itemDataOld.GetItemId(), addCount, "TipLine_2");
                    }
                }

            }
            Singleton<FragmentInlayModel>.Instance.SetBagItemProp(ack.ItemProp);
            return;
        }
    }

    /// <summary>
    /// 收到添加道具包
    /// </summary>
    public void OnAddItem(IMessage data)
    {
        Logger.LogDebug("收到道具添加包");
        NetCmd.ItemIntoPackage ack = data as NetCmd.ItemIntoPackage;
        // The item is added to the model first and then read back by object id, so the tip and
        // chat line show the stored count of the new entry, not a difference. ParcelId 2 takes no
        // action, and ids not listed are ignored.
        if (ack.ParcelId == 1)// 将道具添加到背包
        {
            Singleton<ItemModel>.Instance.AddBagItem(ack.NewItem);
            if (ack.Tip != 0)
            {
                ItemPropertyData itemDataNew = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(ack.NewItem.ObjID);
                Singleton<ToolManager>.Instance.ShowLineTipGetItem(itemDataNew.GetItemId(), itemDataNew.GetItemCount());
                Singleton<ChatModule>.Instance.ShowGetItemMsgInChatUI(itemDataNew.GetItemId(), itemDataNew.GetItemCount());
            }
        }
        else if (ack.ParcelId == 2)// 将道具添加到已装备背包
        {
        }
        else if (ack.ParcelId == (int)PackageType.PACK_INSCRIPTION)
        {
            Singleton<FragmentInlayModel>.Instance.AddBagItem(ack.NewItem);
            if (ack.Tip != 0)
            {
                ItemPropertyData itemDataNew = Singleton<FragmentInlayModel>.Instance.GetItemPropertyDataInBagByObjId(ack.NewItem.ObjID);
                Singleton<ToolManager>.Instance.ShowLineTipGetItem(itemDataNew.GetItemId(), itemDataNew.GetItemCount());
                Singleton<ChatModule>.Instance.ShowGetItemMsgInChatUI(itemDataNew.GetItemId(), itemDataNew.GetItemCount(),"TipLine_2");
            }
        }
        else if (ack.ParcelId == 3)// 将道具添加到仓库
        {
            Singleton<WarehouseModel>.Instance.AddWarehouseItem(ack.NewItem);
        }
        else if (ack.ParcelId == 7)
        {
            Singleton<WardrobeModel>.Instance.AddFashionItem(ack.NewItem);
        }
        else if (ack.ParcelId == 17)// 将道具添加到翅膀背包
        {
            Singleton<WingModel>.Instance.AddWingEquipItem(ack.NewItem);
        }
    }



    /// <summary>
    /// 使用道具特效广播
    /// </summary>
    /// <param name="data"></param>
    public void OnUseItemEffect(IMessage data)
    {
        Logger.LogDebug("收到道具使用特效广播");
        NetCmd.UseItemEffect ack = data as NetCmd.UseItemEffect;
                // Only item index 996 or 999 triggers the OnComposeUseEnergySuccess broadcast; any
                // other index is just logged.
                if (ack.ItemIdx == 996 || ack.ItemIdx == 999)
                {
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnComposeUseEnergySuccess);
                }
    }

    /// <summary>
    /// 发送道具分解
    /// </summary>
    public void SendItemResolve(System.Collections.Generic.List<uint> listObjId)
    {
        // Copies every object id into one SplitItem request; an empty list is still sent.
        NetCmd.SplitItem msg = new NetCmd.SplitItem();
        foreach (var temp in listObjId)
        {
            msg.List.Add(temp);
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.SPLIT_ITEM, msg);
        Logger.LogDebug("发送道具分解消息");
    }

    /// <summary>
    /// 收到道具分解回包
    /// </summary>
    private void OnItemResolveAck(IMessage data)
    {
        NetCmd.SplitItem ack = data as NetCmd.SplitItem;
        // The broadcast carries true only for Result 0. Result 5 skips the tip, and every other
        // result, 0 included, goes through ShowGeneralErrorCode. Success also plays a 3D sound at
        // the hero's position.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnItemDecomposeAck, ack.Result == 0);
        if (ack.Result != 5)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(ack.Result, "ItemModule_ResolveErr_{0}");
        }

        if (ack.Result == 0)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/hold_steel_weapon.wav", 0.0f, true, false, true
                , MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
        }
    }

    /// <summary>
    /// 发送自动分解
    /// </summary>
    public void SendAutoResolve(NetCmd.AutoRecyclingSettings settings)
    {
        // Only the equipment kind is requested from here. The cache is not touched; it changes
        // only when OnRecyclingSetAck sees Result 0.
        NetCmd.AutoRecyclingItems msg = new NetCmd.AutoRecyclingItems();
        msg.Type = 1;  //1设置自动回收装备，2设置自动回收符文
        msg.Settings = settings;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_AUTO_RECYCLING_SET, msg);
    }

    /// <summary>
    /// 扩充背包格子
    /// </summary>
    public void SendUnlockPackage(int unLockIndex)
    {
        // unLockIndex is cast to uint and sent unchecked.
        NetCmd.UnlockPackage msg = new NetCmd.UnlockPackage();
        msg.UnlockToIndex = (uint)unLockIndex;//从第几格起解锁
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_UNLOCK_PACKAGE, msg);
    }

    /// <summary>
    /// Only a zero Ret broadcasts OnBagCountChange; a failed unlock gives no feedback here.
    /// </summary>
    public void OnUnlockPackage(IMessage message)
    {
        NetCmd.UnlockPackage msg = message as NetCmd.UnlockPackage;
        if (msg.Ret == 0)//解锁成功，通知监听
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBagCountChange);
        }
    }

    public void OnRecyclingSetAck(IMessage message)
    {
        NetCmd.AutoRecyclingItems msg = message as NetCmd.AutoRecyclingItems;

        // Settings are cached only on Result 0, but the tip and the ResolveInfoUpdate broadcast
        // happen for every result. The tip key embeds the code, so success reads
        // ItemModule_AutoResolveErr_0.
        if (msg.Result == 0)
        {
            autoRecyclingSettings = msg.Settings;
        }
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(string.Format("ItemModule_AutoResolveErr_{0}", msg.Result)));

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ResolveInfoUpdate);
    }

    /// <summary>
    /// Takes no action on this notification.
    /// </summary>
    public void OnAutoRecyclingItemNtf(IMessage message)
    {
        
    }

    public void OnAutoRecyclingSettingsNtf(IMessage message)
    {
        NetCmd.AutoRecyclingSettings settings = message as NetCmd.AutoRecyclingSettings;
        // Replaces the cache with whatever the server sends, with no result check.
        autoRecyclingSettings = settings;
    }


    /// <summary>
    /// 时装穿戴幻彩升级
    /// </summary>
    public void SendShineLevelUp()
    {

        // Sends the command with no message body.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DRESS_SHINE_UPLV, null);
    }

    /// <summary>
    /// 时装穿戴幻彩升级返回
    /// </summary>
    /// <param name="data"></param>
    public void OnShineUpLevelAck (IMessage data)
    {
        var ack = data as NetCmd.ShineUpLv;

        // The model is updated before the tip, and the tip key is built from ack.Res, for example
        // WardrobeLevelUP_0 for Res 0.
        Singleton<WardrobeModel>.Instance.UpdateShineLevel(ack);

        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WardrobeLevelUP_" + ack.Res));
    }
    /// <summary>
    /// 衣橱数据返回
    /// </summary>
    /// <param name="data"></param>
    public void UpdateDressRoomData (IMessage data)
    {
        var ack = data as NetCmd.DressRoomData;

        // Passes the whole dress-room message to WardrobeModel.
        Singleton<WardrobeModel>.Instance.UpdateDressRoomData(ack);
    }
    /// <summary>
    /// 时装外观保存请求
    /// </summary>
    /// <param name="apprlist"></param>
    public void SendSaveDressAppr (System.Collections.Generic.List<int> apprlist)
    {
        // Each int becomes one DressUnit Idx, keeping list order.
        var msg = new NetCmd.SaveDressAppr();
        for(int i=0;i< apprlist.Count;i++)
        {
            var msgcontent = new NetCmd.DressUnit();
            msgcontent.Idx = apprlist[i];
            msg.Apprlist.Add(msgcontent);
        }

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DRESS_SAVE_APPEAR, msg);
    }
    /// <summary>
    /// 时装外观保存返回
    /// </summary>
    /// <param name="data"></param>
    public void SaveDressApprAck (IMessage data)
    {
        var ack = data as NetCmd.SaveDressAppr;

        // Updates the model first, then shows a tip keyed by WardrobeSave_ followed by ack.Res.
        Singleton<WardrobeModel>.Instance.UpdateDressApprData(ack);

        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WardrobeSave_"+ack.Res));
    }
    /// <summary>
    /// 刷新时装限时商城
    /// </summary>
    public void SendDressRefreshItemDress()
    {

        // Sent with no body; this module registers no listener for a reply to this command.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DRESS_REFRESHTIMEDRESS, null);
    }

    public void SendArrangePackage()
    {
        // Sent with no body; the arrangement itself is carried out locally once the tidy reply
        // arrives.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_AUTOTIDY_PAKAGE_ITEM, null);
    }

    private void OnAutotidyPakageItem(IMessage data)
    {
        // The reply's content is not read: ItemModel rearranges the bag grid itself, then
        // ArrangeBagSuccess is broadcast.
        Singleton<ItemModel>.Instance.OnAutotidyBagGrid();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ArrangeBagSuccess);
    }
}
