/*
 * Maps one row of the debug table onto fields by fixed column, the id in column 0 and the nine
 * values in columns 1 to 9 in declaration order; EnemyLiveScript reads row 1 and treats _dircJugde
 * as on only when it equals 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsvDebug : CsvBase {
    public int _start;
    public float _kusuri_scale_speed;
    public float _kusuri_scale_start;
    public float _kusuri_damage_start;
    public float _kusuri_damage_ratio;
    public int _muteki;
    public int _clearButton;
    public float _kusuri_mass;
    public int _dircJugde;
    
    public override void initalize(List<string> dic) {
        _id = getInt(dic, 0);
        _start = getInt(dic, 1);
        _kusuri_scale_speed = getFloat(dic, 2);
        _kusuri_scale_start = getFloat(dic, 3);
        _kusuri_damage_start = getFloat(dic, 4);
        _kusuri_damage_ratio = getFloat(dic, 5);
        _muteki = getInt(dic, 6);
        _clearButton = getInt(dic, 7);
        _kusuri_mass = getFloat(dic, 8);
        _dircJugde = getInt(dic, 9);
    }
}
