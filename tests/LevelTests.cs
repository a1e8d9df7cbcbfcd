/*
 * Checks the level's scripts by building the scene through Host, usually after saving a level
 * number, then running frames with Host.Play and asserting on objects, texts, saved prefs and log
 * output. Every test shares the static scene, PlayerPrefs, clock and random generator, which is
 * why parallel runs are turned off at assembly level. Random-dependent checks seed the generator
 * first and repeat over several seeds. Mode searches seeds until the level picks the wanted ad
 * mode.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object=UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class LevelTests {
	static LevelScript Level(int n){
		// Saved before Build, so the level number is already there when Awake and Start run.
		PlayerPrefs.SetInt("levelCount",n);
		return Host.Build();
	}

	static LevelScript Mode(int adMode){
		// The seed is reset before each build, so the level returned is the one built from the
		// first seed, counting up from 0, that gives the wanted mode.
		for (int seed = 0; ; seed++){
			UnityEngine.Random.InitState(seed);
			LevelScript ls=Host.Build();
			if(ls.reklamCikacakAlan==adMode){return ls;}
		}
	}

	[Fact]
	public void SetUpPlacesTheSavedLevel(){
		LevelScript ls=Level(12);
		Assert.Equal(new[]{12},Enumerable.Range(0,40).Where(i=>ls.Roads.GetChild(i).gameObject.activeSelf));
		// The expected start index is 39 minus the level, so level 12 uses startPoint[27].
		Assert.Equal(ls.startPoint[27].position,GameObject.FindWithTag("Player").transform.position);
		Assert.Equal("0/"+ls.checkpointCount,ls.checkpoint.text);
		// The inactive hp template does not count, because tag searches skip inactive objects.
		Assert.InRange(GameObject.FindGameObjectsWithTag("hp").Length,1,4);
		GameObject[] items=GameObject.FindGameObjectsWithTag("crashedItem");
		// items[0] is the crate, which comes first in scene order and is the only one with a
		// collider.
		Assert.Equal(200,items[0].GetComponent<Rigidbody>().mass);
		Assert.Null(items[1].GetComponent<Rigidbody>());
	}

	[Fact]
	public void CountdownAndHud(){
		LevelScript ls=Level(3);
		float start=ls.levelTime;
		Host.Play(2);
		// 100 frames of 0.02 s, with 0.1 s of slack for float rounding.
		Assert.InRange(ls.levelTime,start-2.1f,start-1.9f);
		// Whole seconds as minutes and seconds, so 75.4 shows as "01:15".
		Assert.Equal(TimeSpan.FromSeconds((int)ls.levelTime).ToString(@"mm\:ss"),ls.time.text);
		ls.checkpointCount--;
		Host.Play(0.1f);
		Assert.Equal("1/"+ls.startCheckPoint,ls.checkpoint.text);
		ls.pauseGame();
		float paused=ls.levelTime;
		Host.Play(2);
		Assert.Equal(paused,ls.levelTime);
	}

	[Fact]
	public void WinShowsPanelAndUnlocksNextLevel(){
		LevelScript ls=Level(5);
		// Draining every checkpoint should win: panel 1 appears and level 6, the one after 5, is
		// unlocked.
		while(ls.checkpointCount>0){ls.checkpointCount--;}
		Host.Play(0.1f);
		Assert.True(ls.panel[1].activeSelf);
		Assert.False(ls.panel[0].activeSelf);
		Assert.True(PlayerPrefsX.GetBoolArray("LevelHold",false,40)[6]);
	}

	[Fact]
	public void LoseWhenTimeRunsOut(){
		LevelScript ls=Level(5);
		Host.Play(ls.levelTime+1);
		Assert.True(ls.panel[2].activeSelf);
		Assert.False(ls.panel[1].activeSelf);
	}

	[Fact]
	public void Buttons(){
		LevelScript ls=Level(7);
		ls.pauseGame();
		Assert.True(ls.isPause&&ls.panel[3].activeSelf);
		ls.restartButton();
		Assert.True(ls.panel[4].activeSelf&&!ls.panel[3].activeSelf);
		ls.resumeButon();
		Assert.False(ls.isPause);
		Assert.Equal(new[]{true,false,false,false,false},ls.panel.Select(p=>p.activeSelf));
		ls.nextLevel();
		Assert.Equal(8,PlayerPrefs.GetInt("levelCount",0));
		Assert.Equal(Application.loadedLevelName,Application.asked);
		Level(39).nextLevel();
		Assert.Equal("0",Application.asked);
		// Twenty seeds cover the random choices made during each build and the two seconds after
		// it.
		for (int seed = 0; seed < 20; seed++){
			UnityEngine.Random.InitState(seed);
			Level(7).HomeButton();
			Host.Play(2);
			Assert.Equal("0",Application.asked);
		}
	}

	[Fact]
	public void PauseButtonSizeAndHiding(){
		LevelScript ls=Level(2);
		Rect r=Object.FindObjectOfType<GUITexture>().pixelInset;
		// On the stub's 1920-wide screen the expected x is 1920 - 200 - 10.
		Assert.Equal(new[]{1710,10,200,200},new[]{r.x,r.y,r.width,r.height}.Select(v=>(int)Math.Round(v)));
		ls.pauseGame();
		Host.Play(0.1f);
		Assert.False(Object.FindObjectOfType<GUITexture>().enabled);
		Assert.False(GameObject.FindWithTag("Player").GetComponent<CharacterController>().enabled);
	}

	[Fact]
	public void PromoImages(){
		Host.Build();
		ImageBuilder ib=Object.FindObjectOfType<ImageBuilder>();
		Sprite[] sprites=ib.pub[1].ssImage;
		Sprite[] before=sprites.ToArray();
		// The seed fixes the shuffle, so the same array comes back holding the same sprites in a
		// new order.
		UnityEngine.Random.InitState(2);
		ib.setGame(1,0);
		Assert.Same(sprites,ib.pub[1].ssImage);
		Assert.NotEqual(before,sprites);
		Assert.Equal(before.OrderBy(s=>s.name),sprites.OrderBy(s=>s.name));
		bool[] seen=new bool[ib.imgs.Length];
		// Over 100 builds at most one image shows at a time, always with a sprite from publisher
		// 1, and every slot is used at least once.
		for (int i = 0; i < 100; i++){
			ib.buildImage();
			Image[] shown=ib.imgs.Where(m=>m.gameObject.activeSelf).ToArray();
			Assert.InRange(shown.Length,0,1);
			foreach (Image m in shown){
				Assert.Contains(m.sprite,sprites);
				seen[Array.IndexOf(ib.imgs,m)]=true;
			}
		}
		Assert.All(seen,Assert.True);
	}

	[Fact]
	public void AnimalHurtsOnlyThePlayer(){
		Host.Build();
		// Debug.Log writes to standard error, so the messages are captured there.
		TextWriter err=Console.Error;
		StringWriter log=new StringWriter();
		Console.SetError(log);
		Host.RunInto(GameObject.FindWithTag("Player"));
		Assert.Contains("animal plays attack",log.ToString());
		Assert.Contains("sound roar",log.ToString());
		log.GetStringBuilder().Clear();
		Host.RunInto(GameObject.FindWithTag("crashedItem"));
		Console.SetError(err);
		Assert.Equal("",log.ToString());
		AnimalDamage animal=Object.FindObjectOfType<AnimalDamage>();
		animal.isDamage=true;
		// The flag is expected to survive 1.8 s and be cleared by 2.2 s.
		Host.Play(1.8f);
		Assert.True(animal.isDamage);
		Host.Play(0.4f);
		Assert.False(animal.isDamage);
	}

	[Fact]
	public void AdComesWithinTenSecondsInModeZero(){
		Mode(0);
		Host.Play(10);
		Assert.Equal(1,Object.FindObjectOfType<Reklam>().shown);
	}

	[Fact]
	public void TimedAdWaitsForReklamTime(){
		LevelScript ls=Mode(2);
		// With reklamTime set 5 s below the time left, no ad comes after 4 s but one has come by 6
		// s.
		ls.reklamTime=ls.levelTime-5;
		ls.reklamCikti=false;
		Host.Play(4);
		Assert.Equal(0,Object.FindObjectOfType<Reklam>().shown);
		Host.Play(2);
		Assert.Equal(1,Object.FindObjectOfType<Reklam>().shown);
		ls=Mode(1);
		Host.Play(ls.levelTime-1);
		Assert.Equal(0,Object.FindObjectOfType<Reklam>().shown);
	}

	[Fact]
	public void CheckpointsKeepOffTheLastTwoMakers(){
		// Each level uses makers[39 - level], so 34, 35, 38 and 24 give makers with 10, 9, 6 and
		// 20 children.
		foreach (int level in new[]{34,35,38,24}){
			for (int seed = 0; seed < 5; seed++){
				UnityEngine.Random.InitState(seed);
				LevelScript ls=Level(level);
				Transform maker=ls.makers[39-level];
				GameObject[] placed=GameObject.FindGameObjectsWithTag("checkpoint");
				Assert.Equal("0/"+placed.Length,ls.checkpoint.text);
				// The expected positions are the local positions of the maker's last two children,
				// which is how the test compares them.
				Assert.DoesNotContain(placed,c=>c.transform.position==maker.GetChild(maker.childCount-1).localPosition
					||c.transform.position==maker.GetChild(maker.childCount-2).localPosition);
			}
		}
	}
}
