/*
 * Reads a CSV text asset from Resources and splits it into rows of comma-separated strings with no
 * quoting rules; Load returns null when the asset can't be read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CsvLoader {


    // CSVを文字列として入手する
    static string LoadTextFile(string filePath) {
        try {
            // Resourcesからテキストファイルを読み込む
            Debug.Log(Application.dataPath + "/" + filePath);
            // Everything after the first dot is dropped because Resources.Load takes a path
            // without extension: "csv/stage.csv" becomes "csv/stage".
            string[] tmp = filePath.Split(new char[] { '.' });
            Debug.Log(tmp[0]);
            TextAsset csvFile = Resources.Load<TextAsset>(tmp[0]);
            // A missing asset leaves csvFile null, and the exception this throws is caught below,
            // logged, and turned into a null result.
            return csvFile.text;
        } catch (Exception e) {
            Debug.Log(e);
        }
        return null;
    }

    static public List<List<string>> Load(string filePath) {
        string csv = LoadTextFile(filePath);
        if( null==csv ) {
            return null;
        }
        csv = csv.Trim().Replace("\r",string.Empty) + "\n";
        var lines = csv.Split('\n').ToList();
        var ret = new List<List<string>>();
        foreach (var line in lines) {
            // Lines of zero or one character are skipped, so "1,2\r\n\r\n3,4" becomes
            // "1,2\n\n3,4\n" and yields two rows.
            if (line == null || line.Length <= 1) continue;
            ret.Add(ParseLine(line));
        }

        return ret;
    }

    static List<string> ParseLine(string line) {
        var ret = new List<string>();
        var items = line.Split(',');
        for (int i = 0, imax = items.Length; i < imax; i++) {
            ret.Add(items[i]);
        }
        return ret;
    }

}
