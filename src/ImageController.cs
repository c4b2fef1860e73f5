/*
 * Swaps the two weapon icons between selected and unselected sprites, which are loaded by name
 * from Resources on start. Each select call sets both icons, so exactly one of them is
 * highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageController : MonoBehaviour
{
    public Image Pistol;
    public Image Rifle;
    Sprite ARSELECTED;
    Sprite ARUNSELECTED;
    Sprite PISTOLSELECTED;
    Sprite PISTOLUNSELECTED;

    // Start is called before the first frame update
    void Start()
    {
        // Resources.Load returns null if no sprite of that name is under a Resources folder.
        ARSELECTED = Resources.Load<Sprite>("ARSelected");
        ARUNSELECTED = Resources.Load<Sprite>("AR");
        PISTOLSELECTED = Resources.Load<Sprite>("PistolSelected");
        PISTOLUNSELECTED = Resources.Load<Sprite>("RealPistol");
    }

    public void PistolSelected()
    {
        Pistol.sprite = PISTOLSELECTED;
        Rifle.sprite = ARUNSELECTED;
    }

    public void RifleSelected()
    {
        Rifle.sprite = ARSELECTED;
        Pistol.sprite = PISTOLUNSELECTED;
    }
}
