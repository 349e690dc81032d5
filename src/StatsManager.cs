/*
 * Loads the stats JSON resource into a static node, spawns one stat prefab per entry under a
 * UIGrid, then fades the panel in. Each frame it shows or hides the scroll arrows from the grid
 * parent's vertical position, and Escape destroys the panel.
 */
using UnityEngine;
using Facebook.MiniJSON;
using SimpleJSON;
public class StatsManager : MonoBehaviour {
	TrophyPanelController controller;

	/*JSON*/
	public static JSONNode statJSON;

	
	public GameObject statPrefab;
	
	public UIGrid grid;
	
	public GameObject topArrow;
	public GameObject botArrow;
	// Use this for initialization
	void Start () {
		controller = FindObjectOfType(typeof(TrophyPanelController)) as TrophyPanelController;
		
		TextAsset statsAsset = (TextAsset)Resources.Load("Data/stats",typeof(TextAsset));
		statJSON = JSON.Parse(statsAsset.text);
		Init ();
			
		Invoke ("FadeIn", 0.3f);
	}
	
	void FadeIn(){
		TweenAlpha.Begin (gameObject, 0.2f, 1f);	
	}
	
	// Update is called once per frame
	void Update () {
		// The bottom arrow hides at 650 or more, the top arrow at 0 or below.
		if (this.grid.transform.parent.transform.localPosition.y >= 650f) {
			this.botArrow.SetActive(false);	
		} else {
			this.botArrow.SetActive(true);	
		}
		
		if (this.grid.transform.parent.transform.localPosition.y <= 000f) {
			this.topArrow.SetActive(false);	
		} else {
			this.topArrow.SetActive(true);	
		}
	
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ClosePressed();		
		}
		
	}
	
	void Init () {
		for (int i = 0; i < statJSON ["data"] ["stats"].Count; i++) {		
			GameObject pack = (GameObject)Instantiate(statPrefab);
			pack.transform.parent = this.grid.transform;
			
			pack.transform.localScale = Vector3.one;
			pack.transform.localPosition = Vector3.zero;
			
			// Each copy gets its index i into the stats array.
			pack.GetComponent<StatObjectManager>().Init(i);

		}
		this.grid.Reposition ();
	}
	
	public void ClosePressed () {
		Destroy (gameObject);	
	}
}
