/*
 * Plays named sound effects through a lazily created singleton. Each clip is loaded from Resources
 * on first use and cached in its entry. All clips share one AudioSource on a GameObject created on
 * the first play. PlayOneShot lets effects overlap, and the volume is taken from
 * Global.Instance.SE on each call.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
/// <summary>
/// SE,BGMの再生クラス
/// 効果音はSE再生オブジェクトを生成して再生
/// </summary>
//=========================================
public class MySoundPlayer
{
	static MySoundPlayer _instance = null;
	public static MySoundPlayer Instance{
		get{
			if(_instance == null){
				_instance = new MySoundPlayer();
			}
			return _instance;
		}
	}

	GameObject _soundPlayerObj;
	AudioSource _audioSource;

	MySoundPlayer()
	{
		//登録したＳＥだけ
		_audioClips.Add("se01",   new AudioClipInfo("SE/common_se01",	"se01"));
		_audioClips.Add("se02",   new AudioClipInfo("SE/common_se02",	"se02"));

		_audioClips.Add("se03_01",   new AudioClipInfo("SE/s03_se01",	"se03_01"));
		_audioClips.Add("se03_02",   new AudioClipInfo("SE/s03_se02",	"se03_02"));
		_audioClips.Add("se03_03",   new AudioClipInfo("SE/s03_se03",	"se03_03"));
	}

	Dictionary<string, AudioClipInfo> _audioClips = new Dictionary<string, AudioClipInfo>();
	class AudioClipInfo
	{
		public string resourceName;
		public string name;
		public AudioClip clip;
		
		public AudioClipInfo(string resourceName, string name)
		{
			this.resourceName = resourceName;
			this.name = name;
		}
	}
	
	public bool playSE( string seName )
	{
		// Unregistered names play nothing and return false.
		if (!_audioClips.ContainsKey(seName)) {
			return false;
		}

		AudioClipInfo ai = _audioClips[seName];

		if( ai.clip == null )
		{
			ai.clip = (AudioClip)Resources.Load(ai.resourceName);
		}
		
		// Rebuilt if the scene change destroyed the previous object.
		if( _soundPlayerObj == null  ) {
			_soundPlayerObj = new GameObject("MySoundPlayer");
			_audioSource = _soundPlayerObj.AddComponent<AudioSource>();
		}

		_audioSource.volume = Global.Instance.SE;
		_audioSource.PlayOneShot(ai.clip);

		return true;
	}

}	
