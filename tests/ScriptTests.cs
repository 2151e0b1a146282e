using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ScriptTests {

    static GameObject Find(string name) {
        return Engine.objects.Find(gameObject => gameObject.name == name);
    }

    static GameManager Gameplay() {
        Program.Load("Gameplay");
        // One frame runs GameManager.Start, which builds the map and drops in the traveller.
        Engine.Frame(0);
        return Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Sets position and facing directly, with no move and no arrival.
    /// </summary>
    static void Place(Traveller traveller, int x, int y, ObjectiveDirection facing) {
        traveller.currentPlayerPosition = new Vec2Int(x, y);
        traveller.FacingDirection = facing;
    }

    static void AssertAt(Traveller traveller, int x, int y) {
        Assert.Equal(new[] { x, y }, new[] { traveller.currentPlayerPosition.x, traveller.currentPlayerPosition.y });
    }

    [Fact]
    public void SplashShowsSubtitlesScrollsThemAndLoadsGameplay() {
        Program.Load("Splash");
        GameObject splash = Find("Splash"), subtitles = Find("Subtitles");
        Engine.Frame(1);
        Assert.True(splash.activeSelf);
        Assert.False(subtitles.activeSelf);
        Engine.Frame(0, KeyCode.Return);
        Assert.False(splash.activeSelf);
        Assert.True(subtitles.activeSelf);
        Assert.Null(Application.levelToLoad);
        // Seven seconds at speed 100 would give 700, so the subtitles stop at finalY 500.
        for (int i = 0; i < 7; ++i) Engine.Frame(1);
        Assert.Equal(500, subtitles.transform.localPosition.y);
        Engine.Frame(0, KeyCode.Escape);
        Assert.Equal("Gameplay", Application.levelToLoad);
    }

    [Fact]
    public void DroppedTravellerStandsFarFromTheExitAndTurnsAsItFaces() {
        Traveller traveller = Gameplay().traveller;
        for (int i = 0; i < 100; ++i) {
            traveller.DropInLabirynth();
            Vec2Int at = traveller.currentPlayerPosition, exit = Map.Instance.exitPosition;
            Assert.Equal(Field.FieldType.Empty, Map.Instance.getFieldOfMap(at.x, at.y).fieldType);
            Assert.True(Math.Abs(at.x - exit.x) + Math.Abs(at.y - exit.y) >= 5);
        }

        MapTests.HandMaze();
        // Facing N at (0,0), forward leads off the map. Right turns to E and steps to (1,0); a
        // second Right turns to S and steps to (1,1), where Left (E) is walled and TurnBack (N) is
        // open.
        Place(traveller, 0, 0, ObjectiveDirection.N);
        Assert.False(traveller.IsSubjectiveMovePossible(SubjectiveDirection.Forward));
        traveller.SubjectiveMove(SubjectiveDirection.Right);
        AssertAt(traveller, 1, 0);
        Assert.Equal(ObjectiveDirection.E, traveller.FacingDirection);
        traveller.SubjectiveMove(SubjectiveDirection.Right);
        AssertAt(traveller, 1, 1);
        Assert.False(traveller.IsSubjectiveMovePossible(SubjectiveDirection.Left));
        Assert.True(traveller.IsSubjectiveMovePossible(SubjectiveDirection.TurnBack));
    }

    [Fact]
    public void ArrowKeysMoveTheTravellerThroughOpenWallsOnly() {
        GameManager gameManager = Gameplay();
        Traveller traveller = gameManager.traveller;
        Assert.Same(gameManager, traveller.ParentGameManager);

        MapTests.HandMaze();
        Place(traveller, 0, 0, ObjectiveDirection.E);
        // Facing E: Up reaches (1,0); Up again meets the closed wall to (2,0); Right faces S to
        // (1,1); Down faces N back to (1,0); Left faces W to (0,0).
        Engine.Frame(0);
        AssertAt(traveller, 0, 0);
        Engine.Frame(0, KeyCode.UpArrow);
        AssertAt(traveller, 1, 0);
        Engine.Frame(0, KeyCode.UpArrow);
        AssertAt(traveller, 1, 0);
        Engine.Frame(0, KeyCode.RightArrow);
        AssertAt(traveller, 1, 1);
        Engine.Frame(0, KeyCode.DownArrow);
        AssertAt(traveller, 1, 0);
        Engine.Frame(0, KeyCode.LeftArrow);
        AssertAt(traveller, 0, 0);
    }

    [Fact]
    public void ArrivalsLoadOutroSpringTrapsOnceAndGiveHints() {
        GameManager gameManager = Gameplay();
        Traveller traveller = gameManager.traveller;
        Map map = Map.Instance;

        gameManager.HandleArrival(map.exitPosition.x, map.exitPosition.y, null);
        Assert.Equal("Outro", Application.levelToLoad);

        int x = traveller.currentPlayerPosition.x, y = traveller.currentPlayerPosition.y;
        // Springing the trap kills, and HandleArrival drops the traveller again; drops land only
        // on empty fields, so the new position cannot be this field.
        Field trap = new Field();
        trap.Init(Field.FieldType.Encounter, new TrapEncounter());
        trap.active = true;
        map.mazeFields[x, y] = trap;
        gameManager.HandleArrival(x, y, null);
        Assert.True(traveller.Alive);
        Assert.False(trap.active);
        Assert.NotEqual(new[] { x, y }, new[] { traveller.currentPlayerPosition.x, traveller.currentPlayerPosition.y });
        Assert.NotEqual("", gameManager.MessageLabel.text);

        // Back on the spent trap nothing kills, so there is no drop.
        Place(traveller, x, y, traveller.FacingDirection);
        gameManager.HandleArrival(x, y, null);
        AssertAt(traveller, x, y);

        Field hint = new Field();
        hint.Init(Field.FieldType.Encounter, new HintEncounter());
        map.mazeFields[x, y] = hint;
        gameManager.HandleArrival(x, y, null);
        // Solve's path holds both ends, so the step count is its length minus one.
        int steps = map.Solve(x, y, map.exitPosition.x, map.exitPosition.y).Count - 1;
        Assert.Contains(" " + steps + " steps", gameManager.MessageLabel.text);
    }

    [Fact]
    public void TimeCounterCountsDownFromAnHour() {
        Program.Load("Gameplay");
        UILabel label = Find("TimeCounter").GetComponent<UILabel>();
        Engine.Frame(0);
        Assert.Equal("60:00", label.text);
        // 3600 seconds minus 61 leaves 3539, or 58 minutes 59 seconds.
        Engine.Frame(61);
        Assert.Equal("58:59", label.text);
    }

    [Fact]
    public void OutroScrollsTheCreditsAndRLoadsGameplay() {
        Program.Load("Outro");
        GameObject credits = Find("Credits");
        Engine.Frame(1);
        Engine.Frame(1);
        // Two one-second frames at speed 100 give y = 200.
        Assert.Equal(200, credits.transform.localPosition.y);
        Engine.Frame(0, KeyCode.R);
        Assert.Equal("Gameplay", Application.levelToLoad);
        Assert.False(Application.quitCalled);
    }

    [Fact]
    public void OutroQuitsOnTheSecondPressOrAtFinalY() {
        Program.Load("Outro");
        // Escape alone does not quit; a second press, here Return, does.
        Engine.Frame(0, KeyCode.Escape);
        Assert.False(Application.quitCalled);
        Engine.Frame(0, KeyCode.Return);
        Assert.True(Application.quitCalled);

        Program.Load("Outro");
        // Five seconds bring the credits to 500, yet the quit comes only on the next frame.
        for (int i = 0; i < 5; ++i) Engine.Frame(1);
        Assert.False(Application.quitCalled);
        Engine.Frame(0);
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void StartRunsSplashThenGameplayFromTypedKeys() {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        // The first Return only swaps in the subtitles, so the second must request Gameplay. "Up"
        // is no key name and gets reported, and that frame runs Start in Gameplay. The blank line
        // runs one more frame before the end of input ends Main.
        Console.SetIn(new StringReader("Return\nReturn\nUp\n\n"));
        Console.SetOut(printed);
        try {
            Program.Main();
        }
        finally {
            // Restored in finally so later tests use the real streams.
            Console.SetIn(input);
            Console.SetOut(output);
        }
        Assert.Contains("== Splash ==", printed.ToString());
        Assert.Contains("== Gameplay ==", printed.ToString());
        Assert.Contains("No key is called Up", printed.ToString());
        Assert.Contains("Traveller's dropped in at", printed.ToString());
        Assert.Contains("TimeCounter y=0 \"", printed.ToString());
    }
}
