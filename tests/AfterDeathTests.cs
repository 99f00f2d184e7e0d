/*
 * Xunit checks of what follows the ship's death: the banner and rewarded-video revive, the offline
 * path that asks for a connection, the interstitial after a set number of deaths, and the resets
 * done by Retry, ResetLevel and the reset question. Each test starts through Play, with online:
 * true where connection matters. It then advances frames or seconds through Engine and reads
 * player, gm and scene fields, PlayerPrefs keys and counts of log lines, so the order of calls
 * within a test matters.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AfterDeathTests : GameTest
{
    [Fact]
    public void BannerShowsWhileTheShipIsDeadAndTheRewardRevivesIt()
    {
        Play(online: true);
        Assert.Null(BannerView.onScreen);
        KillShip();
        // No banner shows while the ship is alive, one appears after KillShip, and the end of the
        // test expects it gone again after the revive.
        Assert.NotNull(BannerView.onScreen);

        scene.rewardAds.ShowAds();
        // Two frames pass before the revive is checked. The protector timer is compared with > 9.9
        // rather than equality, which leaves room for time ticked off in those frames.
        Engine.RunFrames(2);
        Assert.Equal(1, Logged("You Have the Reward !"));
        Assert.False(player.isDead);
        Assert.Equal(player.maxHealthPoint, player.healthPoint);
        Assert.True(player.protectorTimer > 9.9f);
        // The chance key is 0 after a revive, while a Retry leaves it at 1.
        Assert.Equal(0, PlayerPrefs.GetInt("chance", -1));
        Assert.False(player.button_Revive.activeInHierarchy);
        Assert.Null(BannerView.onScreen);

        // A second ShowAds call raises the reward line's count to 2 without any frames being run.
        scene.rewardAds.ShowAds();
        Assert.Equal(2, Logged("You Have the Reward !"));
    }

    [Fact]
    public void OfflineReviveAsksToConnectUntilAVideoIsRequestedOnline()
    {
        Play();
        KillShip();
        // Play without online: true starts unreachable, so the dead screen shows the connect text
        // and hides the request button.
        Assert.True(scene.rewardAds.text_PleaseConnect.activeInHierarchy);
        Assert.False(scene.rewardAds.Button_Request.activeInHierarchy);

        scene.rewardAds.ShowAds();
        Engine.RunFrames(1);
        Assert.True(player.isDead);
        Assert.True(scene.rewardAds.Button_Request.activeInHierarchy);

        // Reachability is set before Request, and only then does ShowAds revive the ship.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        scene.rewardAds.Request();
        scene.rewardAds.ShowAds();
        Engine.RunFrames(1);
        Assert.False(player.isDead);
    }

    [Fact]
    public void InterstitialShowsOnceAfterItsCountOfDeaths()
    {
        Play(online: true);
        IsInterstitialAds interstitial = gm.GetComponent<IsInterstitialAds>();
        // The death count is read from timeLimit rather than fixed. With a timeLimit of 3, the
        // shown line is expected at death 3 and not at deaths 1 or 2.
        int deaths = interstitial.timeLimit;
        for (int death = 1; death <= deaths; death++)
        {
            KillShip();
            Assert.Equal(death == deaths ? 1 : 0, Logged("Interstiltial Ads is Showed"));
            // Retry plus two frames restores the ship so KillShip can kill it again.
            gm.Retry();
            Engine.RunFrames(2);
        }
        // One death past the limit does not show the interstitial a second time.
        KillShip();
        Assert.Equal(2, Logged("Interstitial Ads Time 1"));
        Assert.Equal(1, Logged("Interstiltial Ads is Showed"));
    }

    [Fact]
    public void RetryClearsTheBoardAndRestoresTheShip()
    {
        Play();
        scene.fireButton.OnPointerDown(null);
        Engine.RunSeconds(3f);
        Spawn(scene.bomb, 2f, 0f);
        player.transform.position = new Vector3(1f, 0f, 0f);
        KillShip();
        // The camera flag is set by hand so the test can see the reset clear it.
        GameObject.FindWithTag("MainCamera").GetComponent<CameraScript>().playerDead = true;
        Assert.True(Count("Monster") + Count("Boss") + Count("EnemyBulletBig") > 0);

        gm.Retry();
        scene.summoner.GameReset();
        Engine.RunFrames(1);
        foreach (string tag in new[] { "Monster", "Boss", "Bullet", "EnemyBullet", "EnemyBulletBig", "TimeBomber" })
        {
            Assert.Equal(0, Count(tag));
        }
        // The ship goes back to (0, -2.7) from x 1, where it was moved before dying.
        Assert.Equal(new Vector3(0f, -2.7f, 0f), player.transform.position);
        Assert.False(player.isDead);
        Assert.Equal(100f, player.healthPoint);
        Assert.Equal(1, PlayerPrefs.GetInt("chance", 0));
        Assert.Equal(100f, PlayerPrefs.GetFloat("Player_healthPoint", 0f));
        Assert.True(player.protectorTimer > 9.9f);
        Assert.Equal("SCORE :0", gm.mainScoreText.text);
        Assert.Equal("Wave 0", gm.levelText.text);
        Assert.False(GameObject.FindWithTag("MainCamera").GetComponent<CameraScript>().playerDead);
        // After GameReset, the summoner's sumTimer equals reTimer to one decimal place.
        Assert.Equal(scene.summoner.reTimer, scene.summoner.sumTimer, 1);
    }

    [Fact]
    public void ResetQuestionRetriesOnYesOnlyAndResetLevelKeepsTheBoard()
    {
        Play();
        Engine.RunSeconds(1f);
        gm.Score(50);
        gm.Level(2);
        gm.ShowResetQuestion();
        Assert.True(gm.resetQuestion.activeInHierarchy);
        // Answering no only closes the question and keeps the score of 50.
        gm.ResetQuestion_NO();
        Assert.False(gm.resetQuestion.activeInHierarchy);
        Assert.Equal(50, gm.mainScore);

        // ResetLevel zeroes the score and wave on screen and in PlayerPrefs, but it keeps the high
        // score of 50 and the boss on the board. Answering yes afterwards does clear the boss.
        gm.ResetLevel();
        Engine.RunFrames(1);
        Assert.Equal("Wave 0", gm.levelText.text);
        Assert.Equal("SCORE :0", gm.mainScoreText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("mainLevel", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("mainScore", -1));
        Assert.Equal(50, gm.highScore);
        Assert.Equal(1, Count("Boss"));

        gm.Score(20);
        gm.ShowResetQuestion();
        gm.ResetQuestion_YES();
        Engine.RunFrames(1);
        Assert.False(gm.resetQuestion.activeInHierarchy);
        Assert.Equal("SCORE :0", gm.mainScoreText.text);
        Assert.Equal(0, Count("Boss"));
    }

    [Fact]
    public void ConnectionChoosesTheShipsStatsAtStartAndRetryAndRageKeepsThem()
    {
        Play(online: true);
        // Online stats are 150 health and a 0.15 fire interval, while offline stats after Retry
        // are 100 and 0.2.
        Assert.Equal(150f, player.maxHealthPoint);
        Assert.Equal(0.15f, player.bulletReTimer);
        // potions[2] is dropped on the ship's spot, and after rageDuration runs out the interval
        // is back to the online 0.15, not the offline value.
        Spawn(scene.potions[2], 0f, -2.7f);
        Engine.RunSeconds(player.rageDuration + 0.1f);
        Assert.Equal(0.15f, player.bulletReTimer);

        Application.internetReachability = NetworkReachability.NotReachable;
        gm.Retry();
        Engine.RunFrames(1);
        Assert.Equal(1, Logged("Disconnected"));
        Assert.Equal(100f, player.maxHealthPoint);
        Assert.Equal(0.2f, player.bulletReTimer);
    }
}
