using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives Init as the program joins it: one scene with a Main Camera and Init for the whole run, the
/// stand-in's frame loop, and clicks, taps and keys through Input. Init keeps its state in statics,
/// so each case starts a new round with the refresh button; a case may stage a board through Init's
/// own private members.
/// </summary>
public class GameTests
{
  private static readonly Vector3 backspace = new Vector3(-2f, 3.8f, -1f);
  private static readonly Vector3 question = new Vector3(-0.5f, 3.8f, -1f);
  private static readonly Vector3 refr = new Vector3(1f, 3.8f, -1f);

  static GameTests()
  {
    // Seeds the generator once for the whole run, so the deal of every case repeats from run to
    // run.
    UnityEngine.Random.InitState(1);
    new GameObject("Main Camera").AddComponent<Camera>();
    new GameObject("Init").AddComponent<Init>();
    // Gives Init half a second of frames to build the screen before the first case clicks
    // anything.
    Frames(0.5f);
  }

  public GameTests()
  {
    // Statics outlive each case and some cases raise the target, so it is put back to 100 before
    // the refresh shows it.
    Set("max_count", 100);
    Click(refr);
  }

  [Fact]
  public void ScreenOpens()
  {
    Camera main = Camera.main;
    Assert.True(main.orthographic);
    Assert.Equal(CameraClearFlags.SolidColor, main.clearFlags);
    Assert.Equal(GO.Color_bg, main.backgroundColor);
    foreach(string name in new[] { "backspace", "question", "refr", "ver0", "ver1", "ver2" })
    {
      Assert.NotNull(GameObject.Find(name));
    }
    Assert.Equal("000", Digits("Ccount"));
    Assert.Equal("100", Digits("Cmax_count"));
    Assert.Equal(new Vector3(0f, -1f, 0f), GameObject.Find("panel").transform.position);
    Assert.Equal(new Vector3(3f, 3f, 1f), GameObject.Find("panel").transform.localScale);
  }

  [Theory]
  [InlineData(400, 900, 2.4f)]
  [InlineData(600, 960, 3f)]
  [InlineData(800, 600, 3.6f)]
  public void BoardFitsTheScreen(int width, int height, float scale)
  {
    Screen.width = width;
    Screen.height = height;
    try
    {
      Click(refr);
      // The cell step follows the scale; at the default 600 x 960 the scale is 3, so d = 3 / 4.8 =
      // 0.625, the step Cell uses.
      float d = scale / 4.8f;
      Assert.Equal(new Vector3(scale, scale, 1f), GameObject.Find("panel").transform.localScale);
      Assert.Equal(-1.6f * d, GameObject.Find("panel").transform.position.y, 4);
      foreach(BallSlot ball in Lst("CLstBall"))
      {
        Vector3 p = (ball.k as GameObject).transform.position;
        Assert.Equal(((int)ball.n - 4) * d, p.x, 4);
        Assert.Equal((2.4f - (int)ball.l) * d, p.y, 4);
      }
    }
    finally
    {
      // Later cases rely on Cell, which holds only at 600 x 960, so the size is put back and the
      // board redealt even when an assert fails.
      Screen.width = 600;
      Screen.height = 960;
      Click(refr);
    }
  }

  [Fact]
  public void RoundIsDealt()
  {
    Assert.Equal(3, Lst("CLstBall").Count);
    Assert.Equal(3, Lst("CLstBusyCoord").Count);
    // 81 cells less the 3 balls dealt.
    Assert.Equal(78, Lst("CLstFreeCoord").Count);
    foreach(BallSlot ball in Lst("CLstBall"))
    {
      Assert.Equal(Cell((int)ball.n, (int)ball.l), (ball.k as GameObject).transform.position);
      Assert.Contains(Lst("CLstBusyCoord"), cell => ((int)cell.n == (int)ball.n) && ((int)cell.l == (int)ball.l) && (cell.text == ball.t));
    }
    Assert.Equal(3, Lst("CLstTitleBall").Count);
    foreach(BallSlot ball in Lst("CLstTitleBall"))
    {
      Assert.Equal(2.53f, (ball.k as GameObject).transform.position.y);
    }
  }

