/*
 * Rotates the entity's yaw to a target angle, either at once or over frames at a fixed speed along
 * the shorter arc, and runs an optional callback once the angle is reached. TurnToLookAtPos turns
 * a world position into that yaw using only the horizontal direction.
 */
using System;
using UnityEngine;

public class ComTweenDir : ComBase
{
    /// <summary>
    /// Degrees per second, so a 90 degree turn takes 0.18 seconds.
    /// </summary>
    public const float TURN_ANGLE_SPEED = 500f;

    private bool _isTurning = false;
    private float _targetAngle = 0f;
    private Action _callback = null;

    protected override void OnInit(object data)
    {
        if (_agent.isInUI)
        {
            Logger.LogError("UI角色不能挂载ComTweenDir:" + _agent.GetGameObjectName());
            return;
        }
    }

    public void TurnToLookAtPos(Vector3 target, bool isImmediately = false, Action callback = null, bool isOpposite = false)
    {
        Vector3 dir;
        if(isOpposite)
            dir = _agent.GetPos() - target;
        else
            dir = target - _agent.GetPos();
        dir.y = 0f;
        // Points closer than 0.01 horizontally give no usable look direction, so the turn is
        // skipped but the callback still runs.
        if (dir.x * dir.x + dir.z * dir.z < 0.0001f)
        {
            if (callback != null)
                callback();
            return;
        }
        var look = Quaternion.LookRotation(dir);
        TurnToAngle(look.eulerAngles.y, isImmediately, callback);
    }

    public void TurnToAngle(float angle, bool isImmediately = false, Action callback = null)
    {
        // Starting any turn abandons the previous one without running its callback.
        _isTurning = false;
        if (isImmediately)
        {
            _agent.SetAngleY(angle);
            if(callback != null)
                callback();
        }
        else
        {
            _isTurning = true;
            _callback = callback;
            // Normalizes into 0 to 360, so -90 becomes 270.
            angle %= 360;
            if (angle < 0)
                angle += 360;
            _targetAngle = angle;
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        UpdateTurn(deltaTime);
    }

    private void UpdateTurn(float deltaTime)
    {
        if (!_isTurning)
            return;
        var offsetAngle = deltaTime * TURN_ANGLE_SPEED;
        var curAngle = _agent.GetEulerAngles().y;
        if (curAngle < 0)
            curAngle += 360f;
        // Wraps the difference into the range above -180 up to 180. Example: target 10 and current
        // 350 give -340, then 20, so the turn goes forward 20 degrees.
        var diffAngle = _targetAngle - curAngle;
        if (diffAngle > 180f)
            diffAngle -= 360f;
        else if (diffAngle <= -180f)
            diffAngle += 360f;
        // Snaps to the target when the remaining gap fits in one step, for example 10 degrees at
        // deltaTime 0.02.
        if (Mathf.Abs(diffAngle) <= offsetAngle)
        {
            _isTurning = false;
            _agent.SetAngleY(_targetAngle);
            _callback?.Invoke();
            _callback = null;
        }
        else if(diffAngle > 0)
        {
            _agent.SetAngleY(curAngle + offsetAngle);
        }
        else
        {
            _agent.SetAngleY(curAngle - offsetAngle);
        }
    }

    /// <summary>
    /// The pending callback is not run.
    /// </summary>
    public void CancelTurn()
    {
        _isTurning = false;
    }

    public float GetTargetAngle()
    {
        if (_isTurning)
            return _targetAngle;
        return _agent.GetEulerAngles().y;
    }
}
