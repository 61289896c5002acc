/*
 * Moves, turns and animates a networked player sprite with Photon. Update takes one of three
 * paths: copies owned by another client slide between positions received in OnPhotonSerializeView,
 * the local human player steers with the on-screen joystick, and AI players are driven by the
 * master client along pathIa. OnPhotonSerializeView writes position, direction and animation rate,
 * and on receipt stores the interpolation state that Update reads each frame. animatePersonnage
 * walks the skin sprites forward and back and plays a step sound at each turn.
 */
using UnityEngine;
using System.Collections.Generic;
using NesScripts.Controls.PathFind;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PlayerAction))]
public class MovePlayer : Photon.MonoBehaviour
{
	public AudioClip stepSound;
	public Sprite[] spriteList;
	public float frameAnim;
	public float frameAnimInNetwork;
	public float frameAnimMax;
	public float speedMin;
	public float speedMax;
	public float speedRatio;
	public Vector2 dir;
	public Vector2 dirInNetwork;
	public bool haveInput;
	private Quaternion correctPlayerHeadRot;
	public Vector2 targetIa = Vector2.zero;
	public double currentTime = 0;
	public double currentPacketTime = 0;
	public double lastPacketTime = 0;
	public double timeToReachGoal = 0;
	public Vector2 realPosition = Vector2.zero;
	public Vector2 positionAtLastPacket = Vector2.zero;

	SpriteRenderer spriteRenderer;
	[HideInInspector]
	public ScriptShare _sc;
	float timeAnim = 0f;
	int spriteIndex = 0;
	private bool animUp = true;
	private AudioSource source;
	PlayerAction pa;
	Ia ia;
	public Transform m_mesh;
	public List<Point> pathIa;
	ContainSprites containSprites;
	Sprite[] spriteSkins;

	void Awake()
	{
		source = GetComponent<AudioSource>();
		pa = GetComponent<PlayerAction>();
	}

	void Start()
	{
		var data = photonView.instantiationData;

		containSprites = GameObject.Find("persistantGameObject").GetComponent<ContainSprites>();
		// instantiationData[1] must be a string naming the skin; the walk cycle uses indices 0 to
		// 4, so the returned array needs at least five sprites.
		spriteSkins = containSprites.spriteByName((string)data[1]);

		speedRatio = 1;
		m_mesh = transform.Find("mesh");
		_sc = GameObject.Find("script").GetComponent<ScriptShare>();
		spriteRenderer = m_mesh.GetComponent<SpriteRenderer>();

		spriteRenderer.sprite = spriteSkins[0];
		frameAnim = 0f;

		if (pa.isIa)
		{
			// AI players start at full animation rate because moveIa never changes frameAnim.
			frameAnim = frameAnimMax;
			ia = GetComponent<Ia>();
		}
	}

	void Update()
	{
		if (!photonView.isMine)
		{
			// The gap between the last two packet timestamps sets how long each slide lasts. With
			// packets 0.1 s apart and 0.05 s elapsed, t is 0.5 and the sprite sits halfway.
			// Vector2.Lerp clamps t at 1, so it then waits at realPosition.
			timeToReachGoal = currentPacketTime - lastPacketTime;
			currentTime += Time.deltaTime;
			transform.position = Vector2.Lerp(positionAtLastPacket, realPosition, (float)(currentTime / timeToReachGoal));
			frameAnim = frameAnimInNetwork;
			moveHead();
			if (pa.isVisibleToScreen)
			{
				animatePersonnage();
			}
		}
		else if (haveInput && (photonView.isMine && !pa.isIa))
		{
			moveJoystick();
			moveHead();
			animatePersonnage();
		}
		else if (pa.isIa && PhotonNetwork.isMasterClient)
		{
			moveIa();
		}
	}

	void moveIa()
	{
		if (pathIa == null)
		{
			return;
		}
		// Heads for the first waypoint, or for targetIa once the path is empty.
		Vector2 position = pathIa.Count > 0 ? new Vector2(pathIa[0].x, pathIa[0].y) : targetIa;
		Vector2 direction = (position - (Vector2)transform.position).normalized;

		if (direction != Vector2.zero)
		{
			dir = direction;
		}

		// An enemy within 8 units overrides facing and drops any eat target, and the AI shoots
		// when canHitEnnemy allows.
		if (ia.ennemytarget != null && Vector2.Distance(transform.position, ia.ennemytarget.position) < 8)
		{
			ia.eatTarget = null;
			dir = (ia.ennemytarget.position - transform.position).normalized;
			pa.dir = dir;

			if (ia.canHitEnnemy())
			{
				pa.shoot();
				ia.useItem(true);
			}
		}

		pa.dir = dir;
		// Forward movement pauses while an enemy is within 2 units, so the AI holds position and
		// keeps turning to face it.
		if (!ia.ennemytarget || (ia.ennemytarget && Vector2.Distance(transform.position, ia.ennemytarget.position) > 2))
		{
			transform.position = Vector2.MoveTowards(transform.position, position, Time.deltaTime * speedMax * speedRatio);
		}

		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		m_mesh.rotation = Quaternion.Slerp(m_mesh.rotation, Quaternion.AngleAxis(angle, Vector3.forward), Time.deltaTime * 4.5f);

		if (pa.isVisibleToScreen)
		{
			animatePersonnage();
		}

		// Exact equality can hold because MoveTowards lands exactly on the target when the step
		// exceeds the remaining distance. Each reached waypoint is dropped. Once the final target
		// is reached, clearing pathIa makes later calls return early.
		if ((pathIa != null && position == (Vector2)transform.position) && pathIa.Count > 0)
		{
			pathIa.RemoveAt(0);
		}
		else if (position == (Vector2)transform.position)
		{
			ia.eatTarget = null;
			targetIa = Vector2.zero;
			pathIa = null;
		}
	}

