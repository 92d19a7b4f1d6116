/*
 * Looks up the equipment vibration row for a level in EquipVibrationDB.
 */
using UnityEngine;

public class EquipVibrationData {
    public EquipVibrationMeta GetVibrationDataByLv(int lv)
    {
        return Singleton<DaoManager>.Instance.Query(DBName.EquipVibrationDB, lv) as EquipVibrationMeta;
    }
}
