/*
 * Runs one melee unit through a string state machine kept on its shared Zsx主属性 record. Awake adds
 * the unit to the global unit list, listens for armature frame events and schedules a target
 * search every half second. Each frame, Update checks for death, syncs the animation to the state
 * and scales its speed; while the unit is alive, it also sorts depth, ticks the cooldown, chooses
 * walk or stand, starts attacks and moves. Ordinary hits land only on the "ATTACK" frame event,
 * "ATTACK_END" returns to "STAND", and the "DEATH" event destroys the object after a one-time
 * freezing burst.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_寒霜狂战士Hskzs : MonoBehaviour
{
	public GameObject[] 打击音效 = new GameObject[0];

	public GameObject[] 爆炸音效 = new GameObject[0];

	public GameObject[] 冻结音效 = new GameObject[0];

	public Zsx主属性 Data;

	public UnityArmatureComponent Arm;

	public GameObject 击退;

	public float 视野 = 20f;

	public float 移动速度 = 0f;

	public float 攻击力 = 24f;

	public float 击退值 = 6f;

	public float 击退衰减 = 15f;

	public float 攻击间隔 = 1.5f;

	public float 攻击间隔上限 = 1.5f;

	public float 攻击距离 = 2f;

	public float 溅射范围 = 4f;

	public string 攻击属性 = "物理";

	public string 当前动画 = "";

	public float 移动速度上限 = 4f;

	public float 加速度 = 1f;

	private void Awake()
	{
		Debug.Log("mibeza -> 种植植物:行为_寒霜狂战士Hskzs");
		Data.callAndroidPlayAd("ShowFullScreen2");
		Game游戏属性.总单位.Add(gameObject);
		Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
		// The first search is delayed by list size to stagger units, e.g. the 50th unit waits 0.5
		// s.
		InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
	}

	private void OnDestroy()
	{
		Game游戏属性.总单位.Remove(gameObject);
	}

	private void Start()
	{
		// Start runs after Awake, so reach is scaled by size once, e.g. 2 × 1.5 = 3.
		攻击距离 *= Data.尺寸;
	}

	private void Update()
	{
		// Publishes the speed reached last frame, before this frame's acceleration.
		Data.当前移动速度 = 移动速度;
		死亡判断();
		动画切换();
		动画速度();
		if (!Data.死亡)
		{
			层次();
			攻击冷却();
			待机时移动();
			攻击判定();
			移动();
		}
	}

	private void 层次()
	{
		// Lower and further-left units draw in front, with y weighted ten times x, e.g. (x 1, y 2)
		// gives -2100.
		Arm.sortingOrder = (int)(transform.position.y * -1000f + transform.position.x * -100f);
	}

	private void 待机时移动()
	{
		// The default state is WALK. Once the animation is WALK, this check is skipped, so walking
		// continues until an attack or death changes the state.
		if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
		{
			Data.状态机 = "WALK";
			if (Data.目标)
			{
				Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
				// Uses the same reach test as 攻击判定, so a unit that stops here can attack as soon
				// as its cooldown is full.
				if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
				{
					Data.状态机 = "STAND";
				}
			}
		}
	}

	private void 死亡判断()
	{
		if (Data.生命值 <= 0f)
		{
			Data.死亡 = true;
			Data.状态机 = "DEATH";
		}
	}

	private void 动画切换()
	{
		// Acts only on a state change, so each animation starts once and the death burst below
		// runs only once.
		if (当前动画 != Data.状态机)
		{
			当前动画 = Data.状态机;
			switch (当前动画)
			{
			case "STAND":
				if (Random.Range(1, 2) == 1)
				{
					Arm.animation.Play("stand");
				}
				break;
			case "WALK":
				if (Random.Range(1, 2) == 1)
				{
					Arm.animation.Play("walk");
				}
				break;
			case "ATTACK":
				if (Random.Range(1, 2) == 1)
				{
					Arm.animation.Play("attack");
				}
				break;
			case "DEATH":
			{
				if (Random.Range(1, 2) == 1)
				{
					Arm.animation.Play("death");
				}
				if (爆炸音效.Length != 0)
				{
					int 音效 = Random.Range(0, 爆炸音效.Length);
					Destroy(Instantiate(爆炸音效[音效], transform.position, Quaternion.identity), 2f);
				}
				// The death burst uses 敌人判断_亡语, which also accepts "空中" units. It strikes every
				// enemy within 溅射范围 plus that enemy's size for 70% damage (24 × 1 × 0.7 = 16.8),
				// freezes it and knocks it back by 1.5 × 6 = 9.
				for (int i = 0; i < Game游戏属性.总单位.Count; i++)
				{
					Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
					if (敌人判断_亡语(data, false) && Vector2.Distance(data.transform.position, transform.position) < 溅射范围 + data.碰撞体积)
					{
						data.伤害(攻击力 * Data.攻击力比率 * 0.7f, 攻击属性, gameObject, false);
						data.Buff_冻结 = 2.5f;
						data.Buff_冰冻减速 = 8f;
						if (冻结音效.Length > 0)
						{
							int 音效 = Random.Range(0, 冻结音效.Length);
							Destroy(Instantiate(冻结音效[音效], transform.position, Quaternion.identity), 3f);
						}
						JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
						击退属性.击退目标 = data.gameObject;
						击退属性.击退值 = 击退值 * 1.5f;
						击退属性.击退衰减 = 击退衰减;
						击退属性.击退方向 = (data.transform.position - transform.position).normalized;
					}
				}
				break;
			}
			}
		}
	}

	private void 动画速度()
	{
		if (当前动画 == "ATTACK")
		{
			Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
		}
		if (当前动画 == "STAND" || 当前动画 == "DEATH")
		{
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
		}
		if (当前动画 == "WALK")
		{
			// Walk playback follows current speed over its cap, e.g. speed 2 of 4 gives half rate
			// times 0.7, and it stands still at speed 0.
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.9f, 1.1f) * 0.7f;
		}
	}

	private void 移动()
	{
		if (当前动画 == "WALK")
		{
			// Speeds up by 加速度 per second while walking and slows twice as fast otherwise, e.g. 0
			// to cap 4 takes 4 s and stopping from 4 takes 2 s.
			移动速度 += 加速度 * Time.deltaTime;
			if (移动速度 > 移动速度上限)
			{
				移动速度 = 移动速度上限;
			}
		}
		else
		{
			移动速度 -= 加速度 * Time.deltaTime * 2f;
			if (移动速度 < 0f)
			{
				移动速度 = 0f;
			}
		}
		if (Data.目标)
		{
			if (Data.目标.transform.position.x > transform.position.x)
			{
				Data.方向 = 1;
			}
			else
			{
				Data.方向 = -1;
			}
			// Multiplying 方向 by its own sign gives 1, so the step always points straight at the
			// target.
			transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
		}
		else
		{
			// Without a target, faction 1 drifts right and every other faction drifts left.
			if (Data.阵营 == 1)
			{
				Data.方向 = 1;
			}
			else
			{
				Data.方向 = -1;
			}
			transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0f) * Time.deltaTime, Space.World);
		}
	}

	private void 索敌()
	{
		// Keeps the target during a swing. Each later candidate must be closer than the current
		// target, so the loop ends on the nearest qualifying enemy.
		if (Data.状态机 != "ATTACK")
		{
			Data.目标 = null;
		}
		for (int i = 0; i < Game游戏属性.总单位.Count; i++)
		{
			Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
			if (敌人判断(data, true))
			{
				Data.目标 = Game游戏属性.总单位[i];
			}
		}
	}

	private void 攻击冷却()
	{
		if (攻击间隔 < 攻击间隔上限)
		{
			// Refills at game-speed and attack-speed rate; with both at 1, a full 1.5 s interval
			// takes 1.5 s.
			攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
		}
	}

	private void 攻击判定()
	{
		if (Data.目标)
		{
			Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
			if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
			{
				Data.状态机 = "ATTACK";
				// Resetting here makes the next swing wait a full interval from its start,
				// whatever the animation length.
				攻击间隔 = 0f;
			}
		}
	}

	private void 事件(string type, EventObject eventObject)
	{
		switch (eventObject.name)
		{
		case "ATTACK":
			// Skips the hit if the target is gone or this unit has already died.
			if (!Data.目标 || Data.生命值 <= 0f)
			{
				break;
			}
			{
				Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
				// The hit frame allows 2.5 times the attack reach plus the target's size, so a
				// target that has moved a bit since the swing began is still struck.
				if (敌人判断(data, false) && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 2.5f + data.碰撞体积)
				{
					data.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject, false);
					// Random.Range(1, 4) yields 1, 2 or 3, so the freeze triggers on one hit in
					// three.
					if (Random.Range(1, 4) == 2)
					{
						data.Buff_冻结 = 1f;
						data.Buff_冰冻减速 = 6f;
						if (冻结音效.Length > 0)
						{
							int 音效 = Random.Range(0, 冻结音效.Length);
							Destroy(Instantiate(冻结音效[音效], transform.position, Quaternion.identity), 3f);
						}
					}
					// Each hit spawns its own knockback object pointing from this unit toward the
					// target.
					JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
					击退属性.击退目标 = data.gameObject;
					击退属性.击退值 = 击退值;
					击退属性.击退衰减 = 击退衰减;
					击退属性.击退方向 = (data.transform.position - transform.position).normalized;
					if (打击音效.Length > 0)
					{
						int 音效 = Random.Range(0, 打击音效.Length);
						Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2f);
					}
				}
			}
			break;
		case "ATTACK_END":
			Data.状态机 = "STAND";
			break;
		case "DEATH":
			Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// Accepts a living unit of another faction that is ground or floating and within 视野 plus this
	/// unit's own size, e.g. 20 + 1 = 21. With 判断距离 set and a current target, it must also be
	/// strictly closer than that target.
	/// </summary>
	private bool 敌人判断(Zsx主属性 data, bool 判断距离)
	{
		bool 可行 = true;
		if (data.生命值 <= 0f || !可行)
		{
			可行 = false;
		}
		if (data.阵营 == Data.阵营 || !可行)
		{
			可行 = false;
		}
		if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空") || !可行)
		{
			可行 = false;
		}
		if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积 || !可行)
		{
			可行 = false;
		}
		if (Data.目标 && 判断距离 && (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position) || !可行))
		{
			可行 = false;
		}
		return 可行;
	}

	/// <summary>
	/// Same filter as 敌人判断, but also accepts "空中" units, so the death burst reaches them.
	/// </summary>
	private bool 敌人判断_亡语(Zsx主属性 data, bool 判断距离)
	{
		bool 可行 = true;
		if (data.生命值 <= 0f || !可行)
		{
			可行 = false;
		}
		if (data.阵营 == Data.阵营 || !可行)
		{
			可行 = false;
		}
		if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中") || !可行)
		{
			可行 = false;
		}
		if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积 || !可行)
		{
			可行 = false;
		}
		if (Data.目标 && 判断距离 && (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position) || !可行))
		{
			可行 = false;
		}
		return 可行;
	}
}
