/*
 * Shows a label with a punch-scale pop, cycles its color through a fixed palette, then blows it up
 * and fades it out. Each enable hides the label and its first child, clears leftover tweens, and
 * after 0.5 s Delay shows them and starts the changeColor loop plus a Hide call 1 s later. The
 * shared hide flag ends the loop: changeColor checks it before and after each wait, so once Hide
 * runs no new color tween starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FontColorChange : MonoBehaviour
{
    public UILabel sprite;
    private Color[] colors;
    private int count;
    private bool hide;

    private void OnEnable()
    {
        sprite.alpha = 0f;
        sprite.transform.GetChild(0).GetComponent<UILabel>().alpha = 0f;

        iTween.Stop(gameObject);

        // Color and alpha tweens from an earlier showing stay on the object as components;
        // removing them keeps them from fighting the new animation.
        UITweener[] tweeners = gameObject.GetComponents<UITweener>();
        foreach (UITweener delTweener in tweeners)
        {
            Destroy(delTweener);
        }

        Invoke("Delay", 0.5f);
    }

    private void Delay()
    {
        colors = new Color[10];
        colors[0] = new Color(0, (108 / 255f), (168 / 255f));
        colors[1] = new Color((32 / 255f), (150 / 255f), (85 / 255f));
        colors[2] = new Color((95 / 255f), (72 / 255f), (147 / 255f));
        colors[3] = new Color((212 / 255f), (183 / 255f), (41 / 255f));
        colors[4] = new Color((224 / 255f), (134 / 255f), (26 / 255f));
        colors[5] = new Color((217 / 255f), (70 / 255f), (56 / 255f));
        colors[6] = new Color((218 / 255f), (104 / 255f), (157 / 255f));

        sprite.color = colors[0];
        sprite.alpha = 1f;
        sprite.transform.GetChild(0).GetComponent<UILabel>().alpha = 1f;

        gameObject.transform.localScale = new Vector3(1, 1, 1);
        hide = false;

        iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1.5f, 1.5f, 1.5f), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));

        // A coroutine cannot be started on an inactive object, so the loop and Hide are only
        // scheduled while it is still active.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(changeColor());

            Invoke("Hide", 1f);
        }
    }

    IEnumerator changeColor()
    {
        if (hide)
        {
            yield break;
        }

        // count wraps at 7, so targets run 1 to 6 and then 0; count is not reset on enable, so a
        // new showing resumes where the last one left off.
        count++;

        if (count == 7)
        {
            count = 0;
        }

        yield return new WaitForSeconds(0.2f);

        if (hide)
        {
            yield break;
        }

        TweenColor.Begin(sprite.gameObject, 0.2f, colors[count]);

        // Each pass waits 0.2 s, starts a 0.2 s tween and restarts itself, giving one color step
        // every 0.2 s.
        StartCoroutine(changeColor());
    }

    private void Hide()
    {
        hide = true;

        UITweener[] tweeners = gameObject.GetComponents<UITweener>();
        foreach (UITweener delTweener in tweeners)
        {
            Destroy(delTweener);
        }

        var uitweeners = transform.GetChild(0).gameObject.GetComponents<UITweener>();
        foreach (UITweener delTweener in uitweeners)
        {
            Destroy(delTweener);
        }

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(10, 10, 10), "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));
        TweenAlpha.Begin(gameObject, 0.4f, 0f);
        TweenAlpha.Begin(transform.GetChild(0).gameObject, 0.4f, 0f);
    }
}