  [Fact]
  public void BallIsPickedAndBounces()
  {
    List<BallSlot> balls = Board("red 0 0", "blue 4 4");
    GameObject first = balls[0].k as GameObject;
    GameObject second = balls[1].k as GameObject;
    Vector3 pixel = Pixel(Cell(0, 0));
    Input.Tap(new Vector2(pixel.x, pixel.y));
    // After 0.15 s the picked ball is below its cell, partway through its bounce.
    Frames(0.15f);
    Assert.True(first.transform.position.y < Cell(0, 0).y - 0.01f);
    Frames(0.35f);
    Input.Click(Pixel(Cell(4, 4)));
    Frames(0.25f);
    // Picking another ball puts the first back exactly on its cell.
    Assert.Equal(Cell(0, 0), first.transform.position);
    Assert.Equal(second.name, ((BallSlot)Get("CJump")).text);
    // The same ball again neither stops nor restarts its bounce.
    Input.Click(Pixel(Cell(4, 4)));
    Frames(0.02f);
    Assert.True(second.transform.position.y < Cell(4, 4).y - 0.01f);
    Assert.Equal(second.name, ((BallSlot)Get("CJump")).text);
  }

  [Fact]
  public void BallMovesOnlyAlongFreeCells()
  {
    // Column 1 is walled from row 0 to row 7 in two colours, so (2, 0) is reached only around the
    // wall's end; (8, 8) is walled off.
    List<string> balls = new List<string> { "red 0 0", "blue 7 8", "blue 8 7" };
    for(int row = 0; row <= 7; row++){ balls.Add((row % 2 == 0 ? "green 1 " : "blue 1 ") + row); }
    BallSlot ball = Board(balls.ToArray())[0];
    Click(Cell(0, 0));
    Click(Cell(8, 8));
    // Its own cell, clicked beside the ball, is refused too.
    Click(new Vector3(Cell(0, 0).x + 0.28f, Cell(0, 0).y, 0f));
    Assert.Equal(0, (int)ball.n);
    // The refused moves dealt nothing: 3 dealt plus 8 in the wall.
    Assert.Equal(11, Lst("CLstBall").Count);
    Assert.Equal(81 - 11, Lst("CLstFreeCoord").Count);
    Click(Cell(2, 0));
    Assert.Equal(2, (int)ball.n);
    Assert.Equal(0, (int)ball.l);
    Assert.Equal(Cell(2, 0), (ball.k as GameObject).transform.position);
    // A successful move that clears no line deals 3 more, so 11 + 3.
    Assert.Equal(14, Lst("CLstBall").Count);
    Assert.Equal(81 - 14, Lst("CLstFreeCoord").Count);
  }

  [Fact]
  public void LineIsClearedAndScored()
  {
    List<BallSlot> balls = Board("red 0 4", "red 1 4", "red 2 4", "red 3 4", "red 4 0");
    List<BallSlot> waiting = new List<BallSlot>(Lst("CLstTitleBall"));
    Move(balls[4], 4, 4);
    // A move that clears a line deals no new balls, so the board is empty and the waiting balls
    // stay as they were.
    Assert.Empty(Lst("CLstBall"));
    Assert.Equal(81, Lst("CLstFreeCoord").Count);
    Assert.Equal(5, (int)Get("count"));
    Assert.Equal("005", Digits("Ccount"));
    Assert.Equal(waiting, Lst("CLstTitleBall"));
  }

  [Theory]
  [InlineData("4 5,4 6,4 7,4 8", "red", 5)]
  [InlineData("0 0,1 1,2 2,3 3", "red", 5)]
  [InlineData("0 8,1 7,2 6,3 5", "red", 5)]
  [InlineData("1 4,2 4,3 4,5 4,6 4", "red", 6)]
  [InlineData("0 4,1 4,2 4,3 4", "blue", 0)]
  public void LinesOfOneColourClear(string cells, string color, int score)
  {
    List<string> balls = new List<string> { color + " 8 0" };
    foreach(string cell in cells.Split(',')){ balls.Add("red " + cell); }
    Move(Board(balls.ToArray())[0], 4, 4);
    Assert.Equal(score, (int)Get("count"));
    // With no line, the board keeps every staged ball plus the 3 dealt; otherwise the cleared
    // balls are gone and nothing is dealt.
    Assert.Equal(score == 0 ? balls.Count + 3 : balls.Count - score, Lst("CLstBall").Count);
  }

