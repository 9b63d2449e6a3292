/*
 * Drives one single-target melee unit: it joins the shared Game游戏属性.总单位 list, retargets the
 * nearest living enemy every 0.5 s, walks toward it or along its camp's default direction, and
 * plays DragonBones animations chosen by the state string in Data.状态机. Update handles death and
 * animation first, then, only while alive, sorting, cooldown, movement and attack start. Damage,
 * knockback and hit sound come from the attack animation's ATTACK frame event; ATTACK_END returns
 * to STAND and the DEATH event destroys the object.
 */
using UnityEngine;

using DragonBones;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class 行为_普通僵尸Ptjs : MonoBehaviour {

	//单位属性脚本
	public Zsx主属性 Data;
	//动画组件
	public UnityArmatureComponent Arm;
	//击退
	public GameObject 击退;

	//打击音效
	public GameObject[] 打击音效 = new GameObject[0];
	public float 视野 = 10;
	public float 攻击力 = 8;
	public float 击退值 = 4;
	public float 击退衰减 = 15;
	/// <summary>
	/// Starts at 攻击间隔上限 so the first attack is ready immediately.
	/// </summary>
	public float 攻击间隔 = 1;
	public float 攻击间隔上限 = 1;
	public float 攻击距离 = 2;
	public string 攻击属性 = "物理";
	public string 当前动画 = "";
	public float 移动速度 = 0;
	//最大移动速度
	public float 移动速度上限 = 1.5f;
	//加速度
	public float 加速度 = 1;

	//创建时执行
	void Awake(){

		//添加单位列表
		Game游戏属性.总单位.Add(this.gameObject);
		//添加骨骼动画事件
		Arm.AddDBEventListener(UnityArmatureComponent.FRAME_EVENT, 事件);
		//计时器
		InvokeRepeating("索敌" , Game游戏属性.总单位.Count * 0.01f, 0.5f);

	}
	//销毁时执行
	void OnDestroy(){
		//移除单位列表
		Game游戏属性.总单位.Remove(this.gameObject);
	}

	// Use this for initialization
	void Start () {

		// The tag is set at runtime, after Awake has already registered the object.
		this.gameObject.tag = "普通僵尸";

		//修改攻击范围
		攻击距离 = 攻击距离 * Data.尺寸;

	}

	// Update is called once per frame
	void Update () {

		//每帧获取
		Data.当前移动速度 = 移动速度;

		// Death is checked before the animation switch so the death animation starts the same
		// frame health reaches zero.
		死亡判断();
		动画切换 ();
		动画速度();

		//活的才有必要执行以下部分
		if (!Data.死亡){
			
			// Targeting is not called here; it runs only from the 0.5 s invoke, so 目标 can lag
			// behind movement by up to half a second.
			层次 ();
			攻击冷却 ();
			待机时移动 ();
			攻击判定 ();
			移动 ();

		}
	}

	//物体层级
	void 层次(){

		//赋值层级
		Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);

	}
	//无动作时自行移动
	void 待机时移动(){

		// Switches an idle unit to WALK, or back to STAND when the target is already within attack
		// range; only the final value reaches 动画切换 next frame.
		if(当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动){
			Data.状态机 = "WALK";
			if(Data.目标){
				Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
				if(Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积){
					Data.状态机 = "STAND";
				}
			}
		}

	}

	//死亡判断
	void 死亡判断(){
		if(Data.生命值 <= 0){
			Data.死亡 = true;
			Data.状态机 = "DEATH";
		}
	}
	//动画切换
	void 动画切换(){
		// An animation restarts only when the state string changes.
		if(当前动画 != Data.状态机){

			当前动画 = Data.状态机;

			switch (当前动画) {

			case "STAND": 

				switch (Random.Range(1,2)) {

				case 1: Arm.animation.Play ("stand", -1); break;

				}

				break;

			case "WALK": 

				switch (Random.Range(1,2)) {

				case 1: Arm.animation.Play ("walk", -1); break;


				}

				break;

			case "ATTACK": 

				switch (Random.Range(1,2)) {

				case 1: Arm.animation.Play ("attack", -1); break;

				}

				break;

			case "DEATH": 

				// Integer Random.Range excludes the upper bound, so this picks 1 or 2 and plays
				// death or death2 with equal chance.
				switch (Random.Range(1,3)) {

				case 1: Arm.animation.Play ("death", -1); break;
				case 2: Arm.animation.Play ("death2", -1); break;

				}

				break;

			}

		}
	}
	//动画速度
	void 动画速度(){
		if (当前动画 == "ATTACK") {
			Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range (0.9f, 1.1f);
		}
		if (当前动画 == "STAND" || 当前动画 == "DEATH") {
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range (0.9f, 1.1f);
		}
		if (当前动画 == "WALK") {
			// Walk playback follows current speed over the cap, e.g. 0.75 of 1.5 plays at half
			// rate, before the ±10% jitter.
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度/移动速度上限) * Random.Range (0.9f, 1.1f);
		}
	}

	//移动
	void 移动(){
		//加速
		if (当前动画 == "WALK") {
			// Only WALK accelerates; with 加速度 1 the unit reaches 1.5 in 1.5 s and stops in 0.75 s
			// when decelerating at double rate.
			移动速度 += 加速度 * Time.deltaTime;
			if (移动速度 > 移动速度上限) {
				移动速度 = 移动速度上限;
			}
		}else{
			移动速度 -= 加速度 * Time.deltaTime * 2;
			if (移动速度 < 0) {
				移动速度 = 0;
			}
		}

		//有目标
		if(Data.目标){
			//判断方向
			if (Data.目标.transform.position.x > transform.position.x) {
				// 方向 is 1 or -1, so 方向 * Sign(方向) in the translation is 1 and the unit moves
				// straight toward the target.
				Data.方向 = 1;
			} else {
				Data.方向 = -1;
			}
			//位移计算
			transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
		}
		//无目标
		else{
			if (Data.阵营 == 1) {
				Data.方向 = 1;
			}else{
				Data.方向 = -1;
			}
			transform.Translate(new Vector2 (移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
		}
	}

	//索敌
	void 索敌(){
		//攻击状态不清除目标
		if (Data.状态机 != "ATTACK") {
			// The target survives an ATTACK so the later frame event can still hit it.
			Data.目标 = null;
		}
		//检索单位
		for (int i = 0; i < Game游戏属性.总单位.Count; i++) {
			Zsx主属性 data = Game游戏属性.总单位 [i].GetComponent<Zsx主属性>();
			// Each accepted unit is closer than the current target, so the loop ends on the
			// nearest eligible enemy.
			if(敌人判断(data, true)){
				Data.目标 = Game游戏属性.总单位 [i];
			}
		}
	}
	//攻击冷却
	void 攻击冷却(){
		if(攻击间隔 < 攻击间隔上限){
			攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
		}
	}
	//攻击判定
	void 攻击判定(){
		if(Data.目标){
			Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
			// Range uses 攻击距离, already scaled by 尺寸 in Start, plus the target's collision size;
			// e.g. 2 × 1.5 + 0.5 = 3.5.
			if(攻击间隔 >= 攻击间隔上限 && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积){
				Data.状态机 = "ATTACK";
				攻击间隔 = 0;
			}
		}
	}

	//骨骼动画事件
	void 事件(string type, EventObject eventObject){
		switch (eventObject.name) {
		case "ATTACK":
			if(Data.目标 && Data.生命值 > 0){
				Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
				// The hit uses a looser 2.5 times range than the attack start, and only this
				// target is damaged and knocked back.
				if(敌人判断(data, false) && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 2.5f + data.碰撞体积){
					//伤害
					data.伤害(攻击力 * Data.攻击力比率, 攻击属性, this.gameObject, false);

					//击退
					JT击退属性 jt = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性> ();
					jt.击退目标 = data.gameObject;
					jt.击退值 = 击退值;
					jt.击退衰减 = 击退衰减;
					jt.击退方向 = (data.transform.position - transform.position).normalized;

					//击中音效
					if(打击音效.Length != 0){
						int 音效 = Random.Range(0, 打击音效.Length);
						Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
					}

				}
			}
			break;
		case "ATTACK_END":
			//调用stand函数
			Data.状态机 = "STAND";
			break;
		case "DEATH":
			//销毁单位
			Destroy(this.gameObject);
			break;
		}
	}

	//敌人判断
	bool 敌人判断(Zsx主属性 data, bool 判断距离){
		// Every check only turns this false, so an enemy must be alive, in another camp, of a
		// listed collision type and within 视野 plus this unit's collision size.
		bool 判断中 = true;
		//名名单位不是尸体
		if (!(data.生命值 > 0)) {
			判断中 = false;
		}
		//名名单位是敌人
		if (data.阵营 == Data.阵营 || 判断中 == false) {
			判断中 = false;
		}
		//名名单位是可见类型
		if ((data.碰撞属性 == "地面"||data.碰撞属性 == "浮空"||data.碰撞属性 == "脑子") == false || 判断中 == false) {
			判断中 = false;
		}
		//名名单位在视野内
		if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积) || 判断中 == false) {
			判断中 = false;
		}
		//大于距离判断
		if(Data.目标 && 判断距离){
			// A candidate must be strictly closer than the current target to replace it.
			if (!(Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position))) {
				判断中 = false;
			}
		}
		//返回
		return 判断中;
	}

}
