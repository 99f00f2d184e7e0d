// The engine's part (shared/scene.md): builds in code, on the Unity stand-in, the game scene that
// Unity would load: each object, tag, component, child and prefab that a script in src/ looks up
// or is handed. Sprites, sounds and animations are plain objects with a name. The tests build the
// same scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build clears the engine first, so only the last built scene exists; the public fields give the
/// host what it drives or prints, and everything else is reached through tags and the references
/// set here.
/// </summary>
public class GameScene
{
    public TheSummoner summoner;
    public GameManager gameManager;
    public ThePlayerScript player;
    public Virtual_Ped pad;
    public TheButtonEvent fireButton;
    public IsRewardAds rewardAds;
    public TheBenefitDropper dropper;
    public GameObject warner;
    public Text tips;
    /// <summary>The panels and buttons whose showing the screen prints, each named after its field.</summary>
    public GameObject[] panels;
    /// <summary>
    /// Inactive prefabs copied only by the two signal callers made at the end of Build.
    /// </summary>
    public GameObject meteor, bomb;
    public GameObject[] potions;

    static GameObject Make(string name, float x, float y, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = new Vector3(x, y, 0f);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    static GameObject Tagged(string tag, GameObject go)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>A prefab is built inactive: never updated or found, only copied.</summary>
    static GameObject Prefab(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        // Every UI object gets a RectTransform and starts at the origin; only the pad is moved
        // afterwards.
        return Make(name, 0f, 0f, parent, components.Append(typeof(RectTransform)).ToArray());
    }

    /// <summary>
    /// Fills a tag array with one value, e.g. Repeat("TimeBomber", 8) gives eight equal entries.
    /// </summary>
    static string[] Repeat(string tag, int count)
    {
        return Enumerable.Repeat(tag, count).ToArray();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Effect(string name, string tag, float seconds, params Type[] components)
    {
        // Each effect gets an AudioSource besides the given types and a TimerDestroyer whose
        // destroyTimer is the given seconds, e.g. 0.2 for the spark.
        GameObject effect = Tagged(tag, Make(name, 0f, 0f, null, components.Append(typeof(AudioSource)).ToArray()));
        effect.AddComponent<TimerDestroyer>().destroyTimer = seconds;
        return Prefab(effect);
    }

    static GameObject Shot(string name, string tag, float speed, GameObject shine, string[] targets, string[] instantTargets)
    {
        GameObject shot = Tagged(tag, Make(name, 0f, 0f, null, typeof(SpriteRenderer), typeof(PolygonCollider2D)));
        TheBulletScript bullet = shot.AddComponent<TheBulletScript>();
        bullet.bulletSpeed = speed;
        bullet.maxHealthPoint = 1f;
        bullet.endDestroy = 6f;
        bullet.theShine = shine;
        bullet.targetsTag = targets;
        bullet.targetTagInstanceDestroy = instantTargets;
        // Enemy shots are told apart by tag prefix: EnemyBullet and EnemyBulletBig set this true,
        // Bullet and Missile leave it false.
        bullet.isMonsterBullet = tag.StartsWith("Enemy");
        return Prefab(shot);
    }

    static TheEnemyScript Enemy(string name, string tag, GameObject wave, float x, float y, float health, GameObject deadEffect)
    {
        // The body has its own AudioSource and a child named sound with another; GetComponent on
        // the body returns only the body's.
        GameObject body = Tagged(tag, Make(name, x, y, wave, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(AudioSource)));
        Make("sound", x, y, body, typeof(AudioSource));
        GameObject bar = Make("healthBar", x, y + 0.6f, body, typeof(RectTransform), typeof(SpriteRenderer));
        TheEnemyScript enemy = body.AddComponent<TheEnemyScript>();
        enemy.healthBar = bar;
        enemy.maxHealthPoint = health;
        // Every enemy starts from the same damage values, clips and scores; Wave overrides some of
        // them for the boss after this call.
        enemy.damage = new[] { 1f, 10f, 5f, 2f, 5f };
        enemy.deadEffect = deadEffect;
        enemy.audClip = new[] { Clip("EnemyHit"), Clip("EnemyDead") };
        enemy.hitScore = 1;
        enemy.deadScore = 10;
        enemy.speedX = 1f;
        enemy.goLimited = 2.5f;
        return enemy;
    }

    static void Shooter(TheEnemyScript enemy, GameObject bullet, float reShootTime)
    {
        TheEnemyShooter shooter = enemy.gameObject.AddComponent<TheEnemyShooter>();
        shooter.bullet = bullet;
        shooter.reShootTime = reShootTime;
        enemy.gameObject.AddComponent<Animator>();
        enemy.gameObject.AddComponent<TheAttackAnimation>().animClip = "EnemyAttack";
    }

    /// <summary>One wave: two patrolling monsters (one of them a shooter), a chaser and the boss.</summary>
    static GameObject Wave(int level, GameObject bullet, GameObject bigBullet, GameObject deadEffect)
    {
        // The wave has no components; its enemies are its children, so making the wave a prefab at
        // the end leaves each enemy inactive in the hierarchy too.
        GameObject wave = Make("Wave " + level, 0f, 0f, null);
        TheEnemyScript left = Enemy("Monster", "Monster", wave, -2f, 5f, 3f, deadEffect);
        left.speedY = -0.4f;
        TheEnemyScript right = Enemy("Shooter", "Monster", wave, 2f, 5.5f, 3f, deadEffect);
        right.speedY = -0.3f;
        right.isLeft = true;
        Shooter(right, bullet, 2f);
        TheEnemyScript chaser = Enemy("Chaser", "Monster", wave, 0f, 7f, 3f, deadEffect);
        // gravityScale 0 is needed because the engine's gravity pass moves every live body whose
        // scale is above 0, and a new Rigidbody2D starts at 1; the boss's moon is set the same
        // way.
        chaser.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
        chaser.speedY = -0.4f;
        // The level picks the chaser's mode: onShock only for level 0, artificialIntelligent for
        // levels 1 and 2.
        chaser.onShock = level == 0;
        chaser.artificialIntelligent = level > 0;
        chaser.artificialSpeed = 1f;
        chaser.artificialRotSpeed = 0.5f;

        // Boss health grows with the level: 60 at level 0, 80 at level 1, 100 at level 2.
        TheEnemyScript boss = Enemy("Boss", "Boss", wave, 0f, 3.5f, 60f + 20f * level, deadEffect);
        boss.iAmBoss = true;
        boss.speedX = 1.2f;
        boss.goLimited = 2f;
        boss.deadScore = 100;
        boss.isBodyAttack = true;
        boss.bodyAttRandomMin = 3f;
        boss.bodyAttRandomMax = 6f;
        boss.bodyAttChangeActiveReTime = 1f;
        boss.nameOfAnim = "BossBodyAttack";
        // The body-attack child is tagged BossBodyAttack, one of the player shots' target tags,
        // and is switched off straight after.
        boss.bodyAttackAnim = Tagged("BossBodyAttack", Make("bodyAttack", 0f, 3.5f, boss.gameObject, typeof(Animator), typeof(PolygonCollider2D)));
        boss.bodyAttackAnim.SetActive(false);
        Shooter(boss, bigBullet, 1.5f);
        GameObject moon = Make("moon", 1f, 3.5f, boss.gameObject, typeof(Rigidbody2D));
        moon.GetComponent<Rigidbody2D>().gravityScale = 0f;
        moon.AddComponent<TheMoon>().rotSpeed = 180f;
        return Prefab(wave);
    }

    static GameObject Potion(string tag)
    {
        GameObject potion = Tagged(tag, Make(tag, 0f, 0f, null, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D)));
        // A scale of 0.1 makes it fall slowly: after one second its fall speed is 9.81 × 0.1 ≈
        // 0.98 units a second and it has dropped about 0.5 units.
        potion.GetComponent<Rigidbody2D>().gravityScale = 0.1f;
        CollideDestroyer destroyer = potion.AddComponent<CollideDestroyer>();
        destroyer.targetColliderName = "Player";
        // Four entries of a single dash, a tag nothing built here carries, with four zero damages
        // beside them.
        destroyer.elseColliderName = Repeat("-", 4);
        destroyer.Damage = new float[4];
        destroyer.maxHealthPoint = 1f;
        return Prefab(potion);
    }

    public static GameScene Build()
    {
        Engine.Clear();
        var scene = new GameScene();

        GameObject spark = Effect("spark", "Untagged", 0.2f);
        GameObject explosion = Effect("explosion", "Untagged", 0.5f);
        explosion.AddComponent<ObjectRotator>().rotSpeed = 90f;
        string[] enemyTags = { "Monster", "Boss", "BossBodyAttack" };
        GameObject bullet = Shot("Bullet", "Bullet", 0.15f, spark, enemyTags, Repeat("TimeBomber", 8));
        // The blast is tagged MissileExp and has a collider; the enemy shots list that tag as
        // instant targets and the bomb lists it among its trigger tags.
        GameObject missileBlast = Effect("missileBlast", "MissileExp", 0.3f, typeof(PolygonCollider2D));
        GameObject missile = Shot("Missile", "Missile", 0.05f, missileBlast, enemyTags, Repeat("TimeBomber", 8));
        missile.AddComponent<Rigidbody2D>().gravityScale = 0f;
        TheBulletScript missileScript = missile.GetComponent<TheBulletScript>();
        missileScript.isMissile = true;
        missileScript.rot = -90f;
        string[] shipTags = Repeat("Player", 3);
        GameObject enemyBullet = Shot("EnemyBullet", "EnemyBullet", -0.06f, spark, shipTags, Repeat("MissileExp", 8));
        GameObject bigBullet = Shot("EnemyBulletBig", "EnemyBulletBig", -0.05f, spark, shipTags, Repeat("MissileExp", 8));

        GameObject summoner = Make("Summoner", 0f, 0f, null);
        scene.summoner = summoner.AddComponent<TheSummoner>();
        scene.summoner.reTimer = 2f;
        // Three waves, for levels 0, 1 and 2, each its own inactive prefab sharing the same enemy
        // shots and explosion.
        scene.summoner.monster = Enumerable.Range(0, 3).Select(n => Wave(n, enemyBullet, bigBullet, explosion)).ToArray();

        GameObject canvas = Ui("Canvas", null);
        // revive, pleaseConnect and request are children of gameOver, so they count as shown only
        // while gameOver is active; retry hangs from the canvas instead.
        GameObject gameOver = Ui("gameOver", canvas, typeof(Text));
        GameObject retry = Ui("Button_Retry", canvas);
        GameObject revive = Ui("button_Revive", gameOver);
        GameObject pleaseConnect = Ui("text_PleaseConnect", gameOver, typeof(Text));
        // pleaseConnect, resetQuestion, introduce and vocalOff start inactive; every other panel
        // starts active.
        pleaseConnect.SetActive(false);
        GameObject request = Ui("Button_Request", gameOver);
        GameObject pauseMenu = Ui("pauseMenu", canvas);
        GameObject resetQuestion = Ui("resetQuestion", canvas);
        resetQuestion.SetActive(false);
        GameObject introduce = Ui("introduce", canvas);
        introduce.SetActive(false);
        GameObject vocalOff = Ui("vocalOff", canvas);
        vocalOff.SetActive(false);

        // The controller carries the AudioSource the host prints as music; the click child has its
        // own, which GetComponent on the controller does not return.
        GameObject controller = Tagged("GameController", Make("GameController", 0f, 0f, null, typeof(AudioSource)));
        Make("click", 0f, 0f, controller, typeof(AudioSource));
        // All three ad components sit on the controller; the reward one is linked to the banner
        // component and to two UI objects under gameOver.
        IsBannerAds banner = controller.AddComponent<IsBannerAds>();
        controller.AddComponent<IsInterstitialAds>();
        scene.rewardAds = controller.AddComponent<IsRewardAds>();
        scene.rewardAds.isBannerAds = banner;
        scene.rewardAds.text_PleaseConnect = pleaseConnect;
        scene.rewardAds.Button_Request = request;
        GameManager gm = scene.gameManager = controller.AddComponent<GameManager>();
        gm.theSummoner = scene.summoner;
        gm.audClip = new[] { Clip("Track 1"), Clip("Track 2"), Clip("Track 3") };
        gm.maxClip = gm.audClip.Length;
        gm.tog = Ui("PauseToggle", canvas, typeof(Toggle)).GetComponent<Toggle>();
        gm.play = Ui("play", canvas);
        gm.paused = Ui("paused", canvas);
        gm.pauseMenu = pauseMenu;
        gm.mainScoreText = Ui("mainScoreText", canvas, typeof(Text)).GetComponent<Text>();
        gm.highScoreText = Ui("highScoreText", canvas, typeof(Text)).GetComponent<Text>();
        gm.highScoreTextForMenu = Ui("highScoreTextForMenu", pauseMenu, typeof(Text)).GetComponent<Text>();
        gm.resetQuestion = resetQuestion;
        gm.showOnGameOver = new[] { gameOver, retry };
        gm.Image_Start = Ui("Image_Start", canvas, typeof(Image));
        gm.Button_Start = Ui("Button_Start", canvas);
        gm.introduce = introduce;
        gm.vocalOn = Ui("vocalOn", canvas);
        gm.vocalOff = vocalOff;
        // Text and Animator share the one object tagged Text_Level, so both fields reach the same
        // level display.
        GameObject level = Tagged("Text_Level", Ui("levelText", canvas, typeof(Text), typeof(Animator)));
        gm.levelText = level.GetComponent<Text>();
        gm.levelTextAnim = level.GetComponent<Animator>();

        scene.pad = Ui("pad", canvas).AddComponent<Virtual_Ped>();
        // With centre (150, 150) and radius 100, the host's move touches between 50 and 250 on
        // each axis: move 0.5 -0.5 touches (200, 100), which the pad reads as (0.5, -0.5).
        scene.pad.transform.position = new Vector3(150f, 150f, 0f);
        scene.pad.radius = 100f;
        scene.fireButton = Ui("fireButton", canvas, typeof(Slider)).AddComponent<TheButtonEvent>();

        GameObject ship = Tagged("Player", Make("Player", 0f, -2.7f, null, typeof(AudioSource), typeof(Animator), typeof(SpriteRenderer), typeof(PolygonCollider2D)));
        // The engine pairs only colliders with different root objects, so the ship, hitDelay and
        // protector colliders, all under the ship, never touch each other.
        Make("hitDelay", 0f, -2.7f, ship, typeof(PolygonCollider2D));
        // Never set inactive here, so the shield starts shown; the host prints shield while it is
        // active in the hierarchy.
        GameObject protector = Tagged("Protector", Make("protector", 0f, -2.7f, ship, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(AudioSource)));
        Make("protectorEffect", 0f, -2.7f, protector, typeof(Animator));
        ColliderEffect shield = protector.AddComponent<ColliderEffect>();
        shield.isEffectInParent = true;
        shield.hitEffect = spark;
        // Six tags, each carried by an object built here: monsters, boss, both enemy shots, the
        // boss's body attack and the meteor.
        shield.targetCollision = new[] { "Monster", "EnemyBullet", "Boss", "EnemyBulletBig", "BossBodyAttack", "Meteor" };
        ThePlayerScript player = scene.player = ship.AddComponent<ThePlayerScript>();
        player.anim = ship.GetComponent<Animator>();
        player.virtualPed = scene.pad;
        player.movementSpeed = 0.08f;
        player.healthBar = Ui("healthBar", canvas, typeof(Slider)).GetComponent<Slider>();
        player.theHPbarImage = Ui("theHPbarImage", canvas, typeof(Image)).GetComponent<Image>();
        player.TheHPText = Ui("TheHPText", canvas, typeof(Text)).GetComponent<Text>();
        player.explosion = explosion;
        player.damage = new[] { 20f, 10f, 30f, 20f, 25f, 30f };
        // Shines and holes sit 0.2 left and right of the ship's centre, above it at y -2.3 and
        // -2.4.
        player.shine = new[] { Make("shineL", -0.2f, -2.3f, ship, typeof(SpriteRenderer)), Make("shineR", 0.2f, -2.3f, ship, typeof(SpriteRenderer)) };
        player.holeL = Make("holeL", -0.2f, -2.4f, ship);
        player.holeR = Make("holeR", 0.2f, -2.4f, ship);
        player.assFire = new[] { Make("assFire", 0f, -3f, ship, typeof(SpriteRenderer)) };
        player.heal = Make("heal", 0f, -2.7f, ship, typeof(Animator), typeof(ParticleSystem), typeof(AudioSource));
        player.protector = protector;
        player.rage = Make("rage", 0f, -2.7f, ship);
        player.theBullet = new[] { bullet };
        player.theMissile = missile;
        player.audioClip = new[] { Clip("Shot"), Clip("Hit") };
        player.button_Revive = revive;
        player.protectorDuration = 10f;
        player.rageDuration = 5f;
        player.missileCooldownDuration = 5f;
        player.getHitDelayDuration = 1f;
        player.oldHealth = 100f;
        player.oldReTimerBullet = 0.2f;
        player.connectedExtraHealth = 150f;
        player.connectedExtraReBulletSpeed = 0.15f;

        // Its MainCamera tag is one of the fixture tags the host leaves out of its board count.
        Tagged("MainCamera", Make("Main Camera", 0f, 0f, null)).AddComponent<CameraScript>();
        scene.warner = Tagged("TheWarner", Make("Warner", 0f, 0f, null));
        // Two inactive children of the warner: bossWarning with warnDuration 2 and deathSignal
        // with 0.5.
        foreach (var (name, duration) in new[] { ("bossWarning", 2f), ("deathSignal", 0.5f) })
        {
            GameObject signal = Make(name, 0f, 0f, scene.warner, typeof(AudioSource));
            signal.AddComponent<TheWarningScript>().warnDuration = duration;
            signal.SetActive(false);
        }

        Make("Background", 0f, 0f, null, typeof(Renderer)).AddComponent<TheBackgroundScript>().offsetSpeed = 0.1f;
        scene.tips = Ui("tips", canvas, typeof(Text)).GetComponent<Text>();
        scene.tips.gameObject.AddComponent<TipsText>().textString = new[] { "Hold the fire button to shoot", "Drag the pad to steer", "A missile homes on the boss", "Potions heal, shield and enrage" };

        scene.potions = new[] { Potion("PotionHealth"), Potion("PotionProtector"), Potion("PotionRage") };
        scene.dropper = Make("BenefitDropper", 0f, 6f, null).AddComponent<TheBenefitDropper>();
        scene.dropper.theBenefitObject = scene.potions;
        scene.dropper.totalObject = scene.potions.Length;
        scene.dropper.dropCooldown = 10f;
        scene.dropper.doCooldownRandom = true;
        scene.dropper.minRandom = 8f;
        scene.dropper.maxRandom = 14f;
        scene.dropper.posXMin = -2.5f;
        scene.dropper.posXMax = 2.5f;

        // Built active and made a prefab only at the end, once its components and health bar child
        // are in place.
        scene.meteor = Tagged("Meteor", Make("Meteor", 0f, 0f, null, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(AudioSource), typeof(Rigidbody2D)));
        scene.meteor.GetComponent<Rigidbody2D>().gravityScale = 0.05f;
        scene.meteor.AddComponent<ObjectRotator>().rotSpeed = 45f;
        CollideDestroyer rock = scene.meteor.AddComponent<CollideDestroyer>();
        rock.targetColliderName = "Player";
        rock.elseColliderName = new[] { "Bullet", "Missile", "MissileExp", "Protector" };
        rock.Damage = new[] { 1f, 5f, 3f, 2f };
        rock.maxHealthPoint = 5f;
        rock.getScore = 2;
        rock.theDestroyEffect = explosion;
        // The meteor is still at the origin here, so the bar sits 0.6 above it.
        rock.healthBar = Make("healthBar", 0f, 0.6f, scene.meteor, typeof(RectTransform));
        Prefab(scene.meteor);

        scene.bomb = Tagged("TimeBomber", Make("TimeBomb", 0f, 0f, null, typeof(AudioSource), typeof(PolygonCollider2D)));
        Make("time", 0f, 0f, scene.bomb, typeof(TextMesh));
        TheBombScript bomb = scene.bomb.AddComponent<TheBombScript>();
        bomb.timeSetting = 15f;
        bomb.triggerNamesTag = new[] { "Bullet", "Missile", "MissileExp" };
        // The blast is tagged TimeBomb, while the bomb itself is TimeBomber, the tag the player
        // shots list as instant targets.
        bomb.explosionEffect = Effect("bombBlast", "TimeBomb", 0.3f, typeof(PolygonCollider2D));
        bomb.minFS = 0.003f;
        bomb.maxFS = 0.006f;
        Prefab(scene.bomb);

        // Callers are named after their prefab, MeteorCaller and TimeBombCaller: the meteor's at
        // (-1.5, 6.5) with timer 12 and reTimer 15, the bomb's at (1.5, -4) with 20 and 30.
        foreach (var (prefab, x, y, first, every) in new[] { (scene.meteor, -1.5f, 6.5f, 12f, 15f), (scene.bomb, 1.5f, -4f, 20f, 30f) })
        {
            TheSignalCaller caller = Make(prefab.name + "Caller", x, y, null).AddComponent<TheSignalCaller>();
            caller.Signal = prefab;
            caller.timer = first;
            caller.reTimer = every;
        }

        // Fourteen objects in the order the screen prints them; each counts as shown only while it
        // and every parent are active.
        scene.panels = new[] { gm.Image_Start, gm.Button_Start, gm.play, gm.paused, pauseMenu, resetQuestion, introduce, gm.vocalOn, vocalOff, gameOver, retry, revive, pleaseConnect, request };
        return scene;
    }
}
