// Stands in for the bought HUD text asset (HUDTextInfo, bl_UHTUtils): there is no renderer, so the
// scene's HUD text component keeps the texts it shows and logs each one.
using System.Collections.Generic;
using UnityEngine;

public class HUDTextInfo {
    public Transform target;
    public string text;
    public int Size;

    public HUDTextInfo(Transform target, string text) {
        this.target = target;
        this.text = text;
    }
}

public class bl_HUDText : MonoBehaviour {
    public List<HUDTextInfo> texts = new List<HUDTextInfo>();

    public void NewText(HUDTextInfo info) {
        texts.Add(info);
        Debug.Log("HUD text \"" + info.text + "\" size " + info.Size + " over " + info.target.name);
    }
}

public static class bl_UHTUtils {
    public static bl_HUDText GetHUDText => Object.FindObjectOfType<bl_HUDText>();
}
