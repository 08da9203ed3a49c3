/*
 * Holds game-wide state as a lazily created ScriptableObject singleton: current and highest level,
 * HP, clear flags, play and enemy counts, unlocked illustrations, and volumes. Properties clamp
 * values on write. LOAD and SAVE mirror the same PlayerPrefs keys and write fields directly, so
 * loaded values skip the setters' clamping and volume updates. The retry count is kept only in
 * memory and is not in LOAD or SAVE.
 */
using UnityEngine;

public class Global : ScriptableObject {

	// とりあえずclassとして
	public DataCsv _csv;

	// チュートリアル
	public bool _tutorialPopup;

	int _lastLevel;
	int _BONUS_HP;
	int _playCount;
	int _lastEnemyCount;
	/// <summary>
	/// The highest level reached, raised only by the LEVEL setter or LOAD.
	/// </summary>
	public int lastLevel() { return _lastLevel; }

	int _retryCount;

	private Global()
	{
		_csv = new DataCsv();
	}

//	scriptable object
	private static Global _instance;
	public static Global Instance{
		get{
			if(null == _instance){
				_instance = ScriptableObject.CreateInstance<Global>();
			}
			return _instance;
		}
	}

	public static Vector3 ONE = new Vector3(1, 1, 1);
	public static float DEF_HP = 25.0f;
	/// <summary>
	/// HP is clamped to 0..MAX_HP; for example, setting 120 stores 100.
	/// </summary>
	public const int MAX_HP = 100;

	// 以下のパラメータがDB相当になるはず
	int _level = 1;
	public int LEVEL
	{
		get{ return _level; }
		set
		{
			_level = value;
			// Lowering LEVEL for a replay keeps the best level.
			if(_lastLevel < _level)
			{
				_lastLevel = _level;
			}
		}
	}

	float _HP = Global.DEF_HP;
	public float HP
	{
		get{ return _HP; }
		set
		{
			_HP = value;
			_HP = (_HP < 0.0f) ? 0.0f : _HP;
			_HP = (MAX_HP < _HP) ? MAX_HP : _HP;
		}
	}

	const int BUF_SIZE = 10;
	bool[] _CLEAR_FLG = new bool[BUF_SIZE];
	public int BONUS_HP { get{ return _BONUS_HP; } }
	/// <summary>
	/// index must be 0..BUF_SIZE-1. BONUS_HP becomes the number of set flags, so setting the same
	/// index twice does not raise it.
	/// </summary>
	public void setCLEAR_FLG(int index)
	{
		_CLEAR_FLG[index] = true;

		int cnt = 0;
		for(int i = 0; i < _CLEAR_FLG.Length; i++)
		{
			cnt += (_CLEAR_FLG[i])? 1 : 0;
		}
		_BONUS_HP = cnt;
	}

	public int PLAY_COUNT
	{
		get{ return _playCount;}
		set{ _playCount = value;}
	}
	public int LAST_ENEMY_COUNT
	{
		get{ return _lastEnemyCount;}
		set{ _lastEnemyCount = value;}
	}

	public void resetRetryCount()
	{
		_retryCount = 0;
	}
	public void addRetryCount()
	{
		_retryCount ++;
	}
	public int getRetryCount()
	{
		return _retryCount;
	}

	//illust
	bool[] _illustGood = new bool[BUF_SIZE];
	bool[] _illustBad = new bool[BUF_SIZE];
	/// <summary>
	/// Builds candidate illustration indices, unlocks each one in the good or bad array, and
	/// returns the highest. Every index ORs its condition with a random chance of reappearing once
	/// unlocked. For example, a clear at level 21 with 0 HP sets 1 and 3 and returns 3. Index 6
	/// requires index 5 to be unlocked already. The result is -1 when neither flag is true.
	/// </summary>
	public int chkIllustAppend(bool clear, bool gameOver)
	{
		int lv = LEVEL;
		// HP is truncated, so 1.9 counts as 1 for the level-10 condition.
		int hp = (int)(this.HP);
		int play = PLAY_COUNT;
		int cnt = LAST_ENEMY_COUNT;
		bool[] tmp = new bool[BUF_SIZE];

		if(clear)
		{
			tmp[1] = true;
			tmp[2] = (10 <= lv) && (1 == hp);
			tmp[2] |= ( (0.2f) > Random.value) ? _illustGood[2] : false;
			tmp[3] = (21 == lv);
			tmp[3] |= ( (0.15f) > Random.value) ? _illustGood[3] : false;
			tmp[4] = (31 == lv);
			tmp[4] |= ( (0.10f) > Random.value) ? _illustGood[4] : false;
			tmp[5] = (100 <= play);
			tmp[5] |= ( (0.04f) > Random.value) ? _illustGood[5] : false;
			tmp[6] = _illustGood[5] && (41 <= lv) && (lv <= 49) && (Random.value < 0.1f);
			tmp[6] |= ( (0.01f) > Random.value) ? _illustGood[6] : false;

			int ret = -1;
			for(int i = 0; i < BUF_SIZE; i++)
			{
				if(tmp[i])
				{
					ret = i;
					_illustGood[i] = true;
				}
			}
			return ret;
		}
		else if(gameOver)
		{
			tmp[1] = true;
			tmp[2] = (11 <= lv) && (lv <= 20) && (1 == cnt);
			tmp[2] |= ( (0.2f) > Random.value) ? _illustBad[2] : false;
			tmp[3] = (29 == lv);
			tmp[3] |= ( (0.15f) > Random.value) ? _illustBad[3] : false;
			tmp[4] = (31 <= lv) && (lv <= 50) && (1 == cnt);
			tmp[4] |= ( (0.10f) > Random.value) ? _illustBad[4] : false;
			tmp[5] = (100 <= play) && (41 <= lv);
			tmp[5] |= ( (0.04f) > Random.value) ? _illustBad[5] : false;
			tmp[6] = _illustBad[5] && (41 <= lv) && (lv <= 49) && (Random.value < 0.1f);
			tmp[6] |= ( (0.01f) > Random.value) ? _illustBad[6] : false;

			int ret = -1;
			for(int i = 0; i < BUF_SIZE; i++)
			{
				if(tmp[i])
				{
					ret = i;
					_illustBad[i] = true;
				}
			}
			return ret;
		}

		// 作成失敗
		return -1; // not find
	}

