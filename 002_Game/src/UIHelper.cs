/*
 * Holds the game's shared UI rules as a singleton. Item qualities become colour markup, or become
 * indices, clamped into range, that pick resource URLs from the Constant tables. Popups are placed
 * next to the current touch, and GList rows are filled with item data. It also decides whether a
 * touch counts as a click outside a component. It collects GLoaders from rich text and builds img
 * tags scaled to a target height. The only state is the read-only qualityName table.
 * GenerateAutoScaleImageTag gets its pixel sizes from GetFGUIImageOriginalSize.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using GameFramework;
using NetCmd;
using System;

/// <summary>
/// ui规则逻辑集
/// </summary>
public class UIHelper : Singleton<UIHelper>
{
    /// <summary>
    /// Maps qualities 1 to 5 to language keys, and only GetQualityColorName reads it. Any other
    /// quality has no key here, so that method falls back to the plain item name.
    /// </summary>
    private Dictionary<int,string> qualityName = new Dictionary<int, string>()
    {
        {1,"equip_tips_1"},
        {2,"equip_tips_2"},
        {3,"equip_tips_3"},
        {4,"equip_tips_4"},
        {5,"equip_tips_5"},
    };
    /// <summary>
    /// There is nothing to release, because the only field is the fixed qualityName table.
    /// </summary>
    public override void Dispose()
    {
       
    }

    /// <summary>
    /// 获取道具品质颜色名
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public string GetItemColorNameByItemId(int itemId)
    {
        // The `as` cast gives null when the lookup returns nothing or returns a record that is not
        // an ItemMeta, and the null check below handles both cases.
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId, true) as ItemMeta;
        if (itemMeta != null)
        {
            return GetItemColorNameByQuality(itemMeta.Name, itemMeta.Quality);
        }
        // An unknown item id yields an empty string rather than a placeholder name.
        return "";
    }

    /// <summary>
    ///  获取道具品质颜色名
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetItemColorNameByQuality(string itemName, int quality)
    {
        using (GameFramework.zstring.Block())
        {
            // The bounds check keeps the colour table index valid. A negative quality, or one
            // equal to or above the table length, returns the name without markup.
            if (quality >= 0 && quality < Constant.QUALIRY_COLOR.Length)
            {
                return GameFramework.zstring.Format("[color={0}]{1}[/color]", Constant.QUALIRY_COLOR[quality], itemName);
            }
            return itemName;
        }
    }

    /// <summary>
    /// Colours the localized quality label, not itemName; itemName is returned only when quality has
    /// no label in qualityName or is outside QUALIRY_COLOR.
    /// </summary>
    public string GetQualityColorName(string itemName, int quality)
    {
        // No lower bound check is needed here, because ContainsKey accepts only 1 to 5. For
        // example, quality 6 returns itemName even if QUALIRY_COLOR has an entry 6.
        if (qualityName.ContainsKey(quality) && quality < Constant.QUALIRY_COLOR.Length)
        {
            return string.Format("[color={0}]{1}[/color]", Constant.QUALIRY_COLOR[quality], LanguageManager.Get(qualityName[quality]));
        }
        return itemName;
    }

    /// <summary>
    /// 获取道具品质背景Url
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetItemQualityFrameUrl(int quality)
    {
        // Out-of-range qualities are clamped to the first or last frame instead of causing an
        // index error. For example, -1 becomes 0 and 99 becomes the last index.
        quality = Mathf.Clamp(quality, 0, Constant.QUALITY_FRAME.Length - 1);
        return Constant.QUALITY_FRAME[quality];
    }

    /// <summary>
    /// 获取道具品质背景Url
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetItemQualityFrame2Url(int quality)
    {
        // The same clamping is applied to the second frame table.
        quality = Mathf.Clamp(quality, 0, Constant.QUALITY_FRAME2.Length - 1);
        return Constant.QUALITY_FRAME2[quality];
    }

    /// <summary>
    /// 获取道具品质背景Url
    /// </summary>
    public string GetItemQualityFrame3Url(int quality)
    {
        // The lower bound here is 1, so entry 0 of QUALITY_FRAME3 is never returned, and quality 0
        // gives entry 1.
        quality = Mathf.Clamp(quality, 1, Constant.QUALITY_FRAME3.Length - 1);
        return Constant.QUALITY_FRAME3[quality];
    }

    /// <summary>
    /// 获取物品品质文字Url
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetItemQualityFontUrl(int quality)
    {
        // Clamped like the frame lookups, so any int maps to an existing font URL.
        quality = Mathf.Clamp(quality, 0, Constant.QUALITY_FONT.Length - 1);
        return Constant.QUALITY_FONT[quality];
    }

    /// <summary>
    /// 获取宠物品质文字Url
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetPetQualityFontUrl(int quality)
    {
        // The pet font table is clamped the same way.
        quality = Mathf.Clamp(quality, 0, Constant.QUALITY_PETFONT.Length - 1);
        return Constant.QUALITY_PETFONT[quality];
    }

    /// <summary>
    /// 获取宠物品质背景Url
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetPetQualityFrameUrl(int quality)
    {
        // The pet frame table is clamped the same way.
        quality = Mathf.Clamp(quality, 0, Constant.QUALITY_PETFRAME.Length - 1);
        return Constant.QUALITY_PETFRAME[quality];
    }

    /// <summary>
    /// 获取tips装备背景ui名
    /// </summary>
    /// <param name="tier"></param>
    /// <returns></returns>
    public string GetEquipBgByTier(int tier)
    {
        // A tier past the table end reuses the last background.
        tier = Mathf.Clamp(tier, 0, Constant.QUALITY_EQUIPBG.Length-1);
        return Constant.QUALITY_EQUIPBG[tier];
    }

    /// <summary>
    /// 获取tips魂文背景ui名
    /// </summary>
    /// <param name="tier"></param>
    /// <returns></returns>
    public string GetRuneBgByTier(int tier)
    {
        // This reads the same QUALITY_EQUIPBG table as GetEquipBgByTier, so the same tier gives
        // the same name from both methods.
        tier = Mathf.Clamp(tier, 0, Constant.QUALITY_EQUIPBG.Length - 1);
        return Constant.QUALITY_EQUIPBG[tier];
    }
    
    /// <summary>
    /// 获取魂文的Icon
    /// </summary>
    /// <param name="tabid"></param>
    /// <returns></returns>
    public string GetRuneIcon(int tabid)
    {
        // The tab id is clamped into the Rune_Icon table.
        tabid = Mathf.Clamp(tabid, 0, Constant.Rune_Icon.Length - 1);
        return Constant.Rune_Icon[tabid];
    }

    /// <summary>
    /// 获取魂文的CircleIcon
    /// </summary>
    /// <param name="typeVal"></param>
    /// <returns></returns>
    public string GetRuneCircleIcon(int typeVal)
    {
        // The type value is clamped into the Rune_CircleIcon table.
        typeVal = Mathf.Clamp(typeVal, 0, Constant.Rune_CircleIcon.Length - 1);
        return Constant.Rune_CircleIcon[typeVal];
    }

    /// <summary>
    /// 获取魂文等级Icon
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public string GetRuneLevelIcon(int level)
    {
        // Levels repeat in a cycle of ten starting at 1. Level 11 gives 10%10+1 = 1, level 10
        // gives 9%10+1 = 10, and level 20 gives 10. Level 0 gives -1+1 = 0, because C# % keeps the
        // sign.
        level = (level - 1) % 10 + 1;
        // This clamp catches negative results from levels below 1, and tables shorter than 11
        // entries.
        level = Mathf.Clamp(level, 0, Constant.RuneLevel_Icon.Length - 1);
        return Constant.RuneLevel_Icon[level];
    }

    /// <summary>
    /// 获取魂文品质Icon
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetRuneQualityIcon(int quality)
    {
        quality = Mathf.Clamp(quality, 0, Constant.RuneQuality_Icon.Length - 1);
        return Constant.RuneQuality_Icon[quality];
    }

    /// <summary>
    /// 等级Icon
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public string GetLevelIcon(int level)
    {
        // Unlike GetRuneLevelIcon, this does no cycling, so high levels all share the last icon.
        level = Mathf.Clamp(level, 0, Constant.LevelIcon.Length - 1);
        return Constant.LevelIcon[level];
    }

    /// <summary>
    /// 获取羽翼装备品质框选
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetWingEquipQualityFrameUrl(int quality)
    {
        // The quality is shifted down by one before clamping, with a floor of 1. Qualities 1 and 2
        // both give index 1, quality 5 gives index 4, and index 0 is never used.
        quality = Mathf.Clamp(quality-1, 1, Constant.QUALITY_WING_EQUIP.Length - 1);
        return Constant.QUALITY_WING_EQUIP[quality];
    }

    /// <summary>
    /// Pop位置, Left or Right
    /// </summary>
    public enum PopupPosTyp
    {
        /// <summary>
        /// 自动，当宽度大于高度(势力界面的弹窗) 显示上下, 否则显示左右
        /// </summary>
        Auto,
        /// <summary>
        /// Places the popup to the left or right of the touch, on the side with more room.
        /// </summary>
        LeftRight,
        /// <summary>
        /// Places the popup above or below the touch, on the side with more room.
        /// </summary>
        UpDown
    }

    /// <summary>
    /// 设置UI相对于当前触摸点的对齐位置
    /// </summary>
    /// <param name="gObj"></param>
    public void SetUItoFingerPos(GComponent gObj, PopupPosTyp posType = PopupPosTyp.UpDown)
    {
        // A null component is ignored.
        if (gObj == null)
        {
            return;
        }

        // Without a Stage, the popup is centred instead, in the else branch.
        if (Stage.inst != null)
        { 
            Vector2 pos = Vector2.zero;
            Vector2 GRootScale = MonoSingleton<UIMgr>.Instance.GetUIScale();
            Vector2 GRootSize = GRoot.inst.size;
            Vector2 GStageSize = Stage.inst.size;
            // Converts the stage touch point into GRoot units by proportion. For example, with a
            // stage 2000 wide and a GRoot 1000 wide, a touch at x 1500 becomes 750.
            Vector2 curTouchPos = Stage.inst.touchPosition / GStageSize * GRootSize;
            // The popup size is scaled so that the edge limits below compare values in the same
            // units as the GRoot size.
            Vector2 sizeWithScale = gObj.size * GRootScale;

            // A 128-unit finger gap, scaled by the UI scale, keeps the popup from sitting under
            // the finger.
            float fingerWidth = 128.0f * GRootScale.x;
            float fingerHeight = 128.0f * GRootScale.y;
            // Auto resolves to UpDown for popups wider than tall, and to LeftRight otherwise.
            if (posType == PopupPosTyp.Auto)
            {
                if (sizeWithScale.x > sizeWithScale.y)
                {
                    posType = PopupPosTyp.UpDown;
                }
                else
                {
                    posType = PopupPosTyp.LeftRight;
                }
            }

            if (posType == PopupPosTyp.LeftRight)
            {
                // The popup goes on the right when there is more room to the right of the touch.
                // Min stops the right edge from leaving the screen. With a width of 1000, touch x
                // 300, popup 400 and finger 128, the result is x = min(600, 428) = 428.
                if (GRootSize.x - curTouchPos.x > curTouchPos.x)
                {
                    pos.x = Math.Min(GRootSize.x - sizeWithScale.x, curTouchPos.x + fingerWidth);
                }
                else
                {
                    // On the left side, the popup ends one finger gap before the touch, and Max
                    // keeps it from going past x 0.
                    pos.x = Math.Max(0, curTouchPos.x - sizeWithScale.x - fingerWidth);
                }

                // The popup is centred vertically on the touch, then clamped so it stays within
                // the GRoot height.
                pos.y = Mathf.Clamp(curTouchPos.y - sizeWithScale.y * 0.5f, 0, GRootSize.y - sizeWithScale.y);
            }
            else
            {
                // This mirrors the left/right logic on the vertical axis: below when there is more
                // room below, otherwise above.
                if (GRootSize.y - curTouchPos.y > curTouchPos.y)
                {
                    pos.y = Math.Min(GRootSize.y - sizeWithScale.y, curTouchPos.y + fingerHeight);
                }
                else
                {
                    pos.y = Math.Max(0, curTouchPos.y - sizeWithScale.y - fingerHeight);
                }

                // The popup is centred horizontally on the touch and kept inside the screen width.
                pos.x = Mathf.Clamp(curTouchPos.x - sizeWithScale.x * 0.5f, 0, GRootSize.x - sizeWithScale.x);
            }

            gObj.SetXY(pos.x, pos.y);
        }
        else
        {
            gObj.Center();
        }
    }

    /// <summary>
    /// 设置道具列表
    /// </summary>
    /// <param name="glist"></param>
    /// <param name="listItem">道具列表， 道具数量，是否绑定</param>
    public void SetItemList(GList glist, List<ItemInfo> listItem, bool clickShowTip = true)
    {
        // A null list is ignored.
        if (glist == null)
        {
            return;
        }

        // Setting numItems first makes the list hold exactly listItem.Count children, so
        // GetChildAt(i) has a child for each index below.
        glist.numItems = listItem.Count;
        for (int i = 0; i < listItem.Count; i++)
        {
            GComponent item = glist.GetChildAt(i).asCom;
            // itemInfo is declared inside the loop, so each click handler captures its own item.
            var itemInfo = listItem[i];
            if (item is CommonItemCom)
            {
                var comItem = item as CommonItemCom;
                comItem.SetData(itemInfo.itemId, itemInfo.itemCount, itemInfo.itemBind);
                comItem.SetRuneLevel(itemInfo.runeLevel);
                
                // The flowing-light effect is switched on or off for every row, so a reused row
                // does not keep the state of a previous item.
                if(itemInfo.isShowEffect)
                    comItem.ShowFlowingLight();
                else
                    comItem.HideFlowingLight();
                
                // Rune items get their own click handler, which sends their level to the tip.
                // Other items use the component's AddClickShowTip.
                if (itemInfo is RuneItemInfo)
                {
                    var info = itemInfo as RuneItemInfo;
                    comItem.SetRuneLevel(info.runeLevel);
                    if (clickShowTip)
                    {
                        int itemId = itemInfo.itemId;
                        // onClick.Set replaces any earlier handler, so rebuilding the list does
                        // not stack handlers on reused rows.
                        item.onClick.Set(() =>
                        {
                            if (itemInfo is RuneItemInfo)
                            {
                                var info0 = itemInfo as RuneItemInfo;
                                // The RuneUnit carries the item id and rune level, so the preview
                                // tip shows this particular level.
                                RuneUnit runeUnit = new RuneUnit();
                                runeUnit.Idx = itemId;
                                runeUnit.Level = info0.runeLevel;
                                Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.Preview, true, "", null, 0, 0, runeUnit);
                            }
                            else
                            {
                                Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.Preview);
                            }
                        });
                    }
                }
                else if (clickShowTip)
                {
                    comItem.AddClickShowTip();
                }
            }
            else if (item is CommonItemCostCom)
            {
                (item as CommonItemCostCom).SetData(itemInfo.itemId, itemInfo.itemCount);
            }
            else
            {
                // Components of any other type are only logged and are left without data.
                Logger.LogError("未处理的通用道具类型");
            }
        }
    }

    /// <summary>
    /// 判断是否点击背景,销毁UI
    /// </summary>
    /// <param name="com"></param>
    /// <param name="touchTarget"></param>
    /// <param name="InvalidWhenTCPIsLost">tcp断开链接时使点击失效  true为失效</param>
    /// <returns></returns>
    public bool IsClickOtherUI(GComponent com, GObject touchTarget, bool InvalidWhenTCPIsLost = false)
    {
        // True only when the touch lands on UI that is neither com nor its descendant, and its x
        // lies between 0 and the stage width.
        bool isDestory = false;

        // 如果这个不是自身或者子集，返回false
        if (com != touchTarget && !com.IsAncestorOf(touchTarget)
            // 并且点击在UI上
            && Stage.isTouchOnUI)
        {
            // Stage coordinates are used, so the edge check below compares against
            // Stage.inst.size.
            Vector2 pos = Stage.inst.touchPosition;
            // 触摸超出屏幕不做处理
            if (!(pos.x < 0 || pos.x > Stage.inst.size.x))
            {
                // TCP网络连接断开
                if (!MonoSingleton<HallConnector>.Instance.isTcpNetworkConnected() && !InvalidWhenTCPIsLost)
                {
                    // The result is true unless the TCP link is down and InvalidWhenTCPIsLost is
                    // set. In that case the else branch stores false.
                    isDestory = true;
                }
                else
                {
                    isDestory = MonoSingleton<HallConnector>.Instance.isTcpNetworkConnected();
                }
            }
        }

        return isDestory;
    }

    /// <summary>
    /// 通过资源URL，获取富文本中同名 所有的GLoader （主要运用于动态加载的富文本）
    /// </summary>
    /// <param name="richText">含有这个图片资源的富文本</param>
    /// <param name="url"></param>
    /// <returns></returns>
    public List<GLoader> GetAllIconsFromRichText(GRichTextField richText, string url)
    {
        List<GLoader> list = new List<GLoader>();

        // Every early exit returns an empty list, never null.
        if (richText == null || richText.displayObject == null)
        {
            return list;
        }

        // Rich text that has no child display objects cannot hold any loaders.
        Container container = richText.displayObject as Container;
        if (container == null || container.numChildren <= 0)
        {
            return list;
        }

        // The Unity object hierarchy is scanned for DisplayObjectInfo components to reach the
        // FairyGUI display objects. A loader is kept only when its container belongs to a GLoader
        // whose url exactly equals the given url.
        DisplayObjectInfo[] doArr = richText.displayObject.gameObject.GetComponentsInChildren<DisplayObjectInfo>();
        foreach (DisplayObjectInfo d in doArr)
        {
            Container obj = d.displayObject as Container;
            if (obj != null)
            {
                GLoader loader = obj.gOwner as GLoader;
                if (loader != null && loader.url == url)
                {
                    list.Add(loader);
                }
            }
        }

        // 排一下序，按照y排
        list.Sort((a, b) =>
        {
            // Sorting by y in ascending order returns the topmost loaders first. List.Sort is not
            // stable, so loaders with equal y may come back in any order.
            Vector3 pos = a.position;
            return pos.y.CompareTo(b.position.y);
        });
        return list;
    }

    /// <summary>
    /// 生成自适应指定高度的图片标签字符串
    /// </summary>
    /// <param name="imageResURL">FGUI图片资源URL（格式："ui://包名/资源名"）</param>
    /// <param name="targetHeight">目标显示高度（像素）</param>
    /// <returns>格式化后的<img>标签字符串，可直接用于富文本控件</returns>
    public string GenerateAutoScaleImageTag(string imageResURL, float targetHeight = 23f)
    {
        // An empty string is returned when the size cannot be read, so callers can insert the
        // result as is.
        if (!GetFGUIImageOriginalSize(imageResURL, out int originalWidth, out int originalHeight))
            return string.Empty;

        // 3. 计算缩放后宽度（保持比例）
        float ratio = (float)originalWidth / originalHeight;
        // A non-positive ratio falls back to a square image.
        if (ratio <= 0)
            ratio = 1f; // 防止比例异常

        // The width keeps the original aspect ratio. A 60×30 image at target height 23 gives a
        // ratio of 2 and a width of 46.
        float scaledWidth = targetHeight * ratio;
        // The int casts truncate. For a 50×30 image at height 23, the width is 38.33, which is
        // written as 38.
        return $"<img src=\"{imageResURL}\" width=\"{(int)scaledWidth}\" height=\"{(int)targetHeight}\" />";
    }

    /// <summary>
    /// 获取FGUI图片资源的原始尺寸（宽、高）
    /// </summary>
    /// <param name="imageResURL">FGUI图片资源URL（格式："ui://包名/资源名"）</param>
    /// <param name="originalWidth">输出：图片原始宽度（单位：像素）</param>
    /// <param name="originalHeight">输出：图片原始高度（单位：像素）</param>
    /// <returns>是否成功获取尺寸（资源存在且为图片类型）</returns>
    public bool GetFGUIImageOriginalSize(string imageResURL, out int originalWidth, out int originalHeight)
    {
        // 1. 初始化输出参数
        originalWidth = 0;
        // The outputs stay 0 when the resource is missing or is not an image. When the size check
        // fails, they hold the invalid values that were read.
        originalHeight = 0;

        // 2. 获取FGUI图片资源项
        PackageItem imageItem = UIPackage.GetItemByURL(imageResURL);
        // GetItemByURL returns null for an unknown URL, and the method reports failure without
        // throwing.
        if (imageItem == null)
        {
            Debug.LogError($"无效的FGUI图片资源：{imageResURL}（资源不存在或UI包未加载）");
            return false;
        }

        // 3. 验证资源类型是否为图片
        if (imageItem.type != PackageItemType.Image)
        {
            // Only Image items are accepted, because only they have a width and height that can be
            // used as pixel sizes.
            Debug.LogError($"资源{imageResURL}非图片类型（当前类型：{imageItem.type}）");
            return false;
        }

        // 4. 读取原始尺寸（FGUI PackageItem存储了资源的像素尺寸）
        originalWidth = imageItem.width;
        originalHeight = imageItem.height;

        // 5. 校验尺寸是否有效
        if (originalWidth <= 0 || originalHeight <= 0)
        {
            // Zero or negative sizes are rejected, so callers never divide by a zero height.
            Debug.LogError($"图片{imageResURL}的尺寸无效（宽：{originalWidth}，高：{originalHeight}，不可为0或负数）");
            return false;
        }

        // On success, both outputs hold the image's pixel size from the package item.
        return true;
    }
}
