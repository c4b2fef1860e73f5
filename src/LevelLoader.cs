/*
 * Loads scenes by build index after a transition. Each public call starts a coroutine that fires
 * the animator's Start trigger, waits time seconds, then loads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public Animator transition;
    public float time = 1f;
    public void LoadNextLevel()
    {
        StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
    }

    public void RestartLevel()
    {
        StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex));
    }

    public void LoadFirstLevel()
    {
        StartCoroutine(LoadLevel(0));
    }

    IEnumerator LoadLevel(int levelIndex)
    {
        transition.SetTrigger("Start");
        // This wait counts scaled time, so it never ends while time scale is 0.
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(levelIndex);
    }
}
