using UnityEngine;

public class TYUSYAscript : MonoBehaviour {
	private GameObject _MAX;	//自分の最大座標

	public float _hp = 0;


	// Use this for initialization
	void Start () 
	{
		var mask = transform.FindChild("MASK");
		_MAX = mask.transform.FindChild("MAX").gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		_hp = (100f<_hp)?100f:_hp;	//限界
		_hp = (_hp<0f)?0f:_hp;

		var rate = _hp / 100;	//最大体力によって変わる
		var p = _MAX.transform.localPosition;
		p.x = -(1f - rate) * 600;
		_MAX.transform.localPosition = p;
	}

	public void setHP(float hp){
		_hp = hp;
	}

}
