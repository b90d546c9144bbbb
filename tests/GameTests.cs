/*
 * Drives whole game scenes and a few standalone scripts through the Program helpers, then checks
 * rounds, roles, the cannon, droplets, props, music, the reward panel and timed removals. Each
 * test reaches its state with ToGame or Program.Make and advances time with Engine.Step(dt) for
 * one step or Program.Frames for a span of seconds. It then asserts on the scene's fields, the
 * Program log, PlayerPrefs and the audio sources. Input is held by setting a touch or mouse press,
 * and a test calls SetTouches with no touch to let go.
 */
using UnityEngine;
using Xunit;

/// <summary>A game scene as the program reaches it: painted role, scene chosen, loaded. In world
/// units the cannon sits at (0, -3.2), the goal spans the top, slots stand at x = ±2.5 and ±4.5.</summary>
public class GameTests : GameTest
{
    /// <summary>
    /// Starts the program anew, paints, chooses the scene by index and returns its Scene component,
    /// so a second call in one test plays a fresh scene.
    /// </summary>
    static Scene ToGame(int index)
    {
        Program.Start();
        Program.Paint();
        Program.ChooseScene(index);
        return Find<Scene>();
    }

    /// <summary>
    /// Counts the droplets that are out in flight. A pooled droplet goes back under the cannon, so
    /// it leaves this list.
    /// </summary>
    static ShuiElement[] Flying() { return Find<GameCanvas>().GetComponentsInChildren<ShuiElement>(); }

