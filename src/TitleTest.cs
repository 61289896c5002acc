using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a test HUD text "hello" above this object.
/// </summary>
public class TitleTest : Photon.MonoBehaviour {

    public void buttontest() {
        string content = "hello";
        HUDTextInfo info = new HUDTextInfo(transform, content);//Pass in a HUDTextInfo object with your text.
        // Integer Range picks a size of 10, 11 or 12.
        info.Size = Random.Range(10, 13);
        bl_UHTUtils.GetHUDText.NewText(info);//Send this HUDText to HUDTextManager to initialize.
    }
}
