/*
 * Scatters nbr wall copies at random whole-number points from -40 to 39 on each axis, each with a
 * random rotation. Any point that ScriptShare reports inside a collider is discarded and retried,
 * and each new wall is parented under this object.
 */
using UnityEngine;

public class SpawnWall : MonoBehaviour {
    public Transform wallSpawnTransform;
    public int nbr;
    ScriptShare _s;
    // Use this for initialization
    void Start() {
        _s = GameObject.Find("script").GetComponent<ScriptShare>();
        doSpawn();
    }



    void doSpawn() {
        for (int i = 0; i < nbr; i++) {
            Vector2 pos = new Vector2(Random.Range(-40, 40), Random.Range(-40, 40));
            if (_s.isInCollider(pos)) {
                i--;
            }
            else {
                Quaternion rot = Quaternion.Euler(0, 0, Random.Range(0, 360));
                Transform w = Instantiate(wallSpawnTransform, pos, rot);
                w.parent = this.transform;
            }
        }
    }

}
