using UnityEngine;
using System;
using UnityEngine.UI;
public class ImageBuilder : MonoBehaviour {

	public int pubIndex;
	public int gameIndex;
	public Image[] imgs;
		public publisher[] pub;
	
	[Space(2)]
	public Transform[] levelsPoint;
	
		// Use this for initialization
		void Start () {
			pubIndex=0;
			gameIndex=0;
		}

		public void reshuffle(Sprite[] _img)
 {
     // Knuth shuffle algorithm
     for (int t = 0; t < _img.Length; t++ )
     {
         Sprite tmp = _img[t];
         // Range(t, Length) with an int upper bound excludes Length, so r stays within the array
         // and each slot swaps with itself or a later one.
         int r = UnityEngine.Random.Range(t, _img.Length);
         _img[t] = _img[r];
         _img[r] = tmp;
     }
 }
 public void setGame(int _pub,int game){
	 pubIndex=_pub;
	 gameIndex=game;
	 	// Shuffles the chosen publisher's sprites in place, so every holder of that array sees the
	 	// new order.
	 	reshuffle(pub[_pub].ssImage);
 }

 public void buildImage(){
	 
// Values from -8 to -1 leave every image hidden, so most calls with few images show nothing; 0 and
// up show that image.
int rand=UnityEngine.Random.Range(-8,imgs.Length);
	 for (int i = 0; i < imgs.Length; i++)
	 {
		 imgs[i].gameObject.SetActive(false);
	 }
if(rand>=0){

		 imgs[rand].gameObject.SetActive(true);
		 imgs[rand].sprite=pub[pubIndex].ssImage[UnityEngine.Random.Range(0,pub[pubIndex].ssImage.Length)];
}

 }
		  [Serializable]
 public class publisher{
	 public string Name;
	 public Sprite[] ssImage;
 }
}
