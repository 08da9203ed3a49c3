/*
 * Medicine ball that grows while being created and then falls free. While _isCreateTime holds,
 * Update grows the scale from CSV values up to 0.92 and accumulates _power, and FixedUpdate steers
 * the body toward _target. Afterwards, Update swaps in the final sprite and physic material, and
 * FixedUpdate adds a constant (0, 2, 0) acceleration.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class kusuriScript : MonoBehaviour {
	public Sprite  _kusuri00;
	public PhysicMaterial  _kusuriMaterial;
	public bool _hit = false;

	private float _liveTimer = 0;
	private Rigidbody _RB;
	private Vector3 _target;
	private bool _lastIsCreateTime = false;

	private float _power= 0f;
	private int _lastCreateTime = -1;	

	private bool _isCreateTime = true;
	public bool IsCreateTime { 
		set { 
			_isCreateTime = value;
			//初期化は生成中だけ
			if(_isCreateTime) {
				_power = 0f;
				_power_ratio = 1f;
			}
		} 
		get { return _isCreateTime; } 
	} 
	static Vector3 _velocity1 = new Vector3(0f,2f,0f);
	static Vector3 _velocity2 = new Vector3(0f,2f,0f);

	//生成時
	public void init (Vector3 pos) {
		//CSV取得
		CsvDebug debug = Global.Instance._csv._csvDebug.getData(1);	//リストにしたいときはこれを
		//生成時のサイズ
		float scale = debug._kusuri_scale_start;
		//生成時のスケール設定
		Vector3 s = transform.localScale;
		s.x = s.y = s.z = scale;
		transform.localScale = s;

		pos.z = 0;	//強制Z0セット
		//初期位置
		transform.position = pos;
		//みんながここに集中
		_target = pos;

		//生成時のタイマーリセット
		_liveTimer = 0;
		//生成フラグオン
		_isCreateTime = true;

		_lastCreateTime = -1;

		//RigidBody取得
		_RB = GetComponent<Rigidbody>();
		_RB.mass = debug._kusuri_mass;	//質量変更
	}


	void Update () {

		if(_isCreateTime){
			var scale1Max = 0.92f;

			CsvDebug debug = Global.Instance._csv._csvDebug.getData(1);	//リストにしたいときはこれを
			float ScaleStart = debug._kusuri_scale_start;
			float ScaleSpeed = debug._kusuri_scale_speed;
			//生成時のタイマー
			_liveTimer += Time.deltaTime;
			
			//大きさ
			float scale = _liveTimer * ScaleSpeed + ScaleStart;	//基本の大きさ


			//ここでパワー算出
			scale = (scale1Max<scale)?scale1Max:scale;
			//スケール変更
			Vector3 s = transform.localScale;
			s.x = s.y = s.z = scale;
			transform.localScale = s;
			// _power adds the current scale every frame, so it depends on frame count as well as
			// size: 30 frames at 0.5 give 15.
			_power += scale;

			_lastCreateTime = 1;
		}
		if(!_isCreateTime){
			// _lastCreateTime is 1 or -1 until the first non-creating frame, so the swap runs
			// once.
			if(_lastCreateTime != 0){
				//作り終わった
				SpriteRenderer r = GetComponent<SpriteRenderer>();
				r.sprite = _kusuri00;

				SphereCollider col = GetComponent<SphereCollider>();
				col.material = _kusuriMaterial;
			}
			_lastCreateTime = 0;
		}

	}
	void FixedUpdate () {

		//生成フレームから投下フレームに変化したとき
		if(_lastIsCreateTime != _isCreateTime){
			//ガッと引き下げる
			_lastIsCreateTime = _isCreateTime;
			// _lastIsCreateTime starts false, so the first step after spawning also sets this
			// velocity before the steering below overwrites it.
			_RB.velocity = _velocity1;
		}

		if(_isCreateTime){
			//位置指定
			Vector3 pos = transform.position;
			Vector3 dis = _target - pos;
			dis.z = 0;
			_RB.velocity = dis * 10f;
		}else{
			_RB.AddForce( _velocity2, ForceMode.Acceleration);
		}
	}



	void OnCollisionEnter(Collision coll) {
		//衝突した相手の取得
		string tag = coll.gameObject.tag;
		var hit = false;
		//薬品同士の衝突座標から発射方向を決定
		Vector3 posO = coll.transform.position;
		Vector3 posI = transform.position;

		Vector3 dis = posI - posO;

		//タグで条件分岐
		int result = 0;
		if(tag.Equals("Enemy") ){
			//ウイルス死亡中と生存中で場合分け
			var script = coll.gameObject.GetComponent<EnemyScript>();
			result = (script.getDeath())?1:2;

			if(result == 2){
				//攻撃力の効果12-2-11：ウイルスを倒す時も力の強さが係数として追加
				_power_ratio = script._attack_ratio;
				_hit = true;
				hit = true;
			}
		}
		// A collision with a dead enemy (result 1) or another Kusuri ends creation; a live enemy
		// only records its attack ratio and sets _hit, so the ball keeps growing.
		bool isCompensation = (result == 1);
		bool isKusuri = tag.Equals("Kusuri");
		bool isHit = isCompensation || isKusuri;

		if(isHit){

			_isCreateTime = false;
			hit = true;
		}

		if(hit){
			var min = 0.2f;
			var max = 0.3f;
			// The bounce speed falls as the ball grows and is clamped to 0.2..0.3: a scale
			// magnitude of 0.05 gives 0.25, while anything from 0.1 up gives 0.2.
			var longSPD = max-transform.localScale.magnitude;
			longSPD = longSPD<min?min:longSPD;
			longSPD = max<longSPD?max:longSPD;

			_RB.velocity = dis.normalized * longSPD;
		}

	}


	//移動目標を設定
	public void movePosition(Vector3 target){ 
		_target = target;
	}
	//力の取得
	public float power(){
		return _power;
	}
	//攻撃の割合取得
	private float _power_ratio = 1f;
	public float power_ratio(){
		return _power_ratio;
	}
}
