/*
 * Bobs the object up and down on a sine wave around its starting height.
 */
using UnityEngine;

public class LogoSwing : MonoBehaviour {
	
	float _y;
	void Start()
	{
		_y = this.transform.position.y;
	}
	
	void Update()
	{
		Vector3 p = this.transform.position;
		p.y = Mathf.Sin(Time.time * 3.5f) * 0.02f + _y;
		this.transform.position = p;
	}
}
