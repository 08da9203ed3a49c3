/*
 * Builds and holds every CSV table the game reads, loading all five files when constructed; the
 * two enemy tables share one row type, and EnemyScript takes enemy40 from level 40 upward.
 */
using UnityEngine;

/// <summary>
/// CSVで管理されている関連データをコントロールするところです
/// </summary>
public class DataCsv {
    public CsvContainer<CsvJapanese> _csvJapanese;
    public CsvContainer<CsvDebug> _csvDebug;
    public CsvContainer<CsvStage> _csvStage;
    public CsvContainer<CsvEnemy> _csvEnemy;
    public CsvContainer<CsvEnemy> _csvEnemy40;

    public DataCsv() {
        _csvJapanese = new CsvContainer<CsvJapanese>("csv/japanese.csv");
        _csvDebug = new CsvContainer<CsvDebug>("csv/debug.csv");
        _csvStage = new CsvContainer<CsvStage>("csv/stage.csv");

        _csvEnemy = new CsvContainer<CsvEnemy>("csv/enemy.csv");
        _csvEnemy40 = new CsvContainer<CsvEnemy>("csv/enemy40.csv");

    }




}
