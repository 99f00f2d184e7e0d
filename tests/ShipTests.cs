/*
 * Checks the ship's steering, firing, damage, death and potions through the same controls and
 * objects the game uses. Tests that must count bullets or hits turn the summoner off, so no enemy
 * adds any. Objects are spawned at (0, -2.7), where the ship is when a test spawns them, so they
 * hit it within two frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShipTests : GameTest
{
    /// <summary>
    /// Turns a pad direction into a screen point: (1, 0) is one pad radius right of the pad's
    /// centre, a full push to the right.
    /// </summary>
    void Drag(float x, float y)
    {
        Vector3 centre = scene.pad.transform.position;
        scene.pad.OnDrag(new PointerEventData { position = new Vector2(centre.x + x * scene.pad.radius, centre.y + y * scene.pad.radius) });
    }

    [Fact]
    public void PadMovesTheShipBySpeedInsideItsBoxAndNotWhileDead()
    {
        Play();
        Drag(1f, 0f);
        Engine.RunFrames(10);
        // Ten frames of a full push reach x 0.8, and two more seconds pin the ship at x 3, its
        // right edge.
        Assert.Equal(0.8f, player.transform.position.x, 3);
        Engine.RunSeconds(2f);
        Assert.Equal(3f, player.transform.position.x);

        // Pushing down and left ends at the box's bottom-left corner (-3, -2.7).
        Drag(-1f, -1f);
        Engine.RunSeconds(2f);
        Assert.Equal(new Vector3(-3f, -2.7f, 0f), player.transform.position);

        // Releasing the pad stops the ship where it is.
        scene.pad.OnPointerUp(new PointerEventData());
        Engine.RunSeconds(0.5f);
        Assert.Equal(-3f, player.transform.position.x);

        // Once dead, the ship ignores the pad and stays at the corner.
        KillShip();
        Drag(1f, 1f);
        Engine.RunSeconds(0.5f);
        Assert.Equal(new Vector3(-3f, -2.7f, 0f), player.transform.position);
    }

    [Fact]
    public void HeldFireSendsAVolleyEachIntervalAndTheMissileOnceItsCooldownIsOver()
    {
        Play();
        scene.summoner.enabled = false;
        float cooldown = ThePlayerScript.missileCooldownTimer;
        Slider slider = scene.fireButton.GetComponent<Slider>();
        // The slider is set to 1 before the press, so its 0 after the release shows that releasing
        // the button resets it.
        slider.value = 1f;

        scene.fireButton.OnPointerDown(new PointerEventData());
        Engine.RunSeconds(0.5f);
        // Half a second of held fire gives six bullets and the GAnim state. The missile comes only
        // once its cooldown has also passed.
        Assert.Equal(6, Count("Bullet"));
        Assert.Equal("GAnim", player.anim.state);
        Assert.Equal(0, Count("Missile"));
        Engine.RunSeconds(cooldown);
        Assert.Equal(1, Count("Missile"));

        scene.fireButton.OnPointerUp(new PointerEventData());
        Assert.Equal(0f, slider.value);
        Engine.RunSeconds(1f);
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void HitsTakeTheirTagsDamageButNotUnderTheShield()
    {
        Play();
        scene.summoner.enabled = false;
        GameObject enemyBullet = scene.summoner.monster[0].GetComponentInChildren<TheEnemyShooter>().bullet;
        Spawn(enemyBullet, 0f, -2.7f);
        // The ship still has its shield from the start of the game, so the bullet is removed
        // without costing health.
        Engine.RunFrames(2);
        Assert.Equal(100f, player.healthPoint);
        Assert.Equal(0, Count("EnemyBullet"));

        // With the timer at zero, one frame turns the shield off.
        player.protectorTimer = 0f;
        Engine.RunFrames(1);
        Assert.False(player.protector.activeInHierarchy);
        Spawn(enemyBullet, 0f, -2.7f);
        Engine.RunFrames(2);
        Spawn(scene.meteor, 0f, -2.7f);
        Engine.RunFrames(2);
        // The enemy bullet and the meteor together take 40 of the 100 points. The text and the bar
        // follow, and each hit vibrates once.
        Assert.Equal(60f, player.healthPoint);
        Assert.Equal("60/100", player.TheHPText.text);
        Assert.Equal(60f, player.healthBar.value);
        Assert.Equal(2, Handheld.vibrations);
    }

    [Fact]
    public void DeathHidesTheShipAndShowsTheGameOverObjects()
    {
        Play();
        player.protectorTimer = 0f;
        // With 20 health and no shield, one meteor kills the ship.
        player.healthPoint = 20f;
        Spawn(scene.meteor, 0f, -2.7f);
        Engine.RunFrames(2);

        Assert.True(player.isDead);
        Assert.False(player.GetComponent<PolygonCollider2D>().enabled);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        Assert.Contains(Engine.Scene, o => o.name == "explosion");
        Assert.All(gm.showOnGameOver, o => Assert.True(o.activeInHierarchy));
        Assert.True(player.button_Revive.activeInHierarchy);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Player_healthPoint", -1f));

        // After death no boss arrives and the drop timer stays put for three seconds.
        float dropTimer = scene.dropper.dropTimer;
        Engine.RunSeconds(3f);
        Assert.Equal(0, Count("Boss"));
        Assert.Equal(dropTimer, scene.dropper.dropTimer);
    }

    [Fact]
    public void PotionsHealShieldAndEnrageTheShip()
    {
        Play();
        scene.summoner.enabled = false;
        player.healthPoint = 50f;
        // The first potion heals 10: 50 becomes 60, and 95 stops at the cap of 100.
        Spawn(scene.potions[0], 0f, -2.7f);
        Engine.RunFrames(2);
        Assert.Equal(60f, player.healthPoint);
        Assert.True(player.heal.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, Count("PotionHealth"));
        player.healthPoint = 95f;
        Spawn(scene.potions[0], 0f, -2.7f);
        Engine.RunFrames(2);
        Assert.Equal(100f, player.healthPoint);

        player.protectorTimer = 0f;
        // The second potion sets the shield to about ten seconds, just under that after two
        // frames.
        Spawn(scene.potions[1], 0f, -2.7f);
        Engine.RunFrames(2);
        Assert.True(player.protectorTimer > 9.9f);

        // The third potion cuts the fire interval from 0.2 to 0.02 and shows the rage effect until
        // rageDuration has passed.
        Spawn(scene.potions[2], 0f, -2.7f);
        Engine.RunFrames(2);
        Assert.Equal(0.02f, player.bulletReTimer);
        Assert.True(player.rage.activeInHierarchy);
        Engine.RunSeconds(player.rageDuration);
        Assert.Equal(0.2f, player.bulletReTimer);
        Assert.False(player.rage.activeInHierarchy);
    }
}
