/*
 * Base behaviour for enemy aircraft. Subclasses move the plane forward in their own Update and
 * call FlightAi each frame. FlightAi steers the plane through the Ready, Idle and Flight states
 * around the player's horizontal position, and DownUP adjusts its altitude. Damage arrives through
 * ApplyDamage, from the player's shots or from plane collisions. Death pays score and coins once,
 * then DestroyFlight spawns an explosion, removes the object and raises PlaneManager's flag to
 * check for the next wave. The static FlightingCount is shared by all aircraft and lets a Ready
 * plane enter Flight only while it is zero or below.
 */
using UnityEngine;

public class Aircraft : MonoBehaviour {
    public Transform player;

    public float moveSpeed = 30f;
    
    /// <summary>
    /// Hit points on a 0 to 100 scale; ApplyDamage broadcasts it times 0.01 as a fraction and turns
    /// on the smoke at 50 or below.
    /// </summary>
    public float lifeValue=100f;

    [System.NonSerialized]
    public float defenseValue = 0;

    public GameObject[] parts;

    protected bool bDestroy = false;

    /// <summary>
    /// Guards the death rewards so score, shotdown count and coins are added at most once, even if
    /// ApplyDamage runs again.
    /// </summary>
    protected bool bDie = false;

    public int giveScore = 50;
    public int giveCoins = 100;

    public GameObject smoke;

    public GameObject destroyExplosion;

    public PlaneState planeState;

    /// <summary>
    /// Altitude that DownUP climbs back toward, climbing only while the plane is below it.
    /// </summary>
    protected float yHeight;

    float downSpeed = 5;

    float maxDistance=200f;

    float moveDownDistance = 180f;
    float changeStateTime = 6;

    /// <summary>
    /// Horizontal distance from the previous frame; starting at 1000 makes the first frame count as
    /// approaching whenever the player is nearer than that.
    /// </summary>
    float preDistance = 1000f;

    public Aircraft(){
        // Example: wave 4 gives 0.2, so a hit deals 80% of the gun's power; from wave 13 on, the
        // 0.65 cap holds.
        defenseValue=PlaneManager.wave*0.05f;
        if(defenseValue >= 0.65f){
            defenseValue=0.65f;
        }
    }
   
    /// <summary>
    /// Number of planes currently in Flight; PlaneManager resets it to 0 at each wave.
    /// </summary>
    public static int FlightingCount = 0;

    float priChangeStateTime = 0;

    protected bool bNearer = false;

    public void FlightAi() {
        if(bDestroy)
            return;

        if(planeState==PlaneState.Ready)
        {
            DoReady();
        }
        else if(planeState == PlaneState.Idle)
        {
            DoIdle();
        }
        else
        {
            DoFlight();
        }

        // Planes run this in turn, so once the first Ready plane raises the count to 1, the others
        // stay Ready until a slot frees.
        if (Aircraft.FlightingCount <= 0 && planeState == PlaneState.Ready) {
            planeState = PlaneState.Flight;
            Aircraft.FlightingCount++;
        }


        // Every six seconds a flying plane has an even chance of dropping to Idle, which frees the
        // Flight slot; the timer restarts whatever the state.
        if(Time.time - priChangeStateTime > changeStateTime)
        {
            if (planeState == PlaneState.Flight) {
                // Random.Range with int arguments excludes the upper bound, so this yields state 1
                // (Ready) or 2 (Flight).
                planeState = (PlaneState)Random.Range (1, 3);
                if (planeState != PlaneState.Flight) {
                    planeState = PlaneState.Idle;
                    Aircraft.FlightingCount--;
                }
            }
            priChangeStateTime = Time.time;
        }
    }

    public void DoIdle()
    {
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }
        // Distance is horizontal: the player's position is given this plane's height before
        // measuring.
        vrg = player.position;
        vrg.y = this.transform.position.y;
        float distance = Vector3.Distance(this.transform.position, vrg);
        if(distance >= maxDistance)
        {
            planeState = PlaneState.Ready;
        }

        DownUP(distance, preDistance);

