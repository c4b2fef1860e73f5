/*
 * Hub called by menu buttons, player input and level scripts. It loads, restarts and advances
 * scenes through LevelLoader, pauses by zeroing time scale, refills the current weapon's magazine
 * and starts the death transition. In the scenes named Level 1 to Level 5 it switches the spawner
 * on at start. Before leaving or restarting such a scene, it stops the spawner and kills the
 * remaining enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject PauseMenu;
    public GameObject Player;
    public GameObject Spawner;
    public PlayerController playerController;
    public GunController Rifle;
    public GunController Pistol;
    public AmmoCounter ammoCounter;
    public WeaponController weaponController;
    public LevelLoader levelLoader;
    public DeathLoader deathLoader;
    public AudioSource reload;
    public AudioSource rattle; 

    // Start is called before the first frame update
    void Start()
    {
        // Only these five scene names get a running spawner; any other scene leaves it as set in
        // the scene.
        if(SceneManager.GetActiveScene().name == "Level 1" || SceneManager.GetActiveScene().name == "Level 2" || SceneManager.GetActiveScene().name == "Level 3" || SceneManager.GetActiveScene().name == "Level 4" || SceneManager.GetActiveScene().name == "Level 5")
        {
            Spawner.SetActive(true);
        }
    }

    public void StartGame()
    {
        levelLoader.LoadNextLevel();
        rattle.Play();
    }

    public void Options()
    {
        Debug.Log("Options menu opened");
        rattle.Play();
    }

    public void Quit() 
    {
        Application.Quit();
        Debug.Log("I'm quitting");
        rattle.Play();
    }

    public void Restart()
    {
        if (SceneManager.GetActiveScene().name == "Level 1" || SceneManager.GetActiveScene().name == "Level 2" || SceneManager.GetActiveScene().name == "Level 3" || SceneManager.GetActiveScene().name == "Level 4" || SceneManager.GetActiveScene().name == "Level 5")
        {
            StartCoroutine("destroyAllEnemy");
        }
        // Time scale is reset because the pause menu may have set it to zero, and a zero scale
        // would keep LevelLoader's WaitForSeconds from ever ending.
        Time.timeScale = 1;
        levelLoader.RestartLevel();
        playerController.isPaused = false;
        rattle.Play();
    }

    public void MainMenu()
    {
        if (SceneManager.GetActiveScene().name == "Level 1" || SceneManager.GetActiveScene().name == "Level 2" || SceneManager.GetActiveScene().name == "Level 3" || SceneManager.GetActiveScene().name == "Level 4" || SceneManager.GetActiveScene().name == "Level 5")
        {
            StartCoroutine("destroyAllEnemy");
        }
        Time.timeScale = 1;
        levelLoader.LoadFirstLevel();
        playerController.isPaused= false;
        rattle.Play();
    }

    public void Pause()
    {
        // isPaused stops PlayerController and PlayerMover from reading gameplay input; zero time
        // scale freezes motion and timers driven by frame time.
        playerController.isPaused = true;
        Time.timeScale = 0;
        PauseMenu.SetActive(true);
    }

    public void Resume()
    {
        Player.GetComponent<PlayerController>().isPaused = false;
        Time.timeScale = 1;
        PauseMenu.SetActive(false);
        rattle.Play();
    }

    public void NextLevel()
    {
        int total = SceneManager.sceneCountInBuildSettings;
        Debug.Log("Amount of levels: " + total.ToString() + ", Current level: " + SceneManager.GetActiveScene().buildIndex.ToString());
        if (SceneManager.GetActiveScene().name == "Level 1" || SceneManager.GetActiveScene().name == "Level 2" || SceneManager.GetActiveScene().name == "Level 3" || SceneManager.GetActiveScene().name == "Level 4" || SceneManager.GetActiveScene().name == "Level 5")
        {
            StartCoroutine("destroyAllEnemy");
        }
        // The index wraps: from the last scene in the build list, NextLevel returns to scene 0.
        // For example, with 7 scenes, index 6 loads scene 0.
        if (SceneManager.GetActiveScene().buildIndex == total - 1)
        {
            levelLoader.LoadFirstLevel();  
        }
        else
        {
            levelLoader.LoadNextLevel();
        }
    }

    public void Reload()
    {
        // The weapon is chosen by WeaponController's current weapon name; any other name reloads
        // nothing.
        if (weaponController.currentWeapon == "Pistol")
        {
            // A full magazine does nothing, not even the reload sound.
            if (Pistol.magAmmoLeft != Pistol.magAmmo)
            {
                // takenBullets is the room left in the magazine; for example, magAmmo 12 with 5
                // left gives 7.
                int takenBullets = Pistol.magAmmo - Pistol.magAmmoLeft;
                    // If the reserve holds more than the room, the magazine is filled. Otherwise
                    // the whole reserve goes in and drops to 0; for example, room 7 with reserve 3
                    // leaves 8 in the magazine.
                    if (takenBullets < Pistol.maxAmmoLeft)
                    {
                        Pistol.magAmmoLeft += takenBullets;
                        ammoCounter.SetMagAmmo(Pistol.magAmmoLeft);

                        Pistol.maxAmmoLeft -= takenBullets;
                        ammoCounter.SetCarriedAmmo(Pistol.maxAmmoLeft);
                    }

                    else
                    {
                        Pistol.magAmmoLeft += Pistol.maxAmmoLeft;

                        Pistol.maxAmmoLeft = 0;
                        ammoCounter.SetMagAmmo(Pistol.magAmmoLeft);
                        ammoCounter.SetCarriedAmmo(0);
                    }
                    reload.Play();
            }
        }

        else if (weaponController.currentWeapon == "Rifle")
        {
            // Same refill rule as the pistol branch, applied to the rifle.
            if (Rifle.magAmmoLeft != Rifle.magAmmo)
            {
                int takenBullets = Rifle.magAmmo - Rifle.magAmmoLeft;
                    if (takenBullets < Rifle.maxAmmoLeft)
                    {
                        Rifle.magAmmoLeft += takenBullets;
                        ammoCounter.SetMagAmmo(Rifle.magAmmoLeft);

                        Rifle.maxAmmoLeft -= takenBullets;
                        ammoCounter.SetCarriedAmmo(Rifle.maxAmmoLeft);
                    }

                    else
                    {
                        Rifle.magAmmoLeft += Rifle.maxAmmoLeft;

                        Rifle.maxAmmoLeft = 0;
                        ammoCounter.SetMagAmmo(Rifle.magAmmoLeft);
                        ammoCounter.SetCarriedAmmo(0);
                    }
                reload.Play();
            }
        }
    }

    IEnumerator destroyAllEnemy()
    {
        // The spawner goes off first so no new enemy appears after the tag search below.
        Spawner.SetActive(false);

        // The array holds only the enemies found now. They are all stopped and set dying at once,
        // then destroyed after three seconds of scaled time.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            enemy.GetComponent<NavMeshAgent>().isStopped = true;
            enemy.GetComponent<Animator>().SetBool("Died", true);
        }

        yield return new WaitForSeconds(3f);

        foreach (GameObject enemy in enemies) 
        {
            Destroy(enemy);
        }
    }

    public void GameOver()
    {
        deathLoader.LoadDeathScene();
    }


}
