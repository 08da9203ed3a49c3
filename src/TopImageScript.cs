/*
 * Shows one of several sprites by remaining HP relative to the HP saved in initTopImage. With
 * start HP 6 and 3 sprites, each sprite covers 2 HP, so HP 3 picks index 1, and the result is
 * clamped to the array.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TopImageScript : MonoBehaviour {
	public Sprite[] _sprite;	//インスペクタから指定しよう

	private Image _Image;

	private float _startHP;
	
	void Start () {
		_Image = GetComponent<Image>();

		updateImage();
	}

	void Update () {
		updateImage();
	}


	//ゲーム開始時に呼んで現在のHP保管
	public void initTopImage(){

		_startHP = Global.Instance.HP;
	}

	private void updateImage(){
		float hp = Global.Instance.HP;
		float range = _startHP / _sprite.Length;
		int idx = (int)(hp / range);
		idx = Mathf.Clamp(idx, 0, _sprite.Length-1);

		_Image.sprite = _sprite[idx];
	}

}
