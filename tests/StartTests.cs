/*
 * Checks the first screen of a new game: zero score and wave text, the start image and button
 * showing, time stopped and music off, until StartGame fades the start screen out and lets time
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewGameOpensPausedOnTheStartScreenAndTheStartButtonFadesItOut()
    {
        Load();
        Assert.Equal("SCORE :0", gm.mainScoreText.text);
        Assert.Equal("HIGH SCORE :0", gm.highScoreText.text);
        Assert.Equal("Wave 0", gm.levelText.text);
        Assert.True(gm.Image_Start.activeInHierarchy && gm.Button_Start.activeInHierarchy);
        Assert.True(gm.play.activeInHierarchy && gm.pauseMenu.activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(gm.GetComponent<AudioSource>().isPlaying);

        gm.StartGame();
        // Half a second into the fade the button is gone and the image is part-way transparent. By
        // two seconds the image is hidden and time runs at normal speed.
        Engine.RunSeconds(0.5f);
        Assert.False(gm.Button_Start.activeInHierarchy);
        float alpha = gm.Image_Start.GetComponent<Image>().color.a;
        Assert.InRange(alpha, 0.3f, 0.7f);

        Engine.RunSeconds(1.5f);
        Assert.False(gm.Image_Start.activeInHierarchy);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gm.pauseMenu.activeInHierarchy);
        Assert.True(gm.paused.activeInHierarchy);
    }
}
