/*
 * Loads a CSV file once at construction and indexes its rows by _id; each row is checked with chk,
 * filled by initalize, and kept only if its id is new, so the first row with a given id wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsvContainer <T> where T : CsvBase, new() {

    private Dictionary<int, T> _list = new Dictionary<int, T>();

    /// <summary>
    /// ファイルパスを指定して、リストをロードする
    /// </summary>
    public CsvContainer(string filepath) {
        var csvtable = CsvLoader.Load(filepath);
        if (null == csvtable) {
            // A file that fails to load leaves the container empty rather than throwing.
            return;
        }

        var size = csvtable.Count;

        for (int i = 0; i < size; i++) {
            List<string> dic = csvtable[i];
            T instance = new T();
            if (!instance.chk(dic)) {
                continue;
            }
            instance.initalize(dic);
            T dup = null;
            if (_list.TryGetValue(instance._id, out dup)) {
                continue;
            }
            _list.Add(instance._id, instance);
        }
    }

    /// <summary>
    /// IDを指定してデータを取得する
    /// </summary>
    public T getData(int id) {
        T ret = null;
        // An unknown id leaves ret null, which is what the caller gets.
        _list.TryGetValue(id, out ret);

        return ret;
    }
    /// <summary>
    /// データ数を取得する
    /// </summary>
    public int getSize() {
        return _list.Count;
    }

}
