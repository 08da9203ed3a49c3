using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows HP truncated to an integer; for example, 2.5 displays "×2".
/// </summary>
public class LifeTextScript : MonoBehaviour {

	Text _TEXT;

	float _hp;
	public float HP{
		get{
			return _hp;
		}
		set{
			_hp = value;
			if(null == _TEXT)
			{
				_TEXT = GetComponent<Text>();
			}
			if(null != _TEXT)
			{
				_TEXT.text = "×" + (int)_hp;
			}
		}
	}

}
