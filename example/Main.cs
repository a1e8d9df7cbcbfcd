// The start: plays the host's part of Unity. It builds the level scene, runs frames and passes on
// the player's typed lines, then prints one status line for each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object=UnityEngine.Object;

/// <summary>
/// Creates an object with the given tag at local position (x, 0, z), parented only when a parent is
/// given; the new object joins the scene as soon as it is constructed.
/// </summary>
public static class Host {
	static GameObject Make(string name,string tag="Untagged",Transform parent=null,float x=0,float z=0){
		GameObject g=new GameObject(name,tag);
		if(parent){g.transform.SetParent(parent);}
		g.transform.localPosition=new Vector3(x,0,z);
		return g;
	}

	/// <summary>
	/// Makes 40 transforms named name+i at x = i and the given z, each with children(i) children at
	/// local (i, 0, j); for makers, i = 0 gets 5 children, i = 15 gets 20 and i = 16 wraps back to
	/// 5.
	/// </summary>
	static Transform[] Points(string name,Func<int,int> children,float z){
		return Enumerable.Range(0,40).Select(i=>{
			Transform t=Make(name+i,x:i,z:z).transform;
			for (int j = 0; j < children(i); j++){Make(name+i+"."+j,parent:t,x:i,z:j);}
			return t;
		}).ToArray();
	}

	/// <summary>
	/// Clearing the scene and invokes and resetting asked first lets this run again after a level
	/// load, while PlayerPrefs values such as the saved level survive. Every object exists before
	/// Awake and Start are sent, so scripts looking things up by tag or type find them.
	/// </summary>
	public static LevelScript Build(){
		PlayerLoop.Clear();
		Application.asked=null;
		GameObject player=Make("Player","Player");
		player.AddComponent<CharacterController>();
		LevelScript ls=Make("Level").AddComponent<LevelScript>();
		ls.Roads=Make("Roads").transform;
		for (int i = 0; i < 40; i++){Make("Road"+i,parent:ls.Roads);}
		ls.startPoint=Points("start",i=>0,-1);
		ls.makers=Points("maker",i=>5+i%16,0);
		ls.finishPoint=Points("finish",i=>0,-2);
		ls.checkpointPrefab=Make("checkpoint","checkpoint");
		ls.hp=Make("hp","hp");
		// Inactive templates are skipped by the tag and type searches, so only copies placed in
		// the level are counted.
		ls.checkpointPrefab.SetActive(false);
		ls.hp.SetActive(false);
		ls.panel=Enumerable.Range(0,5).Select(i=>Make("panel"+i)).ToArray();
		// Only panel 0 starts active.
		for (int i = 1; i < 5; i++){ls.panel[i].SetActive(false);}
		ls.checkpoint=Make("checkpointText").AddComponent<Text>();
		ls.time=Make("timeText").AddComponent<Text>();
		GameObject button=Make("pauseButton");
		button.AddComponent<GUITexture>();
		button.AddComponent<CalculateButtonSize>();
		GameObject animal=Make("animal","animal");
		animal.AddComponent<Animation>();
		AnimalDamage damage=animal.AddComponent<AnimalDamage>();
		damage.damageAnim="attack";
		damage._audio=new AudioClip{name="roar"};
		damage.damageCollision=true;
		// Only the crate has a collider, so RunInto hands the animal a collider for one item and
		// null for the other.
		Make("crate","crashedItem").AddComponent<BoxCollider>();
		Make("wreck","crashedItem");
		ImageBuilder images=Make("promo").AddComponent<ImageBuilder>();
		images.imgs=Enumerable.Range(0,3).Select(i=>Make("image"+i).AddComponent<Image>()).ToArray();
		foreach (Image i in images.imgs){i.gameObject.SetActive(false);}
		images.pub=Enumerable.Range(0,2).Select(p=>new ImageBuilder.publisher{Name="publisher"+p,
			ssImage=Enumerable.Range(0,3).Select(s=>new Sprite{name="shot"+p+"."+s}).ToArray()}).ToArray();
		Make("ads").AddComponent<Reklam>();
		PlayerLoop.Send("Awake");
		PlayerLoop.Send("Start");
		// A zero-length frame runs Update once without advancing the clock.
		PlayerLoop.Frame(0);
		return ls;
	}

	/// <summary>
	/// Each second is 50 frames of 0.02 s, so Play(2) runs 100 frames; it stops early once a level
	/// load has been asked for.
	/// </summary>
	public static void Play(float seconds){
		for (int i = 0; i < seconds*50&&Application.asked==null; i++){PlayerLoop.Frame(0.02f);}
	}

	public static void RunInto(GameObject other){
		GameObject animal=Object.FindObjectOfType<AnimalDamage>().gameObject;
		// Both the trigger and the collision message are sent, so whichever of the two handlers
		// the animal has is the one that runs.
		animal.SendMessage("OnTriggerEnter",other.GetComponent<Collider>());
		animal.SendMessage("OnCollisionEnter",new Collision{gameObject=other});
	}

	public static string Status(LevelScript ls){
		ImageBuilder images=Object.FindObjectOfType<ImageBuilder>();
		Image shown=images.imgs.FirstOrDefault(i=>i.gameObject.activeSelf);
		GUITexture button=Object.FindObjectOfType<GUITexture>();
		// With nothing saved yet, this gives 40 false values.
		bool[] hold=PlayerPrefsX.GetBoolArray("LevelHold",false,40);
		return "level "+ls.levelCount+" | checkpoints "+ls.checkpoint.text+" | time "+ls.time.text
			+" | panels "+string.Join(",",Enumerable.Range(0,5).Where(i=>ls.panel[i].activeSelf))
			+(ls.isPause?" | paused":" | playing")+" | ads "+Object.FindObjectOfType<Reklam>().shown
			+" | unlocked "+string.Join(",",Enumerable.Range(0,40).Where(i=>hold[i]))
			+" | image "+(shown!=null?Array.IndexOf(images.imgs,shown)+" "+shown.sprite.name:"none")
			+" | button "+button.pixelInset.x+","+button.pixelInset.y+" "+button.pixelInset.width+(button.enabled?" on":" off")
			+" | controller "+(GameObject.FindWithTag("Player").GetComponent<CharacterController>().enabled?"on":"off");
	}

	static void Main(){
		LevelScript ls=Build();
		string line;
		while((line=Console.ReadLine())!=null){
			// Empty entries are dropped, so repeated spaces are harmless and a blank line does
			// nothing.
			string[] w=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
			if(w.Length==0){continue;}
			// A number plays that many seconds, "checkpoint" takes the first active checkpoint and
			// lowers the count, "setGame p s" passes two integers, and any other word is sent as a
			// message to every active object.
			if(float.TryParse(w[0],out float seconds)){Play(seconds);}
			else if(w[0]=="checkpoint"){GameObject c=GameObject.FindWithTag("checkpoint");if(c){c.SetActive(false);ls.checkpointCount--;}}
			else if(w[0]=="animal"){RunInto(GameObject.FindWithTag("Player"));}
			else if(w[0]=="setGame"){Object.FindObjectOfType<ImageBuilder>().setGame(int.Parse(w[1]),int.Parse(w[2]));}
			else{PlayerLoop.Send(w[0]);}
			// A request for level "0" ends the run instead of rebuilding.
			if(Application.asked=="0"){
				Console.WriteLine("main menu loaded");
				return;
			}
			// Any other load has already cleared the scene, so a fresh level is built before the
			// status is printed.
			if(Application.asked!=null){ls=Build();}
			Console.WriteLine(Status(ls));
		}
	}
}
