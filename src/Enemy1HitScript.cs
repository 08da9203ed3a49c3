/*
 * Each physics step keeps the enemy's current direction but sets its speed in proportion to the HP
 * left, stopping once the EnemyScript on the same object reports death.
 */
using UnityEngine;

public class Enemy1HitScript : MonoBehaviour {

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
        if(_linkEscript.getDeath()) {
            return;
        }
        // もう少し考えた方が言いとはわかっているんですが、衝突した時の処理なんだから別でもいいかなぁ、って
        float maxH = _linkEscript.MAXhp;
        float nowH = _linkEscript._hp;
        float bas = _linkEscript._enemySpeed;
        // For example _enemySpeed 0.5, BASEspeed 2 and 50 of 100 HP give a speed of 0.5.
        float speed = bas * BASEspeed * nowH / maxH;
        Vector3 val = _RB.velocity.normalized;
        _RB.velocity = val * speed;
    }
}
