/*
 * Persistent portal that runs scene transitions: changeScene records the target, and fadeUpdate
 * walks a step machine that fades in a cover sprite, hides the current scene's root, loads the new
 * scene additively the first time, waits for its root to be registered through addSceneGroup,
 * shows and initialises it, then fades back out. _step and the scene registry are static, so any
 * script can request a change or register itself. Update also runs a back-key exit flow that polls
 * an interstitial ad before quitting, and static helpers handle sharing and music.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PotalScript : MonoBehaviour {
    private const float FadeSpeed = 0.3f;
    
    public GameObject _fade;
    public string _firstScene;
    /// <summary>
    /// 0 means idle; 1 to 9 are the transition stages in fadeUpdate.
    /// </summary>
    static int _step;
    float _waitTimer;
    static AsyncOperation _async;
    /// <summary>
    /// Exit flow: 0 idle, 1 to 3 loading and polling the ad, -1 quit on the next frame.
    /// </summary>
    int _endStep;
    static string _last = string.Empty;
    static string _newScene = string.Empty;
    static public Dictionary<string, GameObject> _sceneGroup;

    void Awake () {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        // Must exist before any loaded scene calls addSceneGroup.
        _sceneGroup = new Dictionary<string, GameObject>();
        Global.Instance.LOAD();
	}
    void OnApplicationQuit() {
        Global.Instance.SAVE();
    }
	// Use this for initialization
	void Start () {
        _step = 0;
        _endStep = 0;
        changeScene(_firstScene);
    }

    void fadeUpdate() {
        if(0==_step) {
            return;
        }
        // フェードする場合は存在しないとダメな表示を全て非表示にしておく
        Color co = _fade.GetComponent<SpriteRenderer>().color;
        // The stage checks are separate ifs, so several stages can run in one frame when their
        // conditions already hold.
        if( 1==_step ) {
            AdBunner.reset();
            AdVideo.reset();
            AdInterstitial.reset();
            NendUnityPlugin.AD.NendAdBanner tmpAdTop;
            tmpAdTop = GameObject.Find("NendAdBanner").GetComponent<NendUnityPlugin.AD.NendAdBanner>();
            tmpAdTop.Pause();
            tmpAdTop.Hide();
            NendUnityPlugin.AD.NendAdBanner tmpAdBottom;
            tmpAdBottom = GameObject.Find("NendAdBannerBottom").GetComponent<NendUnityPlugin.AD.NendAdBanner>();
            tmpAdBottom.Pause();
            tmpAdBottom.Hide();
            _step = 2;
        }
        if (_step == 2) {
            _fade.SetActive(true);
            // Alpha closes 30% of the remaining gap each frame, going 0, 0.3, 0.51, 0.657 and so
            // on, and passes 0.99 on the thirteenth frame.
            co.a += (1.0f - co.a) * FadeSpeed;
            if( 0.99f<co.a ) {
                _step = 3;
            }
        }
        if (_step == 3) {
            co.a = 1.0f;
            // 現在表示しているシーンを非表示にする
            GameObject tmp;
            if (!_last.Equals(string.Empty) && _sceneGroup.TryGetValue(_last, out tmp)) {
                tmp.SetActive(false);
                var scene = SceneManager.GetSceneByName("PotalScene");
                SceneManager.SetActiveScene(scene);

            }
            _step=4;
        }
        // With no target name set, the machine waits here.
        if (_step == 4 && !_newScene.Equals(string.Empty)) {
            // 読み込み終わっていない
            GameObject tmp;
            // A scene whose root is already registered is only shown again, without loading it a
            // second time.
            if (!_sceneGroup.TryGetValue(_newScene, out tmp)) {
                // 非同期読み込みなのでAdditiveで。。メモリは食うけれど
                _async = SceneManager.LoadSceneAsync(_newScene,LoadSceneMode.Additive);
                _step = 5;
            }
            else {
                _step = 6;
            }

        }
        if (_step == 5 && _async.isDone) {
            _async = null;
            _step = 6;
        }
        if (_step == 6) {
            GameObject tmp;
            // If the loaded scene has not registered a root under the same name, step 4 starts
            // another additive load.
            if (!_sceneGroup.TryGetValue(_newScene, out tmp)) {
                // 読み込みが変になったので終わる
                _step = 4;
            }
            else { 
                // 読み込んだSceneを表示する
                tmp.SetActive(true);
                callInitAny(tmp);
                var scene = SceneManager.GetSceneByName(_newScene);
                SceneManager.SetActiveScene(scene);
                // 状態を整理する
                System.GC.Collect();
                Resources.UnloadUnusedAssets();
                _last=_newScene;
                _newScene=string.Empty;
                _waitTimer = 0.0f;
                _step = 7;


            }
        }
        if (_step == 7) {
            _waitTimer += Time.deltaTime;
            // The cover stays fully opaque for one second after the new scene is shown.
            if (1.0f <= _waitTimer) {
                _step = 8;
            }
        }
        if( _step == 8) {
            // Same easing toward 0, dropping under 0.01 after thirteen frames.
            co.a += (0.0f - co.a) * FadeSpeed;
            if( co.a<0.01f) {
                _step = 9;
            }
        }
        if (_step == 9) {
            co.a = 0.0f;
            _fade.SetActive(false);
            _step = 0;
        }


        // Written back on every frame of a transition, including the unchanged colour while
        // loading.
        _fade.GetComponent<SpriteRenderer>().color = co;
    }
    
    void endUpdate() {
        // Set one frame earlier by stage 3, so the application quits the frame after the ad
        // reports 1.
        if( -1==_endStep ) {
            Application.Quit();
            return;
        }
        if( 1==_endStep) {
            _endStep = 2;
            // Requests the interstitial; step 2 then spends one frame before polling starts.
            AdInterstitial.loadInterstitial(12);
            return;
        }
        if (2 == _endStep) {
            _endStep = 3;
            return;
        }
        if (3 == _endStep) {
            int state = AdInterstitial.pressState();
            if (1 == state) {
                // A state of 1 leads to quitting, -1 cancels the exit, and any other value keeps
                // polling every frame.
                _endStep = -1;
            }
            if (-1==state) {
                _endStep = 0;
            }


            return;
        }
    }

	// Update is called once per frame
	void Update () {
        // ANDROIDの対応
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Only the frame the key goes down starts the exit flow, once per press.
            _endStep = 1;
        }
        fadeUpdate();
        endUpdate();
	}

    private void callInitAny(GameObject GO) {
        // Only the first matching script among the four scene script types gets init; a root with
        // none of them is shown without init.
        TitleSceneScript titleScene = GO.GetComponent<TitleSceneScript>();
        if( null!=titleScene ) {
            titleScene.init();
            return;
        }
        ZukanSceneScript zukanScene = GO.GetComponent<ZukanSceneScript>();
        if (null != zukanScene) {
            zukanScene.init();
            return;
        }
        GameRootScript gameScene = GO.GetComponent<GameRootScript>();
        if (null != gameScene) {
            gameScene.init();
            return;
        }
        SplashSceneScript splashScene = GO.GetComponent<SplashSceneScript>();
        if (null != splashScene) {
            splashScene.init();
            return;
        }
    }

    /// <summary>
    /// このPotalScriptの子シーンに切り替えを行う
    /// </summary>
    static public void changeScene(string newSceneName) {
        // A request made while a transition runs is dropped, not queued.
        if (0 != _step) {
            return;
        }
        _step = 1;
        _newScene = newSceneName;
    }
    /// <summary>
    /// シェアを行う
    /// </summary>
    static public void shareWithImagePath(string text, string imagePath) {
        if (null != imagePath) {
            Debug.Log(text + " \n" + imagePath);
        }
        string tag = "【iOS・Android】http://app.example/download";
        string url = "https://video.example/v/share";
        // The hashtag and a link line are appended to the text; a null imagePath shares the text
        // alone.
        SocialConnector.Share(text + " #白血球ちゃん" + " \n" + tag + " \n", url, imagePath);
    }

    /// <summary>
    /// 指定したテキストを使ってシェアを行う
    /// </summary>
    static public void share(string text) {
        shareWithImagePath(text, null);
    }
    /// <summary>
    /// 指定したテキストと画像を使ってシェアを行う
    /// </summary>
    static public void shareWithImage(string text, string ImageName) {
        string path = null;
        if (null != ImageName) {
            Texture2D texture = Resources.Load<Texture2D>("shareImage/" + ImageName);
            // A missing image falls back to a text-only share; the encoded PNG overwrites the same
            // temporary file each time.
            if( null!=texture ) {
                path = Application.persistentDataPath + "/tmpImage.png";
                File.WriteAllBytes(path, texture.EncodeToPNG());
            }
        }
        shareWithImagePath(text, path);
    }
    /// <summary>
    /// 指定したテキストとスクリーンショットを使ってシェアを行う
    /// </summary>
    static public void shareWithScreenShot(string text) {
        string filename = "screenShot.png";
        string path = Application.persistentDataPath + "/"+filename;
        // Deleting the old capture first keeps the wait below from finding a stale file.
        File.Delete(path);
        Application.CaptureScreenshot(filename);
        // The coroutine runs on the object named potal, which must carry this script.
        GameObject.Find("potal").GetComponent<PotalScript>().StartCoroutine(shareWhenCaptured(text, path));
    }
    /// <summary>
    /// The capture is written at the end of the frame, so the share waits for the new file.
    /// </summary>
    static IEnumerator shareWhenCaptured(string text, string path) {
        // Polls once per frame with no time limit.
        while (!File.Exists(path)) {
            yield return null;
        }
        shareWithImagePath(text, path);
    }

    /// <summary>
    /// Sceneのグループを登録する
    /// </summary>
    static public void addSceneGroup(string name, GameObject sceneRoot) {
        // Dictionary.Add throws if the same name is registered twice.
        _sceneGroup.Add(name, sceneRoot);
    }

    /// <summary>
    /// BGMを設定する
    /// 音楽をnullにするよりはMySoundPlayer.stopBgmを呼び出したほうがいい
    /// </summary>
    static public void setBGM(AudioClip clip) {
        GameObject go = GameObject.Find("potal");
        if (null == go) {
            return;
        }
        AudioSource audioSource = go.GetComponent<AudioSource>();
        if( null!=clip ) {
            audioSource.volume = Global.Instance.BGM;
            audioSource.clip = clip;
            // Play(0) restarts the clip from the beginning with no delay, at the saved BGM volume.
            audioSource.Play(0);
        }
        else {
            audioSource.Stop();
        }
    }

    static public bool isEndFadein() {
        // True only when no transition is running, which is after the final fade-out has finished.
        return 0 == _step;
    }
}
