using UnityEngine;



/// <summary>
/// The Bullet prefab needs its own Rigidbody too, because the force is applied to the spawned copy.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class FireBullet : MonoBehaviour
{
    public GameObject Bullet_Emitter;
    public Light ShootLight;
    public int maxAmmoCout;  //Total Ammo of Player 
    public int minAmmoCount;  //Bullet of player handegling a gun
    public int reloadAmmo;
    public float fireRate;
    private float nextFire = 0.0f;
    private Animator myAnim;
    public GameObject Bullet;
    public float Bullet_Forward_Force;
    // Use this for initialization
    void Start()
    {
        ShootLight.enabled = false;
        myAnim = GetComponent<Animator>();
    }
    // Update is called once per frame
    void Update()
    {
        // Reload is checked first, so R and fire pressed in the same frame fire from the refilled
        // count.
        ReloadFire();
        if (Input.GetKey(KeyCode.Mouse0))
        {

          
                // maxAmmoCout is the rounds left, and firing stops once it drops to minAmmoCount.
                // With 5 and 0 that gives 5 shots. Holding the button fires once every fireRate
                // seconds.
                if (Time.time > nextFire && minAmmoCount < maxAmmoCout)
                {
                    maxAmmoCout--;
                    nextFire = Time.time + fireRate;
                    ShootLight.enabled = true;
                    GameObject Temporary_Bullet_Handler;
                    Temporary_Bullet_Handler = Instantiate(Bullet, Bullet_Emitter.transform.position, Bullet_Emitter.transform.rotation) as GameObject;


                    myAnim.SetTrigger("Shoot");

                    // Turns the spawned model only. The push below follows this object's forward
                    // direction, not the bullet's rotation.
                    Temporary_Bullet_Handler.transform.Rotate(Vector3.left * 90);
                    // The "LastFire" animator bool follows whether minAmmoCount is 1, not how many
                    // rounds are left.
                    if (minAmmoCount == 1)
                    {
                        myAnim.SetBool("LastFire", true);
                    }
                    else
                    {
                        myAnim.SetBool("LastFire", false);
                        ShootLight.enabled = false;
                    }
                    Rigidbody Temporary_RigidBody;
                    Temporary_RigidBody = Temporary_Bullet_Handler.GetComponent<Rigidbody>();

                    //Tell the bullet to be "pushed" forward by an amount set by Bullet_Forward_Force.
                    Temporary_RigidBody.AddForce(transform.forward * Bullet_Forward_Force);

                    //Basic Clean Up, set the Bullets to self destruct after 10 Seconds, I am being VERY generous here, normally 3 seconds is plenty.
                    Destroy(Temporary_Bullet_Handler, 10.0f);

                }
            
        }
    }
    void ReloadFire()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.Log("ReloadFire");
            // A reload always refills to 5, whatever was set in the inspector.
            reloadAmmo = 5;
            maxAmmoCout = reloadAmmo;
            myAnim.SetTrigger("Reload");
        }
    }
}