        preDistance = distance;
    }

    public void DoReady()
    {
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }
        vrg = player.position;
        vrg.y = this.transform.position.y;
        float distance = Vector3.Distance(this.transform.position, vrg);
        // The 4-unit gap below maxDistance keeps a plane near 200 units from switching between
        // Ready and Idle every frame.
        if(distance < maxDistance-4f)
        {
            planeState = PlaneState.Idle;
            return;
        }

        Vector3 vectorToTarget = player.position - this.transform.position;
        vectorToTarget.y=0;
        // Crossing the horizontal direction to the player with up gives a heading at right angles
        // to it, so a Ready plane flies sideways around the player.
        Vector3 q= Vector3.Cross(vectorToTarget,Vector3.up);


        Quaternion targetRotation = Quaternion.LookRotation(q, Vector3.up);
        
        vrg = this.transform.eulerAngles;
        
        // Slerp clamps its factor to 1, so 360 snaps straight to the target rotation.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
                           targetRotation,
                           360);

        DownUP(distance, preDistance);
        
        preDistance = distance;
    }

    public void DownUP(float distance,float preDistance)
    {
        //靠近时 下降
        if(planeState==PlaneState.Flight)
        {
            // Descends only when inside 180 units and closer than last frame; when moving away it
            // climbs back, but only while below yHeight.
            if(distance <moveDownDistance && preDistance - distance > 0)
            {
                this.transform.Translate(Vector3.down * Time.deltaTime * downSpeed);
            }
            else if(preDistance - distance < 0)
            {
                if(this.transform.position.y < yHeight)
                {
                    this.transform.Translate(Vector3.up * Time.deltaTime * downSpeed);
                }
            }
        }
        else
        {
            
            if(this.transform.position.y < yHeight)
            {
                this.transform.Translate(Vector3.up * Time.deltaTime * downSpeed);
            }
        }

        // bNearer records whether the distance shrank since the last frame; Fiatg50 fires its guns
        // only while it is true.
        if((preDistance - distance) >0)
        {
            bNearer = true;
        }
        else
        {
            bNearer = false;
        }

    }

    public void DoFlight()
    {
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }
        vrg = player.position;
        vrg.y = this.transform.position.y;
        float distance = Vector3.Distance(this.transform.position, vrg);
        // A Flight plane turns toward the player while closing in or when beyond 200 units;
        // between those it flies straight past and comes back round.
        if(preDistance - distance >0 || distance > maxDistance)
        {
            RotateTowardPlayer();
        }

        DownUP(distance, preDistance);
        
        preDistance = distance;
    }

    private bool bRotate = false;
    private Vector3 vrg;
    private float zValue = 0;

    public bool RotateTowardPlayer ()
    {
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }


        Vector3 vectorToTarget = player.position - this.transform.position;
        vectorToTarget.y=0;
        Quaternion targetRotation = Quaternion.LookRotation(vectorToTarget, Vector3.up);
        
        vrg = this.transform.eulerAngles;
        
        // A factor of deltaTime turns only a fraction of the remaining angle each frame, so the
        // turn eases in.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
                           targetRotation,
                           Time.deltaTime * 1f);

        vrg = vrg - this.transform.eulerAngles;
        // While the yaw is still changing, the plane banks: zValue drops 10 degrees per second to
        // a floor of -20, pitch is held at 0, and true is returned.
        if(Mathf.Abs(vrg.y) != 0)
        {
            vrg = this.transform.eulerAngles;
            if(zValue <= -20)
            {
                zValue = -20;
            }
            else
            {
                zValue -= 10 * Time.deltaTime ;
            }
            vrg.z = zValue;
            vrg.x = 0;
            this.transform.eulerAngles = vrg;
            return true;
        }
        
        return false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(bDestroy)
        {
            return;
        }

        // Hitting scenery destroys the plane without rewards, because DestroyFlight bypasses the
        // scoring code in ApplyDamage.
        if(collision.collider.tag == "Scene")
        {
            DestroyFlight();
        }
        else if(collision.collider.tag == "Plane" || collision.collider.tag == "DeathPlane"){
            // Colliding with another plane kills this one outright, still paying out its score and
            // coins. The other plane may have been retagged DeathPlane by its own handler first.
            lifeValue=0;
            ApplyDamage();
        }
    }

    public void ApplyDamage () {
        if(bDestroy)
            return;

        if (lifeValue > 0) {
            // Example: gun power 30 at wave 4 (defense 0.2) takes 24, so 100 life becomes 76.
            lifeValue -= GameData.gunsAttackPower [GameData.curSelectedGun]*(1-defenseValue);
            if(lifeValue < 0)
                lifeValue = 0;

            Messenger<float>.Broadcast("showEnemyBlood", lifeValue * 0.01f);

            if (lifeValue <= 50) {
                if(!smoke.active) {
                    smoke.gameObject.SetActiveRecursively(true);
                }
            }
        }
       
        
        // A lifeValue already set to 0 by a collision skips the subtraction above and comes
        // straight here.
        if (lifeValue <= 0 && !bDie) {
            bDie = true;

            GameData.score += giveScore;
            GameData.shotdown++;
            GameData.coinCount += giveCoins;
            Messenger.Broadcast("updatePlayData");
            
            Messenger<string>.Broadcast("showMoveUpMsg", "+"+giveCoins+" coins");
            Messenger.Broadcast("PlayMoneyTake");
            
            DestroyFlight();
        }
       
    }

  

    public void DestroyFlight()
    {
        // Set first so any further calls during this frame return early.
        bDestroy = true;
        Instantiate(destroyExplosion, transform.position, Quaternion.identity);
        Messenger.Broadcast("PlayPlaneExplosion");
        // Destroy takes effect at the end of the frame, so the lines below still run; retagging to
        // DeathPlane keeps PlaneManager's search for Plane tags from counting this dying plane.
        Destroy(this.gameObject);

        tag = "DeathPlane";
       
        
        PlaneManager.bTestMakePlane = true;

        // Releases the Flight slot if this plane held it.
        if(planeState == PlaneState.Flight) {
            Aircraft.FlightingCount--;
        }
        
    }

}
