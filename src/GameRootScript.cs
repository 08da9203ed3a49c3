/*
 * Drives a play session: it builds each stage from CSV data, turns mouse drags into kusuri objects
 * that cost HP, and watches enemy deaths to open the success or all-clear dialog. Stage setup is
 * deferred: init or callInitStage only raise _initStage, and the next Update runs initStage and
 * skips the rest of that frame. While any dialog, pause or tutorial is open, timeScale is 0 and
 * Update returns early. This leaves game-over ad handling to FailedSceneScript on the same object.
 * Progress and HP live in Global.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRootScript : MonoBehaviour {

	public GameObject _Tutorial;
	public GameObject _PauseMenu;
	public GameObject _stageText;
	public GameObject _lifeText;
	public GameObject _kusuriBreak;
	public GameObject[] _enemy;
	public GameObject _kusuri01;

	public GameObject _videoDialog;
	public GameObject _successDialog;
	public GameObject _failedDialog;
	public GameObject _allClearDialog;

	public GameObject _videoButton;

	/// <summary>
	/// The kusuri being dragged; while it is non-null, no new one can be spawned.
	/// </summary>
	GameObject _currentKusuri;
	CsvStage _currentStageCsv;

	LifeTextScript _lifeScript;

	bool _initStage = false;

	public AudioClip _bgm01;
	public AudioClip _bgm02;
	/// <summary>
	/// Holds -1 after init, so the next reset always calls setBGM.
	/// </summary>
	int _bgmChk = -1;

	public void callInitStage()
	{
		_initStage = true;
	}

	// Use this for initialization
	void Awake () {

		PotalScript.addSceneGroup("GameScene", this.gameObject);
		// Stays hidden until PotalScript activates the "GameScene" group.
		this.gameObject.SetActive(false);
	}

	public void init()
	{
		_bgmChk = -1;
		Global.Instance.resetRetryCount();
		_initStage = true;
		reset();
		removeAllEnemy();
	}

	void removeAllEnemy()
	{
		EnemyScript[] list = GameObject.FindObjectsOfType<EnemyScript>();
		foreach(EnemyScript es in list)
		{
			Destroy(es.gameObject);
		}

		kusuriScript[] list2 = GameObject.FindObjectsOfType<kusuriScript>();
		foreach(kusuriScript ks in list2)
		{
			Destroy(ks.gameObject);
		}
	}

	void reset()
	{
		GameObject obj = GameObject.Find("ClearButton");
		if(null != obj)
		{
			// Listeners are cleared on every reset so repeated stage starts do not stack
			// duplicates.
			obj.GetComponent<Button>().onClick.RemoveAllListeners();
			int flg = Global.Instance._csv._csvDebug.getData(1)._clearButton;
			obj.SetActive(false);
			if(flg == 1)
			{
				obj.SetActive(true);
				obj.GetComponent<Button>().onClick.AddListener(
					()=>
					{
						EnemyScript[] list = GameObject.FindObjectsOfType<EnemyScript>();
						foreach(EnemyScript es in list)
						{
							es.forceDamage();
						}
					}
				);
			}
		}

		// For example, level 40 uses _bgm01 and level 41 uses _bgm02. setBGM is called only when
		// this choice changes.
		int bgmTo = (Global.Instance.LEVEL <= 40) ? 1 : 2;
		if(_bgmChk == bgmTo)
		{
			// 特に何もない
		}
		else
		{
			_bgmChk = bgmTo;
			PotalScript.setBGM( (_bgmChk == 1)? _bgm01 : _bgm02 );
		}

		_allClearDialog.SetActive(false);
		_successDialog.SetActive(false);
		_failedDialog.SetActive(false);
		_videoDialog.SetActive(false);
		_PauseMenu.SetActive(false);
	}

	void initStage()
	{
		reset();
		removeAllEnemy();

		// The tutorial appears once; the flag is then cleared and saved with the next SAVE.
		_Tutorial.SetActive(Global.Instance._tutorialPopup);
		Global.Instance._tutorialPopup = false;

		_lifeScript = _lifeText.GetComponent<LifeTextScript>();
		_lifeScript.HP = Global.Instance.HP;

		GameObject goTopImage = GameObject.Find("TopImage");
		TopImageScript tis =  goTopImage.GetComponent<TopImageScript>();
		tis.initTopImage();

		Text text = _stageText.GetComponent<Text>();
		text.text = "STAGE" + Global.Instance.LEVEL;

		CsvContainer<CsvStage> list = Global.Instance._csv._csvStage;
		CsvStage data = list.getData(Global.Instance.LEVEL);
		if(null != data)
		{
			_currentStageCsv = data;

			// Each of cntA to cntD spawns copies of _enemy[0] to _enemy[3], so _enemy needs at
			// least four entries.
			for(int i = 0; i < data.cntA; i++)
			{
					GameObject go = Instantiate(_enemy[0]);
					go.transform.parent = this.transform;
			}
			for(int i = 0; i < data.cntB; i++)
			{
					GameObject go = Instantiate(_enemy[1]);
					go.transform.parent = this.transform;
			}
			for(int i = 0; i < data.cntC; i++)
			{
					GameObject go = Instantiate(_enemy[2]);
					go.transform.parent = this.transform;
			}
			for(int i = 0; i < data.cntD; i++)
			{
					GameObject go = Instantiate(_enemy[3]);
					go.transform.parent = this.transform;
			}
		}

		// This reads _currentStageCsv, which keeps the last stage found if getData returned null.
		Global.Instance.LAST_ENEMY_COUNT = _currentStageCsv.cnt;
	}
	
	// Update is called once per frame
	void Update () {

		if(_initStage)
		{
			_initStage = false;
			initStage();

			CsvDebug a = Global.Instance._csv._csvDebug.getData(1);
			// A debug start level, once level 20 has been reached, offers the video jump right
			// after setup.
			if( (a._start == Global.Instance.LEVEL) && (20 <= Global.Instance.lastLevel()) )
			{
				openDialogVideo();
			}

			return;
		}

		if(!PotalScript.isEndFadein())
		{
			return;
		}

		bool stop = false;
		stop = stop || _Tutorial.activeSelf;
		stop = stop || _PauseMenu.activeSelf;
		stop = stop || _videoDialog.activeSelf;
		stop = stop || _successDialog.activeSelf;
		stop = stop || _failedDialog.activeSelf;
		stop = stop || _allClearDialog.activeSelf;
		// Update still runs at timeScale 0, so the early return is what freezes input and clear
		// checks here.
		Time.timeScale = (stop)? 0 : 1;
		if(Time.timeScale == 0)
		{
			return;
		}

		_videoButton.SetActive((1 == AdVideo.loadState()));

		if(AdVideo.isComp()){
			// 広告視聴後のメソッド
			AdVideo.reset();
			Debug.Log("Videocomp");

			int no =Global.Instance.lastLevel();
			// Same rule as openDialogVideo's text. For example, lastLevel 25 gives 15 and
			// lastLevel 8 gives 1. The LEVEL setter never lowers lastLevel.
			no = no - 10;
			no = (no <= 1) ? 1 : no;

			Global.Instance.LEVEL = no;


			Global.Instance.HP = 30.0f;
			callInitStage();
			return;
		}



		// ここから下は on mouse Down
		bool down = Input.GetMouseButtonDown(0);
		// True on every frame the button is not held, not only on the release frame.
		bool up = !Input.GetMouseButton(0);
		if(null == _currentKusuri)
		{
			if(down)
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				bool collision = Physics.Raycast(ray, out hit);
				// Only a non-trigger collider under the cursor blocks spawning; trigger colliders
				// are treated as empty space.
				if(collision) collision = (false == hit.collider.isTrigger);
				if(false == collision)
				{
					float hp = Global.Instance.HP;
					// With under 1 HP, a new press opens the game-over dialog instead of spawning.
					if(1.0f <= hp)
					{
						_currentKusuri = Instantiate(_kusuri01);

						_currentKusuri.transform.parent = this.transform;

						//kusuriのインスタンスを初期化する 
						Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						_currentKusuri.GetComponent<kusuriScript>().init(p);

					}
					else
					{
						// 失敗
						GetComponent<FailedSceneScript>().openFailedDialog();
					}
				}
				else
				{
					Debug.Log(hit.collider.gameObject.name);
				}
			}
		}
		else
		{
			kusuriScript tmp = _currentKusuri.GetComponent<kusuriScript>();
			if(null != tmp)
			{
				Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tmp.movePosition(p);

				// The drag ends when the kusuri clears IsCreateTime, hits something, or the button
				// is released.
				bool pos = tmp.IsCreateTime;
				if(tmp._hit)
				{
					GameObject obj = Instantiate(_kusuriBreak);
					obj.transform.parent = this.transform;
					obj.transform.position = _currentKusuri.transform.position;
					obj.transform.localScale = _currentKusuri.transform.localScale;

					Destroy(_currentKusuri.gameObject);
					pos = false;
					MySoundPlayer.Instance.playSE("se03_02");
				}

				if(up)
				{
					pos = false;
					MySoundPlayer.Instance.playSE("se03_01");
				}
				if(!pos)
				{
					_currentKusuri = null;
					if(Global.Instance._csv._csvDebug.getData(1)._muteki == 0)
					{
						float mul = tmp.power_ratio();

						float hp = Global.Instance.HP;
						// For example, HP 5 with power_ratio 2.5 leaves 2.5, and the result is
						// floored at 0.
						hp -= 1.0f * mul;
						hp = (hp < 0.0f) ? 0.0f : hp;
						Global.Instance.HP = hp;
						_lifeScript.HP = hp;
					}
				}
				tmp.IsCreateTime = pos;
			}
		}


		int cnt = 0;
		EnemyScript[] listEs = GameObject.FindObjectsOfType<EnemyScript>();
		for(int i = 0; i < listEs.Length; i++)
		{
			// Only dead enemies count, so for a stage cnt of 6 with 4 dead, 2 remain.
			cnt += (listEs[i].getDeath() == true)? 1 : 0;
		}
		Global.Instance.LAST_ENEMY_COUNT = _currentStageCsv.cnt - cnt;
		if(_currentStageCsv.cnt <= cnt)
		{
			// clear
			int level = Global.Instance.LEVEL;
			// A missing next-stage row marks the final stage.
			CsvStage next = Global.Instance._csv._csvStage.getData(level + 1);
			if(null == next)
			{
				GetComponent<AllClearSceneScript>().openAllClearDialog();
			}
			else
			{
				GetComponent<SuccessSceneScript>().openSuccessDialog();
			}
			Global.Instance.SAVE();
		}

	}

	// ---
	// UI属性系のイベントハンドラ
	//
	public void closeTutorial()
	{
		_Tutorial.SetActive(false);
		MySoundPlayer.Instance.playSE("se01");
	}

	public void openPause()
	{
		//Banner--- Android
		AdBunner._androidSpotId = 1;

		_PauseMenu.SetActive(true);
		MySoundPlayer.Instance.playSE("se01");
	}
	
	public void closePause()
	{
		//Banner--- Android
		AdBunner._androidSpotId = -1;

		_PauseMenu.SetActive(false);
		MySoundPlayer.Instance.playSE("se01");
	}

	public void gotoTileScene()
	{
		_PauseMenu.SetActive(false);
		PotalScript.changeScene("TitleScene");
		MySoundPlayer.Instance.playSE("se01");
	}

	public void openDialogVideo()
	{
		_videoDialog.SetActive(true);

		Transform t = _videoDialog.transform.FindChild("Text");

		Text text = t.GetComponent<Text>();
		int no =Global.Instance.lastLevel();
		no = no - 10;
		no = (no <= 1) ? 1 : no;
		// The level shown must match the jump computed in Update when the video completes.
		text.text = "動画広告を見て" + no + "ステージをブースト！！";
	}
	public void closeDialogVideo()
	{
		_videoDialog.SetActive(false);
		MySoundPlayer.Instance.playSE("se01");
	}
	public void playVideoAd()
	{
		_videoDialog.SetActive(false);
		AdVideo.showVideo();
		MySoundPlayer.Instance.playSE("se01");
	}


}
