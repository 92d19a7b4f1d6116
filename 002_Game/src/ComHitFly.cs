/*
 * Animates a knock-up by moving the agent's root transform vertically over the given duration in
 * three equal phases. The root rises linearly to 1.5, holds there, then falls linearly back to
 * zero. StartHitFly records the phase end times from Time.time, and OnUpdate advances _step until
 * the last phase turns the component off.
 */
using System;
using UnityEngine;
using Proto;

public class ComHitFly : ComBase
{
    private const float HitFly_Height = 1.5f;
    private Transform _tfRoot;
    private float _hitFlyStartTime;
    private float _hitFlyUpTime;
    private float _hitFlyDownTime;
    private float _hitFlyEndTime;

    protected override void OnInit(object data)
    {

    }

    public void StartHitFly(float time)
    {
        isEnable = true;
        _tfRoot = _agent.tfRoot;
        _tfRoot.localPosition = Vector3.zero;
        _step = 1;
        _hitFlyStartTime = Time.time;
        // The duration is clamped to at least 0.1 so no phase span is zero. For example, a time of
        // 0.9 started at 10.0 gives up 10.3, down 10.6 and end 10.9.
        time = Math.Max(time, 0.1f);
        _hitFlyUpTime = _hitFlyStartTime + time / 3.0f;
        _hitFlyDownTime = _hitFlyStartTime + time * 2.0f / 3.0f;
        _hitFlyEndTime = _hitFlyStartTime + time;
    }

    private int _step = 1;
    public override void OnUpdate(float deltaTime)
    {
        if (!isEnable)
        {
            return;
        }
        float curTime = Time.time;
        // The steps are checked in sequence within one update, so a long frame gap can move from
        // step 1 to step 3 in a single call.
        if (_step == 1)
        {
            if (curTime > _hitFlyUpTime)
            {
                _step = 2;
            }
            else
            {
                // In the example, at 10.15 the height is 0.15 / 0.3 * 1.5 = 0.75.
                var curHeight = (curTime - _hitFlyStartTime) / (_hitFlyUpTime - _hitFlyStartTime) * HitFly_Height;
                _tfRoot.localPosition = new Vector3(0, curHeight, 0);
            }
        }
        if (_step == 2)
        {
            if (curTime > _hitFlyDownTime)
            {
                _step = 3; 
            }
            else
            {
                _tfRoot.localPosition = new Vector3(0, HitFly_Height, 0);
            }
        }
        if (_step == 3)
        {
            if (curTime > _hitFlyEndTime)
            {
                // Once past the end time, the root returns to zero and the component disables
                // itself, so OnUpdate returns early until the next StartHitFly.
                _tfRoot.localPosition = Vector3.zero;
                isEnable = false;
            }
            else
            {
                // In the example, at 10.75 the height is (10.9 - 10.75) / 0.3 * 1.5 = 0.75.
                var curHeight = (_hitFlyEndTime - curTime) / (_hitFlyEndTime - _hitFlyDownTime) * HitFly_Height;
                _tfRoot.localPosition = new Vector3(0, curHeight, 0);
            }
        }
    }
}
