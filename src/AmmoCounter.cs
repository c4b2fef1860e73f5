/*
 * Shows two ammo counts as text: the rounds left in the magazine and the rounds carried in
 * reserve.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoCounter : MonoBehaviour
{
    public Text ammoInMag;
    public Text ammoCarried;

    public void SetMagAmmo(int ammo)
    {
        ammoInMag.text = ammo.ToString();
    }

    public void SetCarriedAmmo(int ammo)
    {
        ammoCarried.text = ammo.ToString();
    }
}
