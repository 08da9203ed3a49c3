/*
 * Plays each job of the game end to end. Tests boot the scenes through the World helpers and drive
 * them with the host's text commands: click, frames, down/move/up, slider, drag, key and quit.
 * They then read scene objects, Global.Instance, PlayerPrefs and the printed Output. Saved values
 * go into PlayerPrefs, and debug switches into DebugRow, before Boot or StartGame, so the game
 * reads them as it loads. Waits of 100 frames follow each scene change before the next check.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, played through the host's scenes and commands.</summary>
public class JobTests : World {
	/// <summary>
	/// The music plays on the AudioSource of the object named potal, so its clip and volume show
	/// the current track.
	/// </summary>
	static AudioSource Music() { return GameObject.Find("potal").GetComponent<AudioSource>(); }
	/// <summary>
	/// This is the sprite name of the dialog's illust image, such as good1 or bad1.
	/// </summary>
	static string Illustration() { return GameObject.Find("illust").GetComponent<Image>().sprite.name; }

	[Fact]
	public void BootFadesIntoTheSplashWhichLoadsTheScenesThenShowsTheTitle() {
		Scenes.Start();
		Run("frames 30");
		// Thirty frames in, the loading slider sits strictly between its ends, so loading is still
		// under way.
		Assert.InRange(GameObject.Find("Slider").GetComponent<Slider>().value, 0.01f, 0.99f);
		Run("frames 170");
		// After 200 frames, all four scenes are held in _sceneGroup. The keys are sorted before
		// they are compared.
		Assert.Equal(new[] { "GameScene", "SplashScene", "TitleScene", "ZukanScene" }, PotalScript._sceneGroup.Keys.OrderBy(k => k));
		Assert.False(Shown("Slider"));
		Assert.True(Shown("BestScore"));
		Assert.True(PotalScript.isEndFadein());
	}

	[Fact]
	public void TitleShowsTheBestStageWithItsMusicBannersAndSwings() {
		PlayerPrefs.SetInt("_lastLevel", 7);
		Boot();
		// The saved _lastLevel of 7 shows up in the title's best-stage text.
		Assert.Equal("BEST STAGE 7", TextOf("BestScore"));
		Assert.Equal("bgm_title", Music().clip.name);
		Assert.All(Object.FindObjectsOfType<NendAdBanner>(), b => Assert.True(b.shown));
		// The logo height and button scale are read before ten frames pass, so a change in them
		// shows the swing animations are running.
		float y = GameObject.Find("logo").transform.position.y, scale = GameObject.Find("StartButton").transform.localScale.x;
		Run("frames 10");
		Assert.NotEqual(y, GameObject.Find("logo").transform.position.y);
		Assert.NotEqual(scale, GameObject.Find("StartButton").transform.localScale.x);
	}

	[Fact]
	public void SettingsSlidersStartAtTheSavedVolumesAndSetThem() {
		PlayerPrefs.SetFloat("_bgm", 0.3f);
		Boot();
		Run("click SettingButton");
		Assert.Equal(0.3f, GameObject.Find("SliderBGM").GetComponent<Slider>().value);
		// The Slider clamps 1.5 to 1, so SE ends at 1. BGM 0.8 also reaches the music source's
		// volume.
		Run("slider SliderBGM 0.8", "slider SliderSE 1.5");
		Assert.Equal(0.8f, Global.Instance.BGM);
		Assert.Equal(0.8f, Music().volume);
		Assert.Equal(1f, Global.Instance.SE);
		Run("click CloseButton");
		Assert.False(Shown("SliderBGM"));
	}

	[Fact]
	public void StartingAGameSetsHpAndLevelAndSpawnsTheStage() {
		PlayerPrefs.SetInt("_BONUS_HP", 2);
		DebugRow()._start = 45;
		Boot();
		Run("click StartButton", "frames 100");
		// A saved BONUS_HP of 2 on top of the starting 25 gives 27, shown as ×27. Stage 45 comes
		// from _start in the debug row.
		Assert.Equal(new object[] { 27f, "STAGE45", "×27" }, new object[] { Global.Instance.HP, TextOf("StageText"), TextOf("LifeText") });
		Assert.True(Shown("Tutorial"));
		Assert.False(Shown("ClearButton"));
		CsvStage stage = Global.Instance._csv._csvStage.getData(45);
		// Viruses of each id from 1 to 4 match the stage's cntA to cntD counts.
		Assert.Equal(new[] { stage.cntA, stage.cntB, stage.cntC, stage.cntD }, Enumerable.Range(1, 4).Select(id => Viruses().Count(v => v._ID == id)));
		// A type-1 virus at stage 45 moves at the _csvEnemy40 row's speed divided by 100.
		Assert.Equal(Global.Instance._csv._csvEnemy40.getData(1).speed / 100, Viruses().First(v => v._ID == 1)._enemySpeed);
		Assert.Equal("bgm_game2", Music().clip.name);
		// After OK has been clicked once, a second start shows no tutorial, and the play count
		// reaches 2.
		Run("click OkButton", "click PauseButton", "click TitleButton", "frames 100", "click StartButton", "frames 100");
		Assert.False(Shown("Tutorial"));
		Assert.Equal(2, Global.Instance.PLAY_COUNT);
	}

	[Fact]
	public void AThrowGrowsAPotionThatFollowsThePointerAndCostsOneHp() {
		StartGame();
		// Pin moves the first virus out of the way at (-2,-4), so the press makes a potion instead
		// of touching a virus.
		Pin(Viruses()[0], -2, -4);
		Run("down " + At(1, 0), "frames 20");
		kusuriScript potion = Object.FindObjectsOfType<kusuriScript>().Single();
		float grown = potion.transform.localScale.x;
		Run("move " + At(1, 2), "frames 30");
		// The held potion keeps growing, and after the move it follows the pointer to a height
		// near 2.
		Assert.True(potion.transform.localScale.x > grown);
		Assert.InRange(potion.transform.position.y, 1.8f, 2.2f);
		Run("up", "frames 60");
		Assert.True(potion.transform.position.y > 2.5f);
		// Releasing the potion sends it upward and costs one HP, so 25 becomes 24.
		Assert.Equal(24f, Global.Instance.HP);
		Assert.Equal("×24", TextOf("LifeText"));
		Assert.Contains("one shot s03_se01", Output);
	}

	[Fact]
	public void ClearingAStageSavesAndNextGoesOnWithTheCureAndAClearFlag() {
		DebugRow()._clearButton = 1;
		StartGame(10);
		Run("click ClearButton", "frames 2");
		Assert.True(Shown("SuccessDialog"));
		// A first clear of stage 10 shows the good1 illustration and the stage number as the
		// score, and saves _lastLevel.
		Assert.Equal(new[] { "good1", "STAGE10" }, new[] { Illustration(), TextOf("Score") });
		Assert.Equal(10, PlayerPrefs.GetInt("_lastLevel", 0));
		Run("click ShareButton");
		Assert.Contains("ステージ10クリア！", Output);
		Run("click NextButton", "frames 2");
		// Next adds stage 10's cureVal to the HP of 25, and the clear flag makes BONUS_HP 1.
		Assert.Equal(25f + Global.Instance._csv._csvStage.getData(10).cureVal, Global.Instance.HP);
		Assert.Equal(1, Global.Instance.BONUS_HP);
		Assert.Equal("STAGE11", TextOf("StageText"));
		Assert.False(Shown("SuccessDialog"));
	}

	[Fact]
	public void ClearingTheLastStageOpensTheAllClearDialog() {
		DebugRow()._clearButton = 1;
		StartGame(50);
		Run("click CloseButton", "click ClearButton", "frames 2");
		Assert.True(Shown("AllClearDialog"));
		Assert.Equal("bgm_all_clear", Music().clip.name);
		// The Popup animator's time must be above zero one frame later. The 50 ms sleep lets real
		// time pass first.
		Thread.Sleep(50);
		Run("frames 1", "click ShareButton");
		Assert.True(GameObject.Find("Popup").GetComponent<Animator>().GetTime() > 0);
		Assert.Contains("全ステージクリア！", Output);
		// After the all-clear, the title shows 50 as the best stage.
		Run("click NextButton", "frames 100");
		Assert.Equal("BEST STAGE 50", TextOf("BestScore"));
	}

	[Fact]
	public void GameOverOffersARetryByVideoThenShareAndNext() {
		StartGame();
		Pin(Viruses()[0], -2, -4);
		// HP 0.5 is below the one HP a throw costs, so a single throw ends the game with bad1 and
		// the hp_level0 top image.
		Global.Instance.HP = 0.5f;
		Run("down " + At(1, 0), "frames 1", "up");
		Assert.Equal(new[] { "bad1", "STAGE1", "hp_level0" }, new[] { Illustration(), TextOf("Score"), GameObject.Find("TopImage").GetComponent<Image>().sprite.name });
		Assert.False(Shown("NextButton"));
		// The video dialog stays hidden for 13 frames after the failure and appears on the 14th,
		// offering three retries.
		Run("frames 13");
		Assert.False(Shown("VideoDialog"));
		Run("frames 1");
		Assert.Contains("(残り3回)", TextOf("Text"));
		Run("click PlayButton", "frames 2");
		Assert.False(Shown("FailedDialog"));
		// Watching the video restarts with HP 30 and counts one retry.
		Assert.Equal(new object[] { 30f, 1 }, new object[] { Global.Instance.HP, Global.Instance.getRetryCount() });
		Global.Instance.HP = 0.5f;
		// The second failure waits the same 14 frames. Closing the video dialog then leaves the
		// Share and Next buttons.
		Run("down " + At(1, 0), "frames 1", "up", "frames 14", "click CloseButton", "frames 1");
		Assert.True(Shown("ShareButton") && Shown("NextButton"));
		Run("click NextButton", "frames 100");
		Assert.True(Shown("BestScore"));
	}

	[Fact]
	public void PauseStopsTimeUntilClosedAndLeadsToTheTitle() {
		StartGame();
		Run("click PauseButton", "frames 2");
		Vector3 p = Viruses()[0].transform.position;
		Run("frames 10");
		// Pausing sets timeScale to 0, so the virus keeps the position read after the pause.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(p, Viruses()[0].transform.position);
		Run("click ResumeButton", "frames 2");
		Assert.Equal(1f, Time.timeScale);
		Run("click PauseButton", "click TitleButton", "frames 100");
		Assert.True(Shown("BestScore"));
	}

	[Fact]
	public void BoostJumpsToTenBelowTheBestLevel() {
		PlayerPrefs.SetInt("_lastLevel", 25);
		StartGame();
		Assert.Equal("動画広告を見て15ステージをブースト！！", TextOf("Text"));
		Run("click PlayButton", "frames 3");
		// A best level of 25 offers a boost to 15, ten below it. Playing it sets LEVEL 15 and HP
		// 30.
		Assert.Equal(new object[] { 15, 30f, "STAGE15" }, new object[] { Global.Instance.LEVEL, Global.Instance.HP, TextOf("StageText") });
		Run("click VideoButton");
		Assert.True(Shown("VideoDialog"));
	}

	[Fact]
	public void BoostBelowStageElevenOffersAndPlaysStageOne() {
		// With a best of 8, ten below would be -2, so the boost offered is stage 1.
		PlayerPrefs.SetInt("_lastLevel", 8);
		StartGame(5);
		Run("click VideoButton");
		Assert.Equal("動画広告を見て1ステージをブースト！！", TextOf("Text"));
		Run("click PlayButton", "frames 3");
		Assert.Equal(new object[] { 1, "STAGE1" }, new object[] { Global.Instance.LEVEL, TextOf("StageText") });
	}

	[Fact]
	public void DebugClearButtonKillsEveryVirusAndMutekiMakesThrowsFree() {
		DebugRow()._clearButton = 1;
		DebugRow()._muteki = 1;
		StartGame(10);
		// The three viruses of stage 10 are pinned one unit apart along y -4, clear of the throw
		// at (1,2).
		for (int i = 0; i < Viruses().Length; i++) Pin(Viruses()[i], -2 + i, -4);
		Run("down " + At(1, 2), "frames 10", "up", "frames 2");
		// With _muteki set, the throw leaves HP at 25.
		Assert.Equal(25f, Global.Instance.HP);
		Run("click ClearButton");
		Assert.Equal(3, Viruses().Count(v => v.getDeath()));
	}

	[Fact]
	public void PictureBookShowsTheTilesAndADialogThatSharesUnlockedIllustrations() {
		PlayerPrefs.SetInt("_illustGood[1]", 1);
		Boot();
		Run("click ZukanButton", "frames 100");
		ZukanPartsScript[] tiles = Object.FindObjectsOfType<ZukanPartsScript>();
		// Only the first good tile is unlocked by the saved flag. Tiles 1 and 6 still show their
		// shadows.
		Assert.Equal(new[] { "good1", "good_shadow2", "bad_shadow1" }, new[] { 0, 1, 6 }.Select(i => tiles[i].transform.Find("illust").GetComponent<Image>().sprite.name));
		Assert.Equal(11, tiles.Count(t => t.transform.Find("key").gameObject.activeSelf));
		Run("click Button 1");
		Assert.Equal(new[] { "No.1", "出現条件：1ステージクリア" }, new[] { TextOf("No"), TextOf("Comment") });
		Run("click ShareButton");
		// Sharing from the book passes tmpImage.png in persistentDataPath to the share sheet.
		Assert.Contains("[share] image: " + Application.persistentDataPath + "/tmpImage.png", Output);
		Run("click NextButton");
		Assert.Equal("No.2", TextOf("No"));
		Assert.False(Shown("ShareButton"));
		Run("click PrevButton", "click PrevButton");
		Assert.Equal("No.1", TextOf("No"));
		Run("click CloseButton", "drag Scroll -100");
		RectTransform page = (RectTransform)GameObject.Find("Page").transform;
		// A drag of -100 snaps the page to -640, one screen width. A drag of 3 leaves it there.
		Assert.Equal(-640f, page.anchoredPosition.x);
		Run("drag Scroll 3");
		Assert.Equal(-640f, page.anchoredPosition.x);
		Run("click BackButton", "frames 100");
		Assert.True(Shown("BestScore"));
	}

	[Fact]
	public void ProgressAndVolumesSurviveARestart() {
		DebugRow()._clearButton = 1;
		Boot();
		Run("click SettingButton", "slider SliderBGM 0.25", "click CloseButton", "click StartButton", "frames 100", "click OkButton");
		// After quit and Engine.Reset, HP and LEVEL are overwritten with 1, so the values checked
		// after Boot can only come from the save.
		Run("click ClearButton", "frames 2", "click NextButton", "frames 2", "quit");
		Engine.Reset();
		Global.Instance.HP = 1;
		Global.Instance.LEVEL = 1;
		Boot();
		Assert.Equal("BEST STAGE 2", TextOf("BestScore"));
		// The clear of stage 1 leaves level 2, good flag 1 and the tutorial seen, and the volume
		// set to 0.25 survives the restart.
		Assert.Equal(new object[] { 2, 27f, true, false, 0.25f }, new object[] { Global.Instance.LEVEL, Global.Instance.HP,
			Global.Instance.getGoodFlg(1), Global.Instance._tutorialPopup, Global.Instance.BGM });
	}

	[Fact]
	public void EscapeShowsTheExitAdWhoseQuitAnswerSavesAndQuits() {
		Boot();
		AdInterstitial.answer = -1;
		// With answer -1 the game goes on, and three presses of Escape print the exit interstitial
		// only once.
		Run("key Escape", "frames 1", "key Escape", "frames 1", "key Escape", "frames 3");
		Assert.Single(Regex.Matches(Output, @"\[ad\] interstitial 12"));
		Assert.False(Engine.quit);
		AdInterstitial.answer = 1;
		Run("key Escape", "frames 5");
		// Answer 1 quits, and the PlayerPrefs file is on disk.
		Assert.True(Engine.quit);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
	}

	[Fact]
	public void SoundEffectsPlayAtTheSeVolumeAndMusicOnThePortal() {
		Boot();
		Run("click SettingButton", "slider SliderSE 0.3", "click CloseButton");
		// The button sound plays at the new SE volume, while the title music plays at the default
		// 0.5.
		Assert.Contains("[audio] one shot common_se02 volume 0.30", Output);
		Assert.Contains("[audio] play bgm_title volume 0.50", Output);
		Assert.Equal("bgm_title", Music().clip.name);
	}

	[Fact]
	public void AScreenshotShareReachesTheShareSheetWithTheTagAndLinks() {
		Boot();
		string path = Application.persistentDataPath + "/screenShot.png";
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, "old");
		PotalScript.shareWithScreenShot("shot");
		Run("frames 3");
		// The printed byte count must match the file as it is after three frames.
		Assert.Contains("[share] image: " + path + " (" + new FileInfo(path).Length + " bytes)", Output);
		Assert.Contains("http://app.example/download", Output);
		Assert.Contains("[share] url: https://video.example/v/share", Output);
	}
}
