/*
 * Adds hero-only behaviour to the player component. On init it caches the camera-follow, skill and
 * die components. It keeps a local dead flag next to the dead state held by HeroModel, and it runs
 * a chain of checks that decides whether the hero may move. After the appearance loads outside UI,
 * it resizes the custom shadow map and turns off built-in shadow casting.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ComHero : ComPlayer
{
    public ComCameraFollow comCameraFollow;

    protected ComSkill _comSkill;
    protected ComDie _comDie;

    /// <summary>
    /// IsDead reads the local flag set by SetDead, while IsDeadState reads HeroModel; the two can
    /// differ.
    /// </summary>
    public override bool IsDead()
    {
        return this._isDead;
    }

    private bool _isDead;

    /// <summary>
    /// HeroPlayDie is broadcast on every call, including when isDead is false.
    /// </summary>
    public void SetDead(bool isDead)
    {
        this._isDead = isDead;
        Singleton<EventCenter>.Instance.Broadcast(EventEnum.HeroPlayDie, null);
    }

    public override bool IsDeadState()
    {
        return Singleton<HeroModel>.Instance.GetIsDie();
    }

    protected override void OnInit(object data)
    {
        base.OnInit(data);
        comCameraFollow = _agent.GetComponent<ComCameraFollow>(true, null);
        _comSkill = _agent.GetComponent<ComSkill>(true, null);
        _comDie = _agent.GetComponent<ComDie>(true, null);
        _agent.GetComponent<ComJoyStick>(true, null);
    }

    public bool InPlaySkill()
    {
        // The hero counts as playing a skill only while the skill component is enabled and that
        // skill forbids movement.
        return _comSkill.isEnable && _comSkill.isForbidMove();
    }

    /// <summary>
    /// Returns false at the first blocking condition: unfinished init, pending map transfer, scene
    /// loading, death, observer limits, pending NPC talk, jump, trajectory, forced move types,
    /// fly-prep actions, skill, transfiguration, early flight time or a no-move buff.
    /// </summary>
    public bool CheckCanMove()
    {
        if (!this.isInitFinish)
        {
            return false;
        }

        if (Singleton<CharModule>.Instance.isSendMapTrans)
        {
            return false;
        }

        if (MonoSingleton<LoadSceneManager>.Instance.isLoading)
        {
            return false;
        }

        if (this.IsDeadOrDeadState())
        {
            return false;
        }

        // In observer mode, movement is blocked on a challenger map with at most one life left and
        // in a championship battle map.
        if (Singleton<HeroModel>.Instance.IsObMod())
        {
            if (Singleton<MapModel>.Instance.IsChallengerMap() && Singleton<ChallengerModel>.Instance.LifeCount <= 1u)
            {
                return false;
            }

            if (Singleton<ChampionshipsModel>.Instance.IsInChampionBattleMap())
            {
                return false;
            }
        }

        if (Singleton<NpcModule>.Instance.IsSendNpcTell)
        {
            return false;
        }

        if (this._comJump.isEnable)
        {
            return false;
        }

        if (this._comTrajectory.isEnable)
        {
            return false;
        }

        if (this._comMove.isEnable)
        {
            if (this._comMove.moveType == EnumMoveType.SHOULDER_CHARGE || this._comMove.moveType == EnumMoveType.JUMP_BACK || this._comMove.moveType == EnumMoveType.HIT_BACK || this._comMove.moveType == EnumMoveType.SHUNYI)
            {
                return false;
            }
        }

        if (_comAction.GetCurActionType() == EnumActionType.CancelFlyPrep || _comAction.GetCurActionType() == EnumActionType.FlyPrep)
        {
            return false;
        }

        if (this.InPlaySkill())
        {
            return false;
        }

        if (this.onTransfiguration)
        {
            return false;
        }

        float lastTime;
        float maxTime;
        float flyPercent;
        Singleton<HeroModel>.Instance.GetFlyBattleTime(out lastTime, out maxTime, out flyPercent);
        // Only a flight time strictly between 0 and 0.5 blocks; e.g. 0.3 blocks, while 0 or 0.6 do
        // not.
        if (lastTime > 0f && lastTime < 0.5f)
        {
            return false;
        }

        ComBuff component = this._agent.GetComponent<ComBuff>(false, null);
        // With no buff component there is no buff restriction.
        return component == null || !component.IsInState(EnumBuffState.BUFF_NOMOVE);
    }

    public override bool isFriend()
    {
        return !this.isEnemy();
    }

    public override bool isEnemy()
    {
        return false;
    }

    /// <summary>
    /// A renderer counts as an effect when its shader name contains "Particle" or "footEffect";
    /// with no sharedMaterial, the first entry of sharedMaterials is checked instead.
    /// </summary>
    private bool IsFx(Renderer renderer)
    {
        bool result = false;
        if (renderer.sharedMaterial != null)
        {
            result = (renderer.sharedMaterial.shader.name.Contains("Particle") || renderer.sharedMaterial.shader.name.Contains("footEffect"));
        }
        else
        {
            result = (renderer.sharedMaterials[0].shader.name.Contains("Particle") || renderer.sharedMaterials[0].shader.name.Contains("footEffect"));
        }
        return result;
    }

    public override void OnLoadAllAppr()
    {
        base.OnLoadAllAppr();
        if (!this._agent.isInUI)
        {
            CustomShadowMapRenderer componentOnGameObject = _agent.GetComponentOnGameObject<CustomShadowMapRenderer>();
            if (componentOnGameObject != null)
            {
                // The shadow range is 3×3×5 while riding and 2×2×5 otherwise; built-in shadow
                // casting is then switched off on every renderer under the shadow component's
                // transform.
                componentOnGameObject.range = ((!this.IsRiding()) ? new Vector3(2f, 2f, 5f) : new Vector3(3f, 3f, 5f));
                componentOnGameObject.refreshCaster();
                Renderer[] componentsInChildren = componentOnGameObject.transform.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].shadowCastingMode = ShadowCastingMode.Off;
                }
            }
        }
    }
}
