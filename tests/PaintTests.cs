/*
 * Checks painting on the paint screen: which painter takes a touch, how a stroke colours pixels,
 * and what the paint screen's buttons change. xUnit builds a new instance for each test, so the
 * constructor starts the program afresh every time and picks up the UIEvent and the role shown.
 * Pixels index as row × 200 + column. Screen points map one to one onto pixels around the centre,
 * so screen (560, 360) is pixel (20, 100).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The paint screen: a 200 x 200 painter in the middle of a 1280 x 720 screen, so screen
/// (640, 360) is pixel (100, 100).</summary>
public class PaintTests : GameTest
{
    readonly UIEvent ui;
    readonly qi_che role;

    public PaintTests()
    {
        Program.Start();
        ui = Find<UIEvent>();
        role = Find<qi_che>();
    }

    static Color[] Pixels(Component painter) { return painter.GetComponent<Image>().sprite.texture.GetPixels(); }

    /// <summary>
    /// Sets one touch in the given phase and runs a step, so that each phase is seen by its own
    /// frame.
    /// </summary>
    static void Touch(Vector2 position, TouchPhase phase)
    {
        Input.SetTouches(new Touch { position = position, phase = phase });
        Engine.Step(dt);
    }

    [Fact]
    public void StrokeOnTheSelectedRolePaintsTheColourAndKeepsTransparentPixels()
    {
        PainterImageSprite painter = role.GetComponentInChildren<PainterImageSprite>();
        Texture2D tex = painter.GetComponent<Image>().sprite.texture;
        Color[] start = tex.GetPixels();
        // Pixel (150, 100) lies on the stroke's path. Giving it alpha 0.2 shows that a stroke
        // leaves partly transparent pixels as they were.
        start[100 * 200 + 150].a = 0.2f;
        tex.SetPixels(start);
        ui.SelectRole(role.transform);
        Assert.Same(role.transform, root.tf_select);
        Assert.True(ui.gb_painter.activeSelf);
        Assert.False(ui.gb_level.activeSelf);
        Engine.Step(dt);
        root.color_sel = Color.red;

        // Three touches 80 pixels apart: the brush (radius 20) reaches pixel 60 only if the gap is filled.
        Program.Drag(new Vector2(560, 360), new Vector2(720, 360), 2);
        Color[] now = tex.GetPixels();
        Assert.Equal(Color.red, now[100 * 200 + 100]);
        // The touches land at columns 20, 100 and 180. Column 60 is 40 pixels from either
        // neighbour, beyond the radius of 20.
        Assert.Equal(Color.red, now[100 * 200 + 60]);
        // Row 180 lies 80 pixels above the stroke, so that pixel stays white.
        Assert.Equal(Color.white, now[180 * 200 + 100]);
        Assert.Equal(0.2f, now[100 * 200 + 150].a);

        AudioSource sound = painter.GetComponent<AudioSource>();
        Assert.Equal(0, sound.volume);
        Touch(new Vector2(640, 400), TouchPhase.Began);
        // The painter's sound is silent until a touch begins on it.
        Assert.Equal(1, sound.volume);

        // A mouse press with no touch paints nothing and throws nothing.
        Input.SetTouches();
        Input.SetMouse(true, new Vector3(640, 300, 0));
        Engine.Step(dt);
        // Screen y 300 is row 60, right under the mouse point. It stays white.
        Assert.Equal(Color.white, tex.GetPixels()[40 * 200 + 100]);
    }

    [Fact]
    public void WithBackUpAStrokePaintsTheCopyTheImageShowsAndLeavesTheSpriteTexture()
    {
        PainterImageSprite painter = role.GetComponentInChildren<PainterImageSprite>();
        Texture2D own = painter.GetComponent<Image>().sprite.texture;
        // With is_back_up on, painting goes to a copy that the Image shows, while the original
        // sprite texture stays white.
        painter.is_back_up = true;
        ui.SelectRole(role.transform);
        Engine.Step(dt);
        root.color_sel = Color.red;
        Touch(new Vector2(640, 360), TouchPhase.Began);
        Touch(new Vector2(640, 360), TouchPhase.Ended);
        Assert.Equal(Color.red, Pixels(painter)[100 * 200 + 100]);
        Assert.All(own.GetPixels(), c => Assert.Equal(Color.white, c));
    }

    [Fact]
    public void WithoutSelectingTheRoleADragPaintsNothing()
    {
        root.color_sel = Color.red;
        // Eight steps of dragging across the centre of an unselected role leave every pixel white.
        Program.Drag(new Vector2(560, 360), new Vector2(720, 360), 8);
        Assert.All(Pixels(role.GetComponentInChildren<PainterImageSprite>()), c => Assert.Equal(Color.white, c));
    }

    [Fact]
    public void OnlyTheLaterOfTwoOverlappingPaintersPaints()
    {
        qi_che two = Program.BuildRole("role_1", new Vector3(-50, 0, 0), new Vector3(50, 0, 0));
        ui.SelectRole(two.transform);
        Engine.Step(dt);
        root.color_sel = Color.red;
        Touch(new Vector2(640, 360), TouchPhase.Began);
        Touch(new Vector2(640, 360), TouchPhase.Ended);
        PainterImageSprite[] painters = two.GetComponentsInChildren<PainterImageSprite>();
        Assert.All(Pixels(painters[0]), c => Assert.Equal(Color.white, c));
        // The second role's painters are offset by -50 and +50. The centre pixel is column 50 of
        // the right-hand one, which paints, while the left one, also under the touch, stays white.
        Assert.Equal(Color.red, Pixels(painters[1])[100 * 200 + 50]);
        Assert.All(Pixels(role.GetComponentInChildren<PainterImageSprite>()), c => Assert.Equal(Color.white, c));

        // A hidden painter never starts and takes no part; the one under it paints.
        qi_che hidden = Program.BuildRole("role_2", new Vector3(-50, 0, 0), new Vector3(50, 0, 0));
        PainterImageSprite[] parts = hidden.GetComponentsInChildren<PainterImageSprite>();
        parts[1].gameObject.SetActive(false);
        ui.SelectRole(hidden.transform);
        Engine.Step(dt);
        Touch(new Vector2(640, 360), TouchPhase.Began);
        Touch(new Vector2(640, 360), TouchPhase.Ended);
        // With the right-hand painter hidden, the left one takes the touch at its column 150.
        Assert.Equal(Color.red, Pixels(parts[0])[100 * 200 + 150]);
    }

    [Fact]
    public void ColourButtonClickMakesItsTintCurrentMovesTheMarkerAndPlaysClip1()
    {
        ui.SelectRole(role.transform);
        Engine.Step(dt);
        ColorBtn btn = Find<ColorBtn>();
        btn.GetComponentInChildren<Button>().onClick.Invoke();
        // The clicked button's tint becomes the paint colour, and its marker moves onto the button
        // at local zero.
        Assert.Equal(btn.GetComponent<tk2dSprite>().color, root.color_sel);
        Assert.Same(btn.transform, btn.gb_over.transform.parent);
        Assert.Equal(Vector3.zero, btn.gb_over.transform.localPosition);
        Assert.Same(root.list_audio_clip[1], LastSound());
    }

    [Fact]
    public void GoingOnTurnsPaintingOffAndLoadsTheSceneChoiceAfterPoint3Seconds()
    {
        ui.SelectRole(role.transform);
        Engine.Step(dt);
        ui.SelectSomeCar();
        Assert.All(role.GetComponentsInChildren<PainterImageSprite>(), p => Assert.False(p.enabled));
        // Painting is off at once. At 0.28 seconds the paint scene is still active, and the next
        // step loads the scene choice.
        Program.Frames(0.28f);
        Assert.Equal(root.level_paint, SceneManager.GetActiveScene().name);
        Engine.Step(dt);
        Assert.Equal(root.level_scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackToTheRoleListSwapsThePanelsAfterHalfASecond()
    {
        ui.SelectRole(role.transform);
        ui.ReturnSelectRole();
        // At 0.48 seconds the painter panel still shows. The next step swaps it for the role list.
        Program.Frames(0.48f);
        Assert.True(ui.gb_painter.activeSelf);
        Engine.Step(dt);
        Assert.True(ui.gb_level.activeSelf);
        Assert.False(ui.gb_painter.activeSelf);
    }
}
