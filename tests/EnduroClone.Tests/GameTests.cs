/*
 * Runs the game's own methods against the library's real window, reads the game's private static
 * fields by reflection, and checks pixels in a bitmap copy of the form. The static constructor
 * starts the window's message-loop thread once, and each test's constructor resets the game's
 * values and redraws the scene first. Pointer tests move the real cursor, then wait until the
 * window's mouse handler has recorded the new x.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Microsoft.SmallBasic.Library.Internal;
using Xunit;

/// <summary>Drives the game's own methods as _Main joins them, in the stand-in's real window.</summary>
public class GameTests
{
    /// <summary>
    /// BeginProgram returns only after the Canvas handle exists on the loop thread, so every later
    /// Invoke has a thread to run on.
    /// </summary>
    static GameTests() => SmallBasicApplication.BeginProgram();

    public GameTests()
    {
        // xUnit builds a new instance for each test, so each test starts from reset values and a
        // fresh background.
        _SmallBasicProgram.valoresreset();
        _SmallBasicProgram.background();
    }

    [Fact]
    public void SceneShowsSkyGroundRoadAndPlayerCar()
    {
        Assert.Equal(new Size(333, 500), Window.ClientSize);
        using (var drawn = Drawn())
        {
            Assert.Equal(Color.FromName(Number("setday") == 1 ? "LightBlue" : "Black").ToArgb(), drawn.GetPixel(300, 10).ToArgb());
            Assert.Equal(Color.Green.ToArgb(), drawn.GetPixel(10, 400).ToArgb());
            Assert.Equal(Color.Gray.ToArgb(), drawn.GetPixel(166, 300).ToArgb());
            Assert.Equal(Colour("carrocor"), drawn.GetPixel((int)Number("playerx") + 10, (int)Number("playery") + 10).ToArgb());
        }
    }

    [Fact]
    public void PlayerCarFollowsThePointerWithinTheRoad()
    {
        var car = Colour("carrocor");
        PointAt(100);
        _SmallBasicProgram.controlplayer();
        Assert.Equal(100, PlayerCarCentre(car), 0);
        // x 0 lies left of the road, so the car is expected to stay clamped with its centre at
        // 100.
        PointAt(0);
        _SmallBasicProgram.controlplayer();
        Assert.Equal(100, PlayerCarCentre(car), 0);
    }

    [Fact]
    public void OncomingCarComesDownAndStartsAgainAtTheHorizon()
    {
        _SmallBasicProgram.spawnnpc();
        double x = Number("npcx"), y = Number("npcy");
        Assert.Equal(Number("skyboxaltura") + Number("carroaltura"), y, 6);
        _SmallBasicProgram.controlnpc();
        Assert.Equal(x + Number("direcao"), Number("npcx"), 6);
        Assert.Equal(y + 6, Number("npcy"), 6);
        // At most 100 steps; the loop ends once npcy is no longer below its start, meaning the car
        // has gone back to the horizon.
        for (int step = 0; step < 100 && Number("npcy") > y; step++)
            _SmallBasicProgram.controlnpc();
        Assert.Equal(x, Number("npcx"), 6);
        Assert.Equal(y, Number("npcy"), 6);
        using (var drawn = Drawn())
            Assert.Equal(Colour("carrocor"), drawn.GetPixel((int)x + 10, (int)y + 10).ToArgb());
    }

    [Fact]
    public void OncomingCarStopsOnThePlayerCar()
    {
        _SmallBasicProgram.spawnnpc();
        PointAt(166);
        _SmallBasicProgram.controlplayer();
        for (int step = 0; step < 100; step++)
            _SmallBasicProgram.controlnpc();
        var stopped = Number("npcy");
        _SmallBasicProgram.controlnpc();
        Assert.Equal(stopped, Number("npcy"));
        // The oncoming car's bottom edge is past the player's top edge, so the two overlap.
        Assert.True(stopped + Number("carroaltura") > Number("playery"));
    }

    private static Form Window => Application.OpenForms[0];

    private static Primitive Field(string name) =>
        (Primitive)typeof(_SmallBasicProgram).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    private static double Number(string name) => double.Parse(Field(name).ToString(), CultureInfo.InvariantCulture);

    private static int Colour(string name) => ColorTranslator.FromHtml(Field(name).ToString()).ToArgb();

    private static Bitmap Drawn()
    {
        var drawn = new Bitmap(333, 500);
        // DrawToBitmap runs through Invoke because the form belongs to the loop thread.
        Window.Invoke((Action)(() => Window.DrawToBitmap(drawn, new Rectangle(0, 0, 333, 500))));
        return drawn;
    }

    private static void PointAt(int x)
    {
        Cursor.Position = Window.PointToScreen(new Point(x, 250));
        // MouseMove arrives later on the loop thread, so this polls for up to 5 seconds and fails
        // if MouseX never matches.
        Assert.True(SpinWait.SpinUntil(() => GraphicsWindow.MouseX.ToString() == x.ToString(), 5000));
    }

    private static double PlayerCarCentre(int car)
    {
        var y = (int)Number("playery") + 10;
        using (var drawn = Drawn())
        {
            var row = Enumerable.Range(0, 333).Where(x => drawn.GetPixel(x, y).ToArgb() == car).ToList();
            // Car pixels at x 90 to 109 give (90 + 109 + 1) / 2 = 100.
            return (row.First() + row.Last() + 1) / 2.0;
        }
    }
}
