/*
 * Runs the game-over dialog that GameRootScript opens, and in its own Update handles what follows.
 * While fewer than three video retries have been used, a retry-by-video prompt opens by itself. A
 * finished video sets HP to 30, asks GameRootScript on the same object to rebuild the stage, and
 * counts one retry. Otherwise the next button leads back to the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailedSceneScript : MonoBehaviour {

	/// <summary>
	/// Set to 1 by gotoNext. The next Update then changes to the title, unless a finished video is
	/// seen first.
	/// </summary>
	int failed_test;
	/// <summary>
	/// Frames left before the prompt opens by itself. It counts down only after the fade-in ends.
	/// </summary>
	float _reserveVideo;
	public Sprite[] _list;

	public GameObject _failedDialog;
	public GameObject _videoDialog;

	public GameObject _videoButton;

	public GameObject _shareButton;
	public GameObject _nextButton;

	public void openFailedDialog()
	{
		failed_test = 0;
		_failedDialog.SetActive(true);

		// The game-over branch always marks index 1, so chk is at least 1.
		int chk = Global.Instance.chkIllustAppend(false, true);
		Transform Frame = _failedDialog.transform.FindChild("Frame");
		Image image = Frame.FindChild("illust").GetComponent<Image>();
		image.sprite = _list[chk];

		Transform Score =  Frame.Find("Score");
		Text Text = Score.GetComponent<Text>();
		Text.text = "STAGE" + Global.Instance.LEVEL;

		// For example, a retry count of 2 gives a 15-frame delay and hides share/next, while a
		// count of 3 shows them at once.
		if(Global.Instance.getRetryCount() <= 2)
		{
			_reserveVideo = 15.0f;
			_shareButton.SetActive(false);
			_nextButton.SetActive(false);
		}
		else
		{
			_reserveVideo = 0.0f;
			_shareButton.SetActive(true);
			_nextButton.SetActive(true);
		}

		if(Random.value * 100 < 50.0f)
		{
			// 広告
			AdInterstitial.loadInterstitial(2);
		}

	}

	// Update is called once per frame
	void Update () {
	
		if(_failedDialog.activeSelf == false)
		{
			return;
		}

		_videoButton.SetActive((1 == AdVideo.loadState()));

		if(0.0f < _reserveVideo)
		{
			if(PotalScript.isEndFadein())
			{
				_reserveVideo--;
				if(_reserveVideo <= 0.0f)
				{
					openDialogVideo();
				}
			}
			_shareButton.SetActive(false);
			_nextButton.SetActive(false);
		}
		else
		{
			_shareButton.SetActive(true);
			_nextButton.SetActive(true);
		}

		if(AdVideo.isComp()){
			// 広告視聴後のメソッド
			AdVideo.reset();

			Global.Instance.HP = 30.0f;
			GetComponent<GameRootScript>().callInitStage();
			failed_test = 0;
			Global.Instance.addRetryCount();
		}else if(failed_test==1){
			PotalScript.changeScene("TitleScene");
		}
	}

	public void share()
	{
		int stage = Global.Instance.LEVEL;

		PotalScript.share("ステージ" + stage + "で失敗…");

		MySoundPlayer.Instance.playSE("se01");
	}

	public void gotoNext(){
		if(failed_test == 0){
			failed_test = 1;
			MySoundPlayer.Instance.playSE("se01");
		}
	}

	public void openDialogVideo()
	{
		// With 0, 1 or 2 retries used, this shows 3, 2 or 1.
		int rest = 3 - Global.Instance.getRetryCount();
		
		Text Text = _videoDialog.transform.FindChild("Text").GetComponent<Text>();
		Text.text = "動画広告を視聴してリトライしますか？(残り" + rest + "回)";
		
		_videoDialog.SetActive(true);
		MySoundPlayer.Instance.playSE("se01");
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
