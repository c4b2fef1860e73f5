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
            // Each frame takes its own length off, so the count follows seconds at any frame rate.
            yield return null;
            countdownTime -= Time.deltaTime;
        }

        timer.text = "00";
        gameManager.NextLevel();
    }
}
