/*
 * Routes the player's input each frame. Holding the left button fires both guns, Escape pauses or
 * resumes, R reloads and M ends the game through GameManager. It also sets the held-weapon clip
 * and handles pickups and the level finish on trigger contact. isPaused gates all gameplay input
 * here and in PlayerMover.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : MonoBehaviour
{
    public GameManager gameManager;
    private Camera mainCamera;
    public GunController Pistol;
    public GunController Rifle;
    public AmmoCounter ammoCounter;
    public PlayerHealthManager playerHealthManager;
    public Animator animator;
    public Transform weaponLeftGrip;
    public Transform weaponRightGrip;
    public Transform weaponParent;
    public WeaponController weaponController;
    public bool isPaused;
    AnimatorOverrideController overrides;
    public bool finished; 

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        overrides = animator.runtimeAnimatorController as AnimatorOverrideController;
        mainCamera = FindObjectOfType<Camera>();

    }

    // Update is called once per frame
    void Update()
    {
        if (!isPaused)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Pistol.isFiring = true;
                Rifle.isFiring = true;
            }

            // Reading the held button, not its release, also stops the guns after a release made
            // while paused.
            if (!Input.GetMouseButton(0))
            {
                Pistol.isFiring = false;
                Rifle.isFiring = false;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                gameManager.Pause();
            }

            if (Input.GetKeyUp(KeyCode.R))
            {
                gameManager.Reload();
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                gameManager.GameOver();
            }
        }
        else if(isPaused && (Input.GetKeyDown(KeyCode.Escape)))
        {
            // Escape is read in both branches, but only one branch runs per frame, so a single
            // press cannot pause and resume at once.
            gameManager.Resume();
        }

        // The clip swap runs a moment later through Invoke, which counts scaled time, so queued
        // swaps wait while time is paused.
        Invoke(nameof(SetAnimationDelayed), 0.001f);
    }

    void SetAnimationDelayed()
    {
        if (weaponController.currentWeapon == "Pistol")
        {
            // Replaces the placeholder clip named WeaponHoldEmpty; any weapon name other than
            // Pistol gets the rifle clip.
            overrides["WeaponHoldEmpty"] = Pistol.weaponAnimation;
        }
        else
        {
            overrides["WeaponHoldEmpty"] = Rifle.weaponAnimation;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ammo")
        {
            Destroy(other.gameObject);
            // An ammo pickup refills the reserve of both guns, and the display shows the reserve
            // of whichever gun's object is active.
            Rifle.maxAmmoLeft = Rifle.maxAmmo;
            Pistol.maxAmmoLeft = Pistol.maxAmmo;
            if (Rifle.gameObject.activeInHierarchy)
            {
                ammoCounter.SetCarriedAmmo(Rifle.maxAmmoLeft);
            }
            else
            {
                ammoCounter.SetCarriedAmmo(Pistol.maxAmmoLeft);
            }
        }

        // At full health a medkit is left in place for later.
        if (other.gameObject.tag == "Medkit" && playerHealthManager.currentHealth < playerHealthManager.maxHealth)
        {
            Destroy(other.gameObject);
            playerHealthManager.HealPlayer();
        }

        if (other.gameObject.tag == "Finish")
        {
            animator.SetFloat("VelocityX", 0);
            animator.SetFloat("VelocityZ", 0);
            finished = true;
            // Zeroing the animator velocities and setting isPaused stop movement and shooting
            // before the next level loads.
            isPaused = true;
            Pistol.isFiring = false;
            Rifle.isFiring = false;
            gameManager.NextLevel();
        }
    }
}
