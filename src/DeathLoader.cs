/*
 * Plays the death transition: it shows the transition animator's object, then a coroutine fires
 * the Begin trigger and waits the set time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathLoader : MonoBehaviour
{
    public Animator transition;
    public float time = 2f;

    public void LoadDeathScene()
    {
        transition.gameObject.SetActive(true);
        StartCoroutine(LoadDeath());
    }

    IEnumerator LoadDeath()
    {
        transition.SetTrigger("Begin");
        yield return new WaitForSeconds(time);
    }
}