  [Fact]
  public void FullBoardStopsTheGame()
  {
    // No two neighbours share a colour, so no line forms; (8, 8) is the one free cell.
    string[] colors = { "azure", "blue", "green", "brown", "yellow", "pink", "red" };
    List<string> balls = new List<string>();
    for(int row = 0; row <= 8; row++)
    {
      for(int column = 0; column <= 8; column++)
      {
        // Neighbours differ by 1 across, 3 down and 2 or 4 on the diagonals, and none of these is
        // a multiple of 7. For example, (0, 0) is azure, (1, 0) blue and (0, 1) brown.
        if((column != 8) || (row != 8)){ balls.Add(colors[(column + 3 * row) % 7] + " " + column + " " + row); }
      }
    }
    // This frees (7, 8) and fills (8, 8), so the deal that follows leaves no free cell.
    Move(Board(balls.ToArray()).Find(ball => ((int)ball.n == 7) && ((int)ball.l == 8)), 8, 8);
    Assert.Empty(Lst("CLstFreeCoord"));
    Assert.Equal("stop", Get("stage"));
    Assert.NotNull(GameObject.Find("repStop"));
  }

  [Fact]
  public void TargetReachedWinsAndRises()
  {
    // 96 + 5 cleared = 101, which passes the target of 100.
    Set("count", 96);
    List<BallSlot> balls = Board("red 0 4", "red 1 4", "red 2 4", "red 3 4", "red 4 0");
    Move(balls[4], 4, 4);
    Assert.Equal("win", Get("stage"));
    Assert.NotNull(GameObject.Find("win"));
    Assert.Equal(110, (int)Get("max_count"));
  }

  [Fact]
  public void RefreshStartsNewRound()
  {
    Set("max_count", 120);
    List<BallSlot> balls = Board("red 0 4", "red 1 4", "red 2 4", "red 3 4", "red 4 0", "blue 8 8");
    Move(balls[4], 4, 4);
    Assert.Equal("005", Digits("Ccount"));
    // Shows both reports so that the refresh is seen to hide them.
    GO.ONrepStop();
    GO.ONwin();
    Click(refr);
    Assert.Equal("000", Digits("Ccount"));
    Assert.Equal("120", Digits("Cmax_count"));
    Assert.Null(GameObject.Find("repStop"));
    Assert.Null(GameObject.Find("win"));
    Assert.Equal(3, Lst("CLstBall").Count);
    Assert.Equal(78, Lst("CLstFreeCoord").Count);
  }

