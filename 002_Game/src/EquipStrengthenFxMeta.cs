/*
 * Holds the material settings of the strengthen effect for one strengthen level. Init copies each
 * column into a property with the same name, so a JSON key and its property name must change
 * together. On/off switches and UV selectors are kept as integers, while colours, speeds and
 * intensities stay as strings that this class never parses.
 */
using LitJson;

public class EquipStrengthenFxMeta : IMeta
{
    /// <summary>
    /// 强化等级
    /// </summary>
    public int level { get; private set; }
    /// <summary>
    /// 特效
    /// </summary>
    public string Effect { get; private set; }
    /// <summary>
    /// 是否开启背景闪光层
    /// </summary>
    public int _Fx_Add_AphalOFON { get; private set; }
    /// <summary>
    /// 闪光颜色
    /// </summary>
    public string _FxTexColor { get; private set; }
    /// <summary>
    /// 闪光层叠加模式颜色强度
    /// </summary>
    public string _FxTexColorIntensity { get; private set; }
    /// <summary>
    /// 闪光材质是不是主贴图UV（0是UV1，1是UV2）
    /// </summary>
    public int _FxMainTex2UV1 { get; private set; }
    /// <summary>
    /// 闪光材质是不是主贴图UV（0是UV1，1是UV2）
    /// </summary>
    public int _FxMainTex2UV { get; private set; }
    /// <summary>
    /// 闪光材质1流速
    /// </summary>
    public string _MainTexSpeed { get; private set; }
    /// <summary>
    /// 是否张冠遮罩 和闪光材质本体比较，如果关闭后，会播放第二个材质的播放 0 不开启 1开启
    /// </summary>
    public int _FxMaskwitch { get; private set; }
    /// <summary>
    /// 闪光2材质是不是主贴图UV（0是UV3，1是UV4）
    /// </summary>
    public int _FxMainTex2UV2 { get; private set; }
    /// <summary>
    /// 闪光材质2流速
    /// </summary>
    public string _MaskTexSpeed { get; private set; }
    /// <summary>
    /// 闪光2材质强度
    /// </summary>
    public string _MaskIntensity { get; private set; }
    /// <summary>
    /// 是否开启消失效果
    /// </summary>
    public int _FxDissolveOFON { get; private set; }
    /// <summary>
    /// 消失流速
    /// </summary>
    public string DissolveSpeedUV { get; private set; }
    /// <summary>
    /// 是否是顶点控制消失
    /// </summary>
    public int _FxDissolveVertex_OFON { get; private set; }
    /// <summary>
    /// 消失强度
    /// </summary>
    public string _Dissolve_Intensity { get; private set; }
    /// <summary>
    /// 消失软硬度
    /// </summary>
    public string _Dissolve_soft { get; private set; }
    /// <summary>
    /// 是否开启扰动背景层
    /// </summary>
    public int _FxTexture2OFON { get; private set; }
    /// <summary>
    /// 扰动背景层流速
    /// </summary>
    public string _MainTexSpeed1 { get; private set; }
    /// <summary>
    /// 扰动背景层强度
    /// </summary>
    public string _FxTexture2Inten { get; private set; }
    /// <summary>
    /// 扰动背景层是不是主贴图UV（0是UV1，1是UV3）
    /// </summary>
    public int _MainTexUV3 { get; private set; }
    /// <summary>
    /// 扰动背景层层级2流速
    /// </summary>
    public string _MaskTexSpeed1 { get; private set; }
    /// <summary>
    /// 扰动背景层层级2强度
    /// </summary>
    public string _MaskIntensity1 { get; private set; }

    public void Init(JsonData jsonData)
    {
        // The level key is lowercase, and the lookup is case-sensitive, so a column spelled
        // "Level" would not be found.
        level = (int)jsonData["level"];
        Effect = (string)jsonData["Effect"];
        // Switch columns such as this one hold 0 or 1 according to their comments, but they are
        // neither checked nor converted to bool here.
        _Fx_Add_AphalOFON = (int)jsonData["_Fx_Add_AphalOFON"];
        _FxTexColor = (string)jsonData["_FxTexColor"];
        _FxTexColorIntensity = (string)jsonData["_FxTexColorIntensity"];
        // _FxMainTex2UV1 and _FxMainTex2UV are separate keys although their comments are
        // identical; each is read from its own column.
        _FxMainTex2UV1 = (int)jsonData["_FxMainTex2UV1"];
        _FxMainTex2UV = (int)jsonData["_FxMainTex2UV"];
        // Speed values such as this one are stored as strings, so any vector or float format
        // inside them is not interpreted here.
        _MainTexSpeed = (string)jsonData["_MainTexSpeed"];
        // The key is read under exactly this spelling; renaming the property without renaming the
        // column breaks the lookup.
        _FxMaskwitch = (int)jsonData["_FxMaskwitch"];
        _FxMainTex2UV2 = (int)jsonData["_FxMainTex2UV2"];
        _MaskTexSpeed = (string)jsonData["_MaskTexSpeed"];
        _MaskIntensity = (string)jsonData["_MaskIntensity"];
        _FxDissolveOFON = (int)jsonData["_FxDissolveOFON"];
        DissolveSpeedUV = (string)jsonData["DissolveSpeedUV"];
        _FxDissolveVertex_OFON = (int)jsonData["_FxDissolveVertex_OFON"];
        _Dissolve_Intensity = (string)jsonData["_Dissolve_Intensity"];
        _Dissolve_soft = (string)jsonData["_Dissolve_soft"];
        _FxTexture2OFON = (int)jsonData["_FxTexture2OFON"];
        // _MainTexSpeed1 and _MaskTexSpeed1 belong to the distortion layer, according to their
        // comments, and are separate from _MainTexSpeed and _MaskTexSpeed of the shine layers.
        _MainTexSpeed1 = (string)jsonData["_MainTexSpeed1"];
        _FxTexture2Inten = (string)jsonData["_FxTexture2Inten"];
        _MainTexUV3 = (int)jsonData["_MainTexUV3"];
        _MaskTexSpeed1 = (string)jsonData["_MaskTexSpeed1"];
        _MaskIntensity1 = (string)jsonData["_MaskIntensity1"];
    }
}
