/*
 * Maps one stage row onto fields by fixed column: the id in column 0, then cnt, cntA to cntD and
 * cureVal in columns 1 to 6, with blank numbers reading as 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsvStage : CsvBase {
    public int cnt;
    public int cntA;
    public int cntB;
    public int cntC;
    public int cntD;
    public int cureVal;
    
    public override void initalize(List<string> dic) {
        _id = getInt(dic, 0);
        cnt = getInt(dic, 1);
        cntA = getInt(dic, 2);
        cntB = getInt(dic, 3);
        cntC = getInt(dic, 4);
        cntD = getInt(dic, 5);
        cureVal = getInt(dic, 6);
    }
}
