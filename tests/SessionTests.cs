/*
 * Drives whole runs of the game through GameTest's helpers to check the intro, pausing and what
 * carries over between runs. Each test keeps one PlayerPrefs file, so every further Load in a test
 * acts as the next run of the game on the data the earlier runs saved. Time passes only through
 * Engine.RunFrames and Engine.RunSeconds, so each assertion sees the state after exactly those
 * frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SessionTests : GameTest
{
    [Fact]
    public void IntroOpensInTheFirstThreeRunsAndHoldsTheGameWhileOpen()
    {
        Load();
        gm.StartGame();
        // The pad is pushed before the intro is closed, so the ship staying at x 0 and no boss
        // appearing over three seconds show that the open intro holds the game.
        scene.pad.OnDrag(new PointerEventData { position = new Vector2(250f, 150f) });
        Engine.RunSeconds(3f);
        Assert.True(gm.introduce.activeInHierarchy);
        Assert.Equal(0f, player.transform.position.x);
        Assert.Equal(0, Count("Boss"));

        gm.CloseIntroduce();
        // Two and a half seconds after closing carry the ship to x 3, the edge of its box in
        // ShipTests, and bring in one boss.
        Engine.RunSeconds(2.5f);
        Assert.Equal(3f, player.transform.position.x);
        Assert.Equal(1, Count("Boss"));

        // The first Load was run 1, so runs 2 and 3 still open the intro and run 4 does not.
        for (int run = 2; run <= 4; run++)
        {
            Load();
            Assert.Equal(run <= 3, gm.introduce.activeInHierarchy);
        }
    }

    [Fact]
    public void PauseFreezesTheBoardAndResumeMovesItAgain()
    {
        Play();
        Engine.RunSeconds(1f);
        Transform boss = GameObject.FindWithTag("Boss").transform;
        AudioSource music = gm.GetComponent<AudioSource>();

        // Turning the toggle on pauses the game, and one frame lets that take effect before the
        // values to compare are captured.
        gm.tog.isOn = true;
        Engine.RunFrames(1);
        Vector3 frozen = boss.position;
        Vector3 ship = player.transform.position;
        float dropTimer = scene.dropper.dropTimer;
        // Dragging and firing while paused must change nothing: after three seconds the boss, the
        // ship and the drop timer keep their values, no bullet exists and the music is off.
        scene.pad.OnDrag(new PointerEventData { position = new Vector2(250f, 150f) });
        scene.fireButton.OnPointerDown(new PointerEventData());
        Engine.RunSeconds(3f);
        Assert.Equal(frozen, boss.position);
        Assert.Equal(ship, player.transform.position);
        Assert.Equal(0, Count("Bullet"));
        Assert.Equal(dropTimer, scene.dropper.dropTimer);
        Assert.True(gm.pauseMenu.activeInHierarchy);
        Assert.False(music.isPlaying);

        gm.Resume();
        Engine.RunSeconds(0.5f);
        Assert.NotEqual(frozen, boss.position);
        Assert.True(player.transform.position.x > ship.x);
        Assert.True(Count("Bullet") > 0);
        Assert.True(scene.dropper.dropTimer < dropTimer);
        Assert.False(gm.pauseMenu.activeInHierarchy);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ProgressIsCarriedToTheNextRunOfTheGame()
    {
        Play();
        player.healthPoint = 70f;
        scene.fireButton.OnPointerDown(new PointerEventData());
        // Fire is held for at most 60 seconds until the first wave is cleared, and then 0.3 more
        // seconds pass.
        for (int second = 0; second < 60 && gm.mainLevel == 0; second++)
        {
            Engine.RunSeconds(1f);
        }
        Engine.RunSeconds(0.3f);
        scene.fireButton.OnPointerUp(new PointerEventData());
        int score = PlayerPrefs.GetInt("mainScore", 0);
        int highScore = gm.highScore;
        Assert.True(score >= 100);

        // The next run must show wave 1 and the saved score, high score, health and shield time.
        // Health can only have fallen from 70.
        Load();
        Assert.Equal("Wave 1", gm.levelText.text);
        Assert.Equal("SCORE :" + score, gm.mainScoreText.text);
        Assert.Equal("HIGH SCORE :" + highScore, gm.highScoreText.text);
        Assert.Equal(PlayerPrefs.GetFloat("Player_healthPoint", 0f), player.healthPoint);
        Assert.Equal(PlayerPrefs.GetFloat("Player_protectorTimer", -1f), player.protectorTimer, 3);
        Assert.True(player.healthPoint <= 70f);

        KillShip();
        // A run saved with a dead ship starts with the ship dead after its first frame.
        Load();
        Engine.RunFrames(1);
        Assert.True(player.isDead);
    }
}
