/*
 * Drives a scene-placed entity that either draws a ground warning indicator or plays a
 * table-defined effect, chosen by the Attr_Appr property. For an indicator, UpdateMakerSetting
 * picks the prefab and shape from Attr_ObjPosType. The prefab is then loaded asynchronously, and
 * OnLoadAlertFinish attaches it and calls UpdateMakerEffect to size it from the range properties.
 * For an effect, it is played on the agent right away. In each of these paths the agent is removed
 * from LoadCharManager once its visuals are set up or skipped, and OnDestroy releases whichever
 * resource the type holds.
 */
using DG.Tweening;
using UnityEngine;

public class ComSceneEffect:ComChar
{

    //怪物警告区域
    private EnumSceneEffectType _type;
    private GameObject _go;
    private enum EnumSceneEffectType
    {
        None = 0,
        Alert = 1,//警告
        Effect =2,//表现用的特效
    }

    /// <summary>
    /// Prefab per indicator shape: 01 for rectangle, 02 for sector, 03 for round.
    /// </summary>
    private const string MODEL_PATH_01 = "Prefab/Effect/Skill/Monster/fx_HazardWarning_01.prefab";
    private const string MODEL_PATH_02 = "Prefab/Effect/Skill/Monster/fx_HazardWarning_04.prefab";
    private const string MODEL_PATH_03 = "Prefab/Effect/Skill/Monster/fx_HazardWarning_02.prefab";
    private string _prefabPath = "";

    /// <summary>
    /// Overwritten by UpdateMakerSetting before any alert prefab is loaded.
    /// </summary>
    private SkillMakerType skillMakerType = SkillMakerType.rectangle;


    /// <summary>
    /// Only set for sector indicators; it receives the clip angle.
    /// </summary>
    private Material mat;

    private EffectMeta _effectMeta;
    private EffectOnChar _effectOnChar;

    protected override void OnInit(object data)
    {
        base.OnInit(data);
        this._type = (EnumSceneEffectType)this.comProp.propertyData.GetIntValue(PropCode.Attr_Appr);
        // Formatting the enum gives its name, e.g. "SceneEffect_Alert_42"; an undefined value
        // prints as a number.
        string name = string.Format("{0}_{1}_{2}", this._agent.objType,this._type, this._agent.objId);
        this._agent.SetGameObjectName(name);
    }
    public override void CreateModel()
    {
        if (this._type==EnumSceneEffectType.Alert)
        {
            UpdateMakerSetting();
            // An unknown shape removes the agent without loading anything, so _go stays null.
            if(skillMakerType==SkillMakerType.None)
            {
                MonoSingleton<LoadCharManager>.Instance.RemoveChar(this._agent);
                return;
            }
            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(this._prefabPath, OnLoadAlertFinish);
            return;
        }
        else if(this._type == EnumSceneEffectType.Effect)
        {
            // The effect id is stored as a string property and parsed here.
            int effectId = int.Parse(this.comProp.propertyData.GetStrValue(PropCode.Attr_ObjEffect));

            this._effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
            _prefabPath = _effectMeta.Path;


            // No GameObject is kept on this path; the played EffectOnChar is the only resource
            // OnDestroy must release.
            this._effectOnChar = Singleton<EffectManager>.Instance.PlayEffectOnChar(_effectMeta, _agent);
            _agent.SetHide(false, "Load");
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(this._agent);
            return;
        }  
    }
    private void OnLoadAlertFinish(GameObject gObj, object parm)
    {
        // The agent was destroyed while the load was pending, so the instance goes straight back
        // to the pool.
        if (isDestroy)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(gObj, this._prefabPath);
        }
        else
        {
            _go = gObj;
            _agent.SetChild(_go.transform);

            _go.transform.localPosition = new Vector3(0, 0.3f, 0f);
            _go.transform.localRotation = Quaternion.identity;
            _go.transform.localScale = Vector3.one;

            if (skillMakerType==SkillMakerType.sector)
            {
                // The material must be grabbed before UpdateMakerEffect, because the sector branch
                // writes the clip angle into it.
                Renderer renderer = _go.transform.Find("sectorSkillRange").GetComponent<Renderer>();
                mat = renderer.materials[0];
            }


            // Overrides the default local position and scale set just above for the current shape.
            UpdateMakerEffect();
            _agent.GetComponent<ComHeadBar>(true);
            _agent.SetHide(false, "Load");
        }

