/*
 * Audio asset path constants held in a struct with no instance fields; const values are compiled
 * into each caller, so changing one requires those callers to be rebuilt.
 */
using UnityEngine;
//声音资源路径
public struct SoundPath
{
    public const string BtnClick = "Audio/ui/click.wav";
    public const string OpenMiniMap = "Audio/ui/map_open.wav";
    public const string CloseMiniMap = "Audio/ui/map_close.wav";
    public const string UpLevel = "Audio/ui/levelup.wav";

    public const string ChangeWeapon = "Audio/ui/equip_steel_weapon.wav";
    public const string ChangeEquip = "Audio/ui/equip_armor.wav";
    public const string WindowOpenAndClose = "Audio/ui/win_open.wav";
}
