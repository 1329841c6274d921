/*
 * Shows an integer as one digit sprite per child, with the ones digit in child 0 and each higher
 * digit further left. Children are cloned from the first child as needed, and surplus ones are
 * destroyed.
 */
using UnityEngine;

public class NumbersSprite : MonoBehaviour {
	
	public float padding;
	public string spriteNamePrefix = string.Empty;
	public string spriteNameSuffix = string.Empty;

	public void setNumber(int score){
		string strSc = score.ToString();
		int strLength = strSc.Length;

		GameObject firstChild = transform.GetChild(0).gameObject;

		var scale = firstChild.transform.localScale;
		var pos = firstChild.transform.localPosition;

		GameObject tmp = null;
		// For 305, i=0 puts '5' into child 0, i=1 puts '0' into a child at x -(width+padding), and
		// i=2 puts '3' at twice that offset.
		for(int i = 0; i < strLength; i ++){
			int j = strLength - 1 - i;
			var numStr =strSc.Substring(j,1);

			if(transform.GetChildCount() <= i){

				tmp = Instantiate(firstChild) as GameObject;
				tmp.transform.parent = transform;

				tmp.transform.localPosition = new Vector3(-(scale.x + padding) * i,pos.y,pos.z);

				tmp.transform.localScale = scale;
			}else{
				tmp = transform.GetChild(i).gameObject;
			}

			UISprite sprite = tmp.GetComponent<UISprite>();
			sprite.spriteName = spriteNamePrefix + numStr + spriteNameSuffix;
		}
		if(strLength < transform.GetChildCount()){
			// With 5 children and 3 digits, i runs 5 then 4, destroying children 4 and 3.
			for(int i = transform.GetChildCount();strLength < i;--i){
				Destroy(transform.GetChild(i - 1).gameObject);
			}
		}
	}

}
