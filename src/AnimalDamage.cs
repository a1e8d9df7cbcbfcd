/*
 * Plays the damage animation when an object tagged Player touches this object, by trigger and/or
 * by collision as the two toggles select, and on trigger contact also plays the optional sound
 * clip at this position.
 */
using UnityEngine;

public class AnimalDamage : MonoBehaviour {

	public bool damageCollision;
		public AudioClip _audio;
	public bool damageTrigger=true;
	public string damageAnim=string.Empty;
			[Range(5,20)]
	public float damage=6;
	public bool isDamage;
	float damageTime=2f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isDamage){
			// The flag is cleared on the first frame after the timer goes negative, so it stays
			// set for about two seconds before the timer is reset for the next use.
			if(damageTime>=0){
				damageTime-=Time.deltaTime;
			}
			else{
				isDamage=false;
				damageTime=2f;
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if(damageTrigger&&other.tag=="Player"){
			if(GetComponent<Animation>()){
				GetComponent<Animation>().Play(damageAnim);
			}
			if(_audio){
				AudioSource.PlayClipAtPoint(_audio,transform.position);
			}
		}
	}
void OnCollisionEnter(Collision collision){
		if(damageCollision&&collision.gameObject.tag=="Player"){
			print("collisiyon damage");
			if(GetComponent<Animation>()){
				GetComponent<Animation>().Play(damageAnim);
			}
		}
	}
}
