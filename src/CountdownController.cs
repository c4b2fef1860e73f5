using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountdownController : MonoBehaviour
{
    public GameManager gameManager;
    public float countdownTime;
    public Text timer;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CountdownToEnd());
    }

    IEnumerator CountdownToEnd()
    {
        while(countdownTime > 0)
        {
            // Shows whole seconds: 4.6 shows as 5.
            timer.text = Mathf.Round(countdownTime).ToString();
            // Each wait lasts at least one frame, but only 0.01 is subtracted per wait, so the
            // count follows frames as well as seconds.
            yield return new WaitForSeconds(0.01f);
            countdownTime -= 0.01f;
        }

        timer.text = "00";
        gameManager.NextLevel();
    }
}