    /// <summary>
    /// A single touch in the Moved phase at the given screen point. The frames that follow see it
    /// as held until SetTouches is called again.
    /// </summary>
    static void Hold(float x, float y)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Moved });
    }

    [Fact]
    public void AMovingTouchPlaysFiveRoundsToTheGameOverAndNoTouchGetsNowhere()
    {
        Scene scene = ToGame(-1);
        Program.Frames(10);
        Assert.Equal(1, scene.round);
        Assert.Equal(4, scene.list_cur_role.Count);
        // A still role bobs 0.15 up and down around where it stopped; it does not drift.
        Transform idle = scene.list_cur_role[0].transform;
        float low = idle.localPosition.y, high = low;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step(dt);
            low = System.Math.Min(low, idle.localPosition.y);
            high = System.Math.Max(high, idle.localPosition.y);
        }
        // Bobbing 0.15 each way spans 0.3 from top to bottom. The range accepts 0.1 to 0.31, which
        // allows for the 100 sampled steps and for float error.
        Assert.InRange(high - low, 0.1f, 0.31f);
        Assert.True(Program.PlayGame(600));
        // The role count grows by two a round, 4, 6, 8 and 10, then jumps to 15 in the fifth.
        // Filtering on the " roles" suffix keeps lines such as the prop one out of this list.
        Assert.Equal(new[] { "round 1: 4 roles", "round 2: 6 roles", "round 3: 8 roles", "round 4: 10 roles", "round 5: 15 roles" }, Program.log.FindAll(l => l.EndsWith(" roles")));
        Assert.Contains("round 2: prop_more taken", Program.log);
        Assert.True(scene.gb_game_over.activeSelf);
    }

    [Fact]
    public void ANewRoleOpensTheNextSceneOnlyFromTheNewestAndShowsItsRewardFor3Seconds()
    {
        // Both PlayerPrefs keys start at the same value. With 0, playing scene 0 is the newest, so
        // both keys and root.index_scene move to 1. With 2, scene 0 is older, so the keys stay 2
        // and index_scene stays 0.
        foreach (int completed in new[] { 0, 2 })
        {
            PlayerPrefs.SetInt("CompletedScene", completed);
            PlayerPrefs.SetInt("index_chang_jing_complete", completed);
            Scene scene = ToGame(0);
            Program.Frames(4);
            qi_che role = scene.list_cur_role[0].GetComponent<qi_che>();
            role.is_new_role = true;
            // Moving a role flagged as new onto the goal tagged tag_IN counts it as arriving
            // there.
            role.transform.position = GameObject.Find(root.tag_IN).transform.position;
            Program.Frames(0.1f);
            int now = completed == 0 ? 1 : completed;
            Assert.Equal(now, root.index_scene_completed);
            Assert.Equal(now, PlayerPrefs.GetInt("CompletedScene"));
            Assert.Equal(now, PlayerPrefs.GetInt("index_chang_jing_complete"));
            Assert.Equal(completed == 0 ? 1 : 0, root.index_scene);
            // The panel of the scene played, 0, whether or not it opened the next one.
            Assert.True(scene.gb_jiang_li.transform.GetChild(0).gameObject.activeInHierarchy);
            // 0.1 plus 2.8 puts 2.9 seconds after arrival with the panel still there; 0.2 more
            // reaches 3.1, and by then it is destroyed.
            Program.Frames(2.8f);
            Assert.True(scene.gb_jiang_li != null);
            Program.Frames(0.2f);
            Assert.True(scene.gb_jiang_li == null);
        }
    }

    [Fact]
    public void CannonFiresWhileHeldTurnsToItStandsStillPausedAndPushesBySide()
    {
        Scene scene = ToGame(-1);
        ShuiQiang gun = Find<ShuiQiang>();
        // Screen x 760 lies right of the centre, so the gun turns right and its up has a small
        // positive x. The first second only starts the count; droplets appear by 4.2 seconds.
        Hold(760, 700);
        Program.Frames(1);
        Assert.True(scene.is_count_time);
        Assert.Empty(Flying());
        Program.Frames(3.2f);
        Assert.NotEmpty(Flying());
        Assert.InRange(gun.transform.up.x, 0.1f, 0.5f);
        Vector3 along = Flying()[0].GetComponent<Rigidbody2D>().velocity;
        // A dot product above 0.95 puts the droplet's velocity within about 18 degrees of the
        // gun's aim.
        Assert.True(Vector3.Dot(along.normalized, gun.transform.up) > 0.95f);

        root.is_pause = true;
        ShuiElement[] flying = Flying();
        Vector3 drop = flying[0].transform.position;
        Vector3 role = scene.list_cur_role[0].transform.position;
        // The hold moves to the lower left while paused, yet droplets, role and aim must all stay
        // as they were.
        Hold(100, 100);
        Program.Frames(0.5f);
        Assert.Equal(flying.Length, Flying().Length);
        Assert.Equal(drop, flying[0].transform.position);
        Assert.Equal(role, scene.list_cur_role[0].transform.position);
        Assert.InRange(gun.transform.up.x, 0.1f, 0.5f);
        root.is_pause = false;
        Input.SetTouches();
        Program.Frames(1.5f);
        Assert.Empty(Flying());
        // Once play is under way, a mouse press also fires within 0.1 seconds, without the opening
        // wait.
        Input.SetMouse(true, new Vector3(640, 700, 0));
        Program.Frames(0.1f);
        Assert.NotEmpty(Flying());
        Input.SetMouse(false, Vector3.zero);
        Program.Frames(1);

        qi_che right = scene.list_cur_role[0].GetComponent<qi_che>();
        qi_che left = scene.list_cur_role[1].GetComponent<qi_che>();
        // Each role is placed 3 units above the gun and 0.3 to one side, and the push takes the
        // sign of that side: (1.5, 1.5) and (-1.5, 1.5).
        right.transform.position = gun.transform.position + new Vector3(0.3f, 3, 0);
        left.transform.position = gun.transform.position + new Vector3(-0.3f, 3, 0);
        Program.Frames(0.04f);
        Assert.Equal(new Vector3(1.5f, 1.5f, 0), right.vec_rig);
        Assert.Equal(new Vector3(-1.5f, 1.5f, 0), left.vec_rig);
        scene.is_big = true;
        Engine.Step(dt);
        // With is_big the push becomes 1.5 × 0.75 = 1.125. The force prop multiplies it by 5 while
        // is_big stays on, so 1.125 × 5 = 5.625.
        Assert.Equal(new Vector3(1.125f, 1.125f, 0), right.vec_rig);
        scene.is_prop_force = true;
        Program.Frames(0.04f);
        Assert.Equal(new Vector3(5.625f, 5.625f, 0), right.vec_rig);
    }

    [Fact]
    public void DropletMeetingAWallOrARoleIsPooledAndOneMeetingTheFanPlaysIt()
    {
        Scene scene = ToGame(-1);
        // A 100 by 100 fan placed at the upper left of the canvas gives the third droplet a target
        // away from the wall and the role.
        GameObject fan = Program.Make("feng_shan", Find<GameCanvas>().transform, typeof(Animator), typeof(BoxCollider2D));
        fan.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
        fan.transform.localPosition = new Vector3(-500, 300, 0);
        Program.Frames(4.1f);
        Hold(660, 700);
        // A 0.06-second hold after the 4.1-second wait releases at least three droplets, which the
        // three moves below need.
        Program.Frames(0.06f);
        Input.SetTouches();
        Engine.Step(dt);
        ShuiElement[] drops = Flying();
        qi_che role = scene.list_cur_role[0].GetComponent<qi_che>();
        drops[0].transform.position = GameObject.Find(root.tag_bian_jie).transform.position;
        drops[1].transform.position = role.transform.position;
        drops[2].transform.position = fan.transform.position;
        Engine.Step(dt);

        Assert.False(drops[0].gameObject.activeSelf);
        Assert.Same(Find<ShuiQiang>().transform, drops[0].transform.parent);
        // Pooling reparents the droplet to the cannon and restores its saved local position and
        // scale.
        Assert.Equal(drops[0].vec_default, drops[0].transform.localPosition);
        Assert.Equal(drops[0].vec_scale_default, drops[0].transform.localScale);
        Assert.False(drops[1].gameObject.activeSelf);
        // A droplet hitting a role sets the role's next sound to half a second ahead. The role's
        // clip is then heard on the following step.
        Assert.Equal(Time.time + 0.5f, role.time_next_audio_play, 4);
        Assert.True(drops[2].gameObject.activeSelf);
        Assert.True(fan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("feng_shan"));
        Engine.Step(dt);
        Assert.Contains(role.GetComponent<AudioSource>().clip, Find<GameCanvas>().audSource.played_clips);
    }

    static void Take(GameObject prop)
    {
        prop.transform.position = GameObject.Find(root.tag_IN).transform.position;
        prop.SetActive(true);
        Program.Frames(0.04f);
    }

    [Fact]
    public void PropsAtTheGoalBringTenMoreRolesAndTenSecondsOfForceAndOfTheWave()
    {
        Scene scene = ToGame(-1);
        Program.Frames(4.1f);
        int count = scene.list_cur_role.Count;
        Take(scene.prop_more);
        Assert.Equal(count + 10, scene.list_cur_role.Count);

        scene = ToGame(-1);
        Program.Frames(4.1f);
        Transform wave = scene.gb_hai_lang.transform;
        Vector3 start = wave.position;
        Take(scene.prop_force);
        Take(scene.prop_hai);
        Assert.True(scene.is_prop_force);
        Program.Frames(1);
        Assert.True(scene.gb_hai_lang.activeSelf);
        // After one second the wave has risen 1 to 1.5 units from where it rests.
        Assert.InRange(wave.position.y - start.y, 1, 1.5f);
        GameObject role = scene.list_cur_role[0];
        role.transform.position = wave.position;
        Program.Frames(0.06f);
        Assert.True(role.GetComponent<Rigidbody2D>().velocity.y > 0);
        // The force prop was taken 0.04 seconds before the wave. 1 + 0.06 + 8.7 puts both at about
        // 9.8 seconds, still on; 0.3 more passes ten seconds, and both end with the wave back at
        // its start.
        Program.Frames(8.7f);
        Assert.True(scene.is_prop_force && scene.is_hai_lang);
        Program.Frames(0.3f);
        Assert.False(scene.is_prop_force);
        Assert.False(scene.gb_hai_lang.activeSelf);
        Assert.Equal(start, wave.position);
        // Taken again within ten seconds, each lasts its own ten seconds.
        scene.is_prop_force = scene.is_hai_lang = true;
        Program.Frames(5);
        Assert.True(scene.is_prop_force && scene.is_hai_lang);
    }

    [Fact]
    public void GameCanvasStartsTheSceneTrackLoopingAndXiaoChuanPlaysClip23()
    {
        Program.Start();
        // With index_scene 3 the canvas picks clip 24 and loops it. A second canvas for scene 6
        // adds no played clip.
        root.index_scene = 3;
        Program.BuildGameScene(3);
        Engine.Step(dt);
        Assert.Same(root.list_audio_clip[24], root.audSource.clip);
        Assert.True(root.audSource.loop && root.audSource.isPlaying);
        int played = root.audSource.played_clips.Count;
        root.index_scene = 6;
        Program.Make("GameCanvas", null, typeof(GameCanvas)).SetActive(true);
        Engine.Step(dt);
        Assert.Equal(played, root.audSource.played_clips.Count);
        root.Play_xiao_chuan();
        Assert.Same(root.list_audio_clip[23], LastSound());
    }

    [Fact]
    public void BianJieSettingTagsEveryDescendantButItself()
    {
        GameObject walls = Program.Make("walls", null, typeof(BianJieSetting));
        walls.GetComponent<BianJieSetting>().my_tag = BianJieSetting.tag_enum.xuan_ya;
        GameObject wall = Program.Make("wall", walls.transform);
        GameObject stone = Program.Make("stone", wall.transform);
        walls.SetActive(true);
        // The object carrying the setting keeps the Untagged tag, while a child and a grandchild
        // both take xuan_ya.
        Assert.Equal("Untagged", walls.tag);
        Assert.Equal("xuan_ya", wall.tag);
        Assert.Equal("xuan_ya", stone.tag);
    }

    [Fact]
    public void FanStopsWhileTwoEntriesFallInTheLastThreeSeconds()
    {
        GameObject fan = Program.Make("feng_shan", null, typeof(Animator), typeof(BoxCollider2D), typeof(FengShan));
        fan.SetActive(true);
        Animator anim = fan.GetComponent<Animator>();
        // Each pass checks that the fan still runs, then adds a trigger droplet with a body so
        // that the next step counts one entry.
        for (int i = 0; i < 2; i++)
        {
            Engine.Step(dt);
            Assert.True(anim.GetBool("nl"));
            GameObject drop = Program.Make("drop", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            drop.GetComponent<BoxCollider2D>().isTrigger = true;
            drop.SetActive(true);
        }
        Engine.Step(dt);
        // 2.5 seconds after the second entry the fan has stopped. Half a second later, three
        // seconds after the entries, it runs again.
        Program.Frames(2.5f);
        Assert.False(anim.GetBool("nl"));
        Program.Frames(0.5f);
        Assert.True(anim.GetBool("nl"));
    }

    [Fact]
    public void GeneratedRoleMovesSpinsAndRemovesItselfAfter2Seconds()
    {
        GameObject go = Program.Make("role", null, typeof(GenerateRole));
        GenerateRole role = go.GetComponent<GenerateRole>();
        role.speed = 100;
        role.speed_angle = 5;
        role.vec_target = new Vector3(50, 0, 0);
        go.SetActive(true);
        Program.Frames(0.2f);
        // At speed 100 the role has left x = 0 after 0.2 seconds but has not yet reached the
        // target at 50, and it has turned.
        Assert.InRange(go.transform.localPosition.x, 1, 49);
        Assert.True(go.transform.up != Vector3.up);
        // It is still there at 1.9 seconds and gone by 2.1, so it removes itself at about 2
        // seconds.
        Program.Frames(1.7f);
        Assert.True(go != null);
        Program.Frames(0.2f);
        Assert.True(go == null);
    }

    [Fact]
    public void DemoButtonsSpinByMessageAndReloadReloadsTheScene()
    {
        Program.Start();
        GameObject go = Program.Make("demo", null, typeof(tk2dDemoButtonController), typeof(tk2dDemoReloadController));
        go.SetActive(true);
        Engine.Step(dt);
        go.SendMessage("SpinLeft");
        Program.Frames(1);
        // Turning left for a second tips forward toward +x. Two seconds of turning right carry it
        // past the start to -x.
        Assert.True(go.transform.forward.x > 0.05f);
        go.SendMessage("SpinRight");
        Program.Frames(2);
        Assert.True(go.transform.forward.x < -0.05f);
        go.SendMessage("StopSpinning");
        Vector3 still = go.transform.forward;
        Program.Frames(0.5f);
        Assert.Equal(still, go.transform.forward);
        go.SendMessage("Reload");
        Engine.Step(dt);
        Assert.True(go == null);
        // Program.Start loaded the paint scene once, and Reload loads it a second time, destroying
        // the demo object on the way.
        Assert.Equal(2, Program.log.FindAll(l => l == "scene loaded: " + root.level_paint).Count);
    }
}
