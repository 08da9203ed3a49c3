/*
 * Builds the collection page: init clears the "Good" and "Bad" containers and fills each with six
 * new copies of _zukanParts, numbered 1 to 6, each set up by ZukanPartsScript.reset with the
 * matching sprite and shadow arrays.
 */
using UnityEngine;

public class ZukanPageScript : MonoBehaviour {
	public GameObject _zukanParts;

	public Sprite[] _goodList;
	public Sprite[] _badList;
	public Sprite[] _goodListShadow;
	public Sprite[] _badListShadow;


	public void init () {
		//Good
		Transform parent1 = transform.FindChild("Good");
		removeAllChildren(parent1.transform);

		for(int cnt = 1;cnt<=6;cnt++){
			GameObject item = Instantiate(_zukanParts);	//Prefab :シーンのゲームオブジェクト読み込み
			item.transform.parent = parent1;
			ZukanPartsScript zps = item.GetComponent<ZukanPartsScript>();
			zps.reset(true, cnt, _goodList, _goodListShadow);
		}
		
		//Bad
		Transform parent2 = transform.FindChild("Bad");
		removeAllChildren(parent2.transform);


		for(int cnt = 1;cnt<=6;cnt++){
			GameObject item = Instantiate(_zukanParts);	//Prefab
			item.transform.parent = parent2;
			ZukanPartsScript zps = item.GetComponent<ZukanPartsScript>();
			zps.reset(false, cnt, _badList, _badListShadow);
		}
	}
	
	private void removeAllChildren(Transform parent){
		for(int n=0; n<parent.childCount; n++){
			Destroy(parent.GetChild(n).gameObject);
		}
		// Destroy is deferred to frame end, so detaching removes the old entries from the parent
		// right away.
		parent.DetachChildren();
	}
}