	public bool getGoodFlg(int index)
	{
		return _illustGood[index];
	}
	public bool getBadFlg(int index)
	{
		return _illustBad[index];
	}

	// SE BGM
	float _bgm = 0.5f;
	float _se = 0.5f;
	public float BGM 
	{
		get{
			return _bgm;
		}
		set{
			_bgm = value;
			_bgm = (_bgm < 0.0f)? 0.0f : _bgm;
			_bgm = (1.0f < _bgm)? 1.0f : _bgm;

			// Applies the new volume to every AudioSource in the scene. MySoundPlayer resets its
			// own source to SE before each play.
			AudioSource[] list = GameObject.FindObjectsOfType<AudioSource>();
			foreach(AudioSource a in list)
			{
				a.volume = _bgm;
			}
		}
	}

	public float SE 
	{
		get{
			return _se;
		}
		set{
			_se = value;
			_se = (_se < 0.0f)? 0.0f : _se;
			_se = (1.0f < _se)? 1.0f : _se;

			// SEはとりあえずなし
		}
	}

	// 保存
	public void LOAD()
	{
		// The defaults of 1 make a fresh install show the tutorial and start at level 1.
		_tutorialPopup   = (1 == PlayerPrefs.GetInt("_tutorialPopup", 1));
		_lastLevel       = PlayerPrefs.GetInt("_lastLevel", 1);
		_level           = PlayerPrefs.GetInt("_level", 1);
		_HP              = PlayerPrefs.GetFloat("_HP", Global.DEF_HP);
		_BONUS_HP        = PlayerPrefs.GetInt("_BONUS_HP", 0);
		for(int i = 0; i < _CLEAR_FLG.Length; i++)
		{
			_CLEAR_FLG[i] = (1 == PlayerPrefs.GetInt("_CLEAR_FLG[" + i + "]", 0));
		}
		_playCount       = PlayerPrefs.GetInt("_playCount", 0);
		_lastEnemyCount  = PlayerPrefs.GetInt("_lastEnemyCount", 0);

		for(int i = 0; i < _illustGood.Length; i++)
		{
			_illustGood[i] = (1 == PlayerPrefs.GetInt("_illustGood[" + i + "]", 0));
		}
		for(int i = 0; i < _illustBad.Length; i++)
		{
			_illustBad[i] = (1 == PlayerPrefs.GetInt("_illustBad[" + i + "]", 0));
		}

		_bgm              = PlayerPrefs.GetFloat("_bgm", 0.5f);
		_se               = PlayerPrefs.GetFloat("_se", 0.5f);
	}
	public void SAVE()
	{
		PlayerPrefs.SetInt("_tutorialPopup", (_tutorialPopup)?1:0);
		PlayerPrefs.SetInt("_lastLevel", _lastLevel);
		PlayerPrefs.SetInt("_level", _level);
		PlayerPrefs.SetFloat("_HP", _HP);
		PlayerPrefs.SetInt("_BONUS_HP", _BONUS_HP);
		for(int i = 0; i < _CLEAR_FLG.Length; i++)
		{
			PlayerPrefs.SetInt("_CLEAR_FLG[" + i + "]", (_CLEAR_FLG[i])?1:0);
		}
		PlayerPrefs.SetInt("_playCount", _playCount);
		PlayerPrefs.SetInt("_lastEnemyCount", _lastEnemyCount);

		for(int i = 0; i < _illustGood.Length; i++)
		{
			PlayerPrefs.SetInt("_illustGood[" + i + "]", (_illustGood[i])?1:0);
		}
		for(int i = 0; i < _illustBad.Length; i++)
		{
			PlayerPrefs.SetInt("_illustBad[" + i + "]", (_illustBad[i])?1:0);
		}

		PlayerPrefs.SetFloat("_bgm", _bgm);
		PlayerPrefs.SetFloat("_se", _se);
	}


}
