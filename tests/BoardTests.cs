/*
 * Xunit checks of the play board: wave progress on a boss kill with a wrap back to wave 0, scoring
 * from hits and kills, timed enemy shots, meteor damage by hit type, the time bomb across an open
 * intro, and the Q plus E kill-all keys. Warner reads a child of the warner object and Boss finds
 * the object tagged Boss. PlayOneWave turns the summoner off and spawns its first monster entry at
 * the origin, giving a fixed set of enemies with no new waves. Tests advance time through Engine
 * and compare on-screen text, PlayerPrefs values and counts by tag.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    GameObject Warner(int child)
    {
        // The tests read child 0 while a wave arrives and child 1 after an enemy or meteor dies.
        return scene.warner.transform.GetChild(child).gameObject;
    }

    TheEnemyScript Boss()
    {
        return GameObject.FindWithTag("Boss").GetComponent<TheEnemyScript>();
    }

    /// <summary>A quiet board with one wave of the first level on it.</summary>
    void PlayOneWave()
    {
        Play();
        // With the summoner off, no more waves come, so tag counts and score changes stem from
        // this one spawn.
        scene.summoner.enabled = false;
        Spawn(scene.summoner.monster[0], 0f, 0f);
        // One frame passes before the tests look the wave up by tag.
        Engine.RunFrames(1);
    }

    [Fact]
    public void BossKillMovesTheWaveOnAndTheLastOneWrapsToWaveZero()
    {
        Play();
        Engine.RunSeconds(1f);
        // Warning child 0 is showing at 1 s and has gone by 3 s.
        Assert.True(Warner(0).activeInHierarchy);
        Engine.RunSeconds(2f);
        Assert.False(Warner(0).activeInHierarchy);

        // Zeroing the boss's health and waiting 0.3 s registers the kill, which saves wave 1 and
        // sets chance to 1.
        Boss().healthPoint = 0f;
        Engine.RunSeconds(0.3f);
        Assert.Equal("Wave 1", gm.levelText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("mainLevel", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("chance", 0));
        Assert.Equal(0, Count("Boss"));

        // Level(1) jumps to the last wave, shown as Final, whose boss has 100 max health. Killing
        // that boss logs the clear line once, shows Wave 0 and brings back a 60-health boss.
        gm.Level(1);
        Assert.Equal("Final", gm.levelText.text);
        Engine.RunSeconds(2f);
        Assert.Equal(100f, Boss().maxHealthPoint);
        Boss().healthPoint = 0f;
        Engine.RunSeconds(2.3f);
        Assert.Equal(1, Logged("Congratulation! You are Cleared All Wave!"));
        Assert.Equal("Wave 0", gm.levelText.text);
        Assert.Equal(60f, Boss().maxHealthPoint);
    }

    [Fact]
    public void WavesAtARandomXComeAtTheSummonersHeightToo()
    {
        Play();
        scene.summoner.doRandomX = true;
        scene.summoner.y = 1.5f;
        Engine.RunSeconds(1f);
        // The boss's parent carries the wave position, and its y follows the summoner's y even
        // when x is random.
        Assert.Equal(1.5f, GameObject.FindWithTag("Boss").transform.parent.position.y);
    }

    [Fact]
    public void HitsAndTheKillOfAnEnemyAddToTheScore()
    {
        PlayOneWave();
        TheEnemyScript monster = GameObject.FindWithTag("Monster").GetComponent<TheEnemyScript>();
        GameObject bullet = player.theBullet[0];
        Spawn(bullet, monster.transform.position.x, monster.transform.position.y);
        Engine.RunFrames(1);
        // A bullet hit leaves health at 2 with a 2/3 bar, fades the sprite to alpha 0.6 and scores
        // 1.
        Assert.Equal(2f, monster.healthPoint);
        Assert.Equal(2f / 3f, monster.healthBar.transform.localScale.x, 3);
        Assert.Equal(0.6f, monster.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("SCORE :1", gm.mainScoreText.text);

        for (int i = 0; i < 2; i++)
        {
            Spawn(bullet, monster.transform.position.x, monster.transform.position.y);
            Engine.RunFrames(1);
        }
        // Two more hits add 1 each, for a score of 3. The kill bonus of 10 lands only after 0.3 s,
        // making 13, which also becomes the saved high score.
        Assert.Equal("SCORE :3", gm.mainScoreText.text);
        Engine.RunSeconds(0.3f);
        Assert.Equal("SCORE :13", gm.mainScoreText.text);
        Assert.Equal("HIGH SCORE :13", gm.highScoreText.text);
        Assert.Equal(13, PlayerPrefs.GetInt("highScore", 0));
        Assert.True(Warner(1).activeInHierarchy);
        Assert.DoesNotContain(monster.gameObject, Engine.Scene);
    }

    [Fact]
    public void ShooterFiresEachIntervalWithItsAttackAnimation()
    {
        PlayOneWave();
        // The second Monster-tagged object is the one that shoots, and the ship is moved to x 3,
        // clear of its shots.
        Animator attack = GameObject.FindGameObjectsWithTag("Monster")[1].GetComponent<Animator>();
        // The ship stands aside, out of the way of the shots.
        player.transform.position = new Vector3(3f, player.transform.position.y, 0f);
        // There is no shot at 1.9 s, one at 2.1 s and two at 4.1 s, so shots come about every two
        // seconds, each restarting the EnemyAttack state at time 0.
        Engine.RunSeconds(1.9f);
        Assert.Equal(0, Count("EnemyBullet"));
        Engine.RunSeconds(0.2f);
        Assert.Equal(1, Count("EnemyBullet"));
        Assert.Equal("EnemyAttack", attack.state);
        Assert.Equal(0f, attack.normalizedTime);
        Engine.RunSeconds(2f);
        Assert.Equal(2, Count("EnemyBullet"));
    }

    [Fact]
    public void MeteorLosesHealthByWhatHitsItAndBreaks()
    {
        Play();
        scene.summoner.enabled = false;
        GameObject meteor = Spawn(scene.meteor, 2f, 4f);
        CollideDestroyer rock = meteor.GetComponent<CollideDestroyer>();
        Engine.RunFrames(1);
        // Each hit adds 2 to the score, for 2, 4 and 6. The bullet leaves 4 health, the missile's
        // shine drops it to 1 and the bomb's explosion to 0.
        GameObject[] hits = { player.theBullet[0], player.theMissile.GetComponent<TheBulletScript>().theShine, scene.bomb.GetComponent<TheBombScript>().explosionEffect };
        float[] healthAfter = { 4f, 1f, 0f };
        for (int i = 0; i < hits.Length; i++)
        {
            Spawn(hits[i], meteor.transform.position.x, meteor.transform.position.y);
            Engine.RunFrames(1);
            Assert.Equal(healthAfter[i], rock.healthPoint);
            Assert.Equal(2 * (i + 1), gm.mainScore);
        }
        // At zero health the meteor is removed, an object named explosion appears and warning
        // child 1 shows.
        Assert.DoesNotContain(meteor, Engine.Scene);
        Assert.Contains(Engine.Scene, o => o.name == "explosion");
        Assert.True(Warner(1).activeInHierarchy);

        // A meteor spawned low, at y -4.95, is gone within a second without any hit.
        GameObject falling = Spawn(scene.meteor, -2f, -4.95f);
        Engine.RunSeconds(1f);
        Assert.DoesNotContain(falling, Engine.Scene);
    }

    [Fact]
    public void TimeBombBlowsUpEvenWhenABeepCameWhileTheIntroWasOpen()
    {
        Play();
        scene.summoner.enabled = false;
        GameObject bomb = Spawn(scene.bomb, 2f, 0f);
        Engine.RunSeconds(1f);
        // After one second the countdown reads 0:1 followed by d.dd.
        Assert.Matches(new Regex(@"^0:1\d\.\d\d$"), bomb.GetComponentInChildren<TextMesh>().text);
        // The intro stays open for 1.5 s in mid-countdown, and 15 s after closing it the bomb must
        // still be gone.
        gm.OpenIntroduce();
        Engine.RunSeconds(1.5f);
        gm.CloseIntroduce();
        Engine.RunSeconds(15f);
        Assert.DoesNotContain(bomb, Engine.Scene);
    }

    [Fact]
    public void BodyAttackWithoutItsAnimationObjectLeavesTheRestOfTheEnemyRunning()
    {
        PlayOneWave();
        TheEnemyScript monster = GameObject.FindWithTag("Monster").GetComponent<TheEnemyScript>();
        // With body attack on and a 0.5 s switch time, the sprite is still enabled after a second,
        // and Q plus E still removes the monster.
        monster.isBodyAttack = true;
        monster.bodyAttChangeActiveReTime = 0.5f;
        Engine.RunSeconds(1f);
        Assert.True(monster.GetComponent<SpriteRenderer>().enabled);
        Engine.Press(KeyCode.Q, KeyCode.E);
        Engine.RunSeconds(0.5f);
        Assert.DoesNotContain(monster.gameObject, Engine.Scene);
    }

    [Fact]
    public void QAndETogetherKillEveryEnemy()
    {
        PlayOneWave();
        // Pressing Q and E together and waiting half a second leaves no Monster or Boss objects.
        Engine.Press(KeyCode.Q, KeyCode.E);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0, Count("Monster"));
        Assert.Equal(0, Count("Boss"));
    }
}
