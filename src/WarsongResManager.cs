/*
 * Singleton holding inspector-assigned textures and sprites grouped by use, which other components
 * read through Instance. Awake sets Instance and OnDestroy clears it, so it is null before Awake
 * runs and after the component is destroyed.
 */
using UnityEngine;

public class WarsongResManager : MonoBehaviour
{
	public static WarsongResManager Instance;

	public Texture2D[] checkPointTexs;
	public Texture2D[] roleIconTexs;
	public Texture2D[] propsBGTexs;
	public Texture2D[] cardPropsTexs;
	public Texture2D[] cardFragmentTexs;
	public Texture2D[] spTexs;
	public Texture2D[] fightBGTexs;
	public Texture2D[] comboTexs;
	public Texture2D[] openBoxTexs;
	public Texture2D[] roundBtnTexs;
	public Texture2D[] skillTexs;
	public Texture2D[] stateTexs;
	public Texture2D[] otherTexs;
	public Sprite[] bgExits;

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}
}