  [Fact]
  public void ButtonsAndKeysOpenPagesAndQuit()
  {
    GameObject button = GameObject.Find("backspace");
    TextWriter console = Console.Out;
    // OpenURL and Quit are written to the console, so the output is captured in the order of the
    // presses.
    StringWriter output = new StringWriter();
    Console.SetOut(output);
    try
    {
      Input.Click(Pixel(backspace));
      Frames(0.1f);
      // While pressed, the button is at its scale of 2 divided by 1.3.
      Assert.Equal(2f / 1.3f, button.transform.localScale.x, 4);
      // A click on another button while this one is pressed is ignored.
      Input.Click(Pixel(question));
      Frames(0.3f);
      Assert.Equal(2f, button.transform.localScale.x);
      Click(question);
      foreach(KeyCode key in new[] { KeyCode.Backspace, KeyCode.Question, KeyCode.Escape, KeyCode.Q })
      {
        Input.Press(key);
        Frames(0.02f);
      }
    }
    finally
    {
      // Restored even when an assert fails, so later cases write to the real console.
      Console.SetOut(console);
    }
    string portal = "OpenURL https://lines-portal.example/GP/GamePortal/index.html";
    string about = "OpenURL https://lines-portal.example/Pg/Index/PgF-PgFGP_LinesAbout-GP";
    Assert.Equal(new[] { portal, about, portal, about, "Quit", "Quit" }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
  }

  [Fact]
  public void MissingCameraShowsErrorReports()
  {
    GameObject camera = GameObject.Find("Main Camera");
    GameObject second = new GameObject("Init without a camera");
    camera.SetActive(false);
    try
    {
      second.AddComponent<Init>();
      Frames(0.02f);
      Assert.NotNull(GameObject.Find("repStart"));
      Input.Click(Pixel(new Vector3(0f, -1f, 0f)));
      Frames(0.02f);
      Assert.NotNull(GameObject.Find("repUpdate"));
      // The update error report is shown once only.
      GO.OFFrepUpdate();
      Input.Click(Pixel(new Vector3(0f, -1f, 0f)));
      Frames(0.02f);
      Assert.Null(GameObject.Find("repUpdate"));
    }
    finally
    {
      // The second Init is switched off and the camera brought back before a new round, so later
      // cases see one working Init.
      second.SetActive(false);
      camera.SetActive(true);
      Click(refr);
    }
  }

  private static void Frames(float seconds)
  {
    // Fixed 0.02 s frames: half a second is 25 frames.
    for(int i = 0; i < Math.Round(seconds / 0.02f); i++){ Engine.Frame(0.02f); }
  }

  /// <summary>
  /// The screen pixel where a world point is drawn by the Main Camera at (0, 0, -10).
  /// </summary>
  private static Vector3 Pixel(Vector3 world)
  {
    // The camera's half-height is 5 units. At 600 x 960, Cell(0, 0) at (-2.5, 1.5) maps to pixel
    // ((-0.8 + 1) * 300, 1.3 * 480) = (60, 624).
    return new Vector3((world.x * Screen.height / (5f * Screen.width) + 1f) * Screen.width / 2f, (world.y / 5f + 1f) * Screen.height / 2f, 0f);
  }

  private static void Click(Vector3 world)
  {
    Input.Click(Pixel(world));
    // Half a second lets the press, bounce or move finish before the next step.
    Frames(0.5f);
  }

  /// <summary>
  /// Where a ball on a cell stands at the default screen size.
  /// </summary>
  private static Vector3 Cell(int column, int row)
  {
    // Column 0, row 0 is at (-2.5, 1.5), and each step is 0.625. A z of -2 keeps balls in front of
    // the panel.
    return new Vector3(-2.5f + column * 0.625f, 1.5f - row * 0.625f, -2f);
  }

  private static void Move(BallSlot ball, int column, int row)
  {
    Click((ball.k as GameObject).transform.position);
    Click(Cell(column, row));
  }

  /// <summary>
  /// Clears the board and puts balls on it through Init's own members, each given as "colour column
  /// row".
  /// </summary>
  private static List<BallSlot> Board(params string[] balls)
  {
    // Empties the board and resets the free and busy lists before staging, so only the given balls
    // count.
    Call("CLstBallToHeap");
    Call("SetLstFreeCoord");
    Call("ClearLstBusyCoord");
    List<BallSlot> placed = new List<BallSlot>();
    foreach(string ball in balls)
    {
      string[] part = ball.Split(' ');
      int column = int.Parse(part[1]);
      int row = int.Parse(part[2]);
      BallSlot slot = (BallSlot)Call("FromHeapBall", Cell(column, row));
      slot.t = part[0];
      slot.n = column;
      slot.l = row;
      ((BallSlot)Get("CLstBall")).C = slot;
      Call("FromFreeToBusy", part[0], column, row);
      placed.Add(slot);
    }
    return placed;
  }

  /// <summary>
  /// The number that a row of digit sprites shows; LstC runs from units to hundreds.
  /// </summary>
  private static string Digits(string field)
  {
    string digits = "";
    foreach(BallSlot digit in Lst(field))
    {
      // Each sprite's PNG bytes are looked up among the digit images, and the result is prepended
      // because the list starts at units.
      digits = Init.DigitSprites.IndexOf((digit.k as GameObject).GetComponent<SpriteRenderer>().sprite.texture.EncodeToPNG()) + digits;
    }
    return digits;
  }

  private static object Get(string name)
  {
    // GetField returns null for an unknown name, so a misspelt field fails here with a
    // NullReferenceException.
    return typeof(Init).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
  }

  private static void Set(string name, object value)
  {
    typeof(Init).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
  }

  private static object Call(string name, params object[] args)
  {
    return typeof(Init).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
  }

  private static List<BallSlot> Lst(string field)
  {
    return ((BallSlot)Get(field)).LstC;
  }
}
