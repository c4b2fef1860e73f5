/*
 * Fires bullets while isFiring is set. A counter drops by frame time; at zero or below, with
 * rounds in the magazine, it spawns a bullet at the fire point, plays the sound and muzzle effect
 * and takes one round off the display. The reserve reaches the magazine only through
 * GameManager.Reload.
 */
using UnityEngine;

public class GunController : MonoBehaviour
{
    public bool isFiring;
    public int maxAmmo;
    public int maxAmmoLeft;
    public int magAmmo;
    public int magAmmoLeft;

    public float bulletSpeed;

    public float fireRate; 
    private float fireCounter; 

    public Transform firePoint;

    public BulletController bullet;
    

    public AmmoCounter ammoCounter;
    public AnimationClip weaponAnimation;
    public ParticleSystem gunshot;
    public AudioSource gunsound;

    // Start is called before the first frame update
    void Start()
    {
        magAmmoLeft = magAmmo;
        maxAmmoLeft = maxAmmo;

        ammoCounter.SetMagAmmo(magAmmo);
        ammoCounter.SetCarriedAmmo(maxAmmo);
    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring == true)
        {
            fireCounter -= Time.deltaTime;
            if(fireCounter <= 0)
            {
                if(magAmmoLeft > 0)
                {
                    fireCounter = fireRate; 

                    BulletController newBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
                    gunsound.Play();
                    gunshot.Play();

                    newBullet.speed = bulletSpeed;
                    magAmmoLeft -= 1;
                    ammoCounter.SetMagAmmo(magAmmoLeft);
                }
            }
        }
        else
        {
            // Zeroing the counter while not firing makes the next press shoot on its first frame,
            // then once every fireRate seconds.
            fireCounter = 0;
        }
    }
}
