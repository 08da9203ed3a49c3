/*
 * Sets up one collection entry: it shows the full sprite if Global reports entry idx of the given
 * kind as unlocked, otherwise the shadow sprite and the key icon, and rewires the button to open
 * the collection dialog for the same kind and index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZukanPartsScript : MonoBehaviour {
	public void reset(bool good, int idx, Sprite[] list, Sprite[] listShadow){
		transform.position = Vector3.zero;
		transform.localScale = Global.ONE;

		bool flg = good ? Global.Instance.getGoodFlg(idx):Global.Instance.getBadFlg(idx);

		var sprite = (flg)? list[idx]: listShadow[idx];

		var item1	= transform.FindChild("illust");
		var item1I 	= item1.GetComponent<Image>();
		item1I.sprite 		= sprite;

		var item2	= transform.FindChild("key");
		item2.gameObject.SetActive(!flg);

		var item3	= transform.FindChild("Button");
		var b3  	= item3.GetComponent<Button>();
		b3.onClick.RemoveAllListeners();
		b3.onClick.AddListener(()=>{
			var dObj = GameObject.Find("zukan_root");
			var zukanScene = dObj.GetComponent<ZukanSceneScript>();
			zukanScene.openDialog(good,idx);
		});


	}
}
