/*
 * Title screen controller registered with PotalScript under "TitleScene" and hidden in Awake until
 * init runs. init resets the time scale, sets the BGM, shows both banner ads, may preload an
 * interstitial and shows the best stage. The button handlers start a game, open the collection
 * scene, or open a settings panel whose sliders write BGM and SE volume into Global.
 */
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;

public class TitleSceneScript : MonoBehaviour {
	public GameObject _setting;
	public AudioClip _bgm;
	
	
	//初期化
	void Awake () {
		PotalScript.addSceneGroup("TitleScene", this.gameObject);
		this.gameObject.SetActive(false);
	}
	
	//タイトルシーン初期化
	public void init () {
		Time.timeScale = 1f;

		PotalScript.setBGM(_bgm);

		NendAdBanner m_topBannerAdView = GameObject.Find("NendAdBanner").GetComponent<NendAdBanner>();
		m_topBannerAdView.Resume();
		m_topBannerAdView.Show();

		NendAdBanner m_bottomBannerAdView = GameObject.Find("NendAdBannerBottom").GetComponent<NendAdBanner>();
		m_bottomBannerAdView.Resume();
		m_bottomBannerAdView.Show();

		//広告読み込み
		if(Random.value*100f < 33f) AdInterstitial.loadInterstitial(2);	//3分の１の確率で広告を挟む
		
		GameObject dObj = GameObject.Find("BestScore");
		dObj.GetComponent<Text>().text = "BEST STAGE "+Global.Instance.lastLevel();

		_setting.SetActive(false);
	}

	//ゲームスタート
	public void gotoGameScene () {
		//残機初期化
		Global.Instance.HP = Global.DEF_HP + Global.Instance.BONUS_HP; 
		//ステージを初期化
		CsvDebug debug = Global.Instance._csv._csvDebug.getData(1);	//リストにしたいときはこれを
		// The starting stage comes from row 1 of the debug CSV rather than being fixed.
		Global.Instance.LEVEL = debug._start;
		// Each game started from here counts as a play.
		Global.Instance.PLAY_COUNT ++;

		//ゲーム開始
		PotalScript.changeScene("GameScene");

		MySoundPlayer.Instance.playSE("se01");
	}

	public void gotoZukanScene () {
		PotalScript.changeScene("ZukanScene");
		
		//クリック音を再生
		MySoundPlayer.Instance.playSE("se01");
	}

	public void openSetting () {
		_setting.SetActive(true);

		MySoundPlayer.Instance.playSE("se01");

		//スライダーに値をセット
		GameObject slider1 = GameObject.Find("SliderBGM");
		Slider s1 = slider1.GetComponent<Slider>();
		// The sliders are filled from Global each time the panel opens, so they show the stored
		// values; the change handlers below write back on every move.
		s1.value = Global.Instance.BGM;

		GameObject slider2 = GameObject.Find("SliderSE");
		Slider s2 = slider2.GetComponent<Slider>();
		s2.value = Global.Instance.SE;
	}

	public void closeSetting () {
		_setting.SetActive(false);

		MySoundPlayer.Instance.playSE("se02");
	}

	public void sliderChangeBGM(){
		//スライダーの値をセット
		GameObject dObj = GameObject.Find("SliderBGM");
		Slider s = dObj.GetComponent<Slider>();
		Global.Instance.BGM = s.value;
	}

	public void sliderChangeSE(){
		GameObject dObj = GameObject.Find("SliderSE");
		Slider s = dObj.GetComponent<Slider>();
		Global.Instance.SE = s.value;
	}


}
