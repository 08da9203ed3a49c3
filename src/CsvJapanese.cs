/*
 * A key-value text row whose id is the key's string hash, so lookups must pass that key's
 * GetHashCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsvJapanese : CsvBase {
    public string key;
    public string value;
    public override void initalize(List<string> dic) {
        _id = getString(dic, 0).GetHashCode();
        key = getString(dic, 0);
        value = getString(dic, 1);
    }

    /// <summary>
    /// CSVの正当性チェク
    /// </summary>
    public override bool chk(List<string> dic) {
        // A row with more or fewer than two comma fields, such as a value containing a comma, is
        // skipped.
        return (2 == dic.Count);
    }
}
