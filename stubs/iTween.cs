// Stand-in for the iTween asset-store script: ValueTo drives "from" to "to" over "time" (linear,
// whatever the ease) and sends "onupdate" with each value and "oncomplete" at the end to the
// object; the camera fade keeps one fade object and its alpha.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInElastic }

    /// <summary>The fade object that CameraFadeAdd made, null when there is none.</summary>
    public static GameObject cameraFade;
    Hashtable args;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i < args.Length - 1; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    static float Number(Hashtable args, string key) => Convert.ToSingle(args[key]);

    public static void ValueTo(GameObject target, Hashtable args) => target.AddComponent<iTween>().args = args;

    void Update()
    {
        elapsed += Time.deltaTime;
        float time = Number(args, "time"), from = Number(args, "from");
        float value = from + (Number(args, "to") - from) * Mathf.Clamp01(time <= 0 ? 1 : elapsed / time);
        if (args["onupdate"] is string onupdate) gameObject.SendMessage(onupdate, value);
        if (elapsed < time) return;
        enabled = false;
        if (args["oncomplete"] is string oncomplete) gameObject.SendMessage(oncomplete);
    }

    public static void CameraFadeAdd()
    {
        cameraFade = new GameObject("iTween Camera Fade");
        cameraFade.AddComponent<CameraFade>();
    }

    /// <summary>Fades in from this alpha to clear over time seconds.</summary>
    public static void CameraFadeFrom(float amount, float time)
    {
        cameraFade.GetComponent<CameraFade>().alpha = amount;
        ValueTo(cameraFade, Hash("from", amount, "to", 0, "time", time, "onupdate", "SetAlpha"));
    }

    public static void CameraFadeDestroy()
    {
        if (cameraFade != null) cameraFade.SetActive(false);
        cameraFade = null;
    }
}

/// <summary>The alpha of iTween's camera fade.</summary>
public class CameraFade : MonoBehaviour
{
    public float alpha;
    void SetAlpha(float value) => alpha = value;
}
