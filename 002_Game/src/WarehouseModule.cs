/*
 * Client side of the warehouse. Init registers handlers for three server messages. The Send
 * methods build and send storage requests, and each response either updates WarehouseModel or
 * broadcasts a UI event.
 */
using Google.Protobuf;
using NetCmd;
using UnityEngine;

public class WarehouseModule : Singleton<WarehouseModule>
{
    #region 生命周期函数

    public override void Dispose()
    {

    }
    
    public override void Init()
    {
        // These handlers must be registered before any request is sent, or the replies are not
        // handled.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_STORAGEITEM, OnWarehouseItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_AUTOTIDY_STORAGE_ITEM_ACK, OnAutotidyStorageItemAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_UNLOCK_STORAGE, OnUnlockStorage);
    }

    #endregion

    #region 服务器

    public void OnWarehouseItem(IMessage data)
    {
        // The full storage content is passed to the model unchanged.
        var message = data as StorageItem;
        Singleton<WarehouseModel>.Instance.SetWarehouseData(message);
    }

    #endregion

    #region 客户端请求

    /// <summary>
    /// 发送请求仓库信息
    /// </summary>
    public void SendStorageInfo()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REQ_STORAGE_INFO);
    }

    /// <summary>
    /// 将背包里的物品存储到仓库
    /// </summary>
    /// <param name="objId">物品唯一id</param>
    /// <param name="count">物品数量</param>
    public void SendItemBagToWarehouse(uint objId, int count = 1)
    {
        // Moves count units of one bag item, identified by its unique object id, into the
        // warehouse; count defaults to 1.
        PackageToStorage packageToStorage = new PackageToStorage();
        packageToStorage.ObjID            = objId;
        packageToStorage.Num              = count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_STORE_ITEM, packageToStorage);
    }

    /// <summary>
    /// 将仓库里的物品存储到背包
    /// </summary>
    /// <param name="objId">物品唯一id</param>
    /// <param name="count">物品数量</param>
    public void SendItemWarehouseToBag(uint objId, int count = 1)
    {
        // The reverse of SendItemBagToWarehouse: takes count units of one warehouse item back into
        // the bag.
        StorageToPackage storageToPackage = new StorageToPackage();
        storageToPackage.ObjID            = objId;
        storageToPackage.Num              = count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TAKEOUT_STORAGE_ITEM, storageToPackage);
    }

    /// <summary>
    /// 一键整理
    /// </summary>
    public void SendArrangePackage()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_AUTOTIDY_STORE_ITEM);
    }

    private void OnAutotidyStorageItemAck(IMessage message)
    {
        // The tidy acknowledgement carries no data that is used; the model re-sorts its grids
        // itself.
        Singleton<WarehouseModel>.Instance.OnAutotidyBagGrid();
    }

    /// <summary>
    /// 解锁仓库
    /// </summary>
    private void OnUnlockStorage(IMessage message)
    {
        // A non-zero Ret shows localized text keyed by the code; for example, Ret 3 looks up
        // "StorageErr_3" and no event is broadcast.
        if ((message as UnlockPackage).Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("StorageErr_" + (message as UnlockPackage).Ret.ToString()));
            return;
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnStorageCountChange);
    }

    public void SendUnlockStorage(int unLockIndex)
    {
        UnlockPackage unlockPackage = new UnlockPackage();
        // The index is cast to uint, so a negative value wraps to a large number.
        unlockPackage.UnlockToIndex = (uint)unLockIndex;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_UNLOCK_STORAGE, unlockPackage);
    }

    #endregion
}
