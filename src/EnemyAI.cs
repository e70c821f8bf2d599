/*
 * Drives a zombie through string states with a NavMeshAgent. "idle" picks a random point on the
 * nav mesh and walks there. On arrival it turns to "search", spinning for five seconds before
 * going idle again. checkSight switches to "chase" when a line from the eyes hits the object named
 * "player". "chase" becomes "hunt" beyond 10 units, or "kill" on reaching the player, which turns
 * on the death camera and glides it toward camPos.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyAI : MonoBehaviour {

	public GameObject player;
	public AudioClip[] footsounds;
	public Transform eyes;
	public AudioSource growl;
	public GameObject deathCam;
	public Transform camPos;
	public float speed;
	private UnityEngine.AI.NavMeshAgent nav;
	private AudioSource sound;
	private Animator anim;
	private string state = "idle";
	private float wait;
	private bool highAlert;
	private bool alive = true;
	/// <summary>
	/// Radius of the random wander offset. It starts at 20 and drops to 5 after a chase is lost.
	/// </summary>
	private float alertness = 20;

	// Use this for initialization
	void Start () {
		// Overrides any inspector value, so the player object must be named exactly "player".
		player = GameObject.Find("player");
		nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
		sound = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		nav.speed=1.2f;
		anim.speed=1.2f;
	}

	/// <summary>
	/// _num must be a valid index into footsounds.
	/// </summary>
	public void footstep(int _num)
	{
		sound.clip= footsounds[_num];
		sound.Play ();
	}
	public void checkSight()
	{
		RaycastHit hit;
		if(alive)
		{
			if(Physics.Linecast(eyes.position, player.transform.position, out hit))
			{

				print ("hit " + hit.collider.gameObject.name);
				// A sighting during "kill" is ignored, so it can't restart the chase.
				if (hit.collider.gameObject.name == "player" && state !="kill")
				{
					state="chase";
					nav.speed=3.5f*Time.deltaTime;
					// This value is the one that takes effect, so the chase speed is the inspector
					// speed.
					nav.speed=speed;
					anim.speed=3.5f;
				}
			}
		}

	}
	void Update () {
		if (alive)
		{
			anim.SetFloat("velocity", nav.velocity.magnitude);
			if (state == "idle")
			{
				Vector3 randomLocation = Random.insideUnitSphere * alertness;
				UnityEngine.AI.NavMeshHit hit;
				UnityEngine.AI.NavMesh.SamplePosition(transform.position + randomLocation,out hit, 20.0f, UnityEngine.AI.NavMesh.AllAreas);
				// On high alert the point is sampled around the player instead, and alertness
				// grows by 5 each idle pass. Starting from 5 it goes 10, 15, 20, 25, so the fourth
				// pass ends high alert and restores walking speed.
				if(highAlert)
				{
					print ("highAlert");
					UnityEngine.AI.NavMesh.SamplePosition(player.transform.position + randomLocation,out hit, 20.0f, UnityEngine.AI.NavMesh.AllAreas);
					alertness+=5;
					if (alertness>20)
					{
						highAlert=false;
						nav.speed=1.2f;
						anim.speed =1.2f;
					}
				}
				nav.SetDestination (hit.position);
				state = "walk";
			}
			// The pathPending check keeps a path that was just requested from counting as already
			// arrived.
			if (state == "walk" && (nav.remainingDistance <= nav.stoppingDistance && !nav.pathPending))
			{
				state = "search";
				wait = 5;
			}
			if (state == "search")

			{
				if (wait > 0)
				{
					wait -= Time.deltaTime;
					transform.Rotate(0, 120 * Time.deltaTime, 0);
				} else
				{
					state = "idle";
				}
			}
			if (state == "chase")
			{
				nav.destination = player.transform.position;

				float dist = Vector3.Distance(transform.position, player.transform.position);
				if (dist > 10)
				{
					state = "hunt";
				}
			}
			// While chasing, the destination is the player's position, so arriving here means
			// reaching the player.
			if (state == "chase" && (nav.remainingDistance <= nav.stoppingDistance && !nav.pathPending))
			{
				state = "kill";
				deathCam.SetActive(true);
			}
			// Hunt leaves the destination where chase last set it, the player's last seen spot. On
			// arrival the zombie searches on high alert and checks sight once more.
			if (state == "hunt" && (nav.remainingDistance <= nav.stoppingDistance && !nav.pathPending))
			{
				state = "search";
				wait = 5;
				highAlert = true;
				alertness = 5;
				checkSight();
			}
			if (state == "kill")
			{
				// At 60 fps the factor is about 0.17, so the camera closes roughly a sixth of the
				// remaining gap each frame.
				deathCam.transform.position = Vector3.Slerp(deathCam.transform.position, camPos.position, 10 * Time.deltaTime);
				deathCam.transform.rotation = Quaternion.Slerp(deathCam.transform.rotation, camPos.rotation, 10 * Time.deltaTime);
				anim.speed=1;
				nav.SetDestination (deathCam.transform.position);
			}
            
		}
	}
}
