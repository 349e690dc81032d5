/*
 * Loads the background prefab for the current level's chapter, parents it under this object, makes
 * its panel fully opaque and sets its local rotation, scale and position.
 */
using UnityEngine;

public class BackgroundLoader : MonoBehaviour
{
    private void Start()
    {
        int chapter = GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName);
        var bg = (GameObject)Instantiate(Resources.Load("Prefabs/BGs/CH" + chapter + "Panel"));
        // Parenting first makes the local values set below relative to this object.
        bg.transform.parent = transform;
        bg.GetComponent<UIPanel>().alpha = 1;
        if (chapter == 2)
        {
            bg.transform.localRotation = Quaternion.Euler(0, 0, 12);
            bg.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            bg.transform.localRotation = Quaternion.Euler(0, 0, 0);
            bg.transform.localScale = Vector3.one;
        }
        bg.transform.localPosition = Vector3.zero;
    }
}
