// Stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts and
// the start call, doing plain work, and PlayerLoop, the host's side of the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		public static implicit operator bool(Object o){return o!=null;}
		/// <summary>
		/// Only the name and tag are copied, with no components or children, and the copy is
		/// active; Unity copies the whole object, keeps the original's active state and adds
		/// "(Clone)" to the name.
		/// </summary>
		public static GameObject Instantiate(GameObject original,Vector3 position,Quaternion rotation){
			GameObject g=new GameObject(original.name,original.tag);
			g.transform.position=position;
			g.transform.rotation=rotation;
			return g;
		}
		public static T FindObjectOfType<T>() where T:Component{
			return GameObject.scene.Where(g=>g.activeSelf).Select(g=>g.GetComponent<T>()).FirstOrDefault(c=>c!=null);
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene=new();
		public string tag;
		public Transform transform;
		public bool activeSelf{get;private set;}=true;
		List<Component> components=new();
		public GameObject(string name,string tag="Untagged"){
			this.name=name;
			this.tag=tag;
			transform=AddComponent<Transform>();
			scene.Add(this);
		}
		public void SetActive(bool value){activeSelf=value;}
		public T AddComponent<T>() where T:Component,new(){
			T c=new T();
			c.gameObject=this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T:Component{return components.OfType<T>().FirstOrDefault();}
		public static GameObject FindWithTag(string tag){return FindGameObjectsWithTag(tag).FirstOrDefault();}
		public static GameObject[] FindGameObjectsWithTag(string tag){
			return scene.Where(g=>g.activeSelf&&g.tag==tag).ToArray();
		}
		/// <summary>
		/// A method that no component has is silently skipped here, whereas Unity reports an error
		/// for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName,object value=null){
			foreach (Component c in components.ToArray()){
				MethodInfo m=c.GetType().GetMethod(methodName,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
				if(m!=null){m.Invoke(c,m.GetParameters().Length==0?null:new[]{value});}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform{get{return gameObject.transform;}}
		public string tag{get{return gameObject.tag;}}
		public T GetComponent<T>() where T:Component{return gameObject.GetComponent<T>();}
	}

	public class Behaviour : Component {
		public bool enabled=true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message){Debug.Log(message);}
		public void Invoke(string methodName,float time){PlayerLoop.invokes.Add((Time.time+time,this,methodName));}
	}

	public static class PlayerLoop {
		public static List<(float due,MonoBehaviour target,string method)> invokes=new();
		public static void Clear(){
			GameObject.scene.Clear();
			invokes.Clear();
		}
		public static void Send(string message){
			foreach (GameObject g in GameObject.scene.ToArray()){
				if(g.activeSelf&&Application.asked==null){g.SendMessage(message);}
			}
		}
		public static void Frame(float seconds){
			Time.deltaTime=seconds*Time.timeScale;
			Time.time+=Time.deltaTime;
			foreach (var i in invokes.Where(i=>i.due<=Time.time).ToArray()){
				if(invokes.Remove(i)){i.target.gameObject.SendMessage(i.method);}
			}
			Send("Update");
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation;
		List<Transform> children=new();
		/// <summary>
		/// Parent rotation and scale are ignored here; Unity applies both.
		/// </summary>
		public Vector3 position{
			get{return parent?parent.position+localPosition:localPosition;}
			set{localPosition=parent?value+parent.position*-1:value;}
		}
		public Quaternion rotation{get{return localRotation;}set{localRotation=value;}}
		public int childCount{get{return children.Count;}}
		public Transform GetChild(int index){return children[index];}
		/// <summary>
		/// The old parent's child list is left as it is and the local position is not adjusted,
		/// unlike Unity.
		/// </summary>
		public void SetParent(Transform p){
			parent=p;
			p.children.Add(this);
		}
	}

	public record struct Vector3(float x,float y,float z) {
		public static Vector3 up=new Vector3(0,1,0);
		public static Vector3 operator+(Vector3 a,Vector3 b){return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);}
		public static Vector3 operator*(Vector3 a,float f){return new Vector3(a.x*f,a.y*f,a.z*f);}
	}
	public struct Quaternion {}
	public record struct Rect(float x,float y,float width,float height);

	public static class Time {
		public static float deltaTime,time,timeScale=1;
	}

	public static class Random {
		static System.Random r=new System.Random();
		public static void InitState(int seed){r=new System.Random(seed);}
		public static int Range(int min,int max){return r.Next(min,Math.Max(min,max));}
		public static float Range(float min,float max){return min+(float)r.NextDouble()*(max-min);}
	}

	/// <summary>
	/// Values live only in memory for the process and outlast PlayerLoop.Clear; Unity writes them
	/// to disk.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string,object> values=new();
		public static int GetInt(string key,int defaultValue){return values.TryGetValue(key,out object v)?(int)v:defaultValue;}
		public static void SetInt(string key,int value){values[key]=value;}
		public static string GetString(string key,string defaultValue){return values.TryGetValue(key,out object v)?(string)v:defaultValue;}
		public static void SetString(string key,string value){values[key]=value;}
	}

	public static class Screen {
		public static int width=1920,height=1040;
	}

	public static class Application {
		public static string loadedLevelName="Level",asked;
		public static void LoadLevel(int index){LoadLevel(index.ToString());}
		/// <summary>
		/// Nothing is loaded: the scene is cleared and the name recorded, unlike Unity's real scene
		/// load.
		/// </summary>
		public static void LoadLevel(string name){
			PlayerLoop.Clear();
			asked=name;
		}
	}

	public enum KeyCode {Escape}
	public static class Input {
		// No keyboard is attached here.
		public static bool GetKeyDown(KeyCode key){return false;}
	}

	public static class Debug {
		public static void Log(object message){Console.Error.WriteLine(message);}
	}

	public class RangeAttribute : Attribute {public RangeAttribute(float min,float max){}}
	public class SpaceAttribute : Attribute {public SpaceAttribute(float height){}}

	public class Sprite : Object {}
	public class AudioClip : Object {}
	public class GUITexture : Behaviour {public Rect pixelInset;}
	public class Animation : Behaviour {
		public void Play(string animation){Debug.Log(gameObject.name+" plays "+animation);}
	}
	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint(AudioClip clip,Vector3 position){Debug.Log("sound "+clip.name+" at "+position);}
	}
	public class Collider : Behaviour {}
	public class BoxCollider : Collider {}
	public class MeshCollider : Collider {}
	public class CharacterController : Collider {}
	public class Rigidbody : Component {public float mass=1;}
	public class Collision {public GameObject gameObject;}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {public Sprite sprite;}
	public class Text : Behaviour {public string text;}
}

namespace UnityEngine.SceneManagement {}
