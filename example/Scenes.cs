// The build's scenes in their plainest form, in code: each load builds the objects from src/ and
// wires their fields as the Unity scene would. Prefabs are kept under an inactive holder.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public partial class Host
{
    /// <summary>
    /// Set only when the Dialogue scene is built; State reads them for its dialogue part.
    /// </summary>
    TMP_Text label;
    GameObject dialogueBox;

    /// <summary>
    /// When this runs, Engine.Load has already removed the last scene's objects, so the button map
    /// is emptied first. Only "Main Menu" and "Dialogue" are matched by name; every other name
    /// builds a level, and only "Level 2" gets the countdown.
    /// </summary>
    void Build(string scene)
    {
        buttons.Clear();
        if (scene == "Main Menu")
        {
            var gm = Common();
            var menu = Make("Menu");
            // Clicking these calls the GameManager's methods directly.
            Button("StartGame", menu, gm.StartGame);
            Button("Options", menu, gm.Options);
            Button("Quit", menu, gm.Quit);
        }
        else if (scene == "Dialogue")
        {
            Dialogue();
        }
        else
        {
            Level(scene == "Level 2");
        }
    }

    // What every scene with a GameManager holds: the loader and its transition, the fade, the music.
    GameManager Common()
    {
        // Every scene built here gets one of each of these objects, so State's fade, transition
        // and music parts appear in all of them.
        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.rattle = Make("Rattle").AddComponent<AudioSource>();
        gm.levelLoader = Make("LevelLoader").AddComponent<LevelLoader>();
        // The Crossfade animator is a child of the loader; State reads its Start flag.
        gm.levelLoader.transition = Make("Crossfade", gm.levelLoader.gameObject).AddComponent<Animator>();
        var fade = Make("Fade").AddComponent<FadeIn>();
        fade.fadeTime = 1f;
        fade.black = Make("Black", fade.gameObject).AddComponent<Image>();
        fade.canvasGroup = fade.gameObject.AddComponent<CanvasGroup>();
        Make("Music").AddComponent<BGSoundScript>();
        return gm;
    }

    void Level(bool countdown)
    {
        var gm = Common();
        gm.reload = Make("Reload").AddComponent<AudioSource>();
        var hud = Make("HUD");
        gm.ammoCounter = Make("AmmoCounter", hud).AddComponent<AmmoCounter>();
        gm.ammoCounter.ammoInMag = Make("MagText", hud).AddComponent<Text>();
        gm.ammoCounter.ammoCarried = Make("CarriedText", hud).AddComponent<Text>();
        var icons = Make("Icons", hud).AddComponent<ImageController>();
        icons.Pistol = Make("PistolIcon", hud).AddComponent<Image>();
        icons.Pistol.sprite = Resources.Load<Sprite>("PistolSelected");
        icons.Rifle = Make("RifleIcon", hud).AddComponent<Image>();
        icons.Rifle.sprite = Resources.Load<Sprite>("AR");
        // The holder is inactive, so the bullet, zombie and drop templates made under it are
        // inactive in the hierarchy, as prefabs are in Unity, and the engine neither starts nor
        // updates their scripts.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var bullet = Make("Bullet", prefabs).AddComponent<BulletController>();
        bullet.damage = 1;
        bullet.gameObject.AddComponent<Collider>();

        // Tagged Player and placed at the origin; this one object carries the animator, collider,
        // movement, health and weapon scripts.
        var player = gm.Player = Make("Player", null, "Player");
        var animator = player.AddComponent<Animator>();
        // An empty override controller, so that State's cast to AnimatorOverrideController finds
        // one.
        animator.runtimeAnimatorController = new AnimatorOverrideController();
        player.AddComponent<Collider>();
        var controller = gm.playerController = player.AddComponent<PlayerController>();
        var mover = player.AddComponent<PlayerMover>();
        mover.moveSpeed = 5f;
        mover.animator = animator;
        mover.Player = player;
        var health = player.AddComponent<PlayerHealthManager>();
        health.gameManager = gm;
        health.maxHealth = 100;
        // The bar sits on the HUD, and State prints its slider value as the player's health.
        health.healthBar = Bar("PlayerHealth", hud);
        health.zombieAttack = Make("ZombieAttack").AddComponent<AudioSource>();
        var weapons = gm.weaponController = player.AddComponent<WeaponController>();
        var hand = Make("WeaponParent", player);
        // Pistol: 12 in the magazine, 36 carried, fireRate 0.25, bullet speed 20; the rifle below
        // has 30, 90, 0.1 and 30. Both share the one bullet template and the ammo counter, and
        // both hang under WeaponParent.
        weapons.Pistol = gm.Pistol = Gun("Pistol", hand, 12, 36, 0.25f, 20f, bullet, gm.ammoCounter);
        weapons.Rifle = gm.Rifle = Gun("Rifle", hand, 30, 90, 0.1f, 30f, bullet, gm.ammoCounter);
        weapons.ammoCounter = gm.ammoCounter;
        weapons.imageController = icons;
        // The rifle is available from the start.
        weapons.hasRifle = true;
        controller.gameManager = gm;
        controller.Pistol = gm.Pistol;
        controller.Rifle = gm.Rifle;
        controller.ammoCounter = gm.ammoCounter;
        controller.playerHealthManager = health;
        controller.animator = animator;
        controller.weaponParent = hand.transform;
        controller.weaponLeftGrip = Make("LeftGrip", hand).transform;
        controller.weaponRightGrip = Make("RightGrip", hand).transform;
        controller.weaponController = weapons;

        // The camera starts at (0,15,-8) and follows the player's transform at a distance of 8.
        var camera = Make("Main Camera", null, "MainCamera", 0, 15, -8);
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraControll>();
        follow.player = player.transform;
        follow.distance = 8f;

        // The companion starts at (2,0,0) with a collider, so touch can reach it by its name or
        // its Companion tag.
        var companion = Make("Companion", null, "Companion", 2, 0, 0);
        companion.AddComponent<Collider>();
        var friend = companion.AddComponent<CompanionHealthManager>();
        friend.gameManager = gm;
        friend.healthBar = Bar("CompanionHealth", hud);
        friend.maxHealth = 50;
        friend.animator = companion.AddComponent<Animator>();

        // Made under the inactive holder, so the zombie is a template; the spawner's enemy field
        // points at its EnemyController.
        var zombie = Make("Zombie", prefabs, "Enemy");
        zombie.AddComponent<Collider>();
        zombie.AddComponent<NavMeshAgent>();
        var enemy = zombie.AddComponent<EnemyController>();
        var enemyHealth = zombie.AddComponent<EnemyHealthManager>();
        enemy.Player = controller;
        enemy.animator = enemyHealth.animator = zombie.AddComponent<Animator>();
        enemy.enemyHealthManager = enemyHealth;
        enemy.hitZone = Make("HitZone", zombie);
        // The hit zone is a trigger child that carries DamagePlayer with a damage of 10.
        enemy.hitZone.AddComponent<Collider>().isTrigger = true;
        enemy.hitZone.AddComponent<DamagePlayer>().damage = 10;
        enemy.target = player;
        // The drops are templates under the same holder, tagged Ammo and Medkit like the pickups
        // placed below.
        enemyHealth.ammo = Drop("AmmoDrop", "Ammo", prefabs);
        enemyHealth.medkit = Drop("MedkitDrop", "Medkit", prefabs);
        enemyHealth.maxHealth = 3;
        enemyHealth.height = 1f;
        enemyHealth.ammoDropChance = 20;
        enemyHealth.medDropChance = 35;
        enemyHealth.enemyController = enemy;

        // The spawner starts inactive, so its script doesn't run and State shows "spawner off"
        // until something activates it.
        gm.Spawner = Make("Spawner");
        gm.Spawner.SetActive(false);
        var spawner = gm.Spawner.AddComponent<EnemySpawnController>();
        spawner.spawnInterval = 5f;
        spawner.enemy = enemy;
        // The spawn point is at world (10,0,10), because Make sets the position after parenting.
        spawner.spawnPoint = Make("SpawnPoint", gm.Spawner, "Untagged", 10, 0, 10).transform;
        spawner.attackTarget = player;

        // Trigger pickups sit at (5,0,5) and (-5,0,5) and the Finish trigger at (0,0,20), with a
        // solid wall tagged Obstacle at (0,0,10) between the origin and the finish.
        Pickup("Ammo", "Ammo", null, 5, 5);
        Pickup("Medkit", "Medkit", null, -5, 5);
        Pickup("Finish", "Finish", null, 0, 20);
        Make("Wall", null, "Obstacle", 0, 0, 10).AddComponent<Collider>();

        // Both menus start inactive, so none of their buttons can be clicked until one of them is
        // shown. Restart and MainMenu exist on each, and click picks whichever is active.
        gm.PauseMenu = Make("PauseMenu", hud);
        gm.PauseMenu.SetActive(false);
        Button("Resume", gm.PauseMenu, gm.Resume);
        Button("Restart", gm.PauseMenu, gm.Restart);
        Button("MainMenu", gm.PauseMenu, gm.MainMenu);
        gm.deathLoader = Make("DeathLoader").AddComponent<DeathLoader>();
        var deathScreen = Make("DeathScreen", hud);
        deathScreen.SetActive(false);
        // The death screen's own animator is the one State reads Begin from, and whether the
        // screen is active shows as death on or off.
        gm.deathLoader.transition = deathScreen.AddComponent<Animator>();
        Button("Restart", deathScreen, gm.Restart);
        Button("MainMenu", deathScreen, gm.MainMenu);

        // Only Level 2 builds a countdown; it starts at 3 seconds and its text is on the HUD.
        if (countdown)
        {
            var clock = Make("Countdown").AddComponent<CountdownController>();
            clock.gameManager = gm;
            clock.countdownTime = 3f;
            clock.timer = Make("Timer", hud).AddComponent<Text>();
        }
    }

    void Dialogue()
    {
        // This scene gets the common objects but no player, so State has no player parts here.
        var gm = Common();
        dialogueBox = Make("DialogueBox");
        // The box starts hidden, so State reports "box off" until it is shown.
        dialogueBox.SetActive(false);
        label = Make("Label", dialogueBox).AddComponent<TMP_Text>();
        var lines = ScriptableObject.CreateInstance<DialogueObject>();
        // Two lines of text, a writing speed of 20, the hidden box, its label and the line set all
        // go into private serialized fields.
        Serialize(lines, "dialogue", new[] { "We made it.", "Stay close to me." });
        var dialogue = Make("Dialogue");
        Serialize(dialogue.AddComponent<TypewriterEffect>(), "writingSpeed", 20f);
        var ui = dialogue.AddComponent<DialogueUI>();
        Serialize(ui, "dialogueBox", dialogueBox);
        Serialize(ui, "textLabel", label);
        Serialize(ui, "testDialogue", lines);
        ui.gameManager = gm;
        // A second Companion object holding only an animator; State reports its Scene3 flag.
        Make("Scene3").AddComponent<lodScene3Animation>().companionAnimator = Make("Companion", null, "Companion").AddComponent<Animator>();
    }

    /// <summary>
    /// Parenting happens before the position is set, and position is the world position, so x, y
    /// and z are world coordinates whatever the parent; with no parent, the object stays at the
    /// root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent?.transform);
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// Each call makes a new object, so buttons with the same name never overwrite one another in
    /// the map.
    /// </summary>
    void Button(string name, GameObject parent, Action onClick) => buttons[Make(name, parent)] = onClick;

    // Unity's loader fills private serialized fields; so does this.
    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static GunController Gun(string name, GameObject hand, int mag, int carried, float fireRate, float bulletSpeed, BulletController bullet, AmmoCounter counter)
    {
        var gun = Make(name, hand).AddComponent<GunController>();
        // Both the magazine and the carried ammo start full, at the values passed in.
        gun.magAmmo = gun.magAmmoLeft = mag;
        gun.maxAmmo = gun.maxAmmoLeft = carried;
        gun.fireRate = fireRate;
        gun.bulletSpeed = bulletSpeed;
        // The fire point is at world (0,1,1), one unit above and one ahead of the gun, which is
        // built at the origin.
        gun.firePoint = Make(name + "FirePoint", gun.gameObject, "Untagged", 0, 1, 1).transform;
        gun.bullet = bullet;
        gun.ammoCounter = counter;
        // A bare clip named after the gun, e.g. "PistolHold".
        gun.weaponAnimation = new AnimationClip { name = name + "Hold" };
        gun.gunshot = Make(name + "Shot", gun.gameObject).AddComponent<ParticleSystem>();
        gun.gunsound = Make(name + "Sound", gun.gameObject).AddComponent<AudioSource>();
        return gun;
    }

    static HealthBar Bar(string name, GameObject hud)
    {
        var bar = Make(name, hud).AddComponent<HealthBar>();
        bar.slider = bar.gameObject.AddComponent<Slider>();
        // Red at 0 and green at 1, so Evaluate(0.5) gives (0.5, 0.5, 0).
        bar.gradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 0, 0), 0f), new GradientColorKey(new Color(0, 1, 0), 1f) } };
        bar.fill = Make(name + "Fill", bar.gameObject).AddComponent<Image>();
        return bar;
    }

    static GameObject Pickup(string name, string tag, GameObject parent, float x, float z)
    {
        var pickup = Make(name, parent, tag, x, 0, z);
        // Trigger colliders, so touching one with the player sends OnTriggerEnter to both sides.
        pickup.AddComponent<Collider>().isTrigger = true;
        return pickup;
    }

    static GameObject Drop(string name, string tag, GameObject prefabs)
    {
        // A drop is a pickup at the origin under the template holder, with a Rotator (roty 90) and
        // an Expire (timeAlive 10) added.
        var drop = Pickup(name, tag, prefabs, 0, 0);
        var rotator = drop.AddComponent<Rotator>();
        rotator.self = drop;
        rotator.roty = 90f;
        drop.AddComponent<Expire>().timeAlive = 10f;
        return drop;
    }
}
