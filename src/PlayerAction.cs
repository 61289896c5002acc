using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's own state: lives, aim, items and the shot with its reload. It takes its name, lives
/// and whether it is computer-controlled from the instantiation data that SpawnPlayer writes.
/// </summary>
public class PlayerAction : Photon.MonoBehaviour {

    public bool isIa;
    public bool isOwner;
    public bool isVisibleToScreen;
    public bool haveLanceflamme;
    public int nbrLife;
    public Vector2 dir;
    public string[] item = new string[3];
    public Button buttonShoot;
    public Transform eatTransform;
    public float reloadTime;
    public float reload;

    void Awake() {
        // Layout written by SpawnPlayer: name, skin, lives, and whether it is computer-controlled.
        object[] data = photonView.instantiationData;
        name = (string)data[0];
        nbrLife = (int)data[2];
        isIa = (bool)data[3];
        transform.parent = GameObject.Find("spawnPlayer").transform;
    }

    void Update() {
        reload -= Time.deltaTime;
        if (isOwner) {
            buttonShoot.interactable = reload <= 0;
        }
        Vector3 view = Camera.main.WorldToViewportPoint(transform.position);
        isVisibleToScreen = view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1;
    }

    /// <summary>
    /// Fires a projectile along dir from just in front of the player, once the reload is over.
    /// </summary>
    public void shoot() {
        if (reload > 0) {
            return;
        }
        Vector2 direction = dir.normalized;
        Transform eat = Instantiate(eatTransform, (Vector2)transform.position + direction * 1.5f, Quaternion.identity);
        eat.GetComponent<Eat>().isProjectile = true;
        eat.GetComponent<Eat>().direction = direction;
        reload = reloadTime;
    }

    public void restartRespawn() {
        item = new string[3];
        reload = reloadTime;
    }

    /// <summary>
    /// A projectile costs one life. A human is hidden and its owner counts down to the respawn; the
    /// master client sends an opponent back, or destroys it when it has no life left.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag != "eat" || !other.GetComponent<Eat>().isProjectile) {
            return;
        }
        Destroy(other.gameObject);
        nbrLife--;
        SpawnPlayer spawn = transform.parent.GetComponent<SpawnPlayer>();
        if (!isIa) {
            gameObject.SetActive(false);
            if (isOwner && nbrLife > 0) {
                spawn.respawninTime(3, nbrLife);
            }
        }
        else if (PhotonNetwork.isMasterClient && nbrLife > 0) {
            spawn.respawnIa(name);
        }
        else if (PhotonNetwork.isMasterClient) {
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
