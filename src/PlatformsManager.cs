/*
 * Builds and extends the chain of track platforms. Construct works once per process because of a
 * static flag; it groups the three prefab lists into levels in Start and then instantiates
 * totalPlatforms pieces in SetupPlatforms. Each new piece faces along the previous piece's last
 * track segment and is shifted so its first centre point lands on the previous piece's last one.
 * Every third platform, LevelIncrement moves on to the next prefab list, stopping at the last.
 * DestroyPlatform and Reset remove platforms, and addPlatform appends one more.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlatformsManager : MonoBehaviour,IReset {
	
	public GUIText FPSText;
	public Transform IntroPlatform;
	/// <summary>
	/// Index 0 holds the basic prefabs, 1 the bridge prefabs and 2 the advanced prefabs; Start
	/// fills it in that order.
	/// </summary>
	public List <List<Transform>> PlatformLevels = new List<List<Transform>>();
	public List<Transform> platfromPrefabs;
	public List<Transform> bridgePlatfromPrefabs;
	public List<Transform> advancePlatfromPrefabs;
	int currentLevelIndex;
	int levelCounter;
	
	List<Transform> currentPlatfromPrefabs;
	
	List <Transform> platforms = new List<Transform>();
	/// <summary>
	/// Prefabs fed one at a time into the current level list whenever that list holds two or fewer
	/// entries.
	/// </summary>
	public List<Transform> usedPlatforms;
	public int totalPlatforms;
	/// <summary>
	/// Any value from 0 up makes every basic prefab a copy of that one entry; -1 leaves the list
	/// alone.
	/// </summary>
	public int TestingRepeatIndex=-1;
	
	Queue<Transform> platformsQueue;
	Queue<Transform> coinsQueue;
	
	float nextPosition;

	/// <summary>
	/// Static, so the flag is shared by every instance and later Construct calls return
	/// immediately.
	/// </summary>
	static bool isConstructed=false;
	
	public void Construct(){
		if(isConstructed){
			return;
		}
		if(TestingRepeatIndex>-1){
			for(int i=0;i<platfromPrefabs.Count;i++){
				platfromPrefabs[i] = platfromPrefabs[TestingRepeatIndex];
			}
		}
		
		isConstructed=true;
		Start();
		SetupPlatforms();
	}
	
	void Start () {
		PlatformLevels = new List<List<Transform>>();
		PlatformLevels.Add(platfromPrefabs);
		PlatformLevels.Add(bridgePlatfromPrefabs);
		PlatformLevels.Add(advancePlatfromPrefabs);
		
		currentPlatfromPrefabs = PlatformLevels[0];

		if(FPSText)
			FPSText.transform.position = new Vector3(1,0,0);
	}
	
	void SetupPlatforms(){
		
		platformsQueue = new Queue<Transform>(totalPlatforms);
		
		for(int c=0;c<totalPlatforms;c++){
			// The first platform always uses the IntroPlatform if set, otherwise prefab 0.
			int rand = c==0? 0: Random.Range(0,currentPlatfromPrefabs.Count);
			Transform platform;


			if(c == 0 && IntroPlatform){
				 platform = (Transform)Instantiate(IntroPlatform);
			}
			else
			{
				platform = (Transform)Instantiate(currentPlatfromPrefabs[rand]);
			}
			platform.GetComponent<PlatformScript>().Construct();
			
			if(platforms.Count == 0){
				// The first platform sits at the origin, turned 10 degrees around Y.
				platform.transform.Rotate(new Vector3(0, 10, 0));
				platform.localPosition  = new Vector3(0,0,0);
			}
			else {

				
				PlatformScript newPlatform = platform.GetComponent<PlatformScript>();
				PlatformScript lastPlatform = platforms[platforms.Count-1].GetComponent<PlatformScript>();



				// The previous platform needs at least two centre points to give a direction.
				Vector3 pos0  = lastPlatform.track.Spheres[lastPlatform.track.Spheres.Count-2].transform.position;

				Vector3 pos1  = lastPlatform.track.Spheres[lastPlatform.track.Spheres.Count-1].transform.position;
				
				platform.transform.rotation = Quaternion.LookRotation(pos1-pos0);
				
				platform.transform.position = lastPlatform.track.Spheres[lastPlatform.track.Spheres.Count-1].transform.position;
				// Adds the offset from the new platform's first point to its origin; for example,
				// a first point 1 unit above the origin places the platform 1 unit below the join.
				platform.transform.position += newPlatform.transform.position - newPlatform.track.Spheres[0].transform.position;
			}
			
			platforms.Add(platform);
			LevelIncrement();
		}
	}
	
	public void addPlatform(){
		
		int rand = Random.Range(0,currentPlatfromPrefabs.Count);
		
		Transform platform = (Transform)Instantiate(currentPlatfromPrefabs[rand]);
		
		platform.GetComponent<PlatformScript>().Construct();
		
		// This adds to the same list object held in PlatformLevels, and usedPlatforms must not be
		// empty when it runs.
		if(currentPlatfromPrefabs.Count <= 2 )
		{
			currentPlatfromPrefabs.Add(usedPlatforms[0]);
			usedPlatforms.RemoveAt(0);
		}
		
		
		PlatformScript newPlatform = platform.GetComponent<PlatformScript>();
		PlatformScript lastPlatform = platforms[platforms.Count-1].GetComponent<PlatformScript>();
		
		
		
		Vector3 pos0  = lastPlatform.track.Spheres[lastPlatform.track.Spheres.Count-2].transform.position;
		
		Vector3 pos1  = lastPlatform.track.Spheres[lastPlatform.track.Spheres.Count-1].transform.position;
		
		platform.transform.rotation = Quaternion.LookRotation(pos1-pos0);
		
		platform.transform.position = lastPlatform.track.Spheres[lastPlatform.track.Spheres.Count-1].transform.position;
		platform.transform.position += newPlatform.transform.position - newPlatform.track.Spheres[0].transform.position;
		
		
		platforms.Add(platform);
		LevelIncrement();
	}
	
	/// <summary>
	/// With levelCounter going 1, 2, 3, the third call resets it to 0 and advances the level if one
	/// remains.
	/// </summary>
	void LevelIncrement(){
		
		levelCounter++;
		if(levelCounter > 2)
		{
			levelCounter = 0;
			
			if(currentLevelIndex<PlatformLevels.Count-1)
			{
				currentLevelIndex++;
				currentPlatfromPrefabs = PlatformLevels[currentLevelIndex];
			}
		}
	}
	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// If _platform is not in the list, IndexOf gives -1 and the first platform is returned.
	/// </summary>
	public GameObject getNextPlatform(GameObject _platform){
		int index = platforms.IndexOf(_platform.transform);
		if(index + 1 < platforms.Count){
			return platforms[index+1].gameObject;
		}
		else return null;
	}
	
	public void DestroyPlatform(GameObject _platform){
		// The platform is only marked here; PlatformScript destroys it later, once the cat has
		// moved away.
		_platform.GetComponent<PlatformScript>().isDone=true;
		platforms.Remove(_platform.transform);
	}
	
	
	public GameObject GetPlatform(int index){
		if(index<platforms.Count)return platforms[index].gameObject;
		else return null;
	}
	
	float updateInterval = 0.5f; 

	float accum=0; // FPS accumulated over the interval
	int frames=0; // Frames drawn over the interval
	float timeleft; // Left time for current interval

	/// <summary>
	/// Averages instantaneous frame rates over each 0.5 s window; for example, frames of 0.02 s and
	/// 0.04 s at time scale 1 give 50 and 25, shown as 37.50 FPS.
	/// </summary>
	void fps(){
		timeleft -= Time.deltaTime; 
		accum += Time.timeScale/Time.deltaTime; 
		++frames;

		if( timeleft <= 0.0 ) 
		{
			float fps = accum/frames; 
			string format = System.String.Format("{0:F2} FPS",fps); 
			FPSText.text = format; 
			
			timeleft = updateInterval; 
			accum = 0.0f; 
			frames = 0; 
		} 
	}

	/// <summary>
	/// Destroys every platform, returns to the first level and builds a fresh chain.
	/// </summary>
	public void Reset(){
		for(int i=0;i<platforms.Count;i++)
			platforms[i].GetComponent<PlatformScript>().Destroy();
		
		platforms = new List<Transform>();

		currentLevelIndex= levelCounter=0;
		currentPlatfromPrefabs = PlatformLevels[currentLevelIndex];

		SetupPlatforms();
	}
}
