/*
 * Holds the game's shared settings, coins, medicine, per-gun ammo, selected gun, scores and
 * current state as static fields, persisted through PreviewLabs.PlayerPrefs. On Awake each stored
 * key is loaded into its field; if a key is absent, the field's default is written under it. Each
 * save method writes one key, updates the matching field and flushes, so a value that must survive
 * a restart should go through these methods rather than a plain assignment. Awake also grants a
 * timed coin reward and records whether the package is valid through an Android call.
 */
using UnityEngine;

/// <summary>
/// 保存游戏中相关数据
/// </summary>
public class GameData : MonoBehaviour {
	
	public static bool bCh = false;
	public static string packageName = "com.warship.ws";//set your package name
	public static bool bValidPackage = false;
	
	public static float sensitivityValue = 0.5f;//灵敏度
	public static string sensitivityValueStr = "sensitivityValue";
	
	public static int coinCount = 10000;//玩家拥有的硬币
	static string coinCountStr = "coinCount";//用于保存玩家拥有的硬币
	
	
	public static string medical = "medical";//药物的名字
	public static int medicalPrice = 90;//药物的价格
	public static int medicalCount = 20;//药物数量
	
	
	/// <summary>
	/// The gun arrays are parallel by index. Each gun name is also the storage key for its clip
	/// count, and the name plus G is the key for its loose bullets.
	/// </summary>
	public static string[] guns = {"GUN1", "GUN2", "NULL"};//枪械名称	
	public static int[] gunsBulletsClip = {60, 20, 0};//枪械备弹数
	public static int[] gunBullets = {0, 0, 0};//枪械备弹数
	public static int[] gunsBulletsPerClip = {30, 30, 0};//每个弹夹的子弹数
	public static int[] gunsBulletsPrice = {100, 100, 0};//对应的子弹价格
	public static float[] gunsAttackPower = {15, 35, 0};//对应的子弹攻击力
	
	public static int curSelectedGun = 0;//当前选择的枪械索引
	public static string curSelectedGunStr = "curSelectedGun";//用于保存当前所选择使用枪械的Key
	
	
	/// <summary>
	/// score and shotdown have no storage key; only highestScore is persisted.
	/// </summary>
	public static int score = 0;//当前游戏分数
	public static int shotdown = 0;//击落数
	public static int highestScore = 0;//最高分
	public static string highestScoreStr = "highestScore";
	
	public static string noCoins = "There is not enough coins.\r\n Please go to shop to buy";
	
	public static float preTime = 0;//用于记录自动增加硬币的时间
	public static string rewardCoinsStr = "rewardCoins";
	
	public static int rateCount = 0;
	public static string rateCountStr = "rateCount";
	
	//游戏进行中的状态
	public static GameState gameState = GameState.GAMEMENU;//当前游戏状态:开始菜单界面,游戏进行,游戏暂停,等等
	
	/// <summary>
	/// 保存和所有数据
	/// </summary>
	public static void saveRateCount(int rc)
	{
		PreviewLabs.PlayerPrefs.SetInt(rateCountStr, rc);
		rateCount = rc;
		FlushAllData();
	}
	
	/// <summary>
	/// 保存和所有数据
	/// </summary>
	public static void saveMedical(int mm)
	{
		PreviewLabs.PlayerPrefs.SetInt(medical, mm);
		medicalCount = mm;
		FlushAllData();
	}
	
	/// <summary>
	/// 保存和所有数据
	/// </summary>
	public static void saveSensitivityValue(float sv)
	{
		PreviewLabs.PlayerPrefs.SetFloat(sensitivityValueStr, sv);
		sensitivityValue = sv;
		FlushAllData();
	}
	
	/// <summary>
	/// 保存硬币到玩家数据
	/// </summary>
	public static void saveCoinCount(int cc)
	{
		PreviewLabs.PlayerPrefs.SetInt(coinCountStr, cc);
		coinCount = cc;
		FlushAllData();
	}
	
	/// <summary>
	///保存子弹的数量
	/// </summary>
	public static void saveGunBulletsClip(int gunIndex, int gb)
	{
		// gunIndex must fall within the three gun entries, or the array accesses throw.
		PreviewLabs.PlayerPrefs.SetInt(guns[gunIndex], gb);
		gunsBulletsClip[gunIndex] = gb;
		FlushAllData();
	}
	/// <summary>
	///保存子弹的数量
	/// </summary>
	public static void saveGunBullets()
	{
		// Unlike the other savers this changes no field: it stores the value already in gunBullets
		// for the selected gun, so callers update the array first.
		PreviewLabs.PlayerPrefs.SetInt(guns[curSelectedGun]+"G", gunBullets[curSelectedGun]);
		FlushAllData();
	}
	
