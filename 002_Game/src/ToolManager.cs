/*
 * Shared helper used across the game client. It opens common panels (confirm dialogs, tips, item
 * tips, number pickers, reward popups), parses delimited config strings into lists, dictionaries,
 * items and vectors, formats property values and cost text, and provides geometry and random
 * helpers, the recharge flow, chat-link dispatch, gzip/base64 conversion and a background
 * translation call. Most methods read configuration through DaoManager queries and hero state
 * through HeroModel, then pass the results to UIMgr.ShowPanel or UIMgr.Broadcast. Many parsers
 * build on ConvertStringToListInt or ConvertStringToListFloat, which strip one leading or trailing
 * delimiter before splitting. The instance keeps three fields: a UI-touch expiry time, a reusable
 * Color, and the pending translation callback, which allows only one translation request at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LGame;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using DG.Tweening;
using FairyGUI;
using GameFramework;
using Google.Protobuf.Collections;
using LitJson;
using NetCmd;
using SDK;
using UnityEngine;
using Module.Relation;
using Module.Info;
using Module.GuildAct;

/// <summary>
/// Used as a singleton through Singleton&lt;ToolManager&gt;.Instance. Several methods below also
/// reach themselves that way instead of calling directly, and the behaviour is the same.
/// </summary>
public class ToolManager : Singleton<ToolManager>
{
    /// <summary>
    /// Server-time second up to which CheckClickOnUI keeps reporting a UI touch. SetUITouchState is
    /// the only method that writes it, so a value in the past means no forced touch.
    /// </summary>
    private double lastTouchUITime = 0;
    /// <summary>
    /// No field here owns a disposable resource, so disposing the singleton has nothing to release.
    /// </summary>
    public override void Dispose()
    {
        
    }

    /// <summary>
    /// Passes every argument straight to AlertModel.ShowCheckView in the same order, so callers
    /// only need ToolManager. Any parameter added here must also be added to that call in the same
    /// position.
    /// </summary>
    public void ShowCheck(string title, string content, Action funcOk = null, Action funcCancel = null,
        UIParamTipCheck.CtType cType = UIParamTipCheck.CtType.OkAndCancel, string okStr = "", string cancelStr = "",
        int keepTime = 0, UIParamTipCheck.KeepType keepType = UIParamTipCheck.KeepType.Cancel,
        string checkboxkey = "", int isShowItemId = 0, string content2 = "",List<ItemInfo> itemList = null,List<ItemPropertyData> itemList2 = null)
    {
        Singleton<AlertModel>.Instance.ShowCheckView(title, content, funcOk, funcCancel, cType, okStr, cancelStr, keepTime, keepType, checkboxkey, isShowItemId, content2,itemList,itemList2);
    }

    /// <summary>
    /// Callback of the translation request currently in flight. A non-null value means
    /// IlivedataTranslate is busy and turns away new requests until the main-thread continuation
    /// clears it.
    /// </summary>
    private Action<string> _onIlivedataTranslate = null;
    /// <summary>
    /// Shows the notice panel, but skips automatic showings of a notice the player has already
    /// seen. It does this by storing an MD5 of the notice bodies in PlayerPrefs under "Notice".
    /// </summary>
    public void ShowNotice(bool isNoticeGroup, string content, List<string> noticeTitleList, List<string> noticeContentList, bool isAuto = false)
    {
        // The empty default means a first run never matches a real hash, so the first notice is
        // always treated as new.
        string lastNoticeMd5 = PlayerPrefs.GetString("Notice", "");
        StringBuilder stringBuilder = new StringBuilder();
        // Only the body strings are joined, with no separator. The titles and the separate content
        // argument are not part of the hash, so changing only those does not make the notice count
        // as new.
        for (int i = 0; i < noticeContentList.Count; i++)
        {
            stringBuilder.Append(noticeContentList[i]);
        }
        var tempMd5 = AssetBundles.AssetBundleUtility.MD5(stringBuilder.ToString());
        // A matching hash stops the call only when isAuto is set. A manual request shows the same
        // notice again and leaves the stored hash as it is.
        if (lastNoticeMd5 == tempMd5)
        {
            if (isAuto)
            {
                return;
            }
        }
        else
        {
            // Saving right away keeps the seen-hash even if the app is killed before PlayerPrefs
            // would otherwise flush to disk.
            PlayerPrefs.SetString("Notice", tempMd5);
            PlayerPrefs.Save();
        }
        UIMgr.Instance.ShowPanel(UIDefine.CommonNoticeView, 0, false,
            new UIParamNotice(isNoticeGroup, content, noticeTitleList, noticeContentList));
    }

    public void ShowCommonSelectItemView(CommonSelectItemViewParam _param)
    {
        UIMgr.Instance.ShowPanel(UIDefine.CommonSelectItemView, 0, false, _param);
    }

    /// <summary>
    /// Sets how long CheckClickOnUI keeps returning true. For example, with a server time of
    /// 1000.0, true stores 10999.0, which in practice blocks until the next call. False stores
    /// 1000.1, a tenth-of-a-second grace period after the UI is released.
    /// </summary>
    public void SetUITouchState(bool state)
    {
        if (state)
        {
            lastTouchUITime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 9999;
        }
        else
        {
            lastTouchUITime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 0.1f;
        }
    }

    private Color _color = Color.white;

    /// <summary>
    /// True while FairyGUI reports a touch on UI, or while the expiry set by SetUITouchState lies
    /// ahead of the current server time.
    /// </summary>
    public bool CheckClickOnUI()
    {
        return Stage.isTouchOnUI || lastTouchUITime > Singleton<TimeManager>.Instance.ServerTimeSecDouble;
    }

    //#FFCF28
    public Color GetColorByCode(string colorCode, bool isNew = true)
    {
        if (String.IsNullOrEmpty(colorCode))
        {
            Logger.LogError("色码为空");
            return Color.black;
        }

        if (colorCode[0] == '#')
        {
            colorCode = colorCode.Substring(1);
        }

        // The length is checked only after the '#' is removed. So "#FFF" and "FFCF2" are both
        // rejected, and three-digit short forms are not accepted.
        if (colorCode.Length != 6)
        {
            Logger.LogError("色码格式错误:" + colorCode);
            return Color.black;
        }

        float r = Convert.ToInt32(colorCode.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(colorCode.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(colorCode.Substring(4, 2), 16) / 255f;
        // Both branches give an alpha of 1. new Color(r, g, b) sets alpha to 1, and _color starts
        // as white and its alpha is never written here.
        if (isNew)
        {
            return new Color(r, g, b);
        }
        else
        {
            _color.r = r;
            _color.g = g;
            _color.b = b;
            return _color;
        }
    }

    /// <summary>
    /// Horizontal distance on the XZ plane; height is ignored. For example, (0,5,0) to (3,-2,4)
    /// gives 5.
    /// </summary>
    public float CalcDistance(Vector3 src, Vector3 tgt)
    {
        return Vector2.Distance(new Vector2(src.x, src.z), new Vector2(tgt.x, tgt.z));
    }
    
    /// <summary>
    /// Returns the squared distance, with no square root, for range checks against a squared
    /// radius. Passing isCalcY = false drops the height difference, the same way CalcDistance does.
    /// </summary>
    public float CalcDistanceSquare(Vector3 a, Vector3 b, bool isCalcY = true)
    {
        float xDiff = a.x - b.x;
        float yDiff = a.y - b.y;
        float zDiff = a.z - b.z;
        if (isCalcY)
        {
            return xDiff * xDiff + yDiff * yDiff + zDiff * zDiff;
        }
        return xDiff * xDiff + zDiff * zDiff;
    }
    
    /// <summary>
    /// Compares the hero's full 3D squared distance, height included, against offsetDis squared. An
    /// offset of 5 tests against 25. The default of 0 matches only the exact position. With no hero
    /// spawned the result is false.
    /// </summary>
    public bool IsTargetInDistance(Vector3 tgt, float offsetDis = 0f)
    {
        var heroAgent = CharManager.Instance.GetHeroAgent();
        if (heroAgent == null)
        {
            return false;
        }
        var tempHeroPos = heroAgent.GetPos();
        return CalcDistanceSquare(tempHeroPos, tgt) <= offsetDis * offsetDis;
    }

    /// <summary>
    /// Empty or null messages are dropped so that blank tip lines are never queued. This overload
    /// always uses the plain text page type.
    /// </summary>
    public void ShowLineTip(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        UIMgr.Instance.ShowPanel(UIDefine.CommonTipLineView, (int)PageTypeTipLine.Text, false, msg);
    }

    /// <summary>
    /// Same as the single-argument overload, but the caller picks the CommonTipLineView page type,
    /// which is passed as the panel's int argument.
    /// </summary>
    public void ShowLineTip(string msg, PageTypeTipLine pageType)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        UIMgr.Instance.ShowPanel(UIDefine.CommonTipLineView, (int)pageType, false, msg);
    }

    /// <summary>
    /// The four values are packed into an object array in the order title, description, anchor
    /// object, width. This is the order TipsDesView receives.
    /// </summary>
    public void ShowDescription(string title = "", string des = "", GObject objTarget = null, int width = 300)
    {
        object[] param = new object[] { title, des, objTarget, width };
        UIMgr.Instance.ShowPanel(UIDefine.TipsDesView, 0, false, param);
    }

    /// <summary>
    /// Turns a server error code into a tip line. Code 0 is success and shows nothing. The lookup
    /// goes through several language keys and ends with the generic "Global_2" text that shows the
    /// raw code.
    /// </summary>
    public void ShowGeneralErrorCode(int errorCode, string prefix = "")
    {
        if (errorCode == 0)
        {
            return;
        }
        // The zstring values built here are used only inside this using block, including the
        // ShowLineTip calls.
        using (zstring.Block())
        {
            zstring tip;
            if (string.IsNullOrEmpty(prefix))
            {
                // These two codes take the name of item 36 from the item table as a format
                // argument to their text. The other codes use the plain "ErrorCode_<code>" string.
                if (errorCode == 10080 || errorCode == 10082)
                {
                    ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, 36) as ItemMeta;
                    tip = LanguageManager.GetZFormat($"ErrorCode_{errorCode}", itemMeta.Name);
                }
                else
                {
                    tip = LanguageManager.Get($"ErrorCode_{errorCode}");
                }
                // A code with no language entry still produces a message, through "Global_2"
                // formatted with the number.
                if (zstring.IsNullOrEmpty(tip))
                {
                    ShowLineTip(LanguageManager.GetZFormat("Global_2", errorCode));
                    return;
                }
                ShowLineTip(tip);
                return;
            }
            // With a prefix, the prefix itself is used as a format string with the code. For
            // example, "Shop_{0}" with code 5 looks up the key "Shop_5". If that is empty, the
            // prefix is used as a language key formatted with the code, and after that the
            // fallback is "Global_2".
            tip = LanguageManager.Get(zstring.Format(prefix, errorCode));
            if (string.IsNullOrEmpty(tip))
            {
                tip = LanguageManager.GetZFormat(prefix, errorCode);
            }
            if (string.IsNullOrEmpty(tip))
            {
                tip = LanguageManager.GetZFormat("Global_2", errorCode);
            }
            ShowLineTip(tip);
        }
    }

    /// <summary>
    /// Looks up the language text and shows it. An unknown key gives whatever LanguageManager.Get
    /// returns, and ShowLineTip skips it if that is empty.
    /// </summary>
    public void ShowTipLineByLanguageId(string languageId)
    {
        ShowLineTip(LanguageManager.Get(languageId));
    }

    public void ShowFunUnOpenTip()
    {
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close");
    }

    /// <summary>
    /// Places a FairyGUI object, such as a name label, over a world position. The object is shown
    /// only when the point is in front of the camera and within GlobalMeta.ShowNameRange of the
    /// hero. Otherwise it is hidden, and the head HP bar of a monster not owned by the hero is
    /// hidden too.
    /// </summary>
    public void SetUIPositionByTarget(GObject gObj, Vector3 goPos, Vector3 offset, Entity agent = null)
    {
        if (Camera.main == null || gObj == null)
        {
            return;
        }
        Vector3 tempWorldPos = goPos + offset;
        Vector3 tempScreenPos = Camera.main.WorldToScreenPoint(tempWorldPos);
        // A screen z of 0 or less means the point is behind the camera. Projecting such a point
        // would mirror it onto the screen, so the object is hidden instead.
        if (tempScreenPos.z > 0)
        {
           var playerEntity = CharManager.Instance.GetHeroAgent();

           var tempRange = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
           // If no hero exists, this test fails and the object is hidden, the same as when it is
           // out of range. The comparison is squared on both sides, so a range of 20 compares
           // against 400.
           if (playerEntity != null && CalcDistanceSquare(playerEntity.GetPos(), goPos) < tempRange.ShowNameRange * tempRange.ShowNameRange)
           {
               // Unity screen coordinates start at the bottom-left and FairyGUI starts at the
               // top-left, so y is flipped before GlobalToLocal converts it to GRoot space.
               tempScreenPos.y = Screen.height - tempScreenPos.y;
               Vector2 position = GRoot.inst.GlobalToLocal(tempScreenPos);
               // Rounding to whole pixels keeps the label from shimmering between sub-pixel
               // positions as the target moves.
               gObj.SetXY(Mathf.Round(position.x), Mathf.Round(position.y));
               gObj.visible = true;
           }
           else
           {
               gObj.visible = false;
               // Beyond this point only monsters are handled. Players, NPCs and null agents just
               // stay hidden.
               if (agent == null || agent.objType != ObjType.Monster)
               {
                   return;
               }
               var monster = agent.GetComponent<ComMonster>(true);
               Entity tgt = monster.GetMaster();
               // A monster whose master is the hero, such as the hero's own summon, keeps its HP
               // bar.
               if (tgt != null && tgt.objId == HeroModel.Instance.GetHeroObjId())
               {
                   return;
               }
               var hpBar = agent.GetComponent<ComHeadBar>(false);
               if (hpBar != null)
               {
                   hpBar.SetHpHide(true, "MonsterBeHit");		
               }
           }
        }
        else
        {
            gObj.visible = false;
        }
    }

    /// <summary>
    /// Turns go so that its local `direction` axis points at lookPos. It works out the rotation
    /// carrying the current world direction onto the target direction and applies it on top of the
    /// existing rotation. A null object is ignored.
    /// </summary>
    public void SetGameObjectLookAtPos(GameObject go, Vector3 lookPos, Vector3 direction)
    {
        if (go != null)
        {
            Quaternion srcRotate = go.transform.rotation;

            Vector3 dir = lookPos - go.transform.position;

            // 根据某个方向来计算
            Vector3 curDir = go.transform.rotation * direction;

            // 计算旋转轴
            Vector3 lookAtAxis = Vector3.Cross(curDir, dir).normalized;

            // 计算旋转角度
            float angle = Vector3.Angle(curDir, dir);

            // The delta is multiplied on the left, so it acts in world space after the original
            // rotation. Reversing the order would rotate about the axis in local space.
            go.transform.rotation = Quaternion.AngleAxis(angle, lookAtAxis) * srcRotate;
        }
    }

    /// <summary>
    /// 绕指定轴旋转
    /// </summary>
    /// <param name="source"></param>
    /// <param name="axis"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public Vector3 RotateVector3(Vector3 source, Vector3 axis, float angle)
    {
        // Unity's AngleAxis takes degrees, so an angle of 90 about Vector3.up turns (1,0,0) into
        // (0,0,-1).
        Quaternion q = Quaternion.AngleAxis(angle, axis);
        return q * source;
    }

    /// <summary>
    /// Maps an equipped-item, fashion, try-on or appearance property code to the appearance slot it
    /// changes. Several codes feed each slot. Codes not listed return None.
    /// </summary>
    public EnumApprType GetApprTypeByPropCode(PropCode pCode)
    {
        switch (pCode)
        {
            case PropCode.Attr_Appr_Hair:
            case PropCode.Attr_Appr_HairClient:
                return EnumApprType.Hair;
            case PropCode.Attr_Appr_Face:
            case PropCode.Attr_Appr_FaceClient:
                return EnumApprType.Face;
            //头盔系列
            case PropCode.Attr_HelmItemID:
            case PropCode.Attr_FashionHelmID:
            case PropCode.Attr_HelmetShowState:
            case PropCode.Attr_Try_FashionHelmID:
                return EnumApprType.Helm;
                //战衣系列
            case PropCode.Attr_ChestItemID:
            case PropCode.Attr_FashionChestID:
            case PropCode.Attr_Try_FashionChestID:
                return EnumApprType.Chest;
                //战甲系列
            case PropCode.Attr_PantsItemID:
            case PropCode.Attr_FashionPantsID:
            case PropCode.Attr_Try_FashionPantsID:
                return EnumApprType.Pants;
                //护手系列
            case PropCode.Attr_HandItemID:
            case PropCode.Attr_FashionHandID:
            case PropCode.Attr_Try_FashionHandID:
                return EnumApprType.Hand;
                //战靴
            case PropCode.Attr_BootsItemID:
            case PropCode.Attr_FashionBootsID:
            case PropCode.Attr_Try_FashionBootsID:
                return EnumApprType.Boots;
                //武器系列
            case PropCode.Attr_WeaponItemID:
            case PropCode.Attr_FashionWeaponID:
            case PropCode.Attr_Try_FashionWeaponID:
                return EnumApprType.Weapon;
                //全身时装
            case PropCode.Attr_Appr:
            case PropCode.Attr_FashionTotalBodyID:
            case PropCode.Attr_Try_FashionTotalBodyID:
                return EnumApprType.TotalBody;
            case PropCode.Attr_FashionEffectID:
            case PropCode.Attr_Try_FashionEffectID:
                return EnumApprType.Effect;
                //背饰
            case PropCode.Attr_FashionBackID:
            case PropCode.Attr_Try_FashionBackID:
                return EnumApprType.Back;
            //龙爪
            case PropCode.Attr_DragonClawID:
                return EnumApprType.DragonClaw;
            //星座
            case PropCode.Attr_ConstellationCallOutID:
                return EnumApprType.Star;
            // The dragon claw's strengthen level changes the same slot as its ID, so both codes
            // map to DragonClaw.
            case PropCode.Attr_DragonClawStrengthenLevel:
                return EnumApprType.DragonClaw;
            default:

                return EnumApprType.None;
        }
    }

    /// <summary>
    /// The reverse mapping covers only the nine fashion slots. Hair, Face, DragonClaw, Star and
    /// None return PropCode.None. So passing a result of GetApprTypeByPropCode back in does not
    /// always give a property code.
    /// </summary>
    public PropCode GetFashionPropCodeByApprType(EnumApprType apprType)
    {
        switch (apprType)
        {
            case EnumApprType.Helm:
                return PropCode.Attr_FashionHelmID;
            case EnumApprType.Chest:
                return PropCode.Attr_FashionChestID;
            case EnumApprType.Pants:
                return PropCode.Attr_FashionPantsID;
            case EnumApprType.Hand:
                return PropCode.Attr_FashionHandID;
            case EnumApprType.Boots:
                return PropCode.Attr_FashionBootsID;
            case EnumApprType.Weapon:
                return PropCode.Attr_FashionWeaponID;
            case EnumApprType.TotalBody:
                return PropCode.Attr_FashionTotalBodyID;
            case EnumApprType.Effect:
                return PropCode.Attr_FashionEffectID;
            case EnumApprType.Back:
                return PropCode.Attr_FashionBackID;

        }
        return PropCode.None;
    }

    /// <summary>
    /// Loads an effect prefab asynchronously and places it at pos with the given scale. When
    /// showTime is above 0 it is removed after that many seconds. If the load yields null, nothing
    /// happens and func is not called.
    /// </summary>
    public void ShowEffInScene(string path, float showTime, Vector3 pos, Vector3 scale, string soundPath, Action<GameObject> func, bool unCache = false)
    {
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(path, (go, info) =>
        {
            if (go != null)
            {
                go.transform.position = pos;
                go.transform.localScale = scale;
                // When showTime is 0 or less no removal is scheduled, and the caller owns the
                // object through func.
                if (showTime > 0)
                {
                    Singleton<TimeManager>.Instance.DelayDoByTime(showTime, () =>
                    {
                        // unCache destroys the instance outright. Otherwise it goes back to
                        // GameObjectMgr's pool under the same path it was loaded from, so it can
                        // be reused.
                        if (unCache)
                        {
                            GameObject.Destroy(go);
                        }
                        else
                        {
                            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(go, path);
                        }
                    });
                }
                // func runs right after loading, not when the delay ends, so the object is live
                // while the callback runs.
                func?.Invoke(go);
            }
        
        }, null, false);
    }

    /// <summary>
    /// Depth-first, pre-order search by exact name. Each child is checked and then searched fully
    /// before its next sibling. So in a hierarchy A(B(X), X), the X under B is returned before the
    /// direct child X. It returns null for a null parent, an empty name or no match.
    /// </summary>
    public Transform FindDeepChild(Transform parent, string name)
    {
        if (parent == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = 0, imax = parent.childCount; i < imax; i++)
        {
            var child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            else
            {
                var foundChild = FindDeepChild(child, name);
                if (foundChild != null)
                {
                    return foundChild;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the layer on a transform and its descendants. The walk stops at any node already on the
    /// target layer, so the children of such a node are not visited even if their layers differ.
    /// </summary>
    public void SetLayerRecursively(Transform parent, int layer)
    {
        if (parent == null)
        {
            return;
        }
        if (parent.gameObject.layer == layer)
        {
            return;
        }
        parent.gameObject.layer = layer;
        foreach (var child in parent)
        {
            SetLayerRecursively(child as Transform, layer);
        }
    }

    /// <summary>
    /// Parses a delimited list of longs. For example, ",1,2," becomes "1,2" and then [1, 2]. Null,
    /// empty or delimiter-only input returns an empty list. An empty token inside, as in "1,,2",
    /// makes long.Parse throw.
    /// </summary>
    public List<long> ConvertStringToListLong(string info, string delimiter = ",")
    {
        if (info != null)
        {
            // 如果字符串的末尾是","，则去掉末尾的"被空串
            if (info.EndsWith(delimiter))
            {
                // Only one character is removed here, whatever the delimiter's length. The same
                // holds for the leading trim below.
                info = info.Substring(0, info.Length - 1);
            }
            // 如果字符串的开头是","，则去掉开头的"被空串
            if (info.StartsWith(delimiter))
            {
                info = info.Substring(1, info.Length - 1);
            }
        }
        if (string.IsNullOrEmpty(info))
        {
            return new List<long>();
        }
        return new List<long>(info.Split(delimiter).Select(long.Parse));
    }

    /// <summary>
    /// Same trimming rules as ConvertStringToListLong, collected into a HashSet, so repeated values
    /// collapse. For example, "3,1,3" gives {3, 1}.
    /// </summary>
    public HashSet<int> ConvertStringToHashSetInt(string info, string delimiter = ",")
    {
        if (info != null)
        {
            // 如果字符串的末尾是","，则去掉末尾的"被空串
            if (info.EndsWith(delimiter))
            {
                info = info.Substring(0, info.Length - 1);
            }
            // 如果字符串的开头是","，则去掉开头的"被空串
            if (info.StartsWith(delimiter))
            {
                info = info.Substring(1, info.Length - 1);
            }
        }
        if (string.IsNullOrEmpty(info))
        {
            return new HashSet<int>();
        }
        return new HashSet<int>(info.Split(delimiter).Select(int.Parse));
    }

    /// <summary>
    /// Used by most of the item parsers below. For example, "1001:5:0" with ":" gives [1001, 5, 0].
    /// Non-numeric tokens make int.Parse throw.
    /// </summary>
    public List<int> ConvertStringToListInt(string info, string delimiter = ",")
    {
        if (info != null)
        {
            // 如果字符串的末尾是","，则去掉末尾的"被空串
            if (info.EndsWith(delimiter))
            {
                info = info.Substring(0, info.Length - 1);
            }
            // 如果字符串的开头是","，则去掉开头的"被空串
            if (info.StartsWith(delimiter))
            {
                info = info.Substring(1, info.Length - 1);
            }
        }
        if (string.IsNullOrEmpty(info))
        {
            return new List<int>();
        }
        return new List<int>(info.Split(delimiter).Select(int.Parse));
    }

    /// <summary>
    /// Floats are parsed with GlobalVar.cultureInfoCN rather than the device culture, so the
    /// decimal separator in config text is read the same way on every device.
    /// </summary>
    public List<float> ConvertStringToListFloat(string info, string delimiter = ",")
    {
        if (info != null)
        {
            // 如果字符串的末尾是","，则去掉末尾的"被空串
            if (info.EndsWith(delimiter))
            {
                info = info.Substring(0, info.Length - 1);
            }
            // 如果字符串的开头是","，则去掉开头的"被空串
            if (info.StartsWith(delimiter))
            {
                info = info.Substring(1, info.Length - 1);
            }
        }
        if (string.IsNullOrEmpty(info))
        {
            return new List<float>();
        }
        return new List<float>(info.Split(delimiter).Select((s) => { 
             return float.Parse(s, GlobalVar.cultureInfoCN);
        }));
    }

    /// <summary>
    /// Parses "key:value" pairs separated by "|". For example, "1:10|2:20" gives {1:10, 2:20}. A
    /// repeated key logs an error and keeps its first value. An entry with no ":" has no second
    /// field, so indexing it throws.
    /// </summary>
    public Dictionary<int, int> ConverStringToDicInt(string info, string del1 = "|", string del2 = ":")
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();

        if (string.IsNullOrEmpty(info))
        {
            return dic;
        }

        string[] del1Arr = info.Split(del1);
        foreach (var del1Str in del1Arr)
        {
            string[] del2Arr = del1Str.Split(del2);
            var key = int.Parse(del2Arr[0]);
            var value = int.Parse(del2Arr[1]);
            if (dic.ContainsKey(key))
            {
                Debug.LogError("数据存在重复" + info);
            }
            else
            {
                dic.Add(key, value);
            }
        }

        return dic;
    }

    /// <summary>
    /// Keys are the entry positions, not values from the text. For example, "1:2|3" gives {0:[1,2],
    /// 1:[3]}.
    /// </summary>
    public Dictionary<int, List<int>> ConverStringToDicListInt(string info, string del1 = "|", string del2 = ":")
    {
        Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();

        if (string.IsNullOrEmpty(info))
        {
            return dic;
        }

        string[] del1Arr = info.Split(del1);
        for (int i = 0; i < del1Arr.Length; i++)
        {
            dic.Add(i, new List<int>(del1Arr[i].Split(del2).Select(int.Parse)));
        }

        return dic;
    }

    /// <summary>
    /// When selKeyIndex is -1, keys are entry positions. Otherwise that field becomes the key and
    /// is removed before the rest are converted. Values are parsed as ints and then scaled by
    /// coefficient. For example, "5:100:200" with selKeyIndex 0 and coefficient 0.01 gives {5:[1,
    /// 2]}.
    /// </summary>
    public Dictionary<int, List<float>> ConverStringToDicListFloat(string info, string del1 = "|", string del2 = ":", int selKeyIndex = -1,float coefficient = 1f)
    {
        Dictionary<int, List<float>> dic = new Dictionary<int, List<float>>();

        if (string.IsNullOrEmpty(info))
        {
            return dic;
        }

        string[] del1Arr = info.Split(del1);
        for (int i = 0; i < del1Arr.Length; i++)
        {
            var valueList = new List<string>(del1Arr[i].Split(del2));
            var key = 0;
            if (selKeyIndex == -1)
            {
                key = i;
            }
            else
            {
                key = int.Parse(valueList[selKeyIndex]);
                valueList.RemoveAt(selKeyIndex);
            }
            // int.Parse is used here, not float.Parse, so fractional text such as "1.5" throws.
            // The coefficient is the only way to get fractions.
            List<float> valueCoefficientList = new List<float>(valueList.Select(val => int.Parse(val) * coefficient));
            // Dictionary.Add throws if two entries pick the same key field.
            dic.Add(key, valueCoefficientList);
        }
       
        return dic;
    }

    /// <summary>
    /// Keeps only the second field of each "key:value" entry. For example, "1:a:b" maps 1 to "a".
    /// Entries with no delimiter are skipped. Repeated keys log an error and keep the first value.
    /// </summary>
    public Dictionary<int, string> ConverStringToDicStr(string info, string del1 = "|", string del2 = ":")
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();

        if (string.IsNullOrEmpty(info))
        {
            return dic;
        }

        string[] del1Arr = info.Split(del1);
        foreach (var del1Str in del1Arr)
        {
            string[] del2Arr = del1Str.Split(del2);
            if (del2Arr.Length > 1)
            {
                var key = int.Parse(del2Arr[0]);
                var value = del2Arr[1];
                if (dic.ContainsKey(key))
                {
                    Debug.LogError("数据存在重复" + info);
                }
                else
                {
                    dic.Add(key, value);
                }
            }

        }

        return dic;
    }

    /// <summary>
    /// Keys are entry positions and values are the raw split fields, with no parsing. For example,
    /// "a:b|c" gives {0:["a","b"], 1:["c"]}.
    /// </summary>
    public Dictionary<int, List<string>> ConverStringToDicListStr(string info, string del1 = "|", string del2 = ":")
    {
        Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();

        if (string.IsNullOrEmpty(info))
        {
            return dic;
        }

        string[] del1Arr = info.Split(del1);
        for (int i = 0; i < del1Arr.Length; i++)
        {
            dic.Add(i, new List<string>(del1Arr[i].Split(del2)));
        }

        return dic;
    }

    /// <summary>
    /// The first field of each entry is the key and the remaining fields form the array. For
    /// example, "3:a:b" gives {3:["a","b"]} and "4" gives {4:[]}. Later entries with a repeated key
    /// are ignored without any log.
    /// </summary>
    public Dictionary<int, string[]> ConverStringToDicArrayStr(string info, string del1 = "|", string del2 = ":")
    {
        var dic = new Dictionary<int, string[]>();

        if (string.IsNullOrEmpty(info))
        {
            return dic;
        }

        var del1Array = info.Split(del1);
        foreach (var del1Str in del1Array)
        {
            var del2Array = del1Str.Split(del2);
            var key = int.Parse(del2Array[0]);
            if (!dic.ContainsKey(key))
            {
                var valueArray = new string[del2Array.Length - 1];
                for (int i = 0; i < valueArray.Length; i++)
                {
                    valueArray[i] = del2Array[i + 1];
                }

                dic.Add(key, valueArray);
            }
        }

        return dic;
    }

    /// <summary>
    /// Reads "id:count[:bind]". For example, "1001:5:0" gives item 1001, count 5, unbound. When the
    /// third field is missing, the item is treated as bound. Fewer than two numbers return null.
    /// </summary>
    public ItemInfo ConvertStringToItemInfo(string info, string delimiter = ":", bool checkSafetyCap = true)
    {
        List<int> intList = ConvertStringToListInt(info, delimiter);
        if (intList.Count < 2)
        {
            return null;
        }
        return new ItemInfo(intList[0], intList[1], intList.Count > 2 ? intList[2] == 1 : true, checkSafetyCap);
    }
    /// <summary>
    /// Splits on ';' and then parses each part like ConvertStringToItemInfo. For example,
    /// "1:2;3:4:0" gives (1,2,bound) and (3,4,unbound). Parts with fewer than two numbers are
    /// skipped, not rejected.
    /// </summary>
    public List<ItemInfo> ConvertStringToItemInfoList(string info, string delimiter = ";", string delimiter2 = ":", bool checkSafetyCap = true)
    {
        List<ItemInfo> itemInfoList = new List<ItemInfo>();
        if (string.IsNullOrEmpty(info))
        {
            return itemInfoList;
        }
        string[] infoArray = info.Split(delimiter);
        for (int i = 0; i < infoArray.Length; i++)
        {
            List<int> intList = ConvertStringToListInt(infoArray[i], delimiter2);
            if (intList.Count >= 2)
            {
                ItemInfo itemInfo = new ItemInfo(intList[0], intList[1], intList.Count > 2 ? intList[2] == 1 : true, checkSafetyCap);
                itemInfoList.Add(itemInfo);
            }
        }
        return itemInfoList;
    }

    /// <summary>
    /// Each entry is "key:id:count:id:count…". For example, "1:100:2:101:3" gives {1:[(100,2),
    /// (101,3)]}. Dictionary.Add throws if two entries share a first number.
    /// </summary>
    public Dictionary<int, List<ItemInfo>> ConvertStringToItemInfoDic(string info, string delimiter = ";", string delimiter2 = ":")
    {
        Dictionary<int, List<ItemInfo>> itemInfoList = new Dictionary<int, List<ItemInfo>>();
        if (string.IsNullOrEmpty(info))
        {
            return itemInfoList;
        }
        string[] infoArray = info.Split(delimiter);
        for (int i = 0; i < infoArray.Length; i++)
        {
            List<int> intList = ConvertStringToListInt(infoArray[i], delimiter2);
            var list = new List<ItemInfo>();
            itemInfoList.Add(intList[0], list);
            for (int j = 1;j < intList.Count;j+=2)
            {
                ItemInfo itemInfo = new ItemInfo(intList[j], intList[j+1]);
                list.Add(itemInfo);
            }
        }
        
        return itemInfoList;
    }
    
    /// <summary>
    /// Each ';' entry must hold at least three numbers, which are passed in order to
    /// ProbabilitiesItem. Shorter entries are dropped and any extra fields are ignored.
    /// </summary>
    public List<ProbabilitiesItem> ConvertStringToProbabiliList(string info, string delimiter = ";", string delimiter2 = ":")
    {
        List<ProbabilitiesItem> probabilitiesList = new List<ProbabilitiesItem>();
        
        if (string.IsNullOrEmpty(info))
        {
            return probabilitiesList;
        }
        
        string[] infoArray = info.Split(delimiter);
        for (int i = 0; i < infoArray.Length; i++)
        {
            List<int> intList = ConvertStringToListInt(infoArray[i], delimiter2);
            if (intList.Count >= 3)
            {
                ProbabilitiesItem item = new ProbabilitiesItem(intList[0], intList[1], intList[2]);
                probabilitiesList.Add(item);
                
            }
        }
        
        return probabilitiesList;
    }
    
    
    /// <summary>
    /// Missing components default to 0 and fields past the third are ignored. For example, "1.5,2"
    /// gives (1.5, 2, 0). Empty input gives Vector3.zero.
    /// </summary>
    public Vector3 ConvertStringToVector3(string info, string delimiter = ",")
    {
        List<float> floatList = ConvertStringToListFloat(info, delimiter);
        if (floatList.Count == 1)
        {
            return new Vector3(floatList[0], 0, 0);
        }
        if (floatList.Count == 2)
        {
            return new Vector3(floatList[0], floatList[1], 0);
        }
        if (floatList.Count >= 3)
        {
            return new Vector3(floatList[0], floatList[1], floatList[2]);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Server ItemUnit entries carry no bind flag, so each one becomes bound, with the safety cap
    /// check turned off.
    /// </summary>
    public List<ItemInfo> ConvertServerItemsToItemInfoList(RepeatedField<ItemUnit> serverItems)
    {
        List<ItemInfo> itemInfoList = new List<ItemInfo>();
        if (serverItems == null || serverItems.Count == 0)
        {
            return itemInfoList;
        }
        for (int i = 0; i < serverItems.Count; i++)
        {
            var itemData = serverItems[i];
            ItemInfo itemInfo = new ItemInfo(itemData.Id, itemData.Count, true, false);
            itemInfoList.Add(itemInfo);
        }
        return itemInfoList;
    }

    /// <summary>
    /// Here the bind flag comes from the server (Bind == 1), and the caller picks the safety cap
    /// check.
    /// </summary>
    public List<ItemInfo> ConvertServerItemsToItemInfoList(RepeatedField<RewardItem> serverItems, bool checkSafetyCap = true)
    {
        List<ItemInfo> itemInfoList = new List<ItemInfo>();
        if (serverItems == null || serverItems.Count == 0)
        {
            return itemInfoList;
        }
        for (int i = 0; i < serverItems.Count; i++)
        {
            var itemData = serverItems[i];
            ItemInfo itemInfo = new ItemInfo(itemData.ItemIdx, itemData.Num, itemData.Bind == 1, checkSafetyCap);
            itemInfoList.Add(itemInfo);
        }
        return itemInfoList;
    }
    /// <summary>
    /// Sums the counts of entries with the same item ID, and also the same bind flag when
    /// ignoreBind is false. For example, [(1,2,bound), (1,3,unbound)] with ignoreBind gives
    /// [(1,5,bound)], keeping the first bind flag. New ItemInfo objects are added, so the input
    /// items' counts are not changed.
    /// </summary>
    public List<ItemInfo> MargeItemRewards(List<ItemInfo> listRewards, bool ignoreBind = true)
    {
        List<ItemInfo> ret = new List<ItemInfo>();
        for (int i = 0; i < listRewards.Count; i++)
        {
            // Find is a linear scan over the result, so merging n items costs up to n²
            // comparisons.
            ItemInfo itemReward = ret.Find(x => x.itemId == listRewards[i].itemId && (ignoreBind || x.itemBind == listRewards[i].itemBind));
            if (null == itemReward)
            {
                ret.Add(new ItemInfo(listRewards[i].itemId, listRewards[i].itemCount, listRewards[i].itemBind));
            }
            else
            {
                itemReward.itemCount += listRewards[i].itemCount;
            }
        }
        return ret;
    }
    
    /// <summary>
    /// 显示物品提示框
    /// </summary>
    /// <param name="itemData"></param>
    /// <param name="showCompare"></param>
    public void ShowItemTip(ItemPropertyData itemData, ItemEquipTipSource  tipSource = ItemEquipTipSource.Preview,bool showCompare = true, string customBtnText = "", Action<int, ItemPropertyData> customFunc = null,Action callBack = null)
    {
        if (itemData == null)
        {
            return;
        }
        // The item ID comes from the item data itself. The rune arguments are zeroed because this
        // overload shows no rune context.
        ShowItemTip(itemData.GetItemId(), itemData, tipSource, showCompare, customBtnText, customFunc, 0, 0, null, 0, callBack);
    }
    
    /// <summary>
    /// 显示指定物品的相关tips
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="showCompare"></param>
    /// <param name="customBtnText"></param>
    /// <param name="customFunc"></param>
    public void ShowItemTip(int itemId, ItemPropertyData itemData = null,ItemEquipTipSource tipSource = ItemEquipTipSource.Preview, bool showCompare = true, string customBtnText = "", Action<int, ItemPropertyData> customFunc = null, 
        int runeTab = 0, int runePos = 0, RuneUnit runeUnit = null,int previewStrengthLv = 0,Action callBack = null)
    {
        // ID 0 and IDs missing from ItemDB do nothing. Otherwise the item's kind picks one of
        // three tip panels, and callBack is passed on to the chosen panel.
        if (itemId == 0)
        {
            return;
        }
        //优先处理装备逻辑
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta != null)
        {
            // All four equipment kinds share TipsEquipView, which is the only view that gets
            // showCompare and previewStrengthLv.
            if (itemMeta.Kind == EnumItemKind.EQUIP || itemMeta.Kind == EnumItemKind.GOLD_EQUIP ||
                itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP || itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
            {
                ParamTipsEquipView param = new ParamTipsEquipView(tipSource, itemId, itemData, showCompare, customBtnText, customFunc,previewStrengthLv);
                UIMgr.Instance.ShowPanel(UIDefine.TipsEquipView, 0, false, param,true,false,callBack);
                return;
            }
            if (itemMeta.Kind == EnumItemKind.RUNE)
            {
                var param = new ParamTipsRuneView(tipSource, itemId, itemData,customBtnText,customFunc, runeTab,runePos,runeUnit);
                UIMgr.Instance.ShowPanel(UIDefine.TipsRuneView, 0, false, param,true,false,callBack);
                return;
            }
            // Any kind that is neither equipment nor rune falls through to the generic item tip.
            ParamTipsItemView paramTipsItemView = new ParamTipsItemView(tipSource,itemId,itemData, customBtnText, customFunc);
            UIMgr.Instance.ShowPanel(UIDefine.TipsItemView, 0, false, paramTipsItemView,true,false,callBack);
        }
    }

    //显示选择数量
    public void ShowNumSelect(int itemId, Action<int> callBack)
    {
        if (itemId <= 0)
        {
            return;
        }
        // The pack count is cast to int, so the selector's upper bound is what the player holds.
        int count = (int)ItemModel.Instance.GetItemCount(itemId, false);
        ShowNumSelect(count, callBack, 1);
    }
    
    public void ShowMaxNumSelect(int itemId, Action<int> callBack)
    {
        if (itemId <= 0)
        {
            return;
        }
        // Same as ShowNumSelect(int, Action<int>) but passes the held count as the third argument
        // as well.
        int count = (int)ItemModel.Instance.GetItemCount(itemId, false);
        ShowNumSelect(count, callBack, count);
    }

    public void ShowNumSelectByMaxNum(int maxNum, Action<int> callBack)
    {
        ShowNumSelect(maxNum, callBack, 1);
    }
    
    /// <summary>
    /// Opens the shared number picker with maxNum as its upper bound. callBack receives the chosen
    /// number.
    /// </summary>
    public void ShowNumSelect(int maxNum, Action<int> callBack, int defaultNum = 1)
    {
        UIMgr.Instance.ShowPanel(UIDefine.CommonNumSelectView, 0, false, new ParamCommonNumSelectView(maxNum, callBack,maxNum));
    }

    /// <summary>
    /// 显示物品输入界面
    /// </summary>
    /// <param name="maxNum"></param>
    /// <param name="callBack"></param>
    public void ShowNumInput(Action<int> callBack, int maxNum = 999)
    {
        // The maximum defaults to 999 when the caller gives none.
        UIMgr.Instance.ShowPanel(UIDefine.CommonCountInputView, 0, false, new ParamCommonCountInputView(callBack, maxNum));
    }
    
    /// <summary>
    /// The reward data is queued in ItemModel instead of being passed to ShowPanel. The panel is
    /// opened with no argument, so several rewards can queue up behind one open view.
    /// </summary>
    public void ShowItemReward(List<ItemInfo> listItem, string title = "", List<ItemInfo> listItem2 = null, TipFrom tipFrom = TipFrom.Normal, bool showFirstKill = false, int times = 1)
    {
        ParamTipsRewardView param = new ParamTipsRewardView(title, listItem, listItem2, tipFrom, showFirstKill, times);
        ItemModel.Instance.AddRewardShow(param);
        UIMgr.Instance.ShowPanel(UIDefine.TipsRewardView);
    }

    /// <summary>
    /// Wraps text in a FairyGUI UBB colour tag. The colour is hex without '#', for example ("Hi",
    /// "FF0000") gives "[color=#FF0000]Hi[/color]". A null colour returns the text unchanged.
    /// </summary>
    public string GetColorStr(string text, string color)
    {
        if (color != null)
            return "[color=#" + color + "]" + text + "[/color]";
        return text;
    }

    /// <summary>
    /// Linear search of the configured money types. Returns null when the ID is not a currency.
    /// </summary>
    public MoneyTypeInfo GetMoneyTypeByItemId(int itemId)
    {
        foreach (MoneyTypeInfo item in Constant.MoneyType.MoneySet)
        {
            if (item.ItemId == itemId)
                return item;
        }
        return null;
    }

    /// <summary>
    /// 显示玩家tips
    /// </summary>
    /// <param name="job"></param>
    /// <param name="level"></param>
    /// <param name="playerName"></param>
    public void ShowPlayerTips(EnumJob job, EnumSex sex, string playerName, int level, string playerId = "")
    {
        if (HeroModel.Instance.GetHeroName() == playerName)
        {
            return;
        }

        var hero = CharManager.Instance.GetHeroAgent();
        if (hero == null || hero.GetComponent<ComHero>(true).IsDeadOrDeadState())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("QuickTrans_12"));
            return;
        }
        PlayerInfo playerInfo = new PlayerInfo()
        {
            job = job,
            sex = sex,
            playerName = playerName,
            level = level,
            playerId = playerId
        };
        UIMgr.Instance.ShowPanel(UIDefine.ChatTipPlayerView, 0, false, playerInfo);
    }

    /// <summary>
    /// Builds relation data from a chat message. The player ID is always "0" and the sender is
    /// marked online with online time 0, because a chat message carries no real ID or presence. A
    /// null guild name becomes "".
    /// </summary>
    public RelationClassData ChangeChatInfoForRelationData(ChatInfoClass chatInfo)
    {
        return new RelationClassData()
        {
            PlayerId = 0.ToString(),
            PlayerName = chatInfo.SendMan,
            Level = chatInfo.SendLevel,
            Job = chatInfo.ParseInfo.Job,
            Online = 1,
            OnlineTime = 0,
            GuildName = chatInfo.GuildName ?? "",
            Sex = chatInfo.ParseInfo.Sex,
            Hair = chatInfo.ParseInfo.HairId,
            StrHead = (uint)chatInfo.ParseInfo.IconId,
            StrHeadFrame = (uint)chatInfo.ParseInfo.FrameId,
            SendTitleId = chatInfo.ParseInfo.SendTitleId,
            SendScoring = chatInfo.Scoring,
        };
    }

    /// <summary>
    /// Currency icons take priority over the item table's icon for the same ID. An unknown ID
    /// returns "".
    /// </summary>
    public string GetItemIconById(int itemId)
    {
        foreach (MoneyTypeInfo item in Constant.MoneyType.MoneySet)
        {
            if (item.ItemId == itemId)
            {
                return item.Icon;
            }
        }
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta != null)
        {
            return itemMeta.IconId;
        }

        return "";
    }
    
    /// <summary>
    /// Returns "" for IDs not in ItemDB, so callers can display it without a null check.
    /// </summary>
    public string GetItemNameById(int itemId)
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta != null)
        {
            return itemMeta.Name;
        }

        return "";
    }

    //显示好友聊天
    public void ShowFriendChat(long playerId, string playerName, int level, int sendScoring, int sendTitleId, string guildName, EnumJob job, EnumSex sex, int hair)
    {
        RelationClassData data = new RelationClassData();
        data.PlayerId = playerId.ToString();
        data.PlayerName = playerName;
        data.Level = level;
        data.Job = job;
        data.Online = 1;
        data.OnlineTime = 0;
        data.GuildName = guildName;
        data.StrHead = 0;
        data.StrHeadFrame = 0;
        data.SendScoring = sendScoring;
        data.SendTitleId = sendTitleId;
        data.Hair = hair;
        data.Sex = sex;

        //加入最近联系人
        FriendModel.Instance.AddRecentlyOrStranger(data);
        UIMgr.Instance.ShowPanel(UIDefine.FriendView, 0, false, data);
    }

    /// <summary>
    /// Looks the job up in Constant.JobIconText. An unknown job logs an error and returns "".
    /// </summary>
    public string GetJobIconUrl(EnumJob job)
    {
        if (Constant.JobIconText.ContainsKey(job))
        {
            return Constant.JobIconText[job];
        }
        Logger.LogError(string.Format("职业数据错误:{0}", job));
        return "";
    }


    //获取职业半身像
    public string GetJobHalf(EnumJob dataJob, EnumSex sex)
    {
        var createId = CharacterCreationDao.ConvertId((int)sex, (int)dataJob);
        CharacterCreationMeta info = Singleton<DaoManager>.Instance.Query(
             DBName.CharacterCreationDB, createId) as CharacterCreationMeta;

        if (info == null)
        {
            return "";
        }
        using (zstring.Block())
            return zstring.Format("UI/RoleHalf/{0}.png", info.HalfIcon).Intern();
    }

    //获取职业name
    public string GetJobStrName(EnumJob job)
    {
        // Key "JobName_<job number>". For example, a job with value 2 reads "JobName_2".
        return LanguageManager.Get(string.Format("JobName_{0}", (int)job));
    }

    //获取对应数字的二进制数位是否为“1”,该方法以pos为1的二进制数位为基底，比如pos为1,则代表二进制数最小位是1的那一位
    //比如：如果pos为1,则代表二进制数 00000001 最小位是1的那一位
    //pos为3： 返回 00000100 是否存在，即返回00000100 & binaryNum == 00000100 这个结果的布尔值
    public bool GetBitNumberJudgment(int binaryNum, int pos)
    {
        return (binaryNum & (1 << (pos - 1))) == (1 << (pos - 1));
    }

    /// <summary>
    /// Copies the whole object graph by serializing it to memory and reading it back. Every type in
    /// the graph must be marked [Serializable], or BinaryFormatter throws a SerializationException.
    /// </summary>
    public static T DeepCopy<T>(T obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, obj);
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }
    }

    /// <summary>
    /// This is a weighted pick. roll lies in [0, total), and the first key whose running sum passes
    /// roll wins. With {1:30, 2:70}, roll 0..29 gives key 1 and 30..99 gives key 2. An empty
    /// dictionary or all-zero weights makes Random.Range(0, 0) return 0, no sum ever passes it, and
    /// the result is -1. The result depends on the dictionary's enumeration order.
    /// </summary>
    public int GetRandomValue(Dictionary<int, int> configList)
    {
        int totalPoints = configList.Aggregate(0, (all, next) => all = all + next.Value);
        int cur = 0;
        int roll = UnityEngine.Random.Range(0, totalPoints);
        foreach (var item in configList)
        {
            cur += item.Value;
            if (cur > roll)
            {
                return item.Key;
            }
        }

        return -1;
    }

    /// <summary>
    /// Splits value across the keys in proportion to their weights using integer division. The
    /// remainder goes to the first key enumerated. For example, weights {1:1, 2:1, 3:1} with value
    /// 10 give 3, 3, 3, which sum to 9, and key 1 then gets 4. An empty dictionary returns an empty
    /// result.
    /// </summary>
    public Dictionary<int, int> GetaVerageValue(Dictionary<int, int> configList, int value)
    {
        Dictionary<int, int> resultList = new Dictionary<int, int>();

        int totalPoints = configList.Aggregate(0, (all, next) => all = all + next.Value);
        int maxKey = -1;

        int curValue = 0;
        foreach (var item in configList)
        {
            if (maxKey == -1)
            {
                maxKey = item.Key;
            }

            int result = value * item.Value / totalPoints;
            curValue += result;
            resultList.Add(item.Key, result);
        }

        // maxKey stays -1 only when the dictionary is empty, which is the only case where no
        // remainder is assigned.
        if (curValue != value && maxKey != -1)
        {
            resultList[maxKey] += value - curValue;
        }

        return resultList;
    }

    /// <summary>
    /// Expects JSON shaped as {"job": {"min,max": [[id, count], …]}}. Each top-level key makes one
    /// AwardData. Item arrays with fewer than two values are skipped.
    /// </summary>
    public List<AwardData> GetJsonAwardData(string str)
    {
        JsonData jsonObj = JsonMapper.ToObject(str);
        List<AwardData> dataList = new List<AwardData>();
        foreach (KeyValuePair<string, JsonData> jobItem in jsonObj)
        {
            AwardData data = new AwardData();
            data.job = Convert.ToInt32(jobItem.Key);
            foreach (KeyValuePair<string, JsonData> itemLvKv in jobItem.Value)
            {
                // The level key must contain a comma with two integers, for example "1,50".
                // Otherwise indexing or Convert.ToInt32 throws.
                string[] lvStr = itemLvKv.Key.Split(',');
                data.lvMin = Convert.ToInt32(lvStr[0]);
                data.lvMax = Convert.ToInt32(lvStr[1]);

                for (int i = 0; i < itemLvKv.Value.Count; i++)
                {
                    JsonData itemData = itemLvKv.Value[i];
                    if (itemData.Count < 2)
                    {
                        continue;
                    }
                    ItemInfo item = new ItemInfo((int)itemData[0], (int)itemData[1]);
                    if (data.items == null)
                    {
                        data.items = new List<ItemInfo>();
                    }
                    data.items.Add(item);
                }

            }

            dataList.Add(data);
        }

        return dataList;
    }

    /// <summary>
    /// Keeps the award items that fit the hero. Job 0 matches every job, and a level range of 0–0
    /// matches every level. Otherwise the range is inclusive, so with a hero at level 50, an entry
    /// for "1,50" is included and one for "51,60" is not. Empty input returns null, not an empty
    /// list.
    /// </summary>
    public List<ItemInfo> GetAwardData(string jsonAwardStr)
    {
        if (string.IsNullOrEmpty(jsonAwardStr))
            return null;

        List<AwardData> dataList = GetJsonAwardData(jsonAwardStr);

        int level = HeroModel.Instance.GetLevel();
        EnumJob job = HeroModel.Instance.GetJob(true);
        List<ItemInfo> retItems = new List<ItemInfo>();
        foreach (AwardData data in dataList)
        {
            if (data.items == null)
                continue;

            if (!(data.job == 0 || data.job == (int)job))
                continue;

            if (data.lvMin == 0 && data.lvMax == 0 || (level >= data.lvMin && level <= data.lvMax))
            {
                for (int i = 0; i < data.items.Count; i++)
                {
                    retItems.Add(data.items[i]);
                }
            }
        }

        return retItems;
    }

    /// <summary>
    /// Parses "a:b:c|…" into int triples. Parts without exactly three fields are skipped. Triples
    /// that fail to parse as integers are dropped with a console message, so one bad triple does
    /// not abort the rest.
    /// </summary>
    public List<int[]> SpiltAwardsString(string input)
    {
        List<int[]> results = new List<int[]>();
        // 先使用 '|' 分割字符串
        string[] pairs = input.Split('|');

        foreach (string pair in pairs)
        {
            // 再使用 ':' 分割每一对值
            string[] parts = pair.Split(':');
            if (parts.Length == 3) // 确保每个部分包含三个值
            {
                try
                {
                    // 尝试转换为整数
                    int[] res = new[] { int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]) };
                    results.Add(res);
                }
                catch (FormatException)
                {
                    Console.WriteLine("One or more parts of the input string are not valid integers.");
                }
            }
        }

        return results;
    }

    /// <summary>
    /// Returns the configured display name of a property, or "" when AttributeDisplayDB has no row
    /// for it.
    /// </summary>
    public string GetPropNameById(int propId)
    {
        AttributeDisplayMeta attributeDisplayInfo = Singleton<DaoManager>.Instance.Query(
              DBName.AttributeDisplayDB, propId) as AttributeDisplayMeta;
        if (attributeDisplayInfo != null)
        {
            return attributeDisplayInfo.Display;
        }

        return "";
    }

    /// <summary>
    /// Formats a property value for display. Int32.MinValue is the "not given" marker and makes the
    /// hero's own value be read. The PercentDisplay mode picks the formatting: 1 divides by Rules
    /// and rounds to 2 places with "%", 2 rounds to 0 places with "%", and 3 rounds to 2 places
    /// with no sign. For example, 1234 with Rules 100 gives "12.34%", "12%" and "12.34". Any other
    /// mode shows the raw integer.
    /// </summary>
    public string GetPropValueById(PropCode propId, int propValue = Int32.MinValue)
    {
        // The two faction properties are shown as raw numbers, without the display table. A
        // MinValue passed for them is printed as is, not read from the hero.
        if (propId == PropCode.Attr_Faction1 || propId == PropCode.Attr_Faction2)
        {
            return propValue.ToString();
        }

        AttributeDisplayMeta attributeDisplayInfo = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)propId) as AttributeDisplayMeta;
        if (propValue == Int32.MinValue)
        {
            propValue = (int)HeroModel.Instance.GetIntProp(propId);
        }

        if (attributeDisplayInfo != null)
        {
            if (attributeDisplayInfo.PercentDisplay == 1)
            {
                // Math.Round uses banker's rounding by default, so in mode 2 a quotient of exactly
                // 12.5 shows as "12%".
                double rounded = Math.Round(propValue / (float)attributeDisplayInfo.Rules, 2);
                return string.Format("{0}%", rounded);
            }
            else if (attributeDisplayInfo.PercentDisplay == 2)
            {
                double rounded = Math.Round(propValue / (float)attributeDisplayInfo.Rules, 0);
                return string.Format("{0}%", rounded);
            }
            else if (attributeDisplayInfo.PercentDisplay == 3)
            {
                double rounded = Math.Round(propValue / (float)attributeDisplayInfo.Rules, 2);
                return string.Format("{0}", rounded);
            }
        }
        return propValue.ToString();
    }
    
    /// <summary>
    /// Same formatting rules as GetPropValueById, but the caller supplies the display row. The hero
    /// value, when needed, is read through the row's Attribute.
    /// </summary>
    public string GetPropValueByMeta(AttributeDisplayMeta attributeMeta, int propValue = Int32.MinValue)
    {
        if (propValue == Int32.MinValue)
        {
            propValue = (int)HeroModel.Instance.GetIntProp(attributeMeta.Attribute);
        }

        if (attributeMeta != null)
        {
            if (attributeMeta.PercentDisplay == 1)
            {
                double rounded = Math.Round(propValue / (float)attributeMeta.Rules, 2);
                return string.Format("{0}%", rounded);
            }
            else if (attributeMeta.PercentDisplay == 2)
            {
                double rounded = Math.Round(propValue / (float)attributeMeta.Rules, 0);
                return string.Format("{0}%", rounded);
            }
            else if (attributeMeta.PercentDisplay == 3)
            {
                double rounded = Math.Round(propValue / (float)attributeMeta.Rules, 2);
                return string.Format("{0}", rounded);
            }
        }
        return propValue.ToString();
    }


    /// <summary>
    /// Parses "id:value" pairs separated by ','. Entries without exactly two fields are skipped.
    /// Empty input logs an error and returns null, while input with no valid pairs returns an empty
    /// list.
    /// </summary>
    public List<AttrInfo> ConvertStringToAttrInfoList(string attrStr, string char1 = ",", string char2 = ":")
    {
        if (string.IsNullOrEmpty(attrStr))
        {
            Logger.LogError("属性字符串为空，请检查配置");
            return null;
        }

        List<AttrInfo> attrInfoList = new List<AttrInfo>();
        string[] arr = attrStr.Split(char1);
        for (int i = 0; i < arr.Length; i++)
        {
            string[] arr2 = arr[i].Split(char2);
            if (arr2.Length == 2)
            {
                AttrInfo attrInfo = new AttrInfo();
                attrInfo.id = int.Parse(arr2[0]);
                attrInfo.value = int.Parse(arr2[1]);
                attrInfoList.Add(attrInfo);
            }
        }

        return attrInfoList;
    }


    /// <summary>
    /// Reads the value from another player's detail data instead of the hero, then formats it with
    /// the hero-less rules of GetPropValueById.
    /// </summary>
    public string GetPropValueById(PlayerDetailInfo playerDetailInfo, PropCode propId, int propValue = Int32.MinValue)
    {
        if (propValue == Int32.MinValue)
        {
            propValue = (int)playerDetailInfo.playerData.GetIntValue(propId, false);
        }

        return GetPropValueById(propId, propValue);
    }

    /// <summary>
    /// The bar only starts if the main view is showing. When it does, the task roll state is set to
    /// Transmit before the main view is told to show the bar.
    /// </summary>
    public void ShowMainViewProgramBar(TransmitData transmitData)
    {
        if (UIMgr.Instance.PanelIsShow(UIDefine.MainView))
        {
            TaskModule.Instance.SetCurrentRollTaskState(RollTaskState.Transmit);
            UIMgr.Instance.Broadcast(UIEventType.Main_TransformProgramShow, transmitData);

        }
    }

    /// <summary>
    /// Stops the progress bar directly on the MainView instance, if one exists. The Stop methods
    /// below work through broadcast events instead.
    /// </summary>
    public void KillMainViewProgramBar()
    {
        var MainView = UIMgr.Instance.GetPanel(UIDefine.MainView.name) as MainView;
        if (MainView != null)
        {
            MainView.KillComBar();
        }

    }

    /// <summary>
    /// 展示主界面传送条信息(传送师傅、传送卷)
    /// </summary>
    /// <param name="finishCb"></param>
    public void ShowTransferProgramBar(Action finishCb, float basetime = -1, string titleKey = "MainViewTihsi_3")
    {
        //主界面显示传送条
        UIMgr.Instance.HideAll(true, true, true);
        float time;
        if (basetime > 0)
        {
            time = basetime;
        }
        else
        {
            if (Singleton<HeroModel>.Instance.heroData.InPVPArea() || Singleton<MapModel>.Instance.IsAoKeLaMap())
            {
                time = 10.0f;
            }
            else
            {
                time = 2.5f;
            }
        }

        if (time == 0)
        {
            if (finishCb != null)
            {
                finishCb();
            }
            return;
        }
        TransmitData transmitData = new TransmitData();
        transmitData.time = time;
        transmitData.title = LanguageManager.Get(titleKey);
        transmitData.interruptType = 5;
        transmitData.isPlayCollectAction = false;
        transmitData.finishCb = finishCb;
        // Auto-attack, auto-fight, follow and pathfinding are all stopped so the hero does not
        // move while the teleport bar is running.
        AIManager.Instance.StopAutoAttack();
        AIManager.Instance.StopAutoFight();
        AIManager.Instance.StopFollow();
        AIFindPathModel.Instance.StopFindPath();
        ShowMainViewProgramBar(transmitData);
    }

    /// <summary>
    /// Broadcasts the "stopped by moving" event. StopProgramBarForSkill sends a separate event so
    /// that listeners can tell the two causes apart.
    /// </summary>
    public void StopMainViewProgramBar()
    {
        UIMgr.Instance.Broadcast(UIEventType.Main_TransformProgram_StopShow_Move);
    }

    public void StopProgramBarForSkill()
    {
        UIMgr.Instance.Broadcast(UIEventType.Main_TransformProgram_StopShow_Skill);
    }


    /// <summary>
    /// 点击聊天横幅
    /// "Item:1000013"
    /// </summary>
    /// <param name="txt"></param>
    public void ClickLink(string txt)
    {
        string[] arr = txt.Split(':');
        string textKey = arr[0];
        switch (textKey)
        {
            case "Item":
                int id = Int32.Parse(arr[1]);
                ShowItemTip(id);
                break;
            case "Team":
                break;
            case "GotoTran":
                Singleton<AIFindPathModel>.Instance.GotoTran();
                break;
            case "GotoMonster":
                break;
            case "ShowRefund":
                break;
            case "GotoSeason":
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonView);
                break;
            case "GotoDupDirect":
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapView);
                break;
            case "TerriWarShare":
                Singleton<ToolManager>.Instance.JumpLinkTerriWarShare(arr[1]);
                break;
            case "SharePos":
                Singleton<ToolManager>.Instance.OnSharePos(arr[1]);
                break;
            case "OpenDungeonDetail":
                Singleton<ToolManager>.Instance.OpenDungeonDetail();
                break;
            case "GuildDungeonShare":
                Singleton<ToolManager>.Instance.OnGuildDunegonShare(arr[1]);
                break;
            case "GuildSummonMonster":
                Singleton<ToolManager>.Instance.GoToMapPos(arr[1]);
                break;
            case "JumpInterfaceId":
                Singleton<InterfaceJumpManager>.Instance.JumpInterface(Int32.Parse(arr[1]));
                break;
            case "AoKeLaShare":
                Singleton<AoKeLaModel>.Instance.OnAoKeLaShare(arr[1]);
                break;
            case "WarGoToMapPos":
                Singleton<ToolManager>.Instance.WarGoToMapPos(arr[1]);
                break;
            case "SeasonPrivilege":
                // The function-open check runs with its tip flag on, and stops the link if the
                // season privilege feature is locked.
                if (!FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.SeasonPrivilege, true))
                {
                    return;
                }
                UIMgr.Instance.ShowPanel(UIDefine.SeasonPrivilegeView);
                break;
        }
    }

    /// <summary>
    /// 跳转到某地图位置并寻路
    /// </summary>
    /// <param name="info"></param>
    void GoToMapPos(string info)
    {
        var posArr = info.Split(",");
        var mapKey = posArr[0];
        MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB,
                mapKey) as MapMeta;
        if (HeroModel.Instance.GetLevel() < mapMeta.NeedLevel)
        {//等级不足
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Errcode_5");
            return;
        }

        //转换成服务器坐标
        Vector3 pos = new Vector3(int.Parse(posArr[1]) * 0.0001f, int.Parse(posArr[3]) * 0.0001f, int.Parse(posArr[2]) * 0.0001f);
        Singleton<AIFindPathModel>.Instance.StartFindPath(mapKey, pos);
    }

    /// <summary>
    /// 跳转地图坐标(客户端坐标)
    /// </summary>
    /// <param name="info"></param>
    void WarGoToMapPos(string info)
    {
        var posArr = info.Split(",");
        var mapKey = posArr[0];
        MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB,
                mapKey) as MapMeta;
        if (mapKey != Singleton<MapModel>.Instance.mapCode)
        {//不在当前场景
            ShowTipLineByLanguageId("ChatTip_7");
            return;
        }
        Vector3 pos = new Vector3(float.Parse(posArr[1]), float.Parse(posArr[3]), float.Parse(posArr[2]));
        Singleton<AIFindPathModel>.Instance.StartFindPath(mapKey, pos);
    }

    /// <summary>
    /// 分享行会副本
    /// </summary>
    /// <param name="info"></param>
    void OnGuildDunegonShare(string info)
    {
        string[] arr = info.Split("&");
        ParmGuildDungeonShare parm = new ParmGuildDungeonShare();
        parm.isWin = int.Parse(arr[0]);
        parm.guildName = arr[1];
        parm.dupName = arr[2];
        parm.playerName = arr[3];
        parm.myHurt = long.Parse(arr[4]);
        parm.myRank = int.Parse(arr[5]);
        parm.time = int.Parse(arr[6]);
        parm.showFirstKill = int.Parse(arr[7]);
        parm.isGuildDup = int.Parse(arr[8]);
        UIMgr.Instance.ShowPanel(UIDefine.GuildDungeonShareView, 0, false, parm);
    }

    /// <summary>
    /// 打开当前副本详细信息
    /// </summary>
    void OpenDungeonDetail()
    {
        if (Singleton<DungeonModel>.Instance.curDungeonMeta != null)
        {
            var dupType = Singleton<DungeonModel>.Instance.curDungeonMeta.Type;
            if (dupType == EnumDungeonType.Team)
            {
                UIMgr.Instance.ShowPanel(UIDefine.DungeonDetailView);
            }
            else if (dupType == EnumDungeonType.EpicDungeon)
            {
                UIMgr.Instance.ShowPanel(UIDefine.DungeonDevilView);
            }
        }
    }


    /// <summary>
    /// 在聊天中分享位置
    /// </summary>
    /// <param name="info"></param>
    void OnSharePos(string info)
    {
        var posArr = info.Split(",");
        var mapKey = posArr[0];
        if (mapKey != Singleton<MapModel>.Instance.mapCode)
        {//不在当前场景
            ShowTipLineByLanguageId("ChatTip_7");
            return;
        }
        Vector3 pos = new Vector3(float.Parse(posArr[1], GlobalVar.cultureInfoCN), float.Parse(posArr[2], GlobalVar.cultureInfoCN), float.Parse(posArr[3], GlobalVar.cultureInfoCN));
        //停止自动攻击/挂机
        AIManager.Instance.StopAutoAttack();
        AIManager.Instance.StopAutoFight();
        Singleton<AIFindPathModel>.Instance.StartFindPath(mapKey, pos);
    }


    //跳转区域战争分享
    void JumpLinkTerriWarShare(string info)
    {
        var posArr = info.Split("&");
        var parm = new ParmTerriWarShare();
        parm.playerName = posArr[0];
        parm.guildName = posArr[1];
        parm.terriId = uint.Parse(posArr[2]);
        parm.result = uint.Parse(posArr[3]);
        parm.killNum = uint.Parse(posArr[4]);
        parm.assistNum = uint.Parse(posArr[5]);
        parm.serialKill = uint.Parse(posArr[6]);
        parm.pvpScore = uint.Parse(posArr[7]);
        parm.killScore = uint.Parse(posArr[8]);
        parm.doorScore = uint.Parse(posArr[9]);
        parm.assistScore = uint.Parse(posArr[10]);
        parm.crystalScore = uint.Parse(posArr[11]);
        parm.collectScore = uint.Parse(posArr[12]);
        UIMgr.Instance.ShowPanel(UIDefine.TerritoryWarShareView, 0, false, parm);
    }

    /// <summary>
    /// jumpId must be numeric. Non-numeric text parses to 0 and does nothing, with no log. If the
    /// target panel already exists and is visible, the player gets the "PanelIsShow" tip instead of
    /// a second jump. A hidden or not-yet-created panel is jumped to.
    /// </summary>
    public void JumpPanel(string jumpId, string paramExtra = "")
    {
        if (string.IsNullOrEmpty(jumpId))
		{
            Logger.LogDebug("jumpId错误");
            return;
		}
        int.TryParse(jumpId, out int type);
        if (type != 0)
        {
            //由type查到对应面板
            FunctionInterfaceLinkMeta info = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, type) as FunctionInterfaceLinkMeta;
            //是否面板已经打开
            UIPanelBase panel = UIMgr.Instance.GetPanel(info.LinkTarget);
            if (panel != null)
            {
                if (!panel.visible)
                {
                    Singleton<InterfaceJumpManager>.Instance.JumpInterface(type, paramExtra);
                }
                else
                {
                    ShowLineTip(LanguageManager.Get("PanelIsShow"));
                }
            }
            else
            {
                Singleton<InterfaceJumpManager>.Instance.JumpInterface(type, paramExtra);
            }
        }
    }

    /// <summary>
    /// Parses JSON with LitJson. Malformed text throws from JsonMapper.
    /// </summary>
    public JsonData GetDecodeJsonData(string str)
    {
        JsonData dataArray = JsonMapper.ToObject(str);
        return dataArray;
    }

    public string GetEmojiUrlById(int id)
    {
        return string.Format("UI/Emoji/{0}.png", id);
    }

    /// <summary>
    /// Building monsters use their own head icon as a FairyGUI package URL, or "" when it is empty.
    /// Other monsters pick from Constant.MonsteIcon by type number, clamped into the array so
    /// out-of-range types use the first or last icon.
    /// </summary>
    public string GetMonsterHead(int id)
    {
        MonsterMeta info = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, id) as MonsterMeta;
        if (info.MonsterType == EnumMonsterType.Building)
        {
            var icon = info.MonsterHead;
            return string.IsNullOrEmpty(icon) ? "" : $"ui://CommonHeadNpc/{icon}";
        }
        return Constant.MonsteIcon[Math.Clamp((int)info.MonsterType, 0, Constant.MonsteIcon.Length - 1)];
    }

    /// <summary>
    /// Empty map icons give "" instead of a formatted path. The NPC must exist in NpcListDB.
    /// </summary>
    public string GetNpcHead(string id)
    {
        NpcListMeta info = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, id) as NpcListMeta;
        var icon = info.NpcMapIcon;
        return string.IsNullOrEmpty(icon) ? "" : string.Format(Constant.MapIcon, icon);
    }

    public string GetPetHead(int id)
    {
        PetMeta info = Singleton<DaoManager>.Instance.Query(DBName.PetDB, id) as PetMeta;
        var icon = info.Apprname;
        return string.IsNullOrEmpty(icon) ? "" : string.Format(Constant.PetIcon, icon);
    }

    /// <summary>
    /// The ?. makes a missing creation row return "" instead of throwing, unlike GetJobHalf's
    /// explicit null check.
    /// </summary>
    public string GetRoleHead(EnumJob job, EnumSex sex)
    {
        var id = CharacterCreationDao.ConvertId((int)sex, (int)job);
        CharacterCreationMeta info = Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, id) as CharacterCreationMeta;
        var icon = info?.JobHead;
        return string.IsNullOrEmpty(icon) ? "" : $"ui://CommonHeadNpc/{icon}";
    }

    /// <summary>
    /// Formats through zstring with up to ten string arguments. The result goes through Intern
    /// before the block ends, and the returned string is used after the block. Concat below does
    /// the same for concatenation.
    /// </summary>
    public string Format(string input, string arg0, string arg1 = null, string arg2 = null, string arg3 = null, string arg4 = null, string arg5 = null, string arg6 = null, string arg7 = null, string arg8 = null, string arg9 = null)
    {
        using (zstring.Block())
            return zstring.Format(input, arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9).Intern();
    }

    public string Concat(string arg0, string arg1 = null, string arg2 = null, string arg3 = null, string arg4 = null, string arg5 = null, string arg6 = null, string arg7 = null, string arg8 = null, string arg9 = null)
    {
        using (zstring.Block())
            return zstring.Concat(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9).Intern();
    }

    /// <summary>
    /// An explicit desc wins over the GlobalText lookup. An explicit title is replaced whenever
    /// titleKey is given and found. Missing rows leave the passed values as they are. The three
    /// values travel to CommonTipsView as one tuple.
    /// </summary>
    public void ShowInterfaceHelpById(string descKey, string titleKey = null, string desc = "", string title = "", bool isCenter = false)
    {
        if (string.IsNullOrEmpty(desc))
        {
            GlobalTextMeta info = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, descKey) as GlobalTextMeta;
            desc = info == null ? desc : info.TalkShow;
        }
        if (!string.IsNullOrEmpty(titleKey))
        {
            GlobalTextMeta info = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, titleKey) as GlobalTextMeta;
            title = info == null ? title : info.TalkShow;
        }
        UIMgr.Instance.ShowPanel(UIDefine.CommonTipsView, 0, false, (desc, title, isCenter));
    }

    public string GetChatBubbleUrl(int id)
    {
        return string.Format("ui://Chat/{0}", id);
    }

    public string GetChatBubbleDecorationUrl(int id)
    {
        return string.Format("ui://Chat/{0}_1", id);
    }

    /// <summary>
    /// 是否包含敏感词
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    public bool IsContainsSensitiveWord(string txt,bool isShowTip = false)
    {
        //匹配富文本
        if (txt.Contains('[') || txt.Contains(']'))
        {//为避免误杀只需要侦测[和]两个符号
            ShowTipLineByLanguageId("Tip_Sensitive_Word");
            return true;
        }

        return SensitiveChecker.Instance.IsContainsSensitiveWord(txt, isShowTip);
    }

    /// <summary>
    /// Shows the "got item" tip with the name coloured by quality. Unknown item IDs show nothing.
    /// The key's text receives the coloured name and the count, in that order.
    /// </summary>
    public void ShowLineTipGetItem(int itemId, int count, string key = "TipLine_1")
    {
        //提示展示获得道具
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta != null)
        {
            using (zstring.Block())
            {
                var tip = LanguageManager.GetFormat(key, Singleton<UIHelper>.Instance.GetItemColorNameByQuality(itemMeta.Name, itemMeta.Quality), count);
                ShowLineTip(tip, PageTypeTipLine.Item);
            }
        }
    }

    /// <summary>
    /// Pet version of ShowLineTipGetItem, always using "TipLine_1" with a count of 1.
    /// </summary>
    public void ShowLineTipGetPet(string name, int qua)
    {
        using (zstring.Block())
        {
            var tip = LanguageManager.GetFormat("TipLine_1", Singleton<UIHelper>.Instance.GetItemColorNameByQuality(name, qua), 1);
            ShowLineTip(tip, PageTypeTipLine.Item);
        }
    }

    /// <summary>
    /// Starts a purchase. It returns with a log if the product, server info or hero data is
    /// missing, and with a tip on cross-server maps. When the voucher function is locked, or the
    /// voucher balance is below the price, it goes straight to the SDK. Otherwise a confirm dialog
    /// offers paying with vouchers (OK) or through the SDK (Cancel).
    /// </summary>
    public void Recharge(RechargeMeta meta)
    {
        if (meta == null)
        {
            Logger.LogError("空Meta内购项目，取消调起SDK");
            return;
        }
        if (GlobalVar.serverInfo == null)
        {
            Logger.LogError("服务器信息不存在，取消充值");
            return;
        }
        if (HeroModel.Instance.heroData == null)
        {
            Logger.LogError("玩家数据不存在，取消充值");
            return;
        }
        if (MapModel.Instance.IsKFMap())
        {
            ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close_KuaFu"));
            return;
        }
        if (!FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.Voucher, false))
        {
            DoSDKRecharge(meta);
            return;
        }
        // The balance is compared with RmbNum. For example, 500 vouchers against a 648 product
        // goes straight to the SDK, while 700 vouchers opens the dialog.
        var existVoucher = HeroModel.Instance.GetIntProp(PropCode.Attr_Voucher);
        if (existVoucher < meta.RmbNum)
        {
            DoSDKRecharge(meta);
            return;
        }
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, 36) as ItemMeta;
        ShowCheck(
            LanguageManager.GetFormat("RechargeTip1", meta.ProductName),
            LanguageManager.GetFormat("RechargeTip2", meta.RmbNum, itemMeta.Name), () =>
            {
                Singleton<RechargeModule>.Instance.SendVoucherRecharge(meta.TuIdx);
            }, () =>
            {
                DoSDKRecharge(meta);
            }, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "",0,
            LanguageManager.GetFormat("RechargeTip3", itemMeta.Name, existVoucher));
    }

    /// <summary>
    /// A specific server ID is blocked here with a tip. In the editor, or without an SDK login, the
    /// order is placed through a GM command, but only in developer mode. Otherwise the SDK payment
    /// is called.
    /// </summary>
    private void DoSDKRecharge(RechargeMeta meta)
    {
        if (GlobalVar.serverInfo.serverId == 254007)
        {
            Singleton<ToolManager>.Instance.ShowLineTip("操作被禁用");
            return;
        }

        if (Application.isEditor || !GlobalVar.isSDKLogin)
        {
            if (DeveloperMode.isEnable)
            {
                Singleton<ChatModule>.Instance.DoGMCode(string.Format("@rechargeorder {0}", meta.TuIdx));
            }
            else
            {
                Logger.LogError("不能充值");
            }
        }
        else
        {
            var serverId = GlobalVar.serverInfo.serverId.ToString();
            var serverName = GlobalVar.serverInfo.showName;

            var myPlayer = HeroModel.Instance.heroData;
            var productName = meta.ProductName;
            var productId = meta.ProductId;
            var price = meta.RmbNum.ToString();
            var roleId = myPlayer.GetPlayerId();
            var roleName = myPlayer.GetName();
            var roleLevel = myPlayer.GetLevel().ToString();
            var appName = SDKManager.Instance.GetAppName();
            var rechargeOrder = meta.TuIdx.ToString();
            // The extra field is pipe-joined in a fixed order, with three literal zeros, ending
            // with the recharge table index. The fields are app, role, server, level, 0, 0, 0,
            // order.
            string extra = string.Format("{0}|{1}|{2}|{3}|0|0|0|{4}", appName, roleId, serverId, roleLevel, rechargeOrder);
            // Order IDs are the role ID plus the server second, for example "1001_5000". Two
            // purchases by the same role in the same second would share an ID.
            string orderId = string.Format("{0}_{1}", roleId, TimeManager.Instance.ServerTimeSecInt);
            Logger.LogDebug(string.Format("开启充值：productName:{0}, productId:{1}, orderId:{2}, price:{3}, extra:{4}, roleId:{5}, roleName:{6}, roleLevel:{7}, serverId:{8}, serverName:{9}",
                productName, productId, orderId, price, extra, roleId, roleName, roleLevel, serverId, serverName));
            SDKManager.Instance.Payment(productName, productId, orderId, price, extra, roleId, roleName, roleLevel, serverId, serverName);
        }
    }

    /// <summary>
    /// On death, every panel except the main view, tip line, challenger rank, chat and revive
    /// penalty views is hidden, and any running progress bar is stopped.
    /// </summary>
    public void CheckUIOnHeroDie()
    {
        var mgr = UIMgr.Instance;
        var arr = new HashSet<string>();
        arr.Add(UIDefine.MainView.name);
        arr.Add(UIDefine.CommonTipLineView.name);
        arr.Add(UIDefine.ChallengerRankView.name);
        arr.Add(UIDefine.ChatView.name);
        arr.Add(UIDefine.RelivePenaltyView.name);
        mgr.HideAllExclude(arr);
        var main = UIMgr.Instance.GetPanel(UIDefine.MainView.name) as MainView;
        if (main != null)
        {
            main.KillComBar();
        }        

    }

    /// <summary>
    /// The dialog view is closed on reconnect if it is showing. Other panels stay as they are.
    /// </summary>
    public void CheckUIOnReconnect()
    {
        if (UIMgr.Instance.PanelIsShow(UIDefine.DialogView))
        {
            UIMgr.Instance.HidePanel(UIDefine.DialogView, false);
        }
    }

    /// <summary>
    /// True when the ID is one of the configured currency item IDs. Linear scan.
    /// </summary>
    public bool CheckItemIsMoney(int itemId)
    {
        foreach (var item in Constant.MoneyType.MoneySet)
        {
            if (item.ItemId == itemId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The item must exist in ItemDB, because the query result is used without a null check.
    /// </summary>
    public List<ItemInfo> GetPackItems(int itemId)
    {
        ItemMeta item = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        return item.GetPackItems();
    }

    /// <summary>
    /// The old and new scores travel as a tuple to the score-change tip panel.
    /// </summary>
    public void ShowFightChange(int curScore, int newScore)
    {
        UIMgr.Instance.ShowPanel(UIDefine.TipsScoreChange, 0, false, (curScore, newScore));
    }

    public string GetBuffIconUrl(string icon)
    {
        return string.Format("UI/Icon/Buff/{0}.png", icon);
    }

    /// <summary>
    /// 检查某个点击位置是否在org的范围内
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="parent"></param>
    /// <param name="component"></param>
    /// <param name="isGlobal">是否过滤全局的点击位置，主要是为了嵌套的组件解决传全局坐标问题</param>
    /// <returns></returns>
    public bool CheckInUIComponent(Vector2 pos, GComponent parent, GObject component, Vector2 startPos, bool isGlobal = false)
    {      
        if (isGlobal)
        {
            Vector2 global =component.TransformPoint(startPos, parent);
            if (pos.x >= global.x && pos.x <= (global.x + component.width) && pos.y >= global.y && pos.y <= (global.y + component.height))
            {
                return true;
            }
        }
        else
        {
            if (pos.x >= component.x && pos.x <= (component.x + component.size.x) && pos.y >= component.y && pos.y <= (component.y + component.size.y))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Taking the square root of a uniform value spreads points evenly over the disc's area.
    /// Without it, points would crowd toward the centre. For example, radius 10 with a first roll
    /// of 0.25 gives a distance of 5.
    /// </summary>
    public Vector2 GetRandomInCircle(float vRadius)
    {
        float rand = UnityEngine.Random.Range(0f, 1.0f);
        float distance = Mathf.Sqrt(rand) * vRadius;

        rand = UnityEngine.Random.Range(0f, 1.0f);
        float angle = 2 * Mathf.PI * rand;

        float paoHuangX = distance * Mathf.Cos(angle);
        float paoHuangY = distance * Mathf.Sin(angle);
        return new Vector2(paoHuangX, paoHuangY);
    }

    /// <summary>
    /// Returns the GlobalText talk text, or "" for a missing key.
    /// </summary>
    public string GetGlobalText(string key)
    {
        GlobalTextMeta info = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, key) as GlobalTextMeta;
        if (info == null)
        {
            return "";
        }
        return info.TalkShow;
    }

    /// <summary>
    /// Like ConvertStringToItemInfoList, with a job filter in field jobIndex, which is the fifth
    /// field by default. A missing field or 0 keeps the item for every job. For example,
    /// "1001:5:1:0:2" is kept only for job 2 and "1001:5" for everyone.
    /// </summary>
    public List<ItemInfo> ConvertStringToItemInfoListWithJob(string info, string delimiter = ";", string delimiter2 = ":", int jobIndex = 4)
    {
        List<ItemInfo> itemInfoList = new List<ItemInfo>();
        if (string.IsNullOrEmpty(info))
        {
            return itemInfoList;
        }
        EnumJob curJob = HeroModel.Instance.GetJob(true);
        string[] infoArray = info.Split(delimiter);
        for (int i = 0; i < infoArray.Length; i++)
        {
            List<int> intList = ConvertStringToListInt(infoArray[i], delimiter2);
            if (intList.Count >= 2)
            {
                if (jobIndex >= intList.Count || intList[jobIndex] == 0 || (int)curJob == intList[jobIndex])
                {
                    ItemInfo itemInfo = new ItemInfo(intList[0], intList[1], intList.Count > 2 ? intList[2] == 1 : true);
                    itemInfoList.Add(itemInfo);
                }
            }
        }
        return itemInfoList;
    }

    /// <summary>
    /// 合并两个道具列表，并根据指定的条件进行去重和求和运算
    /// </summary>
    /// <param name="rewards1">道具列表</param>
    /// <param name="rewards2">道具列表</param>
    /// <param name="ignoreBind">忽略时是否考虑绑定标识</param>
    /// <returns>求和后的道具列表</returns>
    public List<ItemInfo> MergeItemRewards(List<ItemInfo> rewards1, List<ItemInfo> rewards2, bool ignoreBind = true)
    {
        var mergedItems = new Dictionary<string, ItemInfo>();
        MergeListIntoDictionary(rewards1, mergedItems, ignoreBind);
        MergeListIntoDictionary(rewards2, mergedItems, ignoreBind);
        return mergedItems.Values.ToList();
    }
    

    /// <summary>
    /// Writes new ItemInfo objects into the dictionary, with the safety cap turned off and the
    /// effect flag copied, so later summing changes those objects and not the callers' items. A
    /// repeated key adds its count to the first object stored.
    /// </summary>
    private static void MergeListIntoDictionary(List<ItemInfo> itemList, Dictionary<string, ItemInfo> mergedItems,
        bool ignoreBind)
    {
        foreach (var item in itemList)
        {
            // When bind is ignored, the item ID string alone is the key. Otherwise the key is
            // "id_bind", so bound and unbound items of one ID stay separate.
            string key = ignoreBind ? item.itemId.ToString() : $"{item.itemId}_{item.itemBind}";
            if (mergedItems.ContainsKey(key))
            {
                mergedItems[key].itemCount += item.itemCount;
            }
            else
            {
                mergedItems[key] = new ItemInfo(item.itemId, item.itemCount, item.itemBind, false,0,item.isShowEffect);
            }
        }
    }

    /// <summary>
    /// Matches the current server against a list such as "1~10|15", which accepts servers 1 to 10
    /// inclusive and server 15. Entries are checked left to right and the first match returns true.
    /// A range split into one part never matches.
    /// </summary>
    public bool CheckActServerId(string serverId,string symble = "~",string rangesSymble = "|")
    {
        if (string.IsNullOrEmpty(serverId))
        {
            //为空代表全区居享受
            return true;
        }

        int curServerId = GlobalVar.serverInfo.serverId;
        
        string[] arr = serverId.Split(rangesSymble);
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].Contains(symble))
            {
                var idRanges = arr[i].Split(symble);
                if (idRanges.Length > 1 && curServerId >= int.Parse(idRanges[0]) && curServerId <= int.Parse(idRanges[1]))
                {
                    return true;
                }
            }
            else
            {
                if (int.Parse(arr[i]) == curServerId)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public string GetCostStrByItemId(int itemId,long needCount)
    {
        var count = ItemModel.Instance.GetItemCount(itemId, false);
        return GetCostStr(count, needCount);
    }

    /// <summary>
    /// Picks the "Global_UI_1" text when the player has enough and "Global_UI_2" when not.
    /// colorReversal swaps them, so the first key is used when the count is below the need. Both
    /// counts go through LanguageManager.ConvertNum before formatting.
    /// </summary>
    public string GetCostStr(long myCount, long needCount, bool colorReversal = false)
    {
        string itemCount;
        if (colorReversal)
        {
            if (myCount < needCount)
            {
                itemCount = LanguageManager.GetFormat("Global_UI_1", LanguageManager.ConvertNum(myCount), LanguageManager.ConvertNum(needCount));
            }
            else
            {
                itemCount = LanguageManager.GetFormat("Global_UI_2", LanguageManager.ConvertNum(myCount), LanguageManager.ConvertNum(needCount));
            }
        }
        else
        {
            if (myCount >= needCount)
            {
                itemCount = LanguageManager.GetFormat("Global_UI_1", LanguageManager.ConvertNum(myCount), LanguageManager.ConvertNum(needCount));
            }
            else
            {
                itemCount = LanguageManager.GetFormat("Global_UI_2", LanguageManager.ConvertNum(myCount), LanguageManager.ConvertNum(needCount));
            }
        }

        return itemCount;
    }
    
    /// <summary>
    /// Repeats Trim until the string stops changing and returns the result. A null input throws on
    /// the first Trim.
    /// </summary>
    public string GetTrimedString(string input)
    {
        string old = input;
        while (true)
        {
            string tmp = old.Trim();
            if(tmp == old) break;
            old = tmp;
        }

        return old;
    }

    /// <summary>
    /// 压缩byte[]数组
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static byte[] Compress(byte[] bytes)
    {
        byte[] value = null;

        using (var mOutStream = new MemoryStream())
        {
            using (var zip = new GZipStream(mOutStream, CompressionMode.Compress))
            {
                zip.Write(bytes, 0, bytes.Length);
                // The GZip stream must be closed before ToArray, because closing writes the final
                // block and the trailer. Reading earlier would give truncated data.
                zip.Close();
            }

            value = mOutStream.ToArray();
            mOutStream.Close();
        }

        return value;
    }

    /// <summary>
    /// Same gzip step as Compress, then Base64 so the result can travel as text. DecompressZText
    /// reverses it.
    /// </summary>
    public static string CompressZText(byte[] bytes)
    {
        string value = String.Empty;

        using (var mOutStream = new MemoryStream())
        {
            using (GZipStream gzipStream = new GZipStream(mOutStream, CompressionMode.Compress))
            {
                gzipStream.Write(bytes, 0, bytes.Length);
                gzipStream.Close();
            }
            value = Convert.ToBase64String(mOutStream.ToArray());
            mOutStream.Close();
        }

        return value;
    }

    /// <summary>
    /// 解压byte[]数组
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static byte[] Decompress(byte[] bytes)
    {
        byte[] value = null;

        using (var mMemoryStream = new MemoryStream(bytes))
        using (var unzip = new GZipStream(mMemoryStream, CompressionMode.Decompress))
        {
            int dataLength = BitConverter.ToInt32(new byte[4]
            {
                bytes[bytes.Length - 4],
                bytes[bytes.Length - 3],
                bytes[bytes.Length - 2],
                bytes[bytes.Length - 1]
            }, 0);
            value = new byte[dataLength];
            int offset = 0;
            while (offset < dataLength)
            {
                int read = unzip.Read(value, offset, dataLength - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }
            unzip.Close();
        }

        return value;
    }

    /// <summary>
    /// Base64-decodes, gunzips and reads the result as text with StreamReader's default encoding
    /// detection. Any failure, such as bad Base64 or corrupt gzip data, returns "", so it cannot be
    /// told apart from an empty input.
    /// </summary>
    public static string DecompressZText(string zippedText)
    {
        if (String.IsNullOrEmpty(zippedText))
        {
            return String.Empty;
        }

        string plainText = null;
        try
        {

            byte[] bytesGzip = Convert.FromBase64String(zippedText);
            using (var stream = new StreamReader(new GZipStream(new MemoryStream(bytesGzip), CompressionMode.Decompress)))
            {
                plainText = stream.ReadToEnd();
                stream.Close();
            }
        }
        catch (Exception)
        {
            plainText = String.Empty;
        }

        return plainText;
    }

    /// <summary>
    /// Translates text on a worker thread and calls back on the main thread. Only one request runs
    /// at a time: while a callback is pending, the method returns false and ignores the new call.
    /// "auto" as the target language is replaced by a code chosen from the device language, with
    /// English as the default.
    /// </summary>
    public bool IlivedataTranslate(string source, string sourceLanguage, string targetLanguage, string timeStamp, Action<string> onIlivedataTranslate)
    {
        if (_onIlivedataTranslate != null)
        {
            return false;
        }
        _onIlivedataTranslate = onIlivedataTranslate;
        if (targetLanguage == "auto")
        {
            Logger.LogDebug("Application.systemLanguage:" + Application.systemLanguage);
            // Both plain Chinese and Traditional Chinese map to "zh-TW". Only ChineseSimplified
            // gives "zh-CN".
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                    targetLanguage = "zh-CN";
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseTraditional:
                    targetLanguage = "zh-TW";
                    break;
                case SystemLanguage.Vietnamese:
                    targetLanguage = "vi";
                    break;
                case SystemLanguage.Turkish:
                    targetLanguage = "tr";
                    break;
                case SystemLanguage.Thai:
                    targetLanguage = "th";
                    break;
                case SystemLanguage.Swedish:
                    targetLanguage = "sv";
                    break;
                case SystemLanguage.Russian:
                    targetLanguage = "ru"; 
                    break;
                case SystemLanguage.Portuguese:
                    targetLanguage = "pt";
                    break;
                case SystemLanguage.Polish:
                    targetLanguage = "pl";
                    break;
                case SystemLanguage.Norwegian:
                    targetLanguage = "no";
                    break;
                case SystemLanguage.Dutch:
                    targetLanguage = "nl";
                    break;
                case SystemLanguage.Korean:
                    targetLanguage = "ko";
                    break;
                case SystemLanguage.Japanese:
                    targetLanguage = "ja";
                    break;
                case SystemLanguage.Italian:
                    targetLanguage = "it";
                    break;
                case SystemLanguage.Indonesian:
                    targetLanguage = "id";
                    break;
                case SystemLanguage.French:
                    targetLanguage = "fr";
                    break;
                case SystemLanguage.Spanish:
                    targetLanguage = "es";
                    break;
                case SystemLanguage.English:
                    targetLanguage = "en";
                    break;
                case SystemLanguage.Greek:
                    targetLanguage = "el";
                    break;
                case SystemLanguage.German:
                    targetLanguage = "de";
                    break;
                case SystemLanguage.Arabic:
                    targetLanguage = "ar";
                    break;
                case SystemLanguage.Hebrew:
                    targetLanguage = "he";
                    break;
                case SystemLanguage.Romanian:
                    targetLanguage = "ro";
                    break;
                case SystemLanguage.Hungarian:
                    targetLanguage = "hu";
                    break;
                case SystemLanguage.Czech:
                    targetLanguage = "cs";
                    break;
                case SystemLanguage.Slovak:
                    targetLanguage = "sk";
                    break;
                case SystemLanguage.Croatian:
                    targetLanguage = "hr";
                    break;
                case SystemLanguage.Finnish:
                    targetLanguage = "fi";
                    break;
                case SystemLanguage.Danish:
                    targetLanguage = "da";
                    break;
                case SystemLanguage.Bulgarian:
                    targetLanguage = "bg";
                    break;
                case SystemLanguage.Ukrainian:
                    targetLanguage = "uk";
                    break;
                default:
                    targetLanguage = "en";
                    break;
            }
        }
        
        // The SDK call blocks, so it runs on a worker thread. The result is passed back through
        // RunMainThread so the callback can touch Unity objects.
        ThreadManager.Instance.RunThread(() =>
        {
            string result = IlivedataSDK.Translate(source, sourceLanguage, targetLanguage, timeStamp);
            ThreadManager.Instance.RunMainThread(() =>
            {
                // The field is cleared only after the callback returns, so a new request started
                // inside the callback is rejected as busy.
                _onIlivedataTranslate(result);
                _onIlivedataTranslate = null;
            });
        });
        return true;
    }
}
