/*
 * Holds one enemy's stats and health: Start fills the stats from its CSV row and places it near
 * the screen centre with a random direction, and Update moves HP by the rate the child
 * EnemyLiveScript reports. Reaching zero HP marks it dead, which the hit and range scripts check,
 * and after that only a steady downward pull is applied.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]


public class EnemyScript : MonoBehaviour {
    public int _ID;
    public bool _enemyDebugView;   // デバグのときに任意に表示させるかどうか。
    public float _enemyDrag;       // デバグのときにDragを設定する。

    public PhysicMaterial _endMat; // 死んだ後に投げ飛ばされないためのマテリアル
    
    public float _attack_ratio = 1.0f;    // 攻撃の体積距離

    // 外部参照したいパラメータ一覧
    public float MAXhp = 100.0f;                     // 最大HP
    public float _hp = 100.0f;                       // HP
    public float _enemySpeed = 1.0f;                 // 移動速度
    public float _enemyMass = 1.0f;                  // 重さ
    public float _enemyLiveRangeDist = 1.0f;         // _enemyLiveRange(以下"LR"表現)のさらに続きであるSRの距離
    public float _enemyLiveRangeSize = 1.0f;         // 上のやつの大きさ->LR傘下のもの
    public float _enemyCureSpeed = 1.0f;             // 回復時の速度
    public float _enemyDamageSpeed = 1.0f;           // ダメージ時の速度
    public float _enemyCircleRangeSize = 1.0f;       // CRの大きさ
    public float _enemyCircleRangeEffect = 1.0f;     // CRの効果倍率

    // 内部参照パラメータ
    bool _death;                                     // 死亡フラグ
    float _lifeRatio;                                // 生存率(0.0～1.0)

    // linkしているスクリプトの参照先
    Rigidbody _RB;
    EnemyLiveScript _linkLiveScript;
	SphereCollider _sphereCol;

    // Use this for initialization
    void Start() {
        // 敵自体データ
        DataCsv dcsv = Global.Instance._csv;
        int stage = Global.Instance.LEVEL;
        // Levels 40 and above read enemy40 and lower levels the regular enemy table; the table
        // must hold a row for _ID.
        CsvContainer<CsvEnemy> ceMap = ((40 <= stage) ? dcsv._csvEnemy40 : dcsv._csvEnemy);
        CsvEnemy cent = ceMap.getData(_ID);
        // Table values are stored in hundredths, so a scale cell of 150 becomes a uniform scale of
        // 1.5.
        float scale = cent.scale/100.0f;
        this.transform.localScale = new Vector3(scale,scale,scale);
        _enemySpeed = cent.speed / 100.0f;
        _enemyMass = cent.mass;
        _enemyLiveRangeDist = cent.liveRangeDist / 100.0f;
        _enemyLiveRangeSize = cent.liveRangeSize / 100.0f;
        _enemyDebugView = cent.debugView;
        _enemyDrag = cent.Drag;
        _enemyCureSpeed = cent.cureSpeed /100.0f ;
        _enemyDamageSpeed = cent.damageSpeed /100.0f ;
        _enemyCircleRangeSize = cent.circleRangeSize/100.0f;
        _enemyCircleRangeEffect = cent.circleRangeEffect/100.0f;
        _hp = MAXhp;
        _death = false;

        Transform child = this.transform.FindChild("base");
        _linkLiveScript = child.FindChild("LiveRange").GetComponent<EnemyLiveScript>();
        _sphereCol = GetComponent<SphereCollider>();

        // 開始場所
        Vector2 pt = Random.insideUnitCircle;

        // The start point lies within a tenth of the screen width and height of the centre; on a
        // 1080 by 1920 screen that is up to 108 and 192 pixels away.
        pt.x = Screen.width / 2 + pt.x * (Screen.width / 10);
        pt.y = Screen.height / 2 + pt.y * (Screen.height / 10);

        // スクリーン座標をワールド座標に変換
        pt = Camera.main.ScreenToWorldPoint(pt);
        // 星が発生する場所
        this.transform.localPosition = pt;

        _RB = transform.GetComponent<Rigidbody>();
        // 星の動く方向
        _RB.velocity = Random.insideUnitCircle.normalized;
        _RB.mass = _enemyMass;
        _RB.drag = _enemyDrag;
        _RB.angularDrag = _enemyDrag;
    }
    // Update is called once per frame
    void Update() {
        if (_death) {
            return;
        }
        // 攻撃は接続されているLiveのattackPowerで決める
        _hp = _hp + _linkLiveScript.attackPower() * (Time.deltaTime * 30.0f * 0.5f);

        _hp = MAXhp < _hp ? MAXhp : _hp;
        _hp = _hp < 0.0f ? 0.0f : _hp;

        float totalHp = MAXhp / 2.0f;
        // The ratio reaches 1 at half of MAXhp, so 25 of 100 HP gives 0.5 and anything from 50 up
        // gives 1.
        float ratio = _hp / totalHp;
        ratio = ratio < 0.0f ? 0.0f : ratio;
        ratio = 1.0f < ratio ? 1.0f : ratio;
        _lifeRatio = ratio;
        _death = (_hp <= 0.0f);
        // This branch runs once, because later Updates return early while dead.
        if (_death) {
            _sphereCol.material = _endMat;
            _RB.mass = 0.1f;
            MySoundPlayer.Instance.playSE("se03_03");
        }
    }

    // 物理処理はコッチ
    void FixedUpdate() {
        if (_death) {
            // 変な角度で死んだままだと、変な回転を行うので。
            _RB.AddForce(new Vector3(0.0f, -1, 0.0f), ForceMode.Acceleration);
            return;
        }
    }


    /// <summary>
    /// 生存率を取得する。0.0～1.0
    /// </summary>
    public float getLifeRatio() {
        return _lifeRatio;
    }
    /// <summary>
    /// 死んでいるかどうか取得する
    /// </summary>
    public bool getDeath() {
        return _death;
    }

    /// <summary>
    /// 強制的に殺す
    /// </summary>
    public void forceDamage() {
        // Sets death directly, without the material, mass and sound changes that Update makes when
        // HP runs out.
        _hp = 0.0f;
        _death = true;
    }
}
