// Replacement for the outside PlayerPrefsX helper, which no registry serves: keeps a bool array in
// PlayerPrefs as a string of 0s and 1s and reads it back.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX {
	public static bool[] GetBoolArray(string key,bool defaultValue,int defaultSize){
		string s=PlayerPrefs.GetString(key,null);
		return s==null?Enumerable.Repeat(defaultValue,defaultSize).ToArray():s.Select(c=>c=='1').ToArray();
	}
	public static bool SetBoolArray(string key,bool[] array){
		PlayerPrefs.SetString(key,string.Concat(array.Select(b=>b?'1':'0')));
		return true;
	}
}