        // Runs after either branch, so a late load still clears the agent's pending-load entry.
        MonoSingleton<LoadCharManager>.Instance.RemoveChar(this._agent);
    }
  
    public override void OnDestroy()
    {
        if (mat!=null)
        {
            mat = null;
        }
        // Alert instances go back to the pool under the same path they were loaded from.
        if(_type==EnumSceneEffectType.Alert)
        {
            if (_go != null)
            {
                MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(this._go, this._prefabPath);
            }
        }
        else if(_type==EnumSceneEffectType.Effect)
        {
          if (this._effectOnChar != null)
          {
              this._effectOnChar.OnDestroy();
          }
          this._effectOnChar = null;
        }
        base.OnDestroy();
    }
    public void UpdateMakerEffect()
    {
        // Rectangle, e.g. wide 3 and length 5: scale (3,1,5), and z = 5/2+0.5 = 3, so the near
        // edge sits 0.5 in front of the agent.
        if (this.GetSkillMakerType()==2)
        {
            float wide = GetWide();
            float length = GetLength();

            _go.transform.localScale = new Vector3(wide, 1, length);
            _go.transform.localPosition = new Vector3(0, 0.3f, length/2+0.5f);

        }
        else if(this.GetSkillMakerType() == 3)
        {
            float radius = GetRadius();
            float agel = GetAngel();

            _go.transform.localScale = new Vector3(radius, 1, radius);
            _go.transform.localPosition= new Vector3(0, 0.3f, 0.5f);
            mat.SetFloat("_ClipDegree", agel);
        }
        else if(this.GetSkillMakerType() == 1)
        {
            // Round: the prefab is scaled by the diameter, e.g. radius 2 gives scale 4.
            float radius = GetRadius()* 2;
          
            _go.transform.localScale = new Vector3(radius,1,radius);
        }
    }


    public void UpdateMakerSetting()
    {

        // Returns any previous indicator to the pool before switching prefab path.
        if (_go!=null)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_go, _prefabPath);
        }

        // Marker type codes: 1 round, 2 rectangle, 3 sector; anything else logs an error and
        // yields None.
        if (this.GetSkillMakerType() == 2)
        {
            _prefabPath = MODEL_PATH_01;
            skillMakerType = SkillMakerType.rectangle;
        }
        else if (this.GetSkillMakerType() == 3)
        {
            _prefabPath = MODEL_PATH_02;
            skillMakerType = SkillMakerType.sector;
        }
        else if (this.GetSkillMakerType() == 1)
        {
            _prefabPath = MODEL_PATH_03;
            skillMakerType = SkillMakerType.round;
        }
        else
        {
            Debug.LogError(string.Format("收到未定义的技能指示器类型为<None> objId : {0}", this._agent.objId));
            skillMakerType = SkillMakerType.None;
        }
    }

    public float GetWide()
    {
        // Range properties are stored in ten-thousandths, e.g. 30000 → 3.0.
        return this.comProp.propertyData.GetIntValue(PropCode.Attr_ObjRangX)*0.0001f;
    }
    public float GetLength()
    {
        return this.comProp.propertyData.GetIntValue(PropCode.Attr_ObjRangY) * 0.0001f;
    }
    public float GetRadius()
    {
        return this.comProp.propertyData.GetIntValue(PropCode.Attr_ObjRangX) * 0.0001f;
    }
    public float GetAngel()
    {
        // Unlike the other ranges, the angle is used unscaled, in whole degrees, e.g. 90.
        return this.comProp.propertyData.GetIntValue(PropCode.Attr_ObjRangY);
    }
    public int GetEndTime()
    {
        return 0;
    }
    public int GetTime()
    {
        return 0;
    }

    public int GetSkillMakerType()
    {
        // Read live from the property each time, not from the cached skillMakerType.
        return (int)this.comProp.propertyData.GetIntValue(PropCode.Attr_ObjPosType);
    }
    public int GetSkillId()
    {
        return (int)this.comProp.propertyData.GetIntValue(PropCode.Attr_ObjSkillId);
    }
}
