/*
 * Base for one row of a loaded CSV table: subclasses fill _id and their own fields from the row's
 * strings, and may refuse a row through chk.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CsvBase {
    public int _id;
    abstract public void initalize(List<string> dic);

    public virtual bool chk(List<string> dic) { return true; }

    protected int getInt(List<string> dic, int index) {
        string str = getString(dic, index);
        // A blank or unparsable cell yields 0 instead of throwing.
        int ret = 0; int.TryParse(str, out ret);
        return ret;
    }
    protected float getFloat(List<string> dic, int index) {
        string str = getString(dic, index);
        float ret = 0; float.TryParse(str, out ret);
        return ret;
    }
    protected string getString(List<string> dic, int index) {
        return dic[index];
    }
}
