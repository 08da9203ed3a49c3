/*
 * Decides each frame whether an enemy heals or takes damage: its trigger notes contact with
 * objects tagged Enemy, Kusuri, WallX or WallY, and while contact holds, a crowding reading from
 * the sibling CircleRange at or above a threshold turns the rate negative. EnemyScript reads the
 * rate through attackPower. The script sits under the enemy's base child, which it turns to follow
 * the body.
 */
using UnityEngine;

public class EnemyLiveScript : MonoBehaviour {
    bool _collFlg;                          // 距離の中に何かがあるか？
    float _attackPower;                     // 自身の体積を基本としたパワー
    bool _dircJugde;

    Rigidbody _RB;
    Transform _base;
    EnemyScript _linkEscript;
    EnemyDistanceScript _linkDistanceScript;

    // Use this for initialization
    void Start() {
        _collFlg = false;
        _attackPower = 0.0f;

        // 基本的にローテーションをかけるのは親(base)であるが
        // このスクリプト自体は設置したままにする
        _base = this.transform.parent;
        Transform last = _base.transform.parent;
        _linkEscript = last.GetComponent<EnemyScript>();
        _RB = _linkEscript.transform.GetComponent<Rigidbody>();
        Transform circleRange = _base.transform.FindChild("CircleRange");
        _linkDistanceScript = circleRange.GetComponent<EnemyDistanceScript>();

        // 大きさ変化処理
        float scale = _linkEscript._enemyLiveRangeSize * 2.0f;
        Vector3 localS = this.transform.localScale;
        localS.x = scale;
        localS.y = scale;
        localS.z = scale;
        this.transform.localScale = localS;

        // Debugは見れる周にしておく
        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
        if (null != sr) {
            Transform back = this.transform.parent;
            Transform parent = back.transform.parent;
            EnemyScript escript = parent.GetComponent<EnemyScript>();
            sr.enabled = escript._enemyDebugView;
        }

        CsvDebug csvData = Global.Instance._csv._csvDebug.getData(1);
        // Direction judging is on only when debug row 1 holds 1 in that column; with it off the
        // trigger collider is disabled.
        _dircJugde = (1 == csvData._dircJugde);
        this.GetComponent<SphereCollider>().enabled = _dircJugde;
    }

    // Update is called once per frame
    void Update() {
        if (_linkEscript.getDeath()) {
            return;
        }
        if (_dircJugde) {
            // 毎フレームごとの計算なので...省力化（笑）
            Vector3 vel = _RB.velocity.normalized;
            Quaternion q = _RB.rotation;
            Vector3 rote = q.eulerAngles;
            // The z rotation is mirrored before the body's rotation is copied to base, and the
            // range is moved ahead along the velocity by _enemyLiveRangeDist.
            rote.z = -rote.z;
            q.eulerAngles = rote;
            _base.localRotation = q;
            this.transform.localPosition = vel * _linkEscript._enemyLiveRangeDist;
        }
        else {
            // Without the trigger, contact is assumed every frame, so only the crowding check
            // decides.
            _collFlg = true;
        }
        bool flg = false;
        if (_collFlg) {
            float val = 0.3f * _linkEscript._enemyCircleRangeEffect;
            // With a circleRangeEffect cell of 100 the threshold is 0.3, met when three of the
            // eight rays hit something other than a living enemy.
            if (val <= _linkDistanceScript.totalLen()) {
                flg = true;
                _attackPower = -_linkEscript._enemyDamageSpeed;
            }
        }
        if (!flg) {
            _attackPower = _linkEscript._enemyCureSpeed;
        }
    }

    // Cleared before each physics step and set again by OnTriggerStay, so a frame with no step
    // keeps the last step's contact.
    void FixedUpdate() {
        _collFlg = false;
    }

    void OnTriggerStay(Collider coll) {
        string tag = coll.gameObject.tag;
        bool w0 = tag.Equals("Enemy");
        bool w1 = tag.Equals("Kusuri");
        bool w2 = tag.Equals("WallX");
        bool w3 = tag.Equals("WallY");
        // OR-ing keeps the flag set if any one of several overlapping colliders matches during the
        // step.
        _collFlg |= (w0 || w1 || w2 || w3);
    }

    public float attackPower() {
        return _attackPower;
    }
}