	/// <summary>
	/// 保存当前所选择使用枪械
	/// </summary>
	public static void saveCurSelectedGun(int sg)
	{
		PreviewLabs.PlayerPrefs.SetInt(curSelectedGunStr, sg);
		curSelectedGun = sg;
		FlushAllData();
	}
	
	/// <summary>
	/// 保存最高分
	/// </summary>
	public static void saveHighestScore(int hs)
	{
		PreviewLabs.PlayerPrefs.SetInt(highestScoreStr, hs);
		highestScore = hs;
		FlushAllData();
	}
	
	public static void FlushAllData()
	{
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	public static long currentTimeMillis()
    {
        	// Milliseconds since the Unix epoch start, taken from the local clock DateTime.Now
        	// rather than UTC.
        	System.DateTime now = System.DateTime.Now;
        	System.DateTime date = new System.DateTime(1970,1,1,0,0,0,0);
	
        	System.TimeSpan ts= now - date;
        	return (long)ts.TotalMilliseconds;
    }
	// Use this for initialization
	void Awake () {
		if (!PreviewLabs.PlayerPrefs.HasKey(sensitivityValueStr)) {
			PreviewLabs.PlayerPrefs.SetFloat(sensitivityValueStr, sensitivityValue);
		} else {
			sensitivityValue = PreviewLabs.PlayerPrefs.GetFloat(sensitivityValueStr);
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(coinCountStr)) {
			PreviewLabs.PlayerPrefs.SetInt(coinCountStr, coinCount);
		} else {
			coinCount = PreviewLabs.PlayerPrefs.GetInt(coinCountStr);
		}

		if (!PreviewLabs.PlayerPrefs.HasKey(medical)) {
			PreviewLabs.PlayerPrefs.SetInt(medical, medicalCount);
		} else {
			medicalCount = PreviewLabs.PlayerPrefs.GetInt(medical);
		}
		
		// The loop bound comes from gunsBulletsClip but also indexes guns, so both arrays must
		// keep the same length.
		for (int i = 0; i < GameData.gunsBulletsClip.Length; i++) {
			if (!PreviewLabs.PlayerPrefs.HasKey(GameData.guns[i])) {
				PreviewLabs.PlayerPrefs.SetInt(GameData.guns[i], GameData.gunsBulletsClip[i]);
			} else {
				GameData.gunsBulletsClip[i] = PreviewLabs.PlayerPrefs.GetInt(GameData.guns[i]);
			}
		}

		for (int i = 0; i < GameData.gunBullets.Length; i++) {
			if (!PreviewLabs.PlayerPrefs.HasKey(GameData.guns[i]+"G")) {
				PreviewLabs.PlayerPrefs.SetInt(GameData.guns[i]+"G", GameData.gunBullets[i]);
			} else {
				GameData.gunBullets[i] = PreviewLabs.PlayerPrefs.GetInt(GameData.guns[i]+"G");
			}
		}

		if (!PreviewLabs.PlayerPrefs.HasKey(curSelectedGunStr)) {
			PreviewLabs.PlayerPrefs.SetInt(curSelectedGunStr, curSelectedGun);
		} else {
			curSelectedGun = PreviewLabs.PlayerPrefs.GetInt(curSelectedGunStr);
		}

		if (!PreviewLabs.PlayerPrefs.HasKey(highestScoreStr)) {
			PreviewLabs.PlayerPrefs.SetInt(highestScoreStr, highestScore);
		} else {
			highestScore = PreviewLabs.PlayerPrefs.GetInt(highestScoreStr);
		}
		
		// The reward timestamp is stored as a long on the first run, and later runs read it back
		// to compare against.
		if(!PreviewLabs.PlayerPrefs.HasKey(rewardCoinsStr)){
			PreviewLabs.PlayerPrefs.SetLong(rewardCoinsStr, currentTimeMillis());
		}
		else{
			preTime = (float)PreviewLabs.PlayerPrefs.GetLong(rewardCoinsStr);
			// After more than four hours, a player holding 1000 coins or fewer gets 2000 more. The
			// timestamp is reset either way, so a richer player's wait restarts too. Example: 800
			// coins after five hours becomes 2800.
			if (currentTimeMillis() - preTime > 14400000) {//4 hours
				if (coinCount <= 1000) {
					saveCoinCount(coinCount + 2000);
					Messenger<string>.Broadcast("showMsg", "Reward " + 2000 + " coins");
				}
				PreviewLabs.PlayerPrefs.SetLong(rewardCoinsStr, currentTimeMillis());
			}
		}

		bValidPackage = U3dCallAndroid.isValidPackage();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
