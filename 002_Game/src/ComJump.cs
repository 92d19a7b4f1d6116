/*
 * Moves a character along a ballistic jump arc. StartJump predicts the landing point by stepping
 * the same physics that OnUpdate later runs each frame, sends a jump packet for the hero, and
 * enables the component. OnUpdate advances the arc, switches the animation from rising to falling,
 * and disables the component on landing. OnDisable then applies any damage or death stored during
 * the flight and sends or consumes the movement packets that close the jump.
 */
using UnityEngine;
public class ComJump : ComBase
{
	ComMove _comMove;
	Vector3 _jumpTarget = Vector3.zero;

	float _curSpeedY;
	float _curSpeedXZ;
	float _curAngle;
	float _lastDistance;
	int _animStep;
	int _protoIndex;
	const float JumpSpeed = 6f;
	const float Gravity = 10;
	const float MinSpeedY = float.MinValue;

	//用于判断当前是否是被打起飞，被打起飞结束不需要发送跳跃的起止包
	bool _isBoJump;
	bool _isDebug;
	GameObject _cb;
	GameObject _cbReal;

	public int animStep { get { return _animStep; } }
	public int protoIndex { get { return _protoIndex; } }

	NetCmd.ObjHpMp _hurt;
	NetCmd.ObjDie _die;

	protected override void OnInit(object data)
	{
		if (_agent.isInUI)
		{
			Logger.LogError("UI角色不能挂载ComJump:" + _agent.GetGameObjectName());
			return;
		}
		_comMove = _agent.GetComponent<ComMove>();
	}

	/// <summary>
	/// In debug mode this recreates the parent objects that ShowBall attaches marker spheres to.
	/// </summary>
	protected override void OnEnable()
	{
		if (_isDebug)
		{
			if (_cb != null)
			{
				Object.Destroy(_cb);
				_cb = null;
			}
			_cb = new GameObject("CBS");
			_cb.transform.position = Vector3.zero;

			if (_cbReal != null)
			{
				Object.Destroy(_cbReal);
				_cbReal = null;
			}
			_cbReal = new GameObject("CBSREAL");
			_cbReal.transform.position = Vector3.zero;
		}
	}

	public void StartJump(float angle, float speed, bool isObJump = false)
	{
		isEnable = true;
		_protoIndex = CharModule.Instance.GetProtoIndex();
		var meta = DaoManager.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
		// Horizontal speed is capped at the global run speed, and vertical speed always starts at
		// JumpSpeed.
		_curSpeedXZ = Mathf.Min(speed, meta.RunSpeed);
		_curAngle = angle;
		_curSpeedY = JumpSpeed;
		_jumpTarget = GetJumpTarget(_agent.GetPos(), _curAngle, _curSpeedXZ, _curSpeedY);
		// The check measures the distance from the world origin, not from the start point; when it
		// passes, the jump becomes a vertical hop in place.
		if (Vector3.Distance(_jumpTarget, Vector3.zero) < 0.2f)
		{
			_curSpeedXZ = 0f;
			_jumpTarget = _agent.GetPos();
		}

		// This seeds the overshoot test in OnUpdate, which compares each frame's horizontal
		// distance against the previous one.
		_lastDistance = Vector2.Distance(_agent.GetPosXZ(), new Vector2(_jumpTarget.x, _jumpTarget.z));
		_comMove.StopMove(false, false, false);
		_animStep = 1;
		_agent.GetComponent<ComAction>()?.PlayActionByPriority(EnumActionType.Jump, WrapMode.ClampForever, false, _animStep);

		_isBoJump = isObJump;
		if (_agent.isHero && !_isBoJump)
		{
			CharModule.Instance.SendJump(_protoIndex, (int)_curAngle, _agent.GetPos(), _jumpTarget);
		}
	}

	public void StopJump()
	{
		isEnable = false;
	}

