/*
 * Player turret. Each frame armPlane casts a ray through the aim point, and while the fire button
 * is held the turret spends one bullet every 0.6 seconds. It fires the left gun at once and the
 * right gun 0.3 seconds later. Damage goes directly to the plane the aim ray last locked onto, and
 * the spawned bullet is only visual. Hits on other objects produce effects in DoShoot. lifeValue
 * and the gun transforms are static, so other scripts reach them without a reference.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public static bool bPressedFireBtn = false;
    public static Transform playerController;

    public static Transform gunLeftRight;
    public static Transform gunUpDown;

    public Transform gunLeftRight2;
    public Transform gunUpDown2;

    public static float lifeValue=100f;

    public Transform firePointLeft;
    public Transform firePointRight;

    public GameObject bullet;

    public LayerMask layerMask;

    static GUITexture armGuiTexture;

    public GameObject hitEffect;

    void AdjustGuiTexture (GUITexture guiTexture) {
        // Square insets have their height scaled by xScale so they stay square: a 64 by 64 inset
        // with xScale 1.5 becomes 96 by 96.
        Rect pixInset = guiTexture.pixelInset;
        // the two code lines below are for square gui componnets, such as the cross gui
        if (pixInset.width == pixInset.height)
            pixInset.height *= AdjustGui.xScale;
        // above code is adding for recognizing the square object
        else
           	pixInset.height *= AdjustGui.yScale;
        pixInset.x *= AdjustGui.xScale;
        pixInset.y *= AdjustGui.yScale;
        pixInset.width *= AdjustGui.xScale;
        guiTexture.pixelInset = pixInset;
    }

    PlayerShootSound playerShootSound;

    float startShootTime=0;
	// Use this for initialization

    public ParticleSystem[] fireParticleLeft;
    public ParticleSystem[] fireParticleRight;

	void Start () {
        gunLeftRight = this.gunLeftRight2;
        gunUpDown = this.gunUpDown2;
        // The arm GUITexture is static, found once and shared by all Player instances.
        if (armGuiTexture == null)
            armGuiTexture = GameObject.Find("arm").GetComponent<GUITexture>();

        playerShootSound = GetComponent<PlayerShootSound>();
	}
	
	// Update is called once per frame
	void Update () {
        if(GameData.gameState != GameState.GAMEPLAY)
        {
            return;
        }

        // Broadcasts every frame while life is 0 or below and the state is still GAMEPLAY.
        if(lifeValue <= 0 && GameData.gameState != GameState.GAMEOVER)
        {
            Messenger.Broadcast("ShowGameOver");
        }

       armPlane();

            if (bPressedFireBtn ) {

                // Bullets are counted per selected gun; one bullet covers both the left and right
                // shots.
                if (Time.time - startShootTime > 0.6f) {
                
                    if(GameData.gunBullets[GameData.curSelectedGun] <= 0)
                    {
                        // An empty gun reloads automatically from a clip: it sets a full clip of 30 and
                        // takes one at once, leaving 29.
                        if(GameData.gunsBulletsClip[GameData.curSelectedGun] > 0)
                        {
                            GameData.gunBullets[GameData.curSelectedGun] = GameData.gunsBulletsPerClip[GameData.curSelectedGun];
                            GameData.gunsBulletsClip[GameData.curSelectedGun]--;

                            GameData.gunBullets[GameData.curSelectedGun] -=1;
                        }
                        else{
                            Messenger<string>.Broadcast("showMsg", "No Bullet! Click Bullet Icon to buy.");
                            return;
                        }
                        
                    }
                    else
                    {
                        GameData.gunBullets[GameData.curSelectedGun] -=1;
                    }

                    Fire ();
				
			      startShootTime=Time.time;
                }
          }
    }

    bool bArm;
    string armname;
    Transform armtran;
    Vector3 armpos;
    GameObject hitObj;

    void armPlane()
    {
        // The ray goes from the camera through the screen position of armPointTran.
        Ray ray=UnityEngine.Camera.mainCamera.ScreenPointToRay(UnityEngine.Camera.mainCamera.WorldToScreenPoint(armPointTran.position));

        RaycastHit hitInfo;
        if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask))
        {
             if(hitInfo.collider.gameObject.tag == "Plane")
			{
                plane = hitInfo.collider.gameObject;

                Vector3 viewPoint = UnityEngine.Camera.mainCamera.WorldToScreenPoint(plane.transform.position);
                
                Rect pixInset = armGuiTexture.pixelInset;
                // Centers the crosshair texture on the plane's screen position.
                pixInset.x = viewPoint.x - pixInset.width * 0.5f;
                pixInset.y = viewPoint.y- pixInset.height * 0.5f;
                armGuiTexture.pixelInset = pixInset;
                   
                armRectTran.gameObject.SetActiveRecursively(true);
                bArm = true;
            }
			else{
				// Other hits only record the object, name and point for DoShoot; bArm and plane
				// keep their last values, so a locked plane stays targeted.
				hitObj = hitInfo.collider.gameObject;
                armname = hitInfo.collider.gameObject.name; 
                armtran = hitInfo.transform;
                armpos = hitInfo.point;
            }

        }
        else
        {
            // bInvoke stops a second hideArmRect from being scheduled while one is pending, so the
            // crosshair hides one second after the first miss.
            if(!bInvoke)
            {
                bInvoke = true;
                Invoke("hideArmRect", 1f);
            }
        }
    }

    bool bInvoke;
    private void hideArmRect() {
        armRectTran.gameObject.SetActiveRecursively(false);
        bArm = false;
        bInvoke = false;
    }

    public Transform armPointTran;
    public Transform armRectTran;
    public Transform waterEffect;
    public void DoShoot()
    {
        // Matches the object name recorded by the last non-plane raycast hit.
        if("water" == armname){
            Instantiate(waterEffect, armpos, Quaternion.identity);
            Messenger.Broadcast("PlayHitWater");
            
        }
        else  if("Gunship" == armname){
            Instantiate(hitEffect, armpos, Quaternion.identity);
            Messenger.Broadcast("PlayBulletHit");
        }
		else if("XueBao" == armname && hitObj != null){
            // Shooting an object named XueBao restores the player's life to 100 and passes
            // ApplyDamage to that object.
            lifeValue = 100;
            hitObj.SendMessage("ApplyDamage", null, SendMessageOptions.DontRequireReceiver);

            Messenger<string>.Broadcast("showMoveUpMsg", "+Blood");
            Messenger.Broadcast("PlayDrinkMedical");
		}
        // Clearing the name means the right gun's shot makes an effect only if armPlane has
        // recorded a new hit by then.
        armname = string.Empty;
    }

    private GameObject plane;

    public void Fire()
    {
        FireLeft();
        Invoke("FireRight", 0.3f);
    }

    public void FireLeft() {
        // plane is checked because the locked aircraft may have been destroyed since the lock.
        if(bArm && plane)
        {
            plane.SendMessage("ApplyDamage");
        }

        foreach (ParticleSystem fp in fireParticleLeft) {
            fp.Play();
        }
        
        Instantiate(bullet, firePointLeft.position, firePointLeft.transform.rotation);

        DoShoot();

        playerShootSound.ShootSound();

        BroadcastMessage("PlayLeftShoot");
    }

    public void FireRight() {
        if(bArm && plane)
        {
            plane.SendMessage("ApplyDamage");
        }
        
        foreach (ParticleSystem fp in fireParticleRight) {
            fp.Play();
        }
        
        Instantiate(bullet, firePointRight.position, firePointRight.transform.rotation);

        DoShoot();

        playerShootSound.ShootSound();

        BroadcastMessage("PlayRightShoot");
    }

    public void ApplyDamage(float lv)
    {
       
    }
}