	void moveHead()
	{
		if (!photonView.isMine)
		{
			dir = dirInNetwork;
		}
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		// A slerp factor of deltaTime * 4.5 eases the mesh toward dir over several frames instead
		// of snapping.
		m_mesh.rotation = Quaternion.Slerp(m_mesh.rotation, Quaternion.AngleAxis(angle, Vector3.forward), Time.deltaTime * 4.5f);
	}

	void animatePersonnage()
	{
		// With frameAnim at 0 the threshold is infinite, so the animation stays on its current
		// frame.
		if (timeAnim >= (1f / frameAnim))
		{
			// Indices run 0,1,2,3,4,3,2,1,0,1…, and direction flips with a step sound at 4 and at
			// 0.
			if ((spriteIndex == 4 && animUp) || (spriteIndex == 0 && !animUp))
			{
				source.PlayOneShot(stepSound, 0.6f);
				animUp = !animUp;
			}
			spriteRenderer.sprite = spriteSkins[spriteIndex];
			if (animUp)
			{
				spriteIndex++;
			}
			else
			{
				spriteIndex--;
			}
			timeAnim = 0f;
		}
		timeAnim += Time.deltaTime;
	}

	void moveMouse()
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		float distance = Vector2.Distance(mousePos, transform.position);

		// Within 3 units, speed and animation rate scale with distance: at 1.5 units both are half
		// their maximum.
		float speed = distance < 3 ? speedMax / (3 / distance) : speedMax;
		frameAnim = distance < 3 ? frameAnimMax / (3 / distance) : frameAnimMax;

		Vector2 direction = ((Vector2)mousePos - (Vector2)transform.position).normalized;
		if (direction != Vector2.zero)
		{
			dir = direction;
		}

		// Motion follows the mesh's current facing, not the cursor, so the player curves while the
		// mesh turns.
		transform.position = Vector2.Lerp(transform.position, (Vector2)transform.position + (Vector2)m_mesh.right, Time.deltaTime * speed * speedRatio);
	}

	void moveJoystick()
	{
		Vector2 joystickPos = new Vector2(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
		float distance = Vector2.Distance(Vector2.zero, joystickPos);

		// Speed scales with stick deflection: at 0.5 it is half of speedMax. At 0 it becomes 0,
		// which also pauses the animation.
		float speed = distance < 1 ? speedMax / (1 / distance) : speedMax;
		frameAnim = distance < 1 ? frameAnimMax / (1 / distance) : frameAnimMax;

		Vector2 direction = joystickPos.normalized;
		if (direction != Vector2.zero)
		{
			dir = direction;
		}

		transform.position = Vector2.Lerp(transform.position, (Vector2)transform.position + (Vector2)m_mesh.right, Time.deltaTime * speed * speedRatio);
	}

	void shootEatAction()
	{
		if ((Input.GetKeyDown("space") || Input.GetMouseButtonDown(0)))
		{
			// Shots go where the mesh faces. Keys 1 to 3 pass item slots 0 to 2 together with
			// their 1-based number.
			pa.dir = m_mesh.right;
			pa.shoot();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			_sc.buttonItem(pa.item[0], 1, transform);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			_sc.buttonItem(pa.item[1], 2, transform);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			_sc.buttonItem(pa.item[2], 3, transform);
		}
	}

	void moveKey()
	{
		Vector2 direction = new Vector2(0, 0);

		// Only one key counts, checked in the order z, d, q, s, so diagonals are impossible.
		if (Input.GetKey("z"))
			direction = new Vector2(0, 1);
		else if (Input.GetKey("d"))
			direction = new Vector2(1, 0);
		else if (Input.GetKey("q"))
			direction = new Vector2(-1, 0);
		else if (Input.GetKey("s"))
			direction = new Vector2(0, -1);

		if (direction != Vector2.zero)
		{
			dir = direction;
		}
		// Translate moves in local space at twice speedMax.
		transform.Translate(direction * Time.deltaTime * speedMax * 2);
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// The read side must call ReceiveNext in this same order and with these same types.
			stream.SendNext((Vector2)transform.position);
			stream.SendNext(dir);
			stream.SendNext(frameAnim);
		}
		else
		{
			currentTime = 0.0;
			// Each slide restarts from the currently shown position, so a new packet never makes
			// the sprite jump.
			positionAtLastPacket = (Vector2)transform.position;
			realPosition = (Vector2)stream.ReceiveNext();
			lastPacketTime = currentPacketTime;
			currentPacketTime = info.timestamp;

			dirInNetwork = (Vector2)stream.ReceiveNext();
			frameAnimInNetwork = (float)stream.ReceiveNext();
		}
	}

	// Converts a radian to a direction vector
	public static Vector2 RadianToVector2(float radian)
	{
		return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
	}

	// Converts a degree to a direction vector
	public static Vector2 DegreeToVector2(float degree)
	{
		return RadianToVector2(degree * Mathf.Deg2Rad);
	}
}
