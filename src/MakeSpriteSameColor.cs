using UnityEngine;

/// <summary>
/// Mirrors another sprite's colour each frame. It does nothing while either sprite is missing.
/// </summary>
public class MakeSpriteSameColor : MonoBehaviour {

	public UISprite colorFromThisObject;
	UISprite thisSprite;
	
	// Use this for initialization
	void Start () {
		thisSprite = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(thisSprite != null && colorFromThisObject != null && gameObject.activeInHierarchy)
		{
			thisSprite.color = colorFromThisObject.color;
		}
	}
}
