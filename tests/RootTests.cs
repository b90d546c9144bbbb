/*
 * Tests of the game's root object and a collision wobble effect. GameTest's constructor clears
 * saved preferences, unpauses root and resets Engine, so each test starts as a fresh launch. Tests
 * build objects through Program, advance time with Engine.Step or Program.Frames, and check root's
 * static fields and object transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a new launch with no saved data; the game's static flags start clear.</summary>
public abstract class GameTest
{
    protected const float dt = Program.dt;

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        root.is_pause = false;
        Engine.Reset();
    }

    protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>
    /// Returns the newest clip recorded on root's audio source, and fails if nothing has played
    /// yet.
    /// </summary>
    protected static AudioClip LastSound() { return root.audSource.played_clips[root.audSource.played_clips.Count - 1]; }
}

public class RootTests : GameTest
{
    [Fact]
    public void FirstLaunchStoresProgressAndALaterOneReadsItBackCapped()
    {
        Program.Start();
        foreach (string key in new[] { "IndexScene", "CompletedScene", "index_chang_jing", "index_chang_jing_complete" })
        {
            Assert.True(PlayerPrefs.HasKey(key));
            Assert.Equal(0, PlayerPrefs.GetInt(key));
        }
        // CompletedScene is set above root.all_scene_count, so the second Start has to cap it,
        // while the other key is in range and is read back unchanged.
        PlayerPrefs.SetInt("CompletedScene", 9);
        PlayerPrefs.SetInt("index_chang_jing_complete", 3);
        Program.Start();
        Assert.Equal(root.all_scene_count, root.index_scene_completed);
        Assert.Equal(3, root.index_chang_jing_complete);
    }

    [Fact]
    public void SecondRootDestroysItselfAndTheFirstStays()
    {
        Program.Start();
        GameObject first = GameObject.Find("root");
        GameObject second = Program.BuildRoot();
        // One step lets the second root run its start-up and destroy itself, after which Unity's
        // overloaded == reports it as null.
        Engine.Step(dt);
        Assert.True(second == null);
        Assert.True(first != null);
        Assert.Same(first.GetComponent<AudioSource>(), root.audSource);
    }

    [Fact]
    public void ScreenFiguresFollowTheScreenAndTheCanvasHeight()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        GameObject canvas = Program.Make("Canvas", null, typeof(CanvasScaler));
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        canvas.SetActive(true);
        Program.BuildRoot();
        Assert.Equal(1920, root.canvas_width, 2);
        Assert.Equal(-420, root.vec_center.x, 2);
        Assert.True(root.is_width);
    }

    [Fact]
    public void CollisionWobblesTheScaleThatThenSettlesBack()
    {
        GameObject jelly = Program.Make("jelly", null, typeof(BoxCollider2D), typeof(GuoDongEffect), typeof(CollisionEffect));
        jelly.transform.localScale = new Vector3(2, 2, 1);
        jelly.SetActive(true);
        Engine.Step(dt);
        // The ball carries a Rigidbody2D, which 2D physics needs before the two colliders report a
        // contact.
        Program.Make("ball", null, typeof(Rigidbody2D), typeof(BoxCollider2D)).SetActive(true);
        bool wobbled = false;
        for (int i = 0; i < 10; i++)
        {
            Engine.Step(dt);
            // Any step whose scale differs from the rest value counts, because the wobble may
            // already have settled by the tenth step.
            wobbled |= jelly.transform.localScale != new Vector3(2, 2, 1);
        }
        Assert.True(wobbled);
        Program.Frames(1);
        Assert.Equal(new Vector3(2, 2, 1), jelly.transform.localScale);
    }
}
