/*
 * Sizes the circle-range sprite from the enemy's data and measures how crowded its surroundings
 * are by raycasting in eight directions, caching the result for a second; it sits two levels below
 * the object that carries EnemyScript.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class EnemyDistanceScript : MonoBehaviour {
    float lastChk;
    float _lastLen;
    // Use this for initialization
    void Start() {
        //  CircleRangeSizeの10倍の大きさにする
        Transform circleParent = this.transform.parent;
        Transform enemyRoot = circleParent.transform.parent;
        EnemyScript escript = enemyRoot.GetComponent<EnemyScript>();
        // A circleRangeSize of 0.5 gives a local scale of 5.
        float scale = 10.0f * escript._enemyCircleRangeSize;
        Vector3 localS = this.transform.localScale;
        localS.x = scale;
        localS.y = scale;
        localS.z = scale;
        this.transform.localScale = localS;
        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
        sr.enabled = escript._enemyDebugView;
    }

    /// <summary>
    /// このCircleRange付近の間隙の合計を返す
    /// 8方向のRaycastのうち、生きている敵以外に当たったもの1つにつき0.1加算する
    /// </summary>
    public float totalLen() {
        float diff = Time.time - lastChk;
        // Calls within one second of the last measurement reuse it; before Time.time passes 1 this
        // returns the initial 0.
        if (diff <= 1.0f) {
            return _lastLen;
        }
        lastChk = Time.time;
        float total = 0.0f;
        for (int i = 0; i < 8; i++) {

            // i * 360 / 8 gives steps of 45 degrees, all the way round.
            float ang = (i * 360 / 8) * Mathf.PI / 180;
            Ray ray = new Ray(this.transform.position, new Vector3(Mathf.Cos(ang), Mathf.Sin(ang)));
            RaycastHit hit;
            // The ray length is one tenth of the scale, which brings it back to circleRangeSize,
            // 0.5 in the example above.
            if (Physics.Raycast(ray, out hit, this.transform.localScale.x * 0.1f)) {
                GameObject go = hit.collider.gameObject;
                if (go.tag.Equals("Enemy") && false == go.GetComponent<EnemyScript>().getDeath()) {
                    continue;
                }
                // Anything hit other than a living Enemy-tagged object adds 0.1, so the total runs
                // from 0 to 0.8.
                total += 0.1f;
            }
        }
        _lastLen = total;
        return total;
    }
}