	protected override void OnDisable()
	{
		_agent.GetComponent<ComAction>()?.StopActionByPriority(EnumActionType.Jump);
		DoHurt();
		if (_agent.isHero && !_isBoJump)
		{
			//当前这次跳跃是起飞
			float downEndTime, upBeginTime, downBeginTime;
			HeroModel.Instance.GetFlyBattleTime(out downEndTime, out upBeginTime, out downBeginTime);
			if (downEndTime > 0 && downEndTime < 1)
			{
				//不播天降起飞，就发跳跃结束包
				CharModule.Instance.SendMove(EnumMoveType.JUMP_END, (int)_agent.GetAngleY(), _agent.GetPos(), _agent.GetPos());
			}

			AIModel.Instance.UpdateIdleTime();
		}
		_isBoJump = false;

		//客户端控制的角色处理跳跃会调movecomponent发送包，他可以接收前一个等待的包
		//观察角色接受后面一个等待的包
		if (!_agent.isHero || DeveloperMode.isPlayingRecord)
		{
			_agent.GetComponent<ComProtoHandler>().HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
		}
	}

	public override void OnUpdate(float deltaTime)
	{
		if (!isEnable)
		{
			return;
		}

		Vector3 oldPos = _agent.GetPos();
		Vector3 curPos = GetNextPos(oldPos, _curAngle, _curSpeedXZ, ref _curSpeedY, deltaTime);
		float curDistance = Vector2.Distance(new Vector2(curPos.x, curPos.z), new Vector2(_jumpTarget.x, _jumpTarget.z));
		// If the distance grew, the step passed the target, so the character is snapped onto the
		// target's XZ and keeps only vertical motion.
		if (curDistance > _lastDistance)
		{
			_curSpeedXZ = 0;
			_agent.SetPos(new Vector3(_jumpTarget.x, curPos.y, _jumpTarget.z));
		}
		else
		{
			_agent.SetPos(curPos);
		}

		// Landing needs the character to be falling and either below the target height or on
		// ground; it then snaps to the target, and clearing isEnable triggers OnDisable.
		if (_curSpeedY < 0 && (curPos.y < _jumpTarget.y || Singleton<MapManager>.Instance.CheckGround(curPos)))
		{
			_agent.SetPos(_jumpTarget);
			isEnable = false;
		}
		else if (_animStep == 1 && _curSpeedY < 0)
		{
			_animStep = 2;
			_agent.GetComponent<ComAction>()?.PlayActionByPriority(EnumActionType.Jump, WrapMode.ClampForever, false, _animStep);
		}
		_lastDistance = curDistance;

		if (_isDebug)
		{
			if (Mathf.Abs(_curSpeedY) < 0.1f)
			{
				ShowBall(_cbReal, _agent.GetPos(), Color.cyan);
			}
			else
			{
				ShowBall(_cbReal, _agent.GetPos(), Color.yellow);
			}
		}
	}

