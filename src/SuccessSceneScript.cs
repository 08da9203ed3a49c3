/*
 * Shows the stage-clear dialog and moves on to the next stage. openSuccessDialog fills it with an
 * illustration indexed by Global.chkIllustAppend and the stage number. success_test gates
 * progress: gotoNext turns 0 into 1, and Update, while the dialog is active, then raises LEVEL,
 * adds the cleared stage's cureVal to HP, saves clear progress and restarts through GameRootScript
 * before resetting the flag to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;

public class SuccessSceneScript : MonoBehaviour { 
	private int success_test;

	public Sprite[] _list;
	public GameObject _successDialog;

	public void openSuccessDialog(){
		success_test = 0;
		_successDialog.SetActive(true);

		//イラストを動的に読み込んで差し替える
		int idx = Global.Instance.chkIllustAppend(true,false);

		var ItemW	= _successDialog.transform.FindChild("Frame");
		var itemI 	= ItemW.FindChild("illust").GetComponent<Image>();
		itemI.sprite 	= _list[idx];

		var ItemW2	= ItemW.Find("Score");
		var itemT 	= ItemW2.GetComponent<Text>();
		itemT.text = "STAGE"+Global.Instance.LEVEL;

	}

	// Update is called once per frame
	void Update () {

		if(!_successDialog.activeSelf){
			return;
		}
		//決定が押された場合は次のレベルへ
		if(success_test == 1){
			success_test = -1;

			//レベルアップ
			var downLevel = Global.Instance.LEVEL ++;
			
			//CSVからデータを取得
			CsvStage csvStage = Global.Instance._csv._csvStage.getData(downLevel);
			//次のレベルは設定された分だけ残機が回復
			Global.Instance.HP += csvStage.cureVal;

			//セーブデータ書き込み
			if(downLevel % 10 == 0){
				// downLevel is LEVEL before the increment, so clearing stage 20 records 2.
				Global.Instance.setCLEAR_FLG(downLevel/10);	//レベル10の倍数の時クリア状況書き込み
			}

			GetComponent<GameRootScript>().callInitStage();
			success_test = 0;
		}
	}

	public void share(){
		int level = Global.Instance.LEVEL;
		PotalScript.share("ステージ"+level+"クリア！");

		MySoundPlayer.Instance.playSE("se01");
	}

	public void gotoNext(){
		//決定を押したら次のステージへ
		if(success_test == 0){
			success_test = 1;

			//クリック音を再生
			MySoundPlayer.Instance.playSE("se01");
		}
	}
}
