/*
 * Looks up one equipment strengthen row by id in EquipStrengthenDB.
 */
using UnityEngine;

public class EquipStrengthenData 
{
    public EquipStrengthenMeta GetEquipStrengthenDataById(int id)
    {
        return Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, id) as EquipStrengthenMeta;
    }
}
