/*
 * Fades a full-screen black image. It starts opaque and fades clear over fadeTime on start;
 * FadingIn and FadingOut cross-fade it to opaque or clear, ignoring time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    public float fadeTime;
    public Image black;
    public CanvasGroup canvasGroup;

    private float elapsedTime;


    // Start is called before the first frame update
    void Start()
    {
        black.canvasRenderer.SetAlpha(1f);
        FadingOut();
    }

    public void FadingIn()
    {
        black.CrossFadeAlpha(1f, fadeTime, true);
    }

    public void FadingOut()
    {
        black.CrossFadeAlpha(0f, fadeTime, true);
    }
}
