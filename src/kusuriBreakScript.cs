/*
 * Break effect: each frame, while the scale is still larger than 0.01, it randomly rotates and
 * flips the sprite and shrinks it by 10 percent, then destroys the object.
 */
using UnityEngine;


[RequireComponent(typeof(SpriteRenderer))]
public class kusuriBreakScript : MonoBehaviour {
	private SpriteRenderer _renderer;

	// Use this for initialization
	void Start () {
		_renderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

	
		if(0.01f < transform.localScale.magnitude){
			transform.eulerAngles = Random.insideUnitSphere * 360f;

			_renderer.flipX = (Random.value<0.5)? true:false;
			_renderer.flipY = (Random.value<0.5)? true:false;

			transform.localScale *= 0.9f;
		}else{
			Destroy(this.gameObject);
		}

	}
}
