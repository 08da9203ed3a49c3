/*
 * Splash screen that additively loads four scenes in turn while a slider shows progress. init
 * starts the loading coroutine, which publishes overall progress in _sync; Update eases the slider
 * toward a target built from _sync and a timer capped at 10 seconds, and switches to the title
 * once both reach 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashSceneScript : MonoBehaviour {
	private float _timer = 0;
	private float _sync = 0;

	//初期化
	void Awake () {
		PotalScript.addSceneGroup("SplashScene", this.gameObject);
		this.gameObject.SetActive(false);
	}

	//スプラッシュシーン初期化
	public void init () {
		_timer = 0f;
		_sync=0f;
		StartCoroutine(loadAllScene());
	}
	
	void Update () {
		_timer+=Time.deltaTime;

		var t = (10f<_timer)?10f:_timer;
		t/=10f;


		GameObject dObj = GameObject.Find("Slider");
		Slider s = dObj.GetComponent<Slider>();
		var max = Mathf.Max(_sync+0.1f,(t+_sync)/2f+0.1f);
		s.value += (max-s.value)*0.1f;

		if(1f<=s.value && 1f<=_sync){	//スライダーが満ちてロードも終わっていたらタイトルへ
			 PotalScript.changeScene("TitleScene");
		}
		


	}

	IEnumerator loadAllScene(){
		string[] SCENE_LIST = {"CacheScene","TitleScene", "ZukanScene", "GameScene"};

		var END = 0;
		var MAX = END + SCENE_LIST.Length;

		foreach (string item in SCENE_LIST) {
			var test = 0f;
			AsyncOperation ao = SceneManager.LoadSceneAsync(item, LoadSceneMode.Additive);

			while(test<1f){
				test = ao.progress;
				// With four scenes, the second one at progress 0.5 gives (1 + 0.5) / 4 = 0.375.
				_sync = (END + test) / MAX;
				yield return new WaitForEndOfFrame();
			}
			END ++;
		}
	}
}
