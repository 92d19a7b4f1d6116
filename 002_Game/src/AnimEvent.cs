/*
 * Forwards animation events (Charge, Hit, JumpBack) from an animated object to its entity's
 * ComSkill. Each event is passed on only when the appearance type given to Init is Chest,
 * TotalBody or ChangeToDragon and the skill component exists and is enabled.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour
{
    private Entity _agent;
    private EnumApprType _apprType;

    /// <summary>
    /// Must run before any event fires, because every handler reads _agent and _apprType.
    /// </summary>
    public void Init(Entity agent, EnumApprType apprType)
    {
        this._agent = agent;
        this._apprType = apprType;
    }


    public void Charge()
    {
        // Other appearance types ignore the event entirely; Hit and JumpBack use the same
        // three-type check.
        if (_apprType == EnumApprType.Chest || _apprType == EnumApprType.TotalBody ||
            _apprType == EnumApprType.ChangeToDragon)
        {
            // The skill is looked up on every event rather than cached, so a ComSkill that is
            // missing or disabled at that moment turns the event into a no-op.
            var skill = _agent.GetComponent<ComSkill>();
            if (skill != null && skill.isEnable)
            {
                skill.HandleAnimEventCharge();
            }
        }
    }

    public void Hit()
    {
        if (_apprType == EnumApprType.Chest || _apprType == EnumApprType.TotalBody ||
            _apprType == EnumApprType.ChangeToDragon)
        {
            var skill = _agent.GetComponent<ComSkill>();
            if (skill != null && skill.isEnable)
            {
                skill.HandleAnimEventHit();
            }
        }
    }

    public void JumpBack()
    {
        if (_apprType == EnumApprType.Chest || _apprType == EnumApprType.TotalBody ||
            _apprType == EnumApprType.ChangeToDragon)
        {
            var skill = _agent.GetComponent<ComSkill>();
            if (skill != null && skill.isEnable)
            {
                skill.HandleAnimEventJumpBack();
            }
        }
    }
}
