/*
 * Blinks the widget by toggling its enabled flag in a coroutine; calling blink again restarts the
 * blink.
 */
using UnityEngine;
using System.Collections;

/// <summary>Blinks its widget a few times.</summary>
public class UIBlink : MonoBehaviour
{
    public void blink()
    {
        StopCoroutine("blinking");
        StartCoroutine("blinking");
    }

    private IEnumerator blinking()
    {
        UIWidget tWidget = GetComponent<UIWidget>();
        for (int i = 0; i < 6; i++)
        {
            // i runs from 0 to 5, so the widget goes off and on three times, 0.1 s apart, and ends
            // enabled. Without a UIWidget it only waits.
            if (tWidget != null) tWidget.enabled = i % 2 == 1;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
