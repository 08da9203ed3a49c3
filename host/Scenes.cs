// Builds the game's scenes in code, as Unity would load them from its scene files: each object,
// name, child, prefab, sprite, clip and button wiring that the scripts in src/ look up or call.
// Sprites and clips are blank placeholders named for what they show.
using System;
using System.Linq;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	static Sprite[] good, bad, goodShadow, badShadow;

	/// <summary>Builds the PotalScene and registers the builders of the scenes it loads by name.</summary>
	public static void Start() {
		Engine.scenes["SplashScene"] = Splash;
		Engine.scenes["CacheScene"] = Cache;
		Engine.scenes["TitleScene"] = Title;
		Engine.scenes["ZukanScene"] = Zukan;
		Engine.scenes["GameScene"] = Game;
		good = Sprites("good"); bad = Sprites("bad");
		goodShadow = Sprites("good_shadow"); badShadow = Sprites("bad_shadow");
		Engine.Build(() => {
			GameObject camera = Obj("Main Camera", null, typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			GameObject fade = Obj("fade", null, typeof(SpriteRenderer));
			Look(fade, "fade").color = new Color(0, 0, 0, 0);
			fade.SetActive(false);
			var potal = Obj("potal", null, typeof(AudioSource)).AddComponent<PotalScript>();
			potal._fade = fade;
			potal._firstScene = "SplashScene";
			Obj("NendAdBanner", null, typeof(NendAdBanner));
			Obj("NendAdBannerBottom", null, typeof(NendAdBanner));
		});
	}

	static void Splash() {
		GameObject root = Obj("SplashScene", null, typeof(SplashSceneScript));
		Obj("logo", root, typeof(Image)).GetComponent<Image>().sprite = Sprite("splash_logo");
		Obj("Slider", root, typeof(Slider));
	}

	static void Cache() {
		GameObject root = Obj("CacheScene", null, typeof(TextureCache));
		root.AddComponent<BUF>()._cache = good.Concat(bad).ToArray();
	}

	static void Title() {
		GameObject root = Obj("TitleScene", null);
		var title = root.AddComponent<TitleSceneScript>();
		title._bgm = Clip("bgm_title");
		Obj("logo", root, typeof(Image), typeof(LogoSwing)).GetComponent<Image>().sprite = Sprite("title_logo");
		Obj("BestScore", root, typeof(Text));
		Button("StartButton", root, title.gotoGameScene).AddComponent<StartButtonSwing>();
		Button("ZukanButton", root, title.gotoZukanScene);
		Button("SettingButton", root, title.openSetting);
		title._setting = Obj("Setting", root);
		Obj("SliderBGM", title._setting, typeof(Slider)).GetComponent<Slider>().onValueChanged.AddListener(v => title.sliderChangeBGM());
		Obj("SliderSE", title._setting, typeof(Slider)).GetComponent<Slider>().onValueChanged.AddListener(v => title.sliderChangeSE());
		Button("CloseButton", title._setting, title.closeSetting);
	}

	static void Zukan() {
		GameObject root = Obj("zukan_root", null);
		var zukan = root.AddComponent<ZukanSceneScript>();
		zukan._bgm = Clip("bgm_zukan");
		GameObject scroll = Obj("Scroll", root);
		zukan._zukanPage = Obj("Page", scroll, typeof(RectTransform), typeof(GridLayoutGroup));
		zukan._zukanPage.GetComponent<GridLayoutGroup>().cellSize = new Vector2(640, 900);
		scroll.AddComponent<PageScrollRect>().content = (RectTransform)zukan._zukanPage.transform;
		var page = zukan._zukanPage.AddComponent<ZukanPageScript>();
		page._goodList = good; page._badList = bad;
		page._goodListShadow = goodShadow; page._badListShadow = badShadow;
		Obj("Good", zukan._zukanPage);
		Obj("Bad", zukan._zukanPage);
		GameObject prefabs = Obj("Prefabs", root);
		prefabs.SetActive(false);
		page._zukanParts = Obj("ZukanParts", prefabs, typeof(ZukanPartsScript));
		Obj("illust", page._zukanParts, typeof(Image));
		Obj("key", page._zukanParts, typeof(Image)).GetComponent<Image>().sprite = Sprite("key");
		Obj("Button", page._zukanParts, typeof(Button));
		zukan._dialog = Obj("Dialog", root);
		Obj("No", zukan._dialog, typeof(Text));
		Obj("Comment", zukan._dialog, typeof(Text));
		Obj("illust", zukan._dialog, typeof(Image));
		Obj("key", zukan._dialog, typeof(Image)).GetComponent<Image>().sprite = Sprite("key");
		Obj("ShareButton", zukan._dialog, typeof(Button));
		Button("PrevButton", zukan._dialog, () => zukan.changeDialog(-1));
		Button("NextButton", zukan._dialog, () => zukan.changeDialog(1));
		Button("CloseButton", zukan._dialog, zukan.closeDialog);
		Button("BackButton", root, zukan.gotoTitleScene);
	}

	static void Game() {
		GameObject root = Obj("GameScene", null);
		var game = root.AddComponent<GameRootScript>();
		var failed = root.AddComponent<FailedSceneScript>();
		var success = root.AddComponent<SuccessSceneScript>();
		var allClear = root.AddComponent<AllClearSceneScript>();
		game._bgm01 = Clip("bgm_game1");
		game._bgm02 = Clip("bgm_game2");
		// The screen is 5.63 x 10 world units; the walls stand just outside it.
		Wall(root, "WallTop", "WallY", 0, 5.5f, 10, 1);
		Wall(root, "WallBottom", "WallY", 0, -5.5f, 10, 1);
		Wall(root, "WallLeft", "WallX", -3.32f, 0, 1, 12);
		Wall(root, "WallRight", "WallX", 3.32f, 0, 1, 12);

		game._stageText = Obj("StageText", root, typeof(Text));
		game._lifeText = Obj("LifeText", root, typeof(Text), typeof(LifeTextScript));
		Obj("TopImage", root, typeof(Image)).AddComponent<TopImageScript>()._sprite =
			Enumerable.Range(0, 5).Select(i => Sprite("hp_level" + i)).ToArray();
		Obj("ClearButton", root, typeof(Button));
		Button("PauseButton", root, game.openPause);
		game._videoButton = Button("VideoButton", root, game.openDialogVideo);

		game._Tutorial = Obj("Tutorial", root, typeof(Image));
		game._Tutorial.GetComponent<Image>().sprite = Sprite("tutorial");
		Button("OkButton", game._Tutorial, game.closeTutorial);
		game._PauseMenu = Obj("PauseMenu", root);
		Button("ResumeButton", game._PauseMenu, game.closePause);
		Button("TitleButton", game._PauseMenu, game.gotoTileScene);
		game._videoDialog = failed._videoDialog = Obj("VideoDialog", root);
		Obj("Text", game._videoDialog, typeof(Text));
		Button("PlayButton", game._videoDialog, game.playVideoAd);
		Button("CloseButton", game._videoDialog, game.closeDialogVideo);

		game._successDialog = success._successDialog = Dialog(root, "SuccessDialog");
		success._list = good;
		Button("ShareButton", success._successDialog, success.share);
		Button("NextButton", success._successDialog, success.gotoNext);
		game._failedDialog = failed._failedDialog = Dialog(root, "FailedDialog");
		failed._list = bad;
		failed._shareButton = Button("ShareButton", failed._failedDialog, failed.share);
		failed._nextButton = Button("NextButton", failed._failedDialog, failed.gotoNext);
		failed._videoButton = Button("RetryVideoButton", failed._failedDialog, failed.openDialogVideo);
		game._allClearDialog = allClear._allClearDialog = Obj("AllClearDialog", root);
		allClear._allClearDialogAnimPopup = Obj("Popup", game._allClearDialog, typeof(Image), typeof(Animator));
		allClear._allClearDialogAnimPopup.GetComponent<Image>().sprite = Sprite("all_clear");
		allClear._allClearBgm = Clip("bgm_all_clear");
		Button("ShareButton", game._allClearDialog, allClear.share);
		Button("NextButton", game._allClearDialog, allClear.gotoNext);

		GameObject prefabs = Obj("Prefabs", root);
		prefabs.SetActive(false);
		var live = new PhysicMaterial { name = "virus", bounciness = 1 };
		var dead = new PhysicMaterial { name = "virus_dead" };
		Type[] hits = { typeof(Enemy1HitScript), typeof(Enemy2HitScript), typeof(Enemy3HitScript), typeof(Enemy4HitScript) };
		game._enemy = Enumerable.Range(1, 4).Select(id => Enemy(prefabs, id, hits[id - 1], live, dead)).ToArray();
		game._kusuri01 = Obj("kusuri01", prefabs, typeof(SpriteRenderer), typeof(SphereCollider), typeof(Rigidbody));
		game._kusuri01.tag = "Kusuri";
		game._kusuri01.GetComponent<Rigidbody>().drag = 2;
		Look(game._kusuri01, "kusuri_growing");
		var kusuri = game._kusuri01.AddComponent<kusuriScript>();
		kusuri._kusuri00 = Sprite("kusuri");
		kusuri._kusuriMaterial = new PhysicMaterial { name = "kusuri", bounciness = 0.1f };
		game._kusuriBreak = Obj("kusuriBreak", prefabs, typeof(SpriteRenderer), typeof(kusuriBreakScript));
		Look(game._kusuriBreak, "kusuri_break");
	}

	static GameObject Enemy(GameObject prefabs, int id, Type hit, PhysicMaterial live, PhysicMaterial dead) {
		GameObject enemy = Obj("Enemy" + id, prefabs, typeof(SphereCollider), typeof(Rigidbody), typeof(EnemyScript), hit);
		enemy.tag = "Enemy";
		enemy.GetComponent<SphereCollider>().material = live;
		enemy.GetComponent<EnemyScript>()._ID = id;
		enemy.GetComponent<EnemyScript>()._endMat = dead;
		GameObject bas = Obj("base", enemy);
		GameObject liveRange = Obj("LiveRange", bas, typeof(SphereCollider), typeof(SpriteRenderer), typeof(EnemyLiveScript));
		liveRange.GetComponent<SphereCollider>().isTrigger = true;
		Look(liveRange, "live_range");
		Look(Obj("CircleRange", bas, typeof(SpriteRenderer), typeof(EnemyDistanceScript)), "circle_range");
		var look = Obj("look", enemy, typeof(SpriteRenderer), typeof(EnemyMitameScript)).GetComponent<EnemyMitameScript>();
		look._normal = Look(look.gameObject, "virus" + id + "_normal").sprite;
		look._weak = Sprite("virus" + id + "_weak");
		look._down = Sprite("virus" + id + "_down");
		return enemy;
	}

	static GameObject Dialog(GameObject root, string name) {
		GameObject dialog = Obj(name, root);
		GameObject frame = Obj("Frame", dialog);
		Obj("illust", frame, typeof(Image));
		Obj("Score", frame, typeof(Text));
		return dialog;
	}

	static void Wall(GameObject root, string name, string tag, float x, float y, float width, float height) {
		GameObject wall = Obj(name, root, typeof(BoxCollider));
		wall.tag = tag;
		wall.transform.position = new Vector3(x, y, 0);
		wall.transform.localScale = new Vector3(width, height, 10);
	}

	static GameObject Obj(string name, GameObject parent, params Type[] components) {
		var g = new GameObject(name, components);
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Button(string name, GameObject parent, Action onClick) {
		GameObject g = Obj(name, parent, typeof(Button));
		g.GetComponent<Button>().onClick.AddListener(onClick);
		return g;
	}

	static SpriteRenderer Look(GameObject g, string sprite) {
		SpriteRenderer r = g.GetComponent<SpriteRenderer>();
		r.sprite = Sprite(sprite);
		return r;
	}

	static Sprite Sprite(string name) { return new Sprite { name = name }; }
	static Sprite[] Sprites(string prefix) { return Enumerable.Range(0, 7).Select(i => Sprite(prefix + i)).ToArray(); }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
