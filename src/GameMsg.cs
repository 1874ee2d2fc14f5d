/*
 * Shows three timed HUD elements driven by Messenger events. A boss health slider hides after 2
 * seconds, a message label rises for 2 seconds, and a wave label slides sideways for 5 seconds
 * while blinking green and red. Update times each element from its own start time and flag.
 * Whenever the game leaves GAMEPLAY, it hides all three at once.
 */
using UnityEngine;

public class GameMsg : MonoBehaviour {
	
	public UISlider enemyBlood;//敌方boss的生命值
	public UILabel enemyMsg;//敌方Boss或玩家被击中时的提示
	float showBloodSTime;//开始显示血块的时间
	bool bShowBlood = false;//是否显示血块

	float showMsgSTime;//开始提示信息的时间
	bool bShowMsg = false;//是否显示消息
	
	Vector3 moveVec3;//血块的移动向量
	Vector3 preMsgPos;
	Vector3 preMsgSPos;
	
	public UILabel wave;//新的Wave提示
	bool bShowWave = false; //是否显示wave提示
	float showWaveSTime;//开始显示wave提示的时间
	Vector3 moveWave;//wave在屏幕中的移动向量
	Vector3 preWavePos;//wave开始时的位置
	
	// Use this for initialization
	void Start () {
		Messenger<float>.AddListener("showEnemyBlood", showEnemyBlood);
		Messenger<string>.AddListener("showMoveUpMsg", showMoveUpMsg);
		Messenger<string>.AddListener("showWave", showWave);
		
		moveVec3.x = moveVec3.z = 0;
		// Speeds scale with the screen so motion looks alike at any size. A 960-pixel-tall screen
		// gives 300 per second upward, and a 1600-pixel-wide screen gives 960 per second sideways.
		moveVec3.y = 150 * Screen.height / 480.0f;
		
		moveWave.y = moveWave.z = 0;
		moveWave.x = 480 * Screen.width / 800.0f;
		
		// Start positions are captured once, so each new message or wave can be reset to them
		// before moving.
		preMsgPos = enemyMsg.gameObject.transform.position;
		preWavePos = wave.gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameData.gameState != GameState.GAMEPLAY) {//当游戏不是正在进行，即游戏暂停时，暂停信息的显示
			if (bShowBlood) {
				enemyBlood.gameObject.SetActiveRecursively(false);
				bShowBlood = false;
			}
			if (bShowMsg) {
				enemyMsg.gameObject.SetActiveRecursively(false);
				bShowMsg = false;
			}
			if (bShowWave) {
				wave.gameObject.SetActiveRecursively(false);
				bShowWave = false;
			}
			
			return;
		}
		
		if (bShowBlood && (Time.time - showBloodSTime > 2.0f) ) {
			enemyBlood.gameObject.SetActiveRecursively(false);
			bShowBlood = false;
		}
		
		if (bShowMsg) {
			if (Time.time - showMsgSTime > 2.0f) {
				enemyMsg.gameObject.SetActiveRecursively(false);
				bShowMsg = false;
			} else if (enemyMsg.gameObject.active == true) {
				enemyMsg.gameObject.transform.Translate(moveVec3 * Time.deltaTime);
			}
		}
		
		if (bShowWave) {
			if (Time.time - showWaveSTime > 5.0f) {
				wave.gameObject.SetActiveRecursively(false);
				bShowWave = false;
			} else {
				wave.gameObject.transform.Translate(moveWave * Time.deltaTime);
			}
		}
	}
	
	public void showEnemyBlood(float val) {//根据boss的生命情况显示血
		// A value of exactly 0 hides the slider at once instead of starting the 2-second display.
		if (val == 0) {//filter 0
			enemyBlood.gameObject.SetActiveRecursively(false);
			return;
		}
			
		enemyBlood.gameObject.SetActiveRecursively(true);
		enemyBlood.sliderValue = val;
		showBloodSTime = Time.time;
		bShowBlood = true;
	}
	
	public void showMoveUpMsg(string msg) {//向上移动的文本提示
		enemyMsg.gameObject.SetActiveRecursively(true);
		enemyMsg.gameObject.transform.position = preMsgPos;
		enemyMsg.text = msg;
		showMsgSTime = Time.time;
		bShowMsg = true;
	}
	
	public void changeColor() {//呈现wave时，改变wave文字的颜色效果
		if (wave.color == Color.green) {
			wave.color = Color.red;
		} else {
			wave.color = Color.green;
		}
		
		// The blink reschedules itself every 0.3 seconds only while the wave is showing. After
		// Update clears the flag, the next tick hides the label and the chain ends.
		if (bShowWave) {
			Invoke("changeColor", 0.3f);
		} else {
			wave.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void showWave(string str) {//显示wave
		
		wave.text = str;
		wave.gameObject.transform.position = preWavePos;
		bShowWave = true;
		showWaveSTime = Time.time;
		
		wave.gameObject.SetActiveRecursively(true);
		
		Invoke("changeColor", 0.3f);
	}
}
