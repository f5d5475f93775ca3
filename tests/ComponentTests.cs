/*
 * Exercises single game components against the test host: the shake tween's bounded, decaying
 * offset and its zero-duration case, the sprite-stepping animator, the butterfly skill hookup
 * after the main code loads, and a download whose server file is missing. Each test resets the
 * host in its constructor and then drives frames by hand with Player.RunFrame or Host.RunFrames.
 */
using System;
using Assets.Plugins;
using com.game.manager;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor resets the shared host state
    /// before every test.
    /// </summary>
    public ComponentTests()
    {
        Host.Begin();
    }

    [Fact]
    public void TweenShake_ShakesWithinAShrinkingRangeAndEndsWhereItStarted()
    {
        GameObject go = Host.Spawn("shake");
        Vector3 start = new Vector3(10f, 20f, 30f);
        go.transform.localPosition = start;

        TweenShake shake = TweenShake.Begin(go, 1f, new Vector3(4f, 4f, 4f));

        bool moved = false;
        while (shake.enabled)
        {
            Player.RunFrame();
            // The allowed offset shrinks linearly as the tween progresses. At tweenFactor 0.25
            // with amplitude 4, the bound is 3 per axis, and the 1e-4 slack absorbs float
            // rounding.
            float range = 4f * (1f - shake.tweenFactor) + 1e-4f;
            Vector3 p = go.transform.localPosition;
            Assert.InRange(p.x - start.x, -range, range);
            Assert.InRange(p.y - start.y, -range, range);
            Assert.InRange(p.z - start.z, -range, range);
            moved |= p.x != start.x;
        }
        Assert.True(moved);
        // Once the tween has disabled itself, the position must be exactly back at the start.
        Assert.Equal(start, go.transform.localPosition);
    }

    [Fact]
    public void TweenShake_ZeroDurationEndsAtOnce()
    {
        GameObject go = Host.Spawn("shake");
        go.transform.localPosition = new Vector3(1f, 2f, 3f);

        TweenShake shake = TweenShake.Begin(go, 0f, new Vector3(4f, 4f, 4f));

        Assert.False(shake.enabled);
        Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.localPosition);
    }

    [Fact]
    public void TweenUpdate_StepsTheSpriteEveryFifthFrameAndWraps()
    {
        GameObject go = Host.Spawn("anim");
        GameObject child = new GameObject("0");
        child.transform.parent = go.transform;
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.spriteName = "old";
        go.AddComponent<TweenUpdate>();

        // After four frames the sprite has been blanked but not yet stepped. Every later fifth
        // frame sets the next name, so the last pass, i = 10, checks the wrap back to suffix 0.
        Host.RunFrames(4);
        Assert.Equal(string.Empty, sprite.spriteName);
        for (int i = 0; i <= 10; i++)
        {
            Host.RunFrames(1);
            Assert.Equal("1_0000" + (i % 10), sprite.spriteName);
            Host.RunFrames(4);
        }
    }

    [Fact]
    public void ButterflySkillData_AddsTheSkillFromTheLoadedMainCode()
    {
        Host.StartClient();
        Assert.True(Host.RunUntil(Host.MainStarted));

        Host.Spawn("butterfly").AddComponent<ButterflySkillData>();
        Host.RunFrames(2);

        Assert.Contains("com.game.SkillLogic.ButterflySkill started", Host.Log);
    }

    [Fact]
    public void Download_OfAMissingFile_LeavesTheFailureWordForTheScreen()
    {
        bool finished = false;
        ThreadDownloadPoint download = new ThreadDownloadPoint
        {
            updatePatchUrl = "http://tw-cdn.example/missing.zip",
            localPatchUrl = Host.Persistent + "/missing.zip",
            updateCallback = () => finished = true,
        };

        download.DownloadFileBreakPoint();

        Assert.False(finished);
        Assert.Equal(LanguageManager.GetWord("UpdateView.DownloadFail"), download.UpdateInfo);
    }
}
