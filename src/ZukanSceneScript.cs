/*
 * Collection screen controller registered under "ZukanScene". init sets the BGM, hides the detail
 * dialog and has the page rebuild its entries. openDialog clamps the requested index into the
 * sprite array range, picks the full or shadow sprite and the matching comment text by the unlock
 * flag, fills the dialog and enables sharing only for unlocked entries; changeDialog steps through
 * entries by reusing _currentId and _currentGood.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ZukanSceneScript : MonoBehaviour {
	public GameObject _dialog;
	public GameObject _zukanPage;
	public AudioClip _bgm;
	
	private int 	_currentId;
	private bool 	_currentGood;


	//初期化
	void Awake () {
		PotalScript.addSceneGroup("ZukanScene", this.gameObject);
		this.gameObject.SetActive(false);
	}
	
	//図鑑シーン初期化
	public void init () {
		Time.timeScale = 1f;

		PotalScript.setBGM(_bgm);
		
		_dialog.SetActive(false);

		//行列生成
		var script = _zukanPage.GetComponent<ZukanPageScript>();
		script.init();
	}
	public void gotoTitleScene () {
		PotalScript.changeScene("TitleScene");

		//クリック音を再生
		MySoundPlayer.Instance.playSE("se02");
	}
	
	public void closeDialog(){
		_dialog.gameObject.SetActive(false);

		MySoundPlayer.Instance.playSE("se02");
	}

	public void openDialog(bool good, int idx){
		// Each text array is indexed by entry number 1 to 6, and slot 0 is empty padding since
		// entries start at 1. Locked entries show comment1 or comment3, unlocked ones comment2 or
		// comment4.
		var comment1 = new string[] {"",
			"初回ステージクリア",	//１：No.1初回ステージクリア
			"◯ステージ以降\n残機数が残り◯でクリア",	//２：No.2
			"◯ステージクリア",		//３：No.3
			"◯ステージクリア",		//４：No.4
			"◯回プレイしてクリア",	//５：No.5
			"No5のイラストを出現させる\nステージ◯以降で10％の確率で出現"	//６：No.6
		};
		var comment2 = new string[] {"",
			"1ステージクリア",	//１：No.1初回ステージクリア
			"10ステージ以降\n残機数が残り1でクリア",	//２：No.2
			"21ステージクリア",		//３：No.3
			"31ステージクリア",		//４：No.4
			"100回プレイしてクリア",	//５：No.5
			"No5のイラストを出現させる\nステージ41-49で10％の確率で出現"	//６：No.6
		};
		var comment3 = new string[] {"",
			"初ゲームオーバー",	//１：No.7初ゲームオーバー
			"◯ステージでゲームオーバー\n残りウイルス数が残り◯でゲームオーバー",	//２：No.8
			"◯ステージでゲームオーバー",		//３：No.9
			"◯-◯ステージの間で、残りウイルス数1残してゲームオーバー",		//４：No.10
			"◯回プレイして41ステージ以降でゲームオーバー",	//５：No.11
			"No5のイラストを出現させる\nステージ◯以降で10％の確率で出現"	//６：No.12
		};
		var comment4 = new string[] {"",
			"初ゲームオーバー",	//１：No.7初ゲームオーバー
			"11-20ステージでゲームオーバー\n残りウイルス数が残り1でゲームオーバー",	//２：No.8
			"29ステージでゲームオーバー",		//３：No.9
			"31-50ステージの間で、残りウイルス数1残してゲームオーバー",		//４：No.10
			"100回プレイして41ステージ以降でゲームオーバー",	//５：No.11
			"No5のイラストを出現させる\nステージ41 - 49で10％の確率で出現"	//６：No.12
		};
		var shareTextO = new string[] {"",
			"ステージクリア！",	//１
			"ふぅ、なんとか勝ちました。",	//２
			"やれやれだぜ",
			"ドヤァァァァ",
			"私のこと、好き？",
			"白血球ちゃんだよ！ よろよろー！"
		};
		var shareTextX = new string[] {"",
			"ゲームオーバーorz",	//１
			"ほぇ〜",
			"もぅﾏﾁﾞ無理。",
			"白血球さん・・・",
			"とにかく！特に頑張らなくちゃ！",
			"オマエ・・・敵・・・タオス・・・"
		};


		//ページオブジェクトを取得
		var dObj = GameObject.Find("Page");
		var zps = dObj.GetComponent<ZukanPageScript>();

		//データ（イラスト）取得用

		if(good){
			// Clamps to 1..Length-1; with 7 good sprites, a request of 0 becomes 1 and a request
			// of 9 becomes 6.
			idx = (idx<1)?1:idx;
			idx = (zps._goodList.Length - 1 < idx)? zps._goodList.Length - 1: idx;
		}else{
			idx = (idx<1)?1:idx;
			idx = (zps._badList.Length - 1 < idx)? zps._badList.Length - 1: idx;
		}
		_currentId 		= idx;
		_currentGood 	= good;

		//データ取得
		bool flg = (good)? Global.Instance.getGoodFlg(idx):Global.Instance.getBadFlg(idx);
		Sprite sprite = null;
		// Exactly one of these four conditions is true, so each line either replaces the sprite or
		// keeps the earlier value.
		sprite 		= (good && flg)		 ? zps._goodList[idx] 		: sprite;
		sprite 		= (good && !flg)	 ? zps._goodListShadow[idx] : sprite;
		sprite 		= (!good && flg)	 ? zps._badList[idx] 		: sprite;
		sprite 		= (!good && !flg)	 ? zps._badListShadow[idx] 	: sprite;
		//コメント設定
		string comment = "";
		string shareText = "";
		if(good){
			shareText = shareTextO[idx];
			comment = 
				(flg)? comment2[idx]: comment1[idx];
		}else{
			shareText = shareTextX[idx];
			comment = 
				(flg)? comment4[idx]: comment3[idx];
		}


		//イラストを動的に読み込んで差し替える
		Transform dummy = _dialog.transform.FindChild("No");
		Text t1 = dummy.GetComponent<Text>();
		t1.text = "No."+_currentId;

		Transform dummy2 = _dialog.transform.FindChild("Comment");
		Text t2 = dummy2.GetComponent<Text>();
		t2.text = "出現条件："+comment;

		Transform dummy3 = _dialog.transform.FindChild("illust");
		Image i3 = dummy3.GetComponent<Image>();
		i3.sprite = sprite;
		// Locked entries draw the shadow sprite tinted black.
		i3.color = (flg)? Color.white:Color.black ;

		Transform dummy5 = _dialog.transform.FindChild("key");
		dummy5.gameObject.SetActive(!flg);

		//シェアボタンの有効／無効と、シェアボタンを押された時の動作を登録
		Transform dummy4 = _dialog.transform.FindChild("ShareButton");
		if(flg){
			dummy4.gameObject.SetActive(true);
			var b4  = dummy4.GetComponent<Button>();
			// Clears the listener from the previous opening so that one click shares once.
			b4.onClick.RemoveAllListeners();
			// The lambda captures the sprite's name and shareText and hands both to
			// PotalScript.shareWithImage.
			var Sname = sprite.name;
			b4.onClick.AddListener(()=>{
				MySoundPlayer.Instance.playSE("se01");
				PotalScript.shareWithImage(shareText,Sname);
			});



		}else{
			dummy4.gameObject.SetActive(false);
		}


		//ダイアログ表示
		MySoundPlayer.Instance.playSE("se01");

		_dialog.gameObject.SetActive(true);

	}


	/// <summary>
	/// idx is a step such as -1 or +1; openDialog clamps the new _currentId, so stepping past
	/// either end stays on the first or last entry.
	/// </summary>
	public void changeDialog(int idx){	//ひとつまえ、ひとつ先のページに行く
		_currentId += idx;
		closeDialog();
		openDialog(_currentGood, _currentId);
	}
}
