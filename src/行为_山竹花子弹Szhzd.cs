/*
 * Flies one projectile along its facing, weakening its damage and knockback over time. On trigger
 * contact it hits enemies within height range, and each hit spends one point of life. When life or
 * lifetime runs out, the "zd" animation resumes. Its completion event destroys this object, and
 * OnDestroy then removes the parent too.
 */
using DragonBones;
using UnityEngine;

public class 行为_山竹花子弹Szhzd : MonoBehaviour
{
	public GameObject[] 打击音效 = new GameObject[0];

	public GameObject 击退;

	public Zd子弹属性 Data;

	public UnityArmatureComponent Arm;

	private void Start()
	{
		Arm.animation.Play("zd");
		Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
	}

	private void OnDestroy()
	{
		Destroy(transform.parent.gameObject);
	}

	private void Update()
	{
		// Lifetime ticks only while the animation is paused, e.g. 0.4 s of paused flight.
		if (Arm.animation.timeScale == 0f)
		{
			Data.生命周期 -= Time.deltaTime;
		}
		if (Data.生命周期 <= 0f)
		{
			Data.生命值 = 0f;
		}
		if (Data.生命值 > 0f)
		{
			// Damage falls 9 per second, e.g. 3 at launch drops to 1.2 after 0.2 s.
			Data.击退值 -= 10f * Time.deltaTime;
			Data.攻击力 -= 9f * Time.deltaTime;
			Data.transform.Translate(transform.up * Data.速度 * Time.deltaTime, Space.World);
		}
		else
		{
			Arm.animation.timeScale = 1f;
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (Data.生命值 > 0f)
		{
			// Target stats come from the collider's parent. A hit needs another faction, a height
			// gap under 2 and a ground, floating or air type.
			Zsx主属性 data = collision.transform.parent.GetComponent<Zsx主属性>();
			bool 可行 = true;
			if (data.生命值 <= 0f || !可行)
			{
				可行 = false;
			}
			if (data.阵营 == Data.阵营 || !可行)
			{
				可行 = false;
			}
			if (Mathf.Abs(Data.高度 - data.高度) >= 2f || !可行)
			{
				可行 = false;
			}
			if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中") || !可行)
			{
				可行 = false;
			}
			if (可行)
			{
				data.伤害(Data.攻击力, Data.攻击属性, gameObject, true);
				JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
				击退属性.击退目标 = data.gameObject;
				击退属性.击退值 = Data.击退值;
				击退属性.击退衰减 = Data.击退衰减;
				击退属性.击退方向 = (data.transform.position - Data.transform.position).normalized;
				if (打击音效.Length != 0)
				{
					int 音效 = Random.Range(0, 打击音效.Length);
					Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2f);
				}
				Data.生命值--;
			}
		}
	}

	private void 动画结束(string type, EventObject eventObject)
	{
		Destroy(gameObject);
	}
}
