/*
 * Checks the moves between scenes: which scene buttons the scene choice unlocks, how long each
 * UIEvent move waits before its scene loads, and what reaches the Android activity. The active
 * scene name from SceneManager shows whether a load has landed. A load lands on the step after its
 * wait ends, so each check runs one step short of the wait and then once more at it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MoveTests : GameTest
{
    static string Active() { return SceneManager.GetActiveScene().name; }

    /// <summary>
    /// The activity's calls list records each method name with its arguments, and the tests read
    /// its last entry.
    /// </summary>
    static AndroidJavaObject Activity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    [Fact]
    public void SceneChoiceOpensScenesUpToTheCompletedOneParksTheRoleAndEscapeGoesBack()
    {
        foreach (int complete in new[] { 0, 2 })
        {
            PlayerPrefs.SetInt("index_chang_jing_complete", complete);
            Program.Start();
            Program.Paint();
            ChangJingCanvas choice = Program.ToSceneChoice();
            for (int i = 0; i < 6; i++)
            {
                // Buttons 0 up to the completed index show and the rest show a lock. With 2,
                // buttons 0–2 are open and 3–5 locked.
                Assert.Equal(i <= complete, choice.list_btn[i].activeSelf);
                Assert.Equal(i > complete, choice.list_lock_icon[i].activeSelf);
            }
        }
        // The selected role is moved onto the choice canvas at unit scale, parked about 1000 up.
        Assert.Same(Find<ChangJingCanvas>().transform, root.tf_select.parent);
        // Parked 1000 up; an idle role bobs a little from there.
        Assert.Equal(0, root.tf_select.localPosition.x);
        Assert.InRange(root.tf_select.localPosition.y, 999, 1001);
        Assert.Equal(Vector3.one, root.tf_select.localScale);
        Input.PressKey(KeyCode.Escape);
        Engine.Step(dt);
        Assert.Equal(root.level_paint, Active());
    }

    [Fact]
    public void ThirdSceneButtonLoadsGame2AfterPoint45SecondsAndTellsTheActivity()
    {
        PlayerPrefs.SetInt("index_chang_jing_complete", 2);
        Program.Start();
        // The platform is set to Android before painting, so that the activity receives the scene
        // name when the game scene opens.
        Application.platform = RuntimePlatform.Android;
        Program.Paint();
        ChangJingCanvas choice = Program.ToSceneChoice();
        choice.list_btn[2].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, root.index_chang_jing);
        Program.Frames(0.44f);
        // At 0.44 seconds the scene choice is still active; the next step loads the third game
        // scene.
        Assert.Equal(root.level_scene, Active());
        Engine.Step(dt);
        Assert.Equal("game_shui_qiang_2", Active());
        Assert.Equal(2, root.index_scene);
        var call = Activity().calls[Activity().calls.Count - 1];
        Assert.Equal("showTableScreen", call.Key);
        Assert.Equal(new object[] { "game_shui_qiang_2" }, call.Value);
    }

    [Fact]
    public void EachMoveLoadsItsSceneAfterItsOwnWait()
    {
        // Each entry holds the move, its wait in seconds and the scene it opens. A wait of 0 loads
        // on the very next step.
        var moves = new Tuple<Action<UIEvent>, float, string>[]
        {
            Tuple.Create<Action<UIEvent>, float, string>(ui => ui.ReturnHome(), 0f, root.level_home),
            Tuple.Create<Action<UIEvent>, float, string>(ui => ui.NextScene(), 0.5f, root.level_level),
            Tuple.Create<Action<UIEvent>, float, string>(ui => ui.FanHuiXuanChe(), 0.5f, root.level_level),
            Tuple.Create<Action<UIEvent>, float, string>(ui => ui.ReTry(), 0.45f, "game_shui_qiang_0"),
            Tuple.Create<Action<UIEvent>, float, string>(ui => ui.ReturnPaintCar(), 0.5f, root.level_paint),
        };
        foreach (var move in moves)
        {
            Program.Start();
            move.Item1(Find<UIEvent>());
            if (move.Item2 > 0)
            {
                Program.Frames(move.Item2 - dt);
                Assert.Equal(root.level_paint, Active());
            }
            Engine.Step(dt);
            Assert.Equal(move.Item3, Active());
        }
        Program.Start();
        UIEvent paint_ui = Find<UIEvent>();
        paint_ui.FanHuiXuanChe();
        // Besides its delayed load, going back to the role choice plays clip 13 at once. Pause and
        // resume flip root.is_pause straight away.
        Assert.Same(root.list_audio_clip[13], LastSound());
        paint_ui.PauseClick();
        Assert.True(root.is_pause);
        paint_ui.JiXuClick();
        Assert.False(root.is_pause);
    }

    [Fact]
    public void OffAndroidNothingReachesTheActivity()
    {
        Program.Start();
        Find<UIEvent>().ReturnHome();
        Engine.Step(dt);
        Assert.Empty(Activity().calls);
        // Off Android, a call that returns a value gives the string "null".
        Assert.Equal("null", UnityControl.SafeCall_Return("getName"));
    }
}
