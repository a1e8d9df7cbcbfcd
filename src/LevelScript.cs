/*
 * Builds a level in Awake from the saved levelCount: it shows that road, places the Player,
 * collects the markers, spawns checkpoints and hp pickups, sets the time limit and picks an ad
 * mode. Update counts down while not paused, refreshes the HUD, and switches panels on loss or
 * win. It also calls reklamGoster, using reklamCikti so that each path asks for the ad only once.
 * The button methods toggle panels and isPause, or reload scenes.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System;
public class LevelScript : MonoBehaviour {
	public int levelCount = 0;
	public float levelTime = 0;
	public int checkpointCount;
	public GameObject[] panel;

	public Text checkpoint,time;
	public bool isClear;
	public bool isOutOfTime,isCrashed;
	public bool ISTEST;
	public int startCheckPoint;
	public Transform[] startPoint;
	public Transform[] makers;
	public Transform[] finishPoint;
	public GameObject checkpointPrefab;
	public int reklamCikacakAlan;
	public bool reklamCikti; 
	public bool isPause; 
	public Reklam reklam;
	public float reklamTime=10; 
	public Transform[] levelMakers; 
	public GameObject hp; 
	public Transform animal;
	public Transform Roads;
	float distanc;
	int enyakinmaker;
	void Awake () {
		GameObject[] crashs= GameObject.FindGameObjectsWithTag("crashedItem");
foreach (GameObject item in crashs)
{
	if(item.GetComponent<BoxCollider>()||item.GetComponent<MeshCollider>()){
	item.AddComponent<Rigidbody>();
	item.GetComponent<Rigidbody>().mass=200;}
}
for (int i = 0; i < Roads.childCount; i++)
{
	Roads.GetChild(i).gameObject.SetActive(false);
}
animal=GameObject.FindWithTag("Player").transform;
		reklam=FindObjectOfType<Reklam>();
		levelCount=PlayerPrefs.GetInt("levelCount",0);
		Roads.GetChild(levelCount).gameObject.SetActive(true);
		// Start points, makers and finish points are indexed in reverse, so level 0 uses entry 39
		// and level 39 uses entry 0; each array needs 40 entries.
		int pointIndex=39-levelCount;
		GameObject.FindWithTag("Player").transform.position=startPoint[pointIndex].position;
		GameObject.FindWithTag("Player").transform.rotation=startPoint[pointIndex].rotation;
		int makerCount=makers[39-levelCount].childCount;
		levelMakers=new Transform[makerCount];
		for (int i = 0; i < levelMakers.Length; i++)
		{
			levelMakers[i]=makers[39-levelCount].GetChild(i);
		}
		// Four markers per checkpoint, rounded down; 22 markers give 5.
		checkpointCount=makerCount/4;
		int checkpointInstantiate=UnityEngine.Random.Range(2,5);
		// Levels 11–23 get 4.5 s per marker plus 25, and levels 24–38 get it plus 50. Any other
		// level replaces this with 100 to 115 seconds.
		levelTime=makerCount*4.5f;
		if(levelCount>10&&levelCount<24){levelTime+=25;}
		else if(levelCount>=24&&levelCount<39){levelTime+=50;}
		else{levelTime=120-UnityEngine.Random.Range(5f,20f);}
		// Checkpoints start at marker 2–4 and step by 5, and any slot at or past makerCount-2 is
		// dropped from the count. With 22 markers and a start of 3, markers 3, 8, 13 and 18 are
		// used and 23 is dropped, leaving 4.
		for (int i = 1, n = checkpointCount; i <= n; i++)
		{
			if(checkpointInstantiate<makerCount-2){
		Instantiate(checkpointPrefab,makers[39-levelCount].GetChild(checkpointInstantiate).localPosition,makers[39-levelCount].GetChild(checkpointInstantiate).localRotation);
		checkpointInstantiate+=5;
			}
			else{
				checkpointCount--;
			}
		}
		{
			int hpCount=UnityEngine.Random.Range(1, 5);
			for (int i = 0; i < hpCount; i++)
			{
				// One to four pickups, each 1.5 units above a random marker between 2 and
				// length-3; the same marker may be picked twice.
				int hpInst=UnityEngine.Random.Range(2,levelMakers.Length-2);
		Instantiate(hp,levelMakers[hpInst].position+Vector3.up*1.5f,levelMakers[hpInst].rotation);
			}
		}
		Instantiate(checkpointPrefab,finishPoint[39-levelCount].localPosition,finishPoint[39-levelCount].localRotation);
		// The finish counts as one more checkpoint, and startCheckPoint keeps the total for the
		// HUD.
		checkpointCount++;
		startCheckPoint=checkpointCount;
	// Mode 0 shows the ad 2–10 s after loading. Mode 2 fires it once the remaining time reaches
	// reklamTime, between 7 and levelTime-5 seconds. Mode 1 schedules nothing here.
	reklamCikacakAlan=UnityEngine.Random.Range(0,3);
if(reklamCikacakAlan>2){reklamCikacakAlan=2;}
		if(reklamCikacakAlan==0){
		reklamCikti=true;
		Invoke("reklamGoster",UnityEngine.Random.Range(2,10f));}
		else if(reklamCikacakAlan==2){
			reklamTime=UnityEngine.Random.Range(7,levelTime-5);
		}

				
	}
	
	// Update is called once per frame
	void Update () {
		// With 5 checkpoints in total and 3 left, this shows "2/5".
		checkpoint.text=(startCheckPoint-checkpointCount).ToString()+"/"+startCheckPoint.ToString();
		time.text=FormatTime();
		if(levelTime>0){
			if(!isPause){
			levelTime-=Time.deltaTime;}
			// levelTime counts down, so the mode 2 ad fires once the remaining time drops to reklamTime.
			if(reklamCikacakAlan==2&&reklamTime-levelTime>=0&&!reklamCikti){
					Invoke("reklamGoster",0.5f);
				reklamCikti=true;}
		}
		else{
			Debug.Log("Level bitti kayıp ettin.");
			panel[0].SetActive(false);
			panel[2].SetActive(true);


			// Runs every frame after time is up, so reklamCikti keeps the ad to one request.
			if(!reklamCikti){
			Invoke("reklamGoster",1);
			reklamCikti=true;
			}
		}
		if(checkpointCount<=0){
			Debug.Log("Kazandın");
			panel[0].SetActive(false);
			panel[1].SetActive(true);
			Time.timeScale=1;
			// In modes 1 and 2, Range(0,100)<=75 matches 76 of 100 values. reklamCikti is set even
			// when no ad is scheduled.
			if(reklamCikacakAlan==2||reklamCikacakAlan==1){
			if(!reklamCikti){
				if(UnityEngine.Random.Range(0,100)<=75){
				Invoke("reklamGoster",1.2f);
				}
			reklamCikti=true;
			}
			}

			bool[] isHold=PlayerPrefsX.GetBoolArray("LevelHold",false,40);
					// Unlocks the next of the 40 stored levels once; level 39 has no next entry.
					if(levelCount+1<isHold.Length&&!isHold[levelCount+1]){
			isHold[levelCount+1]=true;
			PlayerPrefsX.SetBoolArray("LevelHold",isHold);
		}
		}
	else if(isOutOfTime){
		// Reached only when the level is not won; pausing slows time to 0.01 instead of stopping
		// it.
		if(isPause){
			Time.timeScale=0.01f;
		panel[0].SetActive(false);
		panel[1].SetActive(false);
		panel[2].SetActive(false);
		
		}
		else{
			Time.timeScale=1;
			panel[1].SetActive(false);
		panel[2].SetActive(false);
		panel[3].SetActive(false);
		panel[4].SetActive(false);
		panel[0].SetActive(true);
if (Input.GetKeyDown(KeyCode.Escape)) {isPause=true;}
		} 
		}
	}





	void reklamGoster(){
		if(reklam){
			reklam.reklamGoster();
		}
	}
		void reklamGosterGoMenu(){
			reklam.reklamGoster();
			Application.LoadLevel(0);
			
		}

	public void pauseGame(){
		isPause=true;
		panel[4].SetActive(false);
		panel[3].SetActive(true);
	}
		public void restartGame(){   
			Application.LoadLevel(Application.loadedLevelName);
		}

public void restartButton(){
	panel[3].SetActive(false);
	panel[4].SetActive(true);
	isPause=true;
}
public void resumeButon(){
		panel[1].SetActive(false);
		panel[2].SetActive(false);
		panel[3].SetActive(false);
		panel[4].SetActive(false);
		panel[0].SetActive(true);
		isPause=false;
	}

	/// <summary>
	/// Saves the next index so Awake loads it after the reload; after level 39 it returns to scene
	/// 0.
	/// </summary>
	public void nextLevel(){
		if(levelCount<39){
		print("birsonraki oyuna geçiiliyor");
		levelCount+=1;
		PlayerPrefs.SetInt("levelCount",levelCount);
		restartGame();
		}
		else{
			Application.LoadLevel(0);
		}
		}
	public void HomeButton(){
		// The first call has a 76 in 100 chance of an ad and then the menu after 1.2 s; otherwise,
		// and on later calls, it loads scene 0 at once.
		if(!reklamCikti){
				if(UnityEngine.Random.Range(0,100)<=75){
				Invoke("reklamGosterGoMenu",1.2f);
				}
				else{Application.LoadLevel(0);}
			reklamCikti=true;
			}
		else{
			Application.LoadLevel(0);
		}
		
	}

	public string FormatTime()
    {
        // Truncates to whole seconds, so 125.7 gives "02:05"; a count of 100 minutes or more
        // prints in full.
        int dakika = (int)levelTime / 60;
        int saniye = (int)levelTime % 60;
		string data=string.Empty;
        if (dakika < 10)
        {
            data = "0" + dakika.ToString() + ":";
        }
        else
        {
            data = dakika.ToString() + ":";
        }
        if (saniye < 10)
        {
            data += "0" + saniye.ToString();
        }
        else
        {
            data += saniye.ToString();
        }
        return data;
    }
	
}
