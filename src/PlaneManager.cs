/*
 * Runs the enemy waves. Start collects the spawn points and registers message listeners.
 * MakeFirstWavePlane resets the round, and MakeOneWavePlaneDelay announces the next wave. Three
 * seconds later MakeOneWavePlane clears leftover planes, bumps the static wave counter and spawns
 * planes. Aircraft raise bTestMakePlane when destroyed, and Update then starts the next wave once
 * no object tagged Plane remains.
 */
using UnityEngine;
using System.Collections;

public class PlaneManager : MonoBehaviour {

    public GameObject[] planesObj;

    GameObject[] makePlanePoints;

    Transform player;

    public static int wave=0;

    public int makePlaneCount;
    float makePlaneTime;

    public static bool bTestMakePlane = false;
    // Use this for initialization

	void Start () {

        makePlanePoints = GameObject.FindGameObjectsWithTag("MakePlanePoint");

        Messenger.AddListener("MakeOneWavePlane", MakeOneWavePlane);
        Messenger.AddListener("MakeOneWavePlaneDelay", MakeOneWavePlaneDelay);
        Messenger.AddListener("DestroyAllPlane", DestroyAllPlane);
        Messenger.AddListener("MakeFirstWavePlane", MakeFirstWavePlane);
	}

    void Update()
    {
        if(GameData.gameState != GameState.GAMEPLAY)
        {
            return;
        }

        if(bTestMakePlane)
        {
                // Dying planes are retagged DeathPlane before removal, so they are not counted
                // here; the flag stays set until MakeOneWavePlaneDelay clears it.
                GameObject[] planes = GameObject.FindGameObjectsWithTag("Plane");

                if(planes == null || planes.Length <= 0){
                    MakeOneWavePlaneDelay();
                }

                makePlaneTime = Time.time;
        }
        
    }

    public void InitPlaneGame()
    {
        wave = 0;
        makePlaneCount = 0;
        Player.lifeValue = 100f;
        GameData.score = 0;
        GameData.shotdown = 0;
    }

    public void MakeFirstWavePlane()
    {
        InitPlaneGame();

        MakeOneWavePlaneDelay();
    }

    public void MakeOneWavePlaneDelay()
    {
        bTestMakePlane = false;

        Messenger.Broadcast("PlayNextWave");

        Messenger<string>.Broadcast("showWave", "WAVE "+(wave+1));

        // MakeOneWavePlane is called by name three seconds later.
        Invoke("MakeOneWavePlane", 3f);
    }

    public void MakeOneWavePlane()
    {
        DestroyAllPlane2();
        
        // Leftover planes are gone, so the Flight slot count starts again at zero.
        Aircraft.FlightingCount = 0;
        
        wave ++;

        // Example: wave 1 gives 2, then Random.Range(1, 2) gives 1. Wave 8 gives 6, Range(2, 6)
        // picks 2 to 5, and the last Range picks from 1 up to one less than that, so at most 4
        // planes.
        makePlaneCount = (int)(2 + wave*0.5);

        if(makePlaneCount >= 6)
        {
            makePlaneCount = 6;
        }

        if(makePlaneCount >= 3)
        {
            makePlaneCount = Random.Range(2, makePlaneCount);
        }

        makePlaneCount = Random.Range(1, makePlaneCount);
        
        Debug.Log(makePlaneCount);

        MakePlanes();
    }

    private void MakePlanes()
    {
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }

        ArrayList pl = new ArrayList();

        foreach(GameObject obj in makePlanePoints)
        {
            pl.Add(obj);
        }

        for(int i = 0; i < makePlaneCount; i++) {
            int index = Random.Range(0, pl.Count);
            GameObject ob = (GameObject)pl[index];
            // Removing the chosen point keeps two planes in one wave from sharing a spawn point.
            pl.Remove(ob);

            // The rotation looks from the player toward the spawn point, so each plane starts
            // heading away from the player.
            Vector3 vectorToTarget = ob.transform.position - player.position;
            vectorToTarget.y = 0;
            
            Quaternion targetRotation = Quaternion.LookRotation(vectorToTarget);
            int randomPlane = Random.Range(0, planesObj.Length);

            Instantiate(planesObj[randomPlane], ob.transform.position, targetRotation);
        }
    }

    public void DestroyAllPlane() {
        GameObject[] planes = GameObject.FindGameObjectsWithTag("Plane");
        foreach(GameObject obj in planes) {
            Destroy(obj);
        }

        GameObject[] planesDestroy = GameObject.FindGameObjectsWithTag("PlaneDestroy");
        foreach(GameObject obj in planesDestroy) {
            Destroy(obj);
        }

        GameObject blood = GameObject.FindGameObjectWithTag("Blood");
        if(blood) {
            Destroy(blood);
        }
    }

    /// <summary>
    /// Same as DestroyAllPlane but leaves the Blood object in place.
    /// </summary>
    public void DestroyAllPlane2()
    {
        GameObject[] planes = GameObject.FindGameObjectsWithTag("Plane");
        foreach(GameObject obj in planes)
        {
            Destroy(obj);
        }

        GameObject[] planesDestroy = GameObject.FindGameObjectsWithTag("PlaneDestroy");
        foreach(GameObject obj in planesDestroy)
        {
            Destroy(obj);
        }
    }
}
