using DragonBones;
using UnityEngine;

/// <summary>
/// Drives a single flower projectile, which flies while alive, loses power over time, and plays its
/// end animation once spent.
/// </summary>
public class 行为_山竹花子弹Szhzd : MonoBehaviour
{
	public UnityEngine.GameObject[] 打击音效 = new UnityEngine.GameObject[0];

	public UnityEngine.GameObject 击退;

	public Zd子弹属性 Data;

	public UnityArmatureComponent Arm;

	private void Start()
	{
		Arm.animation.Play("zd");
		Arm.AddDBEventListener("complete", 动画结束);
	}

	private void OnDestroy()
	{
		// Destroying the parent removes the whole projectile, data holder included, when this
		// visual child goes away.
		UnityEngine.Object.Destroy(((Component)base.transform.parent).gameObject);
	}

	private void Update()
	{
		// The lifetime counts down only while the animation is paused, so a projectile given a
		// running animation never expires on its own.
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
			Data.击退值 -= 10f * Time.deltaTime;
			// Losing 9 per second, a hit of 3 is down to 0 after about a third of a second, and
			// any hit after that deals negative damage.
			Data.攻击力 -= 9f * Time.deltaTime;
			((Component)Data).transform.Translate(base.transform.up * Data.速度 * Time.deltaTime, Space.World);
		}
		else
		{
			// Resuming the animation plays it to completion, and the complete event then destroys
			// the projectile.
			Arm.animation.timeScale = 1f;
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (Data.生命值 > 0f)
		{
			Zsx主属性 zsx主属性 = ((Component)((Component)collision).transform.parent).GetComponent<Zsx主属性>();
			bool flag = true;
			if (!(zsx主属性.生命值 > 0f) || !flag)
			{
				flag = false;
			}
			if (zsx主属性.阵营 == Data.阵营 || !flag)
			{
				flag = false;
			}
			// Only units within 2 height units of the projectile are hit, so ground shots pass
			// under high fliers.
			if (!(Mathf.Abs(Data.高度 - zsx主属性.高度) < 2f) || !flag)
			{
				flag = false;
			}
			if ((!(zsx主属性.碰撞属性 == "地面") && !(zsx主属性.碰撞属性 == "浮空") && !(zsx主属性.碰撞属性 == "空中")) || !flag)
			{
				flag = false;
			}
			if (flag)
			{
				zsx主属性.伤害(Data.攻击力, Data.攻击属性, base.gameObject, true);
				GameObject obj = UnityEngine.Object.Instantiate(击退, base.transform.position, Quaternion.identity);
				JT击退属性 component = obj.GetComponent<JT击退属性>();
				component.击退目标 = ((Component)zsx主属性).gameObject;
				component.击退值 = Data.击退值;
				component.击退衰减 = Data.击退衰减;
				component.击退方向 = (Vector2)(((Component)zsx主属性).transform.position - ((Component)Data).transform.position).normalized;
				if (打击音效.Length != 0)
				{
					int num = Random.Range(0, 打击音效.Length);
					UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(打击音效[num], base.transform.position, Quaternion.identity), 2f);
				}
				// Each hit uses up one health point; with the default 2 a projectile passes
				// through one enemy and stops on the second.
				Data.生命值--;
			}
		}
	}

	private void 动画结束(string type, EventObject eventObject)
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
