/*
 * Drives one melee unit: it joins the shared Game游戏属性.总单位 list, picks the nearest living enemy,
 * walks toward it or along its camp's default direction, and plays DragonBones animations chosen
 * by the state string in Data.状态机. Update handles death and animation first, then, only while
 * alive, targeting, sorting, cooldown, movement and attack start. Damage lands only when the
 * attack animation fires its ATTACK frame event, which hits the target and splashes nearby enemies
 * with knockback; ATTACK_END returns to STAND and the DEATH event destroys the object.
 */
using UnityEngine;

using DragonBones;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class 行为_废墟践踏者Fxjtz : MonoBehaviour {

	//单位属性脚本
	public Zsx主属性 Data;
	//动画组件
	public UnityArmatureComponent Arm;
	//击退
	public GameObject 击退;

	//打击音效
	public GameObject[] 打击音效 = new GameObject[0];
	public float 视野 = 20;
	public float 攻击力 = 30;
	public float 击退值 = 18;
	public float 击退衰减 = 15;
	/// <summary>
	/// Starts equal to 攻击间隔上限, so the first attack is ready as soon as a target is in range.
	/// </summary>
	public float 攻击间隔 = 3;
	public float 攻击间隔上限 = 3;
	public float 攻击距离 = 3;
	public string 攻击属性 = "物理";
	public string 当前动画 = "";
	public float 移动速度 = 0;
	//最大移动速度
	public float 移动速度上限 = 2;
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

		//修改攻击范围
		攻击距离 = 攻击距离 * Data.尺寸;

	}

	// Update is called once per frame
	void Update () {

		//每帧获取
		Data.当前移动速度 = 移动速度;

		// Death is checked before the animation switch so the DEATH animation starts in the same
		// frame health reaches zero; animation keeps running after death until its DEATH event
		// destroys the object.
		死亡判断();
		动画切换 ();
		动画速度();

		//活的才有必要执行以下部分
		if (!Data.死亡){

			// Targeting runs every frame here as well as from the repeating 0.5 s invoke set up in
			// Awake.
			索敌();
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

		// Runs whenever the unit is not walking or attacking, e.g. after ATTACK_END sets STAND; it
		// picks WALK, but STAND again when the target is already within attack range, and 动画切换
		// only sees the final value next frame.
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
		if(当前动画 != Data.状态机){

			当前动画 = Data.状态机;

			switch (当前动画) {

			case "STAND": 

				// Integer Random.Range excludes its upper bound, so Random.Range(1,2) always
				// returns 1 and case 1 is the one played.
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

				switch (Random.Range(1,2)) {

				case 1: Arm.animation.Play ("death", -1); break;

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
			// Walk playback follows current speed over the cap: speed 1 of cap 2 plays at half
			// rate, before the ±10% jitter.
			Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度/移动速度上限) * Random.Range (0.9f, 1.1f);
		}
	}

	//移动
	void 移动(){
		//加速
		if (当前动画 == "WALK" || 当前动画 == "RUN") {
			// Speeds up by 加速度 per second while walking and slows twice as fast otherwise; with
			// the defaults 1 and 2 it reaches full speed in 2 s and stops in 1 s.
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
				// 方向 is set to 1 or -1 here, so 方向 * Sign(方向) in the translation below is 1 and
				// the unit moves straight toward the target; 方向 only records facing.
				Data.方向 = 1;
			} else {
				Data.方向 = -1;
			}
			//位移计算
			transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
		}
		//无目标
		else{
			// Without a target the unit walks horizontally, rightward for camp 1 and leftward for
			// any other camp.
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
			// The target is kept through an attack so the ATTACK frame event can still hit it;
			// otherwise the search starts empty.
			Data.目标 = null;
		}
		//检索单位
		for (int i = 0; i < Game游戏属性.总单位.Count; i++) {
			Zsx主属性 data = Game游戏属性.总单位 [i].GetComponent<Zsx主属性>();
			// With distance checking, each accepted unit must be closer than the current target,
			// so after the loop 目标 holds the nearest eligible enemy, or null if none qualify.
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
			// The main target takes full damage if it is still a valid enemy within 2.5 times the
			// attack range.
			if(Data.目标 && Data.生命值 > 0){
				Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
				if(敌人判断(data, false) && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 2.5f + data.碰撞体积){
					data.伤害(攻击力 * Data.攻击力比率, 攻击属性, this.gameObject, false);
				}
			}
			//打击音效
			if(打击音效.Length != 0){
				int 音效 = Random.Range(0, 打击音效.Length);
				Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
			}
			//攻击范围内的单位额外受到伤害
			for (int i = 0; i < Game游戏属性.总单位.Count; i++) {
				//获取数据
				Zsx主属性 data = Game游戏属性.总单位 [i].GetComponent<Zsx主属性>();
				//判断满足条件
				if(敌人判断(data, false) && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 1.8f + data.碰撞体积){
					//伤害
					if (Vector2.Distance (data.transform.position, transform.position) < 攻击距离 * 0.75f + data.碰撞体积) {
						// Every enemy within 1.8 times the range takes splash, 0.6 of 攻击力 inside
						// 0.75 times the range and 0.3 beyond; with range 3, 攻击力 30 and ratio 1
						// that is 18 within 2.25 plus collision size and 9 out to 5.4. The main
						// target is hit again here too.
						data.伤害(攻击力 * Data.攻击力比率 * 0.6f, 攻击属性, this.gameObject, false);
					}else{
						data.伤害(攻击力 * Data.攻击力比率 * 0.3f, 攻击属性, this.gameObject, false);
					}

					//击退
					JT击退属性 jt = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性> ();
					// Each splashed unit gets its own knockback object, pushing it away from this
					// unit.
					jt.击退目标 = data.gameObject;
					jt.击退值 = 击退值;
					jt.击退衰减 = 击退衰减;
					jt.击退方向 = (data.transform.position - transform.position).normalized;

					//打击音效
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
		// Starts true and each check can only turn it false, so a unit passes only if alive, in
		// another camp, of type 地面, 浮空 or 脑子, and within 视野 plus this unit's own collision size.
		bool 判断中 = true;
		//名名单位不是尸体
		if (data.生命值 <= 0) {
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
		if (Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积 == false || 判断中 == false) {
			判断中 = false;
		}
		//大于距离判断
		if(Data.目标 && 判断距离){
			// When a target exists, the candidate must be strictly closer than it, so the current
			// target itself fails this check.
			if (Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position) == false || 判断中 == false ) {
				判断中 = false;
			}
		}
		//返回
		return 判断中;
	}

}
