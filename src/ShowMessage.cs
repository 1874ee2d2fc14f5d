/*
 * Shows text sent through the "showMsg" messenger event on a label, rewriting it each frame until
 * showTime seconds pass, then clears and hides it.
 */
using UnityEngine;

public class ShowMessage : MonoBehaviour {
	public string strMsg;
	public bool bShow=false;
	public float startTime=0;	
	public float showTime=6;
	public UILabel guiText;
	// Use this for initialization
	private void Awake () {
		Messenger<string>.AddListener("showMsg",showMsg);
		this.guiText.gameObject.SetActiveRecursively(true);
	}
	
	// Update is called once per frame
	void Update () {
		DoShowMsg();
	}

	public void showMsg(string msg)
	{
		strMsg=msg;
		bShow=true;
		// Each new message restarts the timer, so with showTime 6 a message at 10 s stays up until
		// just after 16 s.
		startTime=Time.time;
		this.guiText.gameObject.SetActiveRecursively(true);
	}

	public void DoShowMsg(){
		if(bShow==true)
		{
			if(Time.time-startTime>showTime)
			{
				bShow=false;				
				this.guiText.text=string.Empty;
				this.guiText.gameObject.SetActiveRecursively(false);
			}
			else
			{
				this.guiText.text=strMsg;
			}
		}
	}
}
