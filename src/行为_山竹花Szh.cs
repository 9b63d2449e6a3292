/*
 * Runs a ranged unit with the same per-frame state loop as the melee units: target search,
 * cooldown, walk or stand, attack start and movement. On the "ATTACK" frame event it fires a fan
 * of five projectiles at the target instead of striking it directly. Death plays one of two
 * animations and has no burst, and the "DEATH" event destroys the object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_山竹花Szh : MonoBehaviour
{
	public GameObject[] 打击音效 = new GameObject[0];

	public Zsx主属性 Data;

	public UnityArmatureComponent Arm;

	public GameObject 击退;

	public GameObject 子弹;

	public float 视野 = 10f;

	public float 移动速度 = 0f;

	public float 攻击力 = 3f;

	public float 子弹生命值 = 2f;

	public float 子弹生命周期 = 0.4f;

	public float 击退值 = 3f;

	public float 击退衰减 = 15f;

	public float 攻击间隔 = 1.5f;

	public float 攻击间隔上限 = 1.5f;

	public float 攻击距离 = 7f;

	public string 攻击属性 = "物理";

	public string 当前动画 = "";

	public float 移动速度上限 = 3f;

	public float 加速度 = 2f;

	private void Awake()
	{
		Debug.Log("mibeza -> 种植植物:行为_山竹花Szh");
		Data.callAndroidPlayAd("ShowFullScreen2");
		Game游戏属性.总单位.Add(gameObject);
		Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
		InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
	}

	private void OnDestroy()
	{
		Game游戏属性.总单位.Remove(gameObject);
	}

	private void Start()
	{
	}

	private void Update()
	{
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
		Arm.sortingOrder = (int)(transform.position.y * -1000f + transform.position.x * -100f);
	}

	private void 待机时移动()
	{
		if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
		{
			Data.状态机 = "WALK";
			if (Data.目标)
			{
				Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
				// Stops at a fixed 4 plus the target's size rather than 攻击距离. It can therefore
				// fire from 7 away yet keeps closing in between shots.
				if (Vector2.Distance(data.transform.position, transform.position) < 4f + data.碰撞体积)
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
				// Random.Range(1, 3) yields 1 or 2, picking either death animation with equal
				// chance.
				switch (Random.Range(1, 3))
				{
				case 1:
					Arm.animation.Play("death");
					break;
				case 2:
					Arm.animation.Play("death2");
					break;
				}
				break;
			}
		}
	}

	private void 动画速度()
	{
		if (当前动画 == "ATTACK")
		{
			// Attack playback runs 1.25 times faster, and walk uses a random 0.5–0.7 factor
			// instead of a fixed one.
			Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f) * 1.25f;
		}
		if (当前动画 == "STAND" || 当前动画 == "DEATH")
		{
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
		}
		if (当前动画 == "WALK")
		{
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.5f, 0.7f);
		}
	}

	private void 移动()
	{
		if (当前动画 == "WALK")
		{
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
			transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
		}
		else
		{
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
				攻击间隔 = 0f;
			}
		}
	}

	private void 事件(string type, EventObject eventObject)
	{
		switch (eventObject.name)
		{
		case "ATTACK":
		{
			if (!Data.目标)
			{
				break;
			}
			// Offsets step 20, 10, 0, −10, −20 degrees around the aim, a symmetric 40-degree
			// spread.
			float 偏移角度 = 20f;
			if (打击音效.Length != 0)
			{
				int 音效 = Random.Range(0, 打击音效.Length);
				Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2f);
			}
			for (int i = 0; i < 5; i++)
			{
				Zd子弹属性 proj = Instantiate(子弹, new Vector2(transform.position.x, transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
				// Aims child 0 at the target and then turns it by the current offset.
				proj.transform.GetChild(0).up = (Data.目标.transform.position - transform.position).normalized;
				proj.transform.GetChild(0).Rotate(Vector3.back * 偏移角度);
				偏移角度 -= 10f;
				proj.阵营 = Data.阵营;
				// Damage is scaled by the shooter's ratio at the moment of firing. 子弹生命值 of 2 lets
				// each projectile hit twice, because every hit subtracts one.
				proj.攻击力 = 攻击力 * Data.攻击力比率;
				proj.击退值 = 击退值;
				proj.击退衰减 = 击退衰减;
				proj.生命值 = 子弹生命值;
				proj.生命周期 = 子弹生命周期;
				proj.速度 = 20f;
				// Launch height comes from size plus the unit's own height. The body is raised to
				// match, and the projectile hits only units within 2 of that height.
				proj.高度 = 0.75f * Data.尺寸 + Data.高度;
				if (proj.身体)
				{
					proj.身体.transform.position = new Vector2(transform.position.x, transform.position.y + proj.高度);
				}
				proj.transform.localScale = new Vector3(Data.尺寸, Data.尺寸, Data.尺寸);
			}
			break;
		}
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
	/// unit's own size. When 判断距离 is set, it must also be nearer than the current target.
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
}
