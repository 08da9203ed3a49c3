/*
 * Maps one row of an enemy table onto fields by fixed column, the id in column 0 and the eleven
 * values in columns 1 to 11 in declaration order. EnemyScript divides most of them by 100 when it
 * applies them, so a speed cell of 50 becomes 0.5.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsvEnemy : CsvBase {
    public float scale;                         // 敵の倍率
    public float speed;                         // 敵のスピード
    public float mass;                          // 敵の重さ
    public float liveRangeDist;                 // liveRangeの中心地点
    public float liveRangeSize;                 // liveRangeの大きさ
    public bool debugView;                      // デバグ表示ですよ
    public float Drag;                          // Dragですよ
    public float cureSpeed;                     // 上に何かが無いときの回復速度
    public float damageSpeed;                   // その他大勢に囲まれているときのダメージ速度
    public float circleRangeSize;               // CircleRangeの大きさ
    public float circleRangeEffect;             // CircleRange内の何かにより、reduceとDamageされる割合の設定

    public override void initalize(List<string> dic) {
        _id = getInt(dic, 0);
        scale = getFloat(dic, 1);
        speed = getFloat(dic, 2);
        mass = getFloat(dic, 3);
        liveRangeDist = getFloat(dic, 4);
        liveRangeSize = getFloat(dic, 5);
        // Any non-zero number turns the debug view on; a blank cell parses as 0 and leaves it off.
        debugView = (0 != getInt(dic, 6));
        Drag = getFloat(dic, 7);
        cureSpeed = getFloat(dic, 8);
        damageSpeed = getFloat(dic, 9);
        circleRangeSize = getFloat(dic, 10);
        circleRangeEffect = getFloat(dic, 11);
    }
}
