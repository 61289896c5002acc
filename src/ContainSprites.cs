using UnityEngine;
using System.Linq;

/// <summary>
/// Every skin's animation frames, named "skin_frame" (e.g. "blue_0" to "blue_4").
/// </summary>
public class ContainSprites : MonoBehaviour {

    public Sprite[] sprites;

    public Sprite[] spriteByName(string skinName) {
        return sprites.Where(s => s.name.StartsWith(skinName + "_")).ToArray();
    }
}
