using UnityEngine;

public class StartButtonSwing : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		float s = Mathf.Sin(Time.time*5f)*0.03f+1f;	//ボタンの大きさが倍率１．０３～０．９７で伸縮
		Vector3 vec = transform.localScale;
		vec.x = vec.y = vec.z = s;
		transform.localScale = vec;	
	}
}
