/*
 * Two-page how-to overlay. A page is shown by moving its panel to x 0 and hidden by moving it to
 * disablePositionX, with a matching background object toggled each time. howToIndex records which
 * page is showing and flips on every OnSwitchHowTo; closing does not reset it, so it keeps its
 * value across close and reopen.
 */
using UnityEngine;

public class HowTo : MonoBehaviour
{
	public GameObject howtoPanel1;
	public GameObject howtoPanel2;
	public GameObject Panel1Back;
	public GameObject Panel2Back;
	private const float disablePositionX = 1136f;
	private int howToIndex = 0;
	// Use this for initialization
	void Start()
	{
		InitHowTo ();
	}

	public void ShowHowTo()
	{
		var pos = howtoPanel1.transform.localPosition;
		howtoPanel1.transform.localPosition = new Vector3 (0f, pos.y, pos.z);
		Panel1Back.SetActiveRecursively(true);
	}
	
	public void InitHowTo()
	{
		Panel1Back.SetActiveRecursively(false);
		Panel2Back.SetActiveRecursively(false);
	}

	public void OnSwitchHowTo()
	{
		Debug.Log("OnSwitchHowTo");
		GameObject disablePanel = null;
		GameObject enablePanel = null;
		GameObject disableSprite = null;
		GameObject enableSprite = null;
		// Index 0 means page 1 is showing, so the switch hides page 1 and shows page 2. Otherwise
		// it does the reverse.
		if(howToIndex == 0){
			disablePanel = howtoPanel1;
			enablePanel = howtoPanel2;
			disableSprite = Panel1Back;
			enableSprite = Panel2Back;
			howToIndex = 1;
		}else{
			disablePanel = howtoPanel2;
			enablePanel = howtoPanel1;
			disableSprite = Panel2Back;
			enableSprite = Panel1Back;
			howToIndex = 0;
		}

		var pos = disablePanel.transform.localPosition;
		disablePanel.transform.localPosition = new Vector3 (disablePositionX, pos.y, pos.z);

		pos = enablePanel.transform.localPosition;
		enablePanel.transform.localPosition = new Vector3 (0f, pos.y, pos.z);
		disableSprite.SetActiveRecursively(false);
		enableSprite.SetActiveRecursively(true);
	}
	
	public void OnCloseHowTo()
	{
		// Closing also re-enables an icon view and sets TopSceneController.screenStatus to 0
		// before both pages are hidden.
		ImobileIconController.setIconViewEnabled(1, true);
		TopSceneController.screenStatus = 0;
		var pos = howtoPanel1.transform.localPosition;
		howtoPanel1.transform.localPosition = new Vector3 (disablePositionX, pos.y, pos.z);
		pos = howtoPanel2.transform.localPosition;
		howtoPanel2.transform.localPosition = new Vector3 (disablePositionX, pos.y, pos.z);
		Panel1Back.SetActiveRecursively(false);
		Panel2Back.SetActiveRecursively(false);
	}

}