	/// <summary>
	/// Simulates the arc in 1/60 s steps. It returns the last safe point when a raycast along a
	/// step hits, or when the falling arc reaches ground or height zero. A start at or below y = 0
	/// returns startPos unchanged.
	/// </summary>
	Vector3 GetJumpTarget(Vector3 startPos, float angle, float speedXZ, float speedY)
	{
		Vector3 lastPos = startPos;
		Vector3 curPos = startPos;
		while (curPos.y > 0)
		{
			//预测下一帧位置
			Vector3 nextPos = GetNextPos(curPos, angle, speedXZ, ref speedY, 1f / 60f);

			//检测碰撞
			float rayDis = (Mathf.Abs(speedXZ) + Mathf.Abs(speedY)) * (1f / 60f);
			int falyLayerMask = LayerMask.GetMask("Default", "Building", "Collider", "Clip1", "Clip2", "Clip3", "Clip4", "Clip5");
			if (Physics.Raycast(curPos, nextPos - curPos, out RaycastHit hit, rayDis, falyLayerMask))
			{
				//检测到碰撞，直接返回上一个安全位置
				return lastPos;
			}

			curPos = nextPos;

			//从场景中的碰撞体获得一个点的高度,因为获得的是场景的mesh碰撞体，剔除建筑的碰撞体
			float height = Singleton<MapManager>.Instance.GetHeightFromScene(curPos, 0f, 500f);

			//debug
			if (_isDebug)
			{
				Color col = Color.white;
				if (height > 0) col = Color.green;
				if (speedY < 0 && Singleton<MapManager>.Instance.CheckGround(curPos)) col = Color.red;
				if (Mathf.Abs(speedY) < 0.1f) col = Color.cyan;
				ShowBall(_cb, curPos, col);
			}

			// A point is recorded only if no Collider-layer object lies between it and the scene
			// height; it is snapped to the NavMesh within 1.8 units (area mask 1).
			if (height > 0 && !Physics.Raycast(curPos, Vector3.down, out hit, curPos.y - height, LayerMask.GetMask("Collider")))
			{
				Vector3 groundPos = curPos;
				groundPos.y = height;
				if (UnityEngine.AI.NavMesh.SamplePosition(groundPos, out UnityEngine.AI.NavMeshHit navMeshHit, 1.8f, 1))
				{
					lastPos = navMeshHit.position;
					lastPos.y = Singleton<MapManager>.Instance.GetHeightFromScene(lastPos, 0.5f, 1f);
				}
			}

			//达到地面提前结束
			if (speedY < 0 && Singleton<MapManager>.Instance.CheckGround(curPos))
			{
				return lastPos;
			}
		}

		if (_isDebug)
		{
			ShowBall(_cb, lastPos, Color.blue);
		}
		return lastPos;
	}

	void ShowBall(GameObject goParnet, Vector3 pos, Color col)
	{
		Transform ball = GameObject.CreatePrimitive(PrimitiveType.Sphere).transform;
		ball.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		ball.position = pos;
		ball.SetParent(goParnet.transform);
	}

	/// <summary>
	/// Uses exact constant-gravity steps: with speedY 6 and dt 1/60, speedY becomes 5.833 and y
	/// rises 0.0986, which equals 6·dt − 0.5·10·dt².
	/// </summary>
	Vector3 GetNextPos(Vector3 pos, float angle, float speedXZ, ref float speedY, float deltaTime)
	{
		float lastSpeedY = speedY;
		float gravitySpeed = Gravity;
		if (Mathf.Abs(speedY - MinSpeedY) > 0.1f)
		{
			speedY = speedY - deltaTime * gravitySpeed;
			if (speedY < MinSpeedY)
			{
				deltaTime = (MinSpeedY - speedY) / gravitySpeed;
				speedY = MinSpeedY;
			}
			else if (speedY < 0 && lastSpeedY > 0)
			{
				deltaTime = lastSpeedY / gravitySpeed;
				speedY = 0;
			}
		}
		else
		{
			gravitySpeed = 0f;
		}

		// An angle of 0° moves along +Z and 90° along +X.
		float angleRad = angle * Mathf.Deg2Rad;
		pos.x += speedXZ * Mathf.Sin(angleRad) * deltaTime;
		pos.z += speedXZ * Mathf.Cos(angleRad) * deltaTime;
		pos.y += speedY * deltaTime + 0.5f * gravitySpeed * deltaTime * deltaTime;
		return pos;
	}

	/// <summary>
	/// Only the latest hurt is kept; a second call before landing replaces the first.
	/// </summary>
	public void AddHurt(NetCmd.ObjHpMp hurt)
	{
		_hurt = hurt;
	}

	/// <summary>
	/// DoDie runs whether or not a hurt was stored, so a death deferred alone is still applied.
	/// </summary>
	public void DoHurt()
	{
		if (_hurt == null)
		{
			DoDie();
			return;
		}
		_agent.OnHPMPChanged(_hurt);
		_hurt = null;

		DoDie();
	}

	public void AddDie(NetCmd.ObjDie die)
	{
		_die = die;
	}
	public void DoDie()
	{
		if (_die == null)
		{
			return;
		}
		CharModule.Instance.DoObjDie(_agent, _die);
		_die = null;
	}
}
