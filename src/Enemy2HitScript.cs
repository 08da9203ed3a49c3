/*
 * Rescales the enemy's velocity to an HP-based speed each physics step, and on each new collision
 * while alive throws it in a fresh random direction.
 */
using UnityEngine;

public class Enemy2HitScript : MonoBehaviour {
    public float BASEspeed = 2.0f;                  // 移動速度

    Rigidbody _RB;
    EnemyScript _linkEscript;
    // Use this for initialization
    void Start() {
        _RB = transform.GetComponent<Rigidbody>();
        _linkEscript = GetComponent<EnemyScript>();
    }

    // Update is called once per frame
    void FixedUpdate() {
        if (_linkEscript.getDeath()) {
            return;
        }
        // もう少し考えた方が言いとはわかっているんですが、衝突した時の処理なんだから別でもいいかなぁ、って
        float maxH = _linkEscript.MAXhp;
        float nowH = _linkEscript._hp;
        float bas = _linkEscript._enemySpeed;
        // With _enemySpeed 0.5, BASEspeed 2 and full HP the speed is 2.0.
        float speed = bas * BASEspeed * nowH / maxH;
        Vector3 val = _RB.velocity.normalized;
        _RB.velocity = val * speed;
    }

    /// <summary>
    /// 衝突判定
    /// </summary>
    void OnCollisionEnter(Collision coll) {
        // Collisions can arrive before Start has cached the Rigidbody, so they are ignored until
        // then.
        if (null == _RB) {
            return;
        }
        if (_linkEscript.getDeath()) {
            return;
        }
        Vector3 val = _RB.velocity;
        // Random.value lies in 0 to 1, so each axis lands in -1 to 1; the unit vector set below is
        // rescaled to the HP speed at the next FixedUpdate.
        val.x = Mathf.Abs(Random.value) * 2.0f - 1.0f;
        val.y = Mathf.Abs(Random.value) * 2.0f - 1.0f;
        val.z = 0.0f;
        val = val.normalized;
        _RB.velocity = val;
    }
}
