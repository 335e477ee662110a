using UnityEngine;

/// <summary>Runs its label's number from one value to another over a time, between prefix and suffix.</summary>
public class NumberRoller : MonoBehaviour
{
    public string prefix = string.Empty;
    public string suffix = string.Empty;

    private int from;
    private int to;
    private float seconds;
    private float passed;
    private bool rolling;

    public void rollNumber(int pFrom, int pTo, float pSeconds)
    {
        from = pFrom;
        to = pTo;
        seconds = pSeconds;
        passed = 0f;
        rolling = true;
    }

    void Update()
    {
        if (!rolling) return;
        passed += Time.deltaTime;
        float tRate = seconds > 0f ? passed / seconds : 1f;
        GetComponent<UILabel>().text = prefix + Mathf.RoundToInt(Mathf.Lerp(from, to, tRate)) + suffix;
        rolling = tRate < 1f;
    }
}
