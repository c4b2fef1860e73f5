using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GunController Pistol;
    public GunController Rifle;
    public AmmoCounter ammoCounter;
    public ImageController imageController;

    public string currentWeapon;
    public bool hasRifle = false;
    // Start is called before the first frame update
    void Start()
    {
        currentWeapon = "Pistol"; // Set starting weapon as Pistol
        Pistol.gameObject.SetActive(true); // Turn on Game Object Pistol
        Rifle.gameObject.SetActive(false); // Turn off Game Object Rifle
    }

    // Update is called once per frame
    void Update()
    {
        if (hasRifle) // Insures that code only runs if player has Rifle
        {
            if (Input.GetKeyUp(KeyCode.Alpha1)) // Check to see if player hit 1
            {
                // turn pistol on and rifle off and change currentWeapon to Pistol
                currentWeapon = "Pistol";
                PistolSelected();
            }
            if (Input.GetKeyUp(KeyCode.Alpha2)) // Check to see if player hit 2
            {
                // turn rifle on and pistol off and change currentWeapon to Rifle
                currentWeapon = "Rifle";
                RifleSelected();
            }
        }
    }

    void PistolSelected()
    {
        Pistol.gameObject.SetActive(true);
        Rifle.gameObject.SetActive(false);
        ammoCounter.SetMagAmmo(Pistol.magAmmoLeft);
        ammoCounter.SetCarriedAmmo(Pistol.maxAmmoLeft);
        imageController.PistolSelected();
    }
    void RifleSelected()
    {
        Pistol.gameObject.SetActive(false);
        Rifle.gameObject.SetActive(true);
        ammoCounter.SetMagAmmo(Rifle.magAmmoLeft);
        ammoCounter.SetCarriedAmmo(Rifle.maxAmmoLeft);
        imageController.RifleSelected();
    }
}
