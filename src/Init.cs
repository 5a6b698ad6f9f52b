/*
 * Runs a ball-matching game on a 9 by 9 board, with all state held in static fields and driven
 * from Update. Each frame, Update runs the click timers, routes touch or mouse clicks through a
 * raycast, handles keys, advances the bounce of the selected ball, and then runs one step of a
 * stage machine keyed by a string. The stages reset the board, drop three waiting balls onto
 * random free cells, and then wait for the player to move the selected ball along a four-connected
 * path of free cells. Five or more balls of one colour in a row, column or diagonal are removed
 * and added to the score. Ball objects are not destroyed here: they are parked off screen in a
 * pool and reused by colour. The free and busy cell lists, the board ball list and each ball's
 * stored cell must change together, because line removal and path search read all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Init : MonoBehaviour
{
  /// <summary>
  /// Because the camera is made orthographic, the x and y of any point on a click ray do not depend
  /// on its depth, and OnClickPanel relies on this.
  /// </summary>
  static Vector3 beginCamera = new Vector3(0f, 0f, -10f);

  /// <summary>
  /// Indexed by a decimal digit from 0 to 9: Count and MaxCount pass each character of the
  /// zero-padded score through Convert.ToInt32 to get the index.
  /// </summary>
  public static List<byte[]> DigitSprites = new List<byte[]>
  {
    Res.c0, Res.c1, Res.c2, Res.c3, Res.c4,
    Res.c5, Res.c6, Res.c7, Res.c8, Res.c9
  };

  /// <summary>
  /// Count expects LstC[0] to be the units sprite, [1] the tens and [2] the hundreds, so the
  /// creation order in Start must stay units, tens, hundreds.
  /// </summary>
  private static BallSlot Ccount = new BallSlot();
  /// <summary>
  /// The score, raised once for each ball removed in a line and reset to 0 by Stage0.
  /// </summary>
  private static int count = 0;
  private static BallSlot Cmax_count = new BallSlot();
  /// <summary>
  /// Stage0 does not reset this, and StageWin raises it by 10 after each win, so the goal carries
  /// over into the next game.
  /// </summary>
  private static int max_count = 100;
  /// <summary>
  /// Up to three balls waiting above the board at y 2.53. TitleBallToPanel always takes the one at
  /// index 0.
  /// </summary>
  private static BallSlot CLstTitleBall = new BallSlot();
  /// <summary>
  /// The balls on the board. Each entry is the same object held in CHeapBall, with text set to the
  /// object's name.
  /// </summary>
  private static BallSlot CLstBall = new BallSlot();
  /// <summary>
  /// Every board cell without a ball; SetLstFreeCoord fills it with all 81 cells.
  /// </summary>
  private static BallSlot CLstFreeCoord = new BallSlot();
  /// <summary>
  /// Every cell with a ball, with text set to the ball's colour rather than its name. IsNeighbour
  /// reads colours from here, so this list must stay in step with CLstBall.
  /// </summary>
  private static BallSlot CLstBusyCoord = new BallSlot();
  /// <summary>
  /// Non-null while a pressed button is drawn shrunk. Button clicks are ignored until Update
  /// restores the scale after 0.3 s.
  /// </summary>
  private static BallSlot CClick = null;
  /// <summary>
  /// Holds the selected ball's name, its rest position, the bounce phase and the timer. Jump and
  /// StopJump read the ball itself from LstC[0], and an empty LstC means no ball is selected.
  /// </summary>
  private static BallSlot CJump = new BallSlot();

  /// <summary>
  /// Created once by SetPanel; after that it is only moved and rescaled.
  /// </summary>
  private static GameObject panelGO = null;
  /// <summary>
  /// Cell (c, r) is drawn at xPanel + c*dPanel, yPanel - r*dPanel. Each layout centres the nine
  /// rows on cyPanel; for example rows 1.5 down to -3.5 sit around -1.
  /// </summary>
  private static float sPanel = 3f;
  private static float xPanel = -2.5f;
  private static float yPanel = 1.5f;
  private static float dPanel = 0.625f;
  private static float cyPanel = -1f;
  /// <summary>
  /// The cell picked by the last panel click, with -1 meaning none. Stage3 clears both after every
  /// attempt.
  /// </summary>
  private static int targetColumn = -1;
  private static int targetRow = -1;
  private const int maxColumn = 8;
  private const int maxRow = 8;
  /// <summary>
  /// One of 0, 1, 2, 3, win or stop; Stage dispatches on it every frame.
  /// </summary>
  private static string stage = "0";
  /// <summary>
  /// Let StageStop and StageWin act only once per game. Stage0 and Refr clear them.
  /// </summary>
  private static bool fStop = false;
  private static bool fWin = false;
  /// <summary>
  /// Limits GO.ONrepUpdate to a single call even if Update throws every frame; this file never
  /// clears it.
  /// </summary>
  private static bool fErrorUpdate = false;
  /// <summary>
  /// Every ball object created so far. Parked entries have both coordinates set to -2, waiting
  /// balls -1, and board balls hold their cell.
  /// </summary>
  private static BallSlot CHeapBall = new BallSlot();
  /// <summary>
  /// A parking spot well away from the board for pooled balls.
  /// </summary>
  private static Vector3 heapPosBall = new Vector3(100f, 10f, 10f);
  /// <summary>
  /// Only ever goes up, so each new ball object gets a name no other object has.
  /// </summary>
  private static int iBall = 0;
  /// <summary>
  /// Non-null for 0.18 s after a panel or ball click; during that time further panel and ball
  /// clicks are ignored.
  /// </summary>
  private static BallSlot CDelClick = null;
  private void Awake(){}

  /// <summary>
  /// Sets up the camera, the three buttons and both three-digit counters, then lays out the panel.
  /// Any exception, such as the one InitCamera throws when the camera is absent, is passed to
  /// GO.ONrepStart instead of escaping.
  /// </summary>
  private void Start()
  {
    try
    {
      InitCamera();
      GO.CreateSprite("backspace", Res.backspace, new Vector3(-2f, 3.8f, -1f), new Vector3(2f, 2f, 1f));
      GO.CreateSprite("question", Res.question, new Vector3(-0.5f, 3.8f, -1f), new Vector3(2f, 2f, 1f));
      GO.CreateSprite("refr", Res.refr, new Vector3(1f, 3.8f, -1f), new Vector3(2f, 2f, 1f));
      GO.CreateSprite("ver2", Res.c2, new Vector3(2f, 3.8f, 0f), new Vector3(0.9f, 0.9f, 0f), false);
      GO.CreateSprite("ver1", Res.point, new Vector3(2.1f, 3.8f, 0f), new Vector3(0.9f, 0.9f, 0f), false);
      GO.CreateSprite("ver0", Res.c2, new Vector3(2.2f, 3.8f, 0f), new Vector3(0.9f, 0.9f, 0f), false);

      // Padding to three characters lets Substring pick out hundreds, tens and units; for example,
      // 7 becomes "007".
      string count_s = Convert.ToString(count).PadLeft(3, '0');
      Ccount = new BallSlot();
      Ccount.C = new BallSlot { k=GO.CreateSprite("c0", DigitSprites[Convert.ToInt32(count_s.Substring(2,1))], new Vector3(2f, 2.5f, 0f), new Vector3(2f, 2f, 0f), false) };
      Ccount.C = new BallSlot { k=GO.CreateSprite("c1", DigitSprites[Convert.ToInt32(count_s.Substring(1,1))], new Vector3(1.7f, 2.5f, 0f), new Vector3(2f, 2f, 0f), false) };
      Ccount.C = new BallSlot { k=GO.CreateSprite("c2", DigitSprites[Convert.ToInt32(count_s.Substring(0,1))], new Vector3(1.4f, 2.5f, 0f), new Vector3(2f, 2f, 0f), false) };

      string max_count_s = Convert.ToString(max_count).PadLeft(3, '0');
      Cmax_count = new BallSlot();
      Cmax_count.C = new BallSlot { k=GO.CreateSprite("c0", DigitSprites[Convert.ToInt32(max_count_s.Substring(2,1))], new Vector3(2f, 3f, 0f), new Vector3(2f, 2f, 0f), false) };
      Cmax_count.C = new BallSlot { k=GO.CreateSprite("c1", DigitSprites[Convert.ToInt32(max_count_s.Substring(1,1))], new Vector3(1.7f, 3f, 0f), new Vector3(2f, 2f, 0f), false) };
      Cmax_count.C = new BallSlot { k=GO.CreateSprite("c2", DigitSprites[Convert.ToInt32(max_count_s.Substring(0,1))], new Vector3(1.4f, 3f, 0f), new Vector3(2f, 2f, 0f), false) };

      SetPanel();
    }
    catch
    {
      GO.ONrepStart();
    }
  }

  /// <summary>
  /// Each frame runs in this order: click timers, a new touch or mouse press, keys, the bounce
  /// step, and one stage step.
  /// </summary>
  private void Update()
  {
    try
    {
      // Each timer loses the frame time and ends once it drops to zero or below, so a 0.18 s delay
      // lasts about 0.18 s at any frame rate.
      if(CDelClick != null)
      {
        float n = (float)CDelClick.n;
        n -= Time.deltaTime;
        if(n > 0f){CDelClick.n = n;}
        else
        {
          CDelClick = null;
        }
      }
      if(CClick != null)
      {
        float n = (float)CClick.n;
        n -= Time.deltaTime;
        if(n > 0f){CClick.n = n;}
        else
        {
          // Puts back the scale saved by OnClickSetScale before clearing, so the button returns to
          // full size.
          GameObject go = CClick.k as GameObject;
          go.transform.localScale = ((Vector3)CClick.l);
          CClick = null;
        }
      }
      // A touch takes priority over the mouse. Only the first touch is read, and only on the frame
      // it begins.
      if(Input.touchCount > 0)
      {
        if(Input.GetTouch(0).phase == TouchPhase.Began)
        {
          Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
          RaycastHit hit;
          if(Physics.Raycast(ray, out hit))
          {
            OnClick(hit.collider.gameObject);
          }
        }
      }
      else if(Input.GetMouseButtonDown(0))
      {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
          OnClick(hit.collider.gameObject);
        }
      }

      // Only one key is handled per frame, checked in this order.
      if(Input.GetKeyDown(KeyCode.Escape)){Escape();}
      else if(Input.GetKeyDown(KeyCode.Q)){Quit();}
      else if(Input.GetKeyDown(KeyCode.Backspace)){Backspace();}
      else if(Input.GetKeyDown(KeyCode.Question)){Question();}

      Jump();

      Stage();
    }
    catch
    {
      if(!fErrorUpdate)
      {
        GO.ONrepUpdate();
        fErrorUpdate = true;
      }
    }
  }

  /// <summary>
  /// Dispatches on the object's name. Buttons act only when no press animation is running. The
  /// panel, and any object whose name contains "ball", share the CDelClick delay.
  /// </summary>
  private static void OnClick(GameObject goClick)
  {
    if(goClick.name == "backspace")
    {
      if(CClick == null)
      {
        OnClickSetScale(goClick);
        Backspace();
        return;
      }
    }
    else if(goClick.name == "question")
    {
      if(CClick == null)
      {
        OnClickSetScale(goClick);
        Question();
        return;
      }
    }
    else if(goClick.name == "refr")
    {
      if(CClick == null)
      {
        OnClickSetScale(goClick);
        Refr();
        return;
      }
    }
    else if(goClick.name == null)
    {
      return;
    }
    else if(goClick.name == "panel")
    {
      if(CDelClick == null)
      {
        CDelClick = new BallSlot();
        CDelClick.n = 0.18f;
        OnClickPanel(goClick);
      }
    }
    else if(goClick.name.Contains("ball") && CDelClick == null)
    {
      CDelClick = new BallSlot();
      CDelClick.n = 0.18f;
      OnClickJump(goClick.name);
    }
  }

  /// <summary>
  /// Divides x and y by 1.3 (for example, 2 becomes about 1.54) and saves the original scale for
  /// Update to restore after 0.3 s.
  /// </summary>
  private static void OnClickSetScale(GameObject goClick)
  {
    Vector3 localScale = goClick.transform.localScale;
    goClick.transform.localScale = new Vector3(localScale.x/1.3f, localScale.y/1.3f, localScale.y);
    CClick = new BallSlot();
    CClick.k = goClick;
    CClick.n = 0.3f;
    CClick.l = localScale;
  }

  /// <summary>
  /// Clicking the ball that is already selected does nothing. Names not found in CLstBall, such as
  /// waiting balls, are ignored. The previous selection is stopped first so its ball returns to
  /// rest.
  /// </summary>
  private static void OnClickJump(string name)
  {
    if(CJump.text == name){return;}

    BallSlot CBall = SearchBallByName(name);
    if(CBall != null)
    {
      StopJump();
      CJump.text = name;
      // Starts at phase 0 with a 0.1 s wait; the rest position is saved so StopJump can undo any
      // bounce offset.
      CJump.t = "0";
      CJump.n = 0.1f;
      CJump.l = (CBall.k as GameObject).transform.position;
      CJump.C = CBall;
    }
  }

  /// <summary>
  /// Inverts the layout formula and rounds to the nearest cell. With the medium layout, x 0.1 gives
  /// (0.1 + 2.5) / 0.625 = 4.16, which is column 4. Clicks near the edge can give -1 or 9; those
  /// match no free cell, so MoveBall turns them down.
  /// </summary>
  private static void OnClickPanel(GameObject goClick)
  {
    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    Vector3 point = ray.GetPoint(10);
    targetColumn = Convert.ToInt32((point.x-xPanel)/dPanel);
    targetRow = Convert.ToInt32((yPanel-point.y)/dPanel);
  }

  /// <summary>
  /// Chooses one of three layouts from the world x of the screen's right edge: below 3, above 3.6,
  /// or in between. It runs in Start and on every restart, so a change in screen width takes effect
  /// with the next game.
  /// </summary>
  private static void SetPanel()
  {
    if(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x < 3)
    {
      sPanel = 2.4f;
      xPanel = -2f;
      yPanel = 1.2f;
      dPanel = 0.5f;
      cyPanel = -0.8f;
    }
    else if(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x > 3.6f)
    {
      sPanel = 3.6f;
      xPanel = -3f;
      yPanel = 1.8f;
      dPanel = 0.75f;
      cyPanel = -1.2f;
    }
    else
    {
      sPanel = 3f;
      xPanel = -2.5f;
      yPanel = 1.5f;
      dPanel = 0.625f;
      cyPanel = -1f;
    }
    if(panelGO == null)
    {
      panelGO = GO.CreateSprite("panel", Res.panel_png, new Vector3(0f, cyPanel, 0f), new Vector3(sPanel, sPanel, 1f));
    }
    else
    {
      panelGO.transform.position = new Vector3(0f, cyPanel, 0f);
      panelGO.transform.localScale = new Vector3(sPanel, sPanel, 1f);
    }
  }
  
  /// <summary>
  /// Moves through ten phases, one every 0.1 s: down, down, pause, up four times, pause, down,
  /// down. The offsets in 0.05 steps run -0.05, -0.1, -0.1, -0.05, 0, 0.05, 0.1, 0.1, 0.05, 0, so
  /// each cycle lasts about a second and ends at rest. The timer restarts at 0.1 rather than
  /// carrying over the excess.
  /// </summary>
  private static void Jump()
  {
    if(CJump.LstC.Count > 0)
    {
      GameObject go = CJump.LstC[0].k as GameObject;
      float n = (float)CJump.n;
      n -= Time.deltaTime;
      if(n > 0f){CJump.n = n; return;}
      if(CJump.t == "0")
      { 
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y - 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "1"; return;
      }
      if(CJump.t == "1")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y - 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "2"; return;
      }
      if(CJump.t == "2")
      {
        CJump.n = 0.1f;
        CJump.t = "3"; return;
      }  
      if(CJump.t == "3")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y + 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "4"; return;
      }
      if(CJump.t == "4")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y + 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "5"; return;
      }
      if(CJump.t == "5")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y + 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "6"; return;
      }
      if(CJump.t == "6")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y + 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "7"; return;
      }
      if(CJump.t == "7")
      {
        CJump.n = 0.1f;
        CJump.t = "8"; return;
      }
      if(CJump.t == "8")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y - 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "9"; return;
      }
      if(CJump.t == "9")
      {
        Vector3 p = go.transform.position;
        go.transform.position = new Vector3(p.x, p.y - 0.05f, p.z);
        CJump.n = 0.1f;
        CJump.t = "0"; return;
      }
    }
  }

  /// <summary>
  /// The saved rest position is restored only for a board ball. A ball already parked (-2) or
  /// waiting (-1) stays where it is, so parking balls before calling StopJump, as Stage0 does, does
  /// not pull a ball back onto the board.
  /// </summary>
  private static void StopJump()
  {
    if(CJump.LstC.Count > 0)
    {
      if(((int)CJump.LstC[0].n != -1) && ((int)CJump.LstC[0].n != -2))
      {
        (CJump.LstC[0].k as GameObject).transform.position = (Vector3)CJump.l;
      }
      CJump.text = null;
      CJump.n = null;
      CJump.t = null;
      CJump.l = null;
      CJump.LstC.Clear();
    }
  }

  private static void Escape()
  {
    Application.Quit();
  }

  private static void Quit()
  {
    Application.Quit();
  }

  private static void Backspace()
  {
    Application.OpenURL("https://lines-portal.example/GP/GamePortal/index.html");
  }

  private static void Question()
  {
    Application.OpenURL("https://lines-portal.example/Pg/Index/PgF-PgFGP_LinesAbout-GP");
  }

  /// <summary>
  /// Stage0 runs on the next frame and rebuilds the board; max_count is kept.
  /// </summary>
  private static void Refr()
  {
    fStop = false;
    stage = "0";
  }

  /// <summary>
  /// Writes the padded score digits in reverse order, so LstC[2] gets the hundreds and LstC[0] the
  /// units.
  /// </summary>
  private static void Count()
  {
    string count_s = Convert.ToString(count).PadLeft(3, '0');
    GO.SetSprite(DigitSprites[Convert.ToInt32(count_s.Substring(0,1))], Ccount.LstC[2].k as GameObject);
    GO.SetSprite(DigitSprites[Convert.ToInt32(count_s.Substring(1,1))], Ccount.LstC[1].k as GameObject);
    GO.SetSprite(DigitSprites[Convert.ToInt32(count_s.Substring(2,1))], Ccount.LstC[0].k as GameObject);
  }

  private static void MaxCount()
  {
    string max_count_s = Convert.ToString(max_count).PadLeft(3, '0');
    GO.SetSprite(DigitSprites[Convert.ToInt32(max_count_s.Substring(0,1))], Cmax_count.LstC[2].k as GameObject);
    GO.SetSprite(DigitSprites[Convert.ToInt32(max_count_s.Substring(1,1))], Cmax_count.LstC[1].k as GameObject);
    GO.SetSprite(DigitSprites[Convert.ToInt32(max_count_s.Substring(2,1))], Cmax_count.LstC[0].k as GameObject);
  }

  /// <summary>
  /// The flow goes 0, 1, 2, 3, and back to 1 after each move. Win and stop are end states that last
  /// until Refr.
  /// </summary>
  private static void Stage()
  {
    if(stage == "0"){Stage0(); return;}
    if(stage == "1"){Stage1(); return;}
    if(stage == "2"){Stage2(); return;}
    if(stage == "3"){Stage3(); return;}
    if(stage == "win"){StageWin(); return;}
    if(stage == "stop"){StageStop(); return;}
  }

  /// <summary>
  /// Resets for a new game. Balls are parked before StopJump runs so that a selected ball is not
  /// restored to the board.
  /// </summary>
  private static void Stage0()
  {
    fStop = false;
    fWin = false;
    SetPanel();
    targetColumn = -1;
    targetRow = -1;
    GO.OFFrepStart();
    GO.OFFrepUpdate();
    GO.OFFrepStop();
    GO.OFFwin();
    count = 0;
    Count();
    MaxCount();
    CLstBallToHeap();
    CLstTitleBallToHeap();
    StopJump();
    SetLstFreeCoord();
    ClearLstBusyCoord();
    ResetHeap();
    CreateTitleBalls();
    stage = "1";
  }

  /// <summary>
  /// Checks the winning score before each turn.
  /// </summary>
  private static void Stage1()
  {
    if(count >= max_count){stage = "win"; return;}
    stage = "2";
  }

  /// <summary>
  /// Runs once per turn. If a line is on the board, one line is removed and the player moves again
  /// with no new balls. Otherwise the waiting balls are dropped: if the board runs out of room the
  /// game stops, and if not, three new waiting balls are made and a line formed by the drop is
  /// removed. Reaching max_count on any path leads to win.
  /// </summary>
  private static void Stage2()
  {
    if(RemoveBalls())
    {
      if(count > max_count){stage = "win"; return;}
      stage = "3";
      if(count >= max_count){stage = "win";}
      return;
    }
    if(TitleBallsToPanel())
    {
      CreateTitleBalls();
      // Removes at most one line, and its result is not used, so the turn goes on either way.
      RemoveBalls();
      if(count >= max_count){ stage = "win"; return; }
      stage = "3"; return;
    }
    // There is no room for all three balls, so the selection is cleared and the game stops unless
    // the score already wins.
    StopJump();
    stage = "stop";
    if(count >= max_count){stage = "win"; return;}
  }

  /// <summary>
  /// Waits for a panel click while a ball is selected. A failed move keeps the selection and clears
  /// the target so the next click can try again. A successful move goes back to stage 1. A selected
  /// name that is absent from CLstBall ends the game.
  /// </summary>
  private static void Stage3()
  {
    if(CLstFreeCoord.LstC.Count == 0){stage = "stop";}
    else if((targetColumn != -1) && (targetRow != -1))
    {
      if(CJump.LstC.Count > 0)
      {
        BallSlot CBall = SearchBallByName(CJump.text);
        if(CBall != null)
        {
          if(MoveBall(CBall))
          {
            StopJump();
            if(count >= max_count){stage = "win"; return;}
            stage = "1"; return;
          }
        }
        else
        {
          StopJump();
          stage = "stop"; return;
        }
      }
      // Reached when a move fails or no ball is selected, so every click is used only once.
      targetColumn = -1;
      targetRow = -1;
    }
    if(count >= max_count){stage = "win"; return;}
  }

  /// <summary>
  /// Calls GO.ONrepStop once per game and stays in this stage until Refr.
  /// </summary>
  private static void StageStop()
  {
    if(!fStop)
    {
      fStop = true;
      GO.ONrepStop();
    }
  }

  /// <summary>
  /// Raises the goal by 10 once per win (for example, 100 becomes 110) for the next game, and calls
  /// GO.ONwin once.
  /// </summary>
  private static void StageWin()
  {
    if(!fWin)
    {
      if(count >= max_count){ max_count += 10; }
      fWin = true;
      GO.ONwin();
    }
  }

  /// <summary>
  /// Returns a ball of a random colour at position, marked as waiting (-1). It reuses the first
  /// parked ball of that colour, or else creates a new object and adds it to the pool. The number
  /// of objects of each colour therefore grows only to the most of that colour in use at one time.
  /// </summary>
  private static BallSlot FromHeapBall(Vector3 position)
  {
    string color = GetRandomColor();
    foreach(BallSlot CBall in CHeapBall.LstC)
    {
      // Both coordinates must be -2, so balls that are waiting or on the board are never taken.
      if((CBall.t == color) && ((int)CBall.n == -2) && ((int)CBall.l == -2))
      {
        CBall.n = -1;
        CBall.l = -1;
        (CBall.k as GameObject).transform.position = position;
        return CBall;
      }
    }
    // The name must contain "ball" for OnClick to route clicks on it.
    string name = "ball"+(iBall.ToString());
    iBall++;
    BallSlot CCBall = new BallSlot();
    CCBall.text = name;
    CCBall.t = color;
    CCBall.n = -1;
    CCBall.l = -1;
    CCBall.k = GO.CreateBall(name, color, position);
    CHeapBall.C = CCBall;
    return CCBall;
  }

  /// <summary>
  /// Finds the pool entry by name, sets both coordinates to -2 and moves it to heapPosBall. A ball
  /// whose name is not in the pool is left as it is.
  /// </summary>
  private static void ToHeapBall(BallSlot CBall)
  {
    foreach(BallSlot CbBall in CHeapBall.LstC)
    {
      if(CbBall.text == CBall.text)
      {
        CbBall.n = -2;
        CbBall.l = -2;
        (CbBall.k as GameObject).transform.position = heapPosBall;
        return;
      }
    }
  }

  /// <summary>
  /// The objects stay in CHeapBall; only the board list is emptied.
  /// </summary>
  private static void CLstBallToHeap()
  {
    foreach(BallSlot CBall in CLstBall.LstC)
    {
      ToHeapBall(CBall);
    }
    CLstBall.LstC.Clear();
  }

  private static void CLstTitleBallToHeap()
  {
    foreach(BallSlot CBall in CLstTitleBall.LstC)
    {
      ToHeapBall(CBall);
    }
    CLstTitleBall.LstC.Clear();
  }

  /// <summary>
  /// Parks every pooled ball, including any not listed on the board or as waiting.
  /// </summary>
  private static void ResetHeap()
  {
    foreach(BallSlot CBall in CHeapBall.LstC)
    {
      CBall.n = -2;
      CBall.l = -2;
      (CBall.k as GameObject).transform.position = heapPosBall;
    }
  }

  /// <summary>
  /// For each busy cell, measures the run of its colour along the row, the column and both
  /// diagonals, reaching up to 8 cells each way, which is enough to span the 9-cell board. A run of
  /// 5 or more is removed and the method returns at once, so at most one line goes per call.
  /// Returning also stops the foreach over CLstBusyCoord after RemoveNeighbour has changed it.
  /// Example: red in columns 2 to 6 of row 3 gives a list of 5 from cell (2,3), worth 5 points.
  /// </summary>
  private static bool RemoveBalls()
  {
    foreach(BallSlot CBusyCoord in CLstBusyCoord.LstC)
    {
      string color = CBusyCoord.text;
      int column = (int)CBusyCoord.n;
      int row = (int)CBusyCoord.l;
      // The list starts with the cell itself, so Count > 4 means five in a line.
      List<BallSlot> LstNeighbour = new List<BallSlot>();
      // Every busy cell must have a board ball at the same cell, because RemoveNeighbour reads
      // coordinates from these entries.
      LstNeighbour.Add(SearchBallByCoord(column, row));
      if(IsNeighbour(color, column-1, row))
      {
        LstNeighbour.Add(SearchBallByCoord(column-1, row));
        if(IsNeighbour(color, column-2, row))
        {
          LstNeighbour.Add(SearchBallByCoord(column-2, row));
          if(IsNeighbour(color, column-3, row))
          {
            LstNeighbour.Add(SearchBallByCoord(column-3, row));
            if(IsNeighbour(color, column-4, row))
            {
              LstNeighbour.Add(SearchBallByCoord(column-4, row));
              if(IsNeighbour(color, column-5, row))
              {
                LstNeighbour.Add(SearchBallByCoord(column-5, row));
                if(IsNeighbour(color, column-6, row))
                {
                  LstNeighbour.Add(SearchBallByCoord(column-6, row));
                  if(IsNeighbour(color, column-7, row))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column-7, row));
                    if(IsNeighbour(color, column-8, row))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column-8, row));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(IsNeighbour(color, column+1, row))
      {
        LstNeighbour.Add(SearchBallByCoord(column+1, row));
        if(IsNeighbour(color, column+2, row))
        {
          LstNeighbour.Add(SearchBallByCoord(column+2, row));
          if(IsNeighbour(color, column+3, row))
          {
            LstNeighbour.Add(SearchBallByCoord(column+3, row));
            if(IsNeighbour(color, column+4, row))
            {
              LstNeighbour.Add(SearchBallByCoord(column+4, row));
              if(IsNeighbour(color, column+5, row))
              {
                LstNeighbour.Add(SearchBallByCoord(column+5, row));
                if(IsNeighbour(color, column+6, row))
                {
                  LstNeighbour.Add(SearchBallByCoord(column+6, row));
                  if(IsNeighbour(color, column+7, row))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column+7, row));
                    if(IsNeighbour(color, column+8, row))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column+8, row));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(LstNeighbour.Count > 4)
      {
        RemoveNeighbour(LstNeighbour);
        return true;
      }
      LstNeighbour.Clear();
      LstNeighbour.Add(SearchBallByCoord(column, row));
      if(IsNeighbour(color, column, row-1))
      {
        LstNeighbour.Add(SearchBallByCoord(column, row-1));
        if(IsNeighbour(color, column, row-2))
        {
          LstNeighbour.Add(SearchBallByCoord(column, row-2));
          if(IsNeighbour(color, column, row-3))
          {
            LstNeighbour.Add(SearchBallByCoord(column, row-3));
            if(IsNeighbour(color, column, row-4))
            {
              LstNeighbour.Add(SearchBallByCoord(column, row-4));
              if(IsNeighbour(color, column, row-5))
              {
                LstNeighbour.Add(SearchBallByCoord(column, row-5));
                if(IsNeighbour(color, column, row-6))
                {
                  LstNeighbour.Add(SearchBallByCoord(column, row-6));
                  if(IsNeighbour(color, column, row-7))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column, row-7));
                    if(IsNeighbour(color, column, row-8))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column, row-8));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(IsNeighbour(color, column, row+1))
      {
        LstNeighbour.Add(SearchBallByCoord(column, row+1));
        if(IsNeighbour(color, column, row+2))
        {
          LstNeighbour.Add(SearchBallByCoord(column, row+2));
          if(IsNeighbour(color, column, row+3))
          {
            LstNeighbour.Add(SearchBallByCoord(column, row+3));
            if(IsNeighbour(color, column, row+4))
            {
              LstNeighbour.Add(SearchBallByCoord(column, row+4));
              if(IsNeighbour(color, column, row+5))
              {
                LstNeighbour.Add(SearchBallByCoord(column, row+5));
                if(IsNeighbour(color, column, row+6))
                {
                  LstNeighbour.Add(SearchBallByCoord(column, row+6));
                  if(IsNeighbour(color, column, row+7))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column, row+7));
                    if(IsNeighbour(color, column, row+8))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column, row+8));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(LstNeighbour.Count > 4)
      {
        RemoveNeighbour(LstNeighbour);
        return true;
      }
      LstNeighbour.Clear();
      LstNeighbour.Add(SearchBallByCoord(column, row));
      if(IsNeighbour(color, column-1, row-1))
      {
        LstNeighbour.Add(SearchBallByCoord(column-1, row-1));
        if(IsNeighbour(color, column-2, row-2))
        {
          LstNeighbour.Add(SearchBallByCoord(column-2, row-2));
          if(IsNeighbour(color, column-3, row-3))
          {
            LstNeighbour.Add(SearchBallByCoord(column-3, row-3));
            if(IsNeighbour(color, column-4, row-4))
            {
              LstNeighbour.Add(SearchBallByCoord(column-4, row-4));
              if(IsNeighbour(color, column-5, row-5))
              {
                LstNeighbour.Add(SearchBallByCoord(column-5, row-5));
                if(IsNeighbour(color, column-6, row-6))
                {
                  LstNeighbour.Add(SearchBallByCoord(column-6, row-6));
                  if(IsNeighbour(color, column-7, row-7))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column-7, row-7));
                    if(IsNeighbour(color, column-8, row-8))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column-8, row-8));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(IsNeighbour(color, column+1, row+1))
      {
        LstNeighbour.Add(SearchBallByCoord(column+1, row+1));
        if(IsNeighbour(color, column+2, row+2))
        {
          LstNeighbour.Add(SearchBallByCoord(column+2, row+2));
          if(IsNeighbour(color, column+3, row+3))
          {
            LstNeighbour.Add(SearchBallByCoord(column+3, row+3));
            if(IsNeighbour(color, column+4, row+4))
            {
              LstNeighbour.Add(SearchBallByCoord(column+4, row+4));
              if(IsNeighbour(color, column+5, row+5))
              {
                LstNeighbour.Add(SearchBallByCoord(column+5, row+5));
                if(IsNeighbour(color, column+6, row+6))
                {
                  LstNeighbour.Add(SearchBallByCoord(column+6, row+6));
                  if(IsNeighbour(color, column+7, row+7))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column+7, row+7));
                    if(IsNeighbour(color, column+8, row+8))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column+8, row+8));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(LstNeighbour.Count > 4)
      {
        RemoveNeighbour(LstNeighbour);
        return true;
      }
      LstNeighbour.Clear();
      LstNeighbour.Add(SearchBallByCoord(column, row));
      if(IsNeighbour(color, column+1, row-1))
      {
        LstNeighbour.Add(SearchBallByCoord(column+1, row-1));
        if(IsNeighbour(color, column+2, row-2))
        {
          LstNeighbour.Add(SearchBallByCoord(column+2, row-2));
          if(IsNeighbour(color, column+3, row-3))
          {
            LstNeighbour.Add(SearchBallByCoord(column+3, row-3));
            if(IsNeighbour(color, column+4, row-4))
            {
              LstNeighbour.Add(SearchBallByCoord(column+4, row-4));
              if(IsNeighbour(color, column+5, row-5))
              {
                LstNeighbour.Add(SearchBallByCoord(column+5, row-5));
                if(IsNeighbour(color, column+6, row-6))
                {
                  LstNeighbour.Add(SearchBallByCoord(column+6, row-6));
                  if(IsNeighbour(color, column+7, row-7))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column+7, row-7));
                    if(IsNeighbour(color, column+8, row-8))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column+8, row-8));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(IsNeighbour(color, column-1, row+1))
      {
        LstNeighbour.Add(SearchBallByCoord(column-1, row+1));
        if(IsNeighbour(color, column-2, row+2))
        {
          LstNeighbour.Add(SearchBallByCoord(column-2, row+2));
          if(IsNeighbour(color, column-3, row+3))
          {
            LstNeighbour.Add(SearchBallByCoord(column-3, row+3));
            if(IsNeighbour(color, column-4, row+4))
            {
              LstNeighbour.Add(SearchBallByCoord(column-4, row+4));
              if(IsNeighbour(color, column-5, row+5))
              {
                LstNeighbour.Add(SearchBallByCoord(column-5, row+5));
                if(IsNeighbour(color, column-6, row+6))
                {
                  LstNeighbour.Add(SearchBallByCoord(column-6, row+6));
                  if(IsNeighbour(color, column-7, row+7))
                  {
                    LstNeighbour.Add(SearchBallByCoord(column-7, row+7));
                    if(IsNeighbour(color, column-8, row+8))
                    {
                      LstNeighbour.Add(SearchBallByCoord(column-8, row+8));
                    }
                  }
                }
              }
            }
          }
        }
      }
      if(LstNeighbour.Count > 4)
      {
        RemoveNeighbour(LstNeighbour);
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Frees each cell in the line, parks its ball, and adds one point per ball, so a line of 6 adds
  /// 6.
  /// </summary>
  private static void RemoveNeighbour(List<BallSlot> LstNeighbour)
  {
    foreach(BallSlot Cb in LstNeighbour)
    {
      RemoveBusyBallByCoord((int)Cb.n, (int)Cb.l);
    }
    count += LstNeighbour.Count;
    Count();
  }

  /// <summary>
  /// Coordinates off the board never match, so a run ends at the board's edge.
  /// </summary>
  private static bool IsNeighbour(string color, int column, int row)
  {
    foreach(BallSlot CBall in CLstBusyCoord.LstC)
    {
      if((CBall.text == color) && ((int)CBall.n == column) && ((int)CBall.l == row)){return true;}
    }
    return false;
  }

  /// <summary>
  /// Adds the cell to the free list, parks its ball and drops the busy entry. It returns right
  /// after Remove so the foreach does not continue over the changed list.
  /// </summary>
  private static void RemoveBusyBallByCoord(int column, int row)
  {
    foreach(BallSlot CBusyCoord in CLstBusyCoord.LstC)
    {
      if(((int)CBusyCoord.n == column) && ((int)CBusyCoord.l == row))
      {
        CLstFreeCoord.C = new BallSlot { n=column, l=row };
        RemoveBallByCoord(column, row);
        CLstBusyCoord.LstC.Remove(CBusyCoord);
        return;
      }
    }
  }

  /// <summary>
  /// Moves the ball only when the target is free and reachable. It then stops the bounce, places
  /// the ball at the target cell's position, stores its new cell and swaps the free and busy
  /// entries. Otherwise it returns false and changes nothing.
  /// </summary>
  private static bool MoveBall(BallSlot CBall)
  {
    int column = (int)CBall.n;
    int row = (int)CBall.l;
    if(SearchTarget(column, row, targetColumn, targetRow))
    {
      StopJump();
      (CBall.k as GameObject).transform.position = new Vector3(xPanel + targetColumn * dPanel, yPanel - targetRow * dPanel, -2f);
      CBall.n = targetColumn;
      CBall.l = targetRow;
      ChangeFreeBusy(CBall.t, column, row, targetColumn, targetRow);
      return true;
    }
    return false;
  }

  private static bool SearchTarget(int column, int row, int targetColumn, int targetRow)
  {
    // Searches a copy, because SearchPath removes visited cells from its list. The start cell is
    // busy, so it is never in the list. The target must be free to be reachable, which also
    // refuses the ball's own cell.
    return IsFreeCoord(targetColumn, targetRow) && SearchPath(column, row, targetColumn, targetRow, new List<BallSlot>(CLstFreeCoord.LstC.ToArray()));
  }

  /// <summary>
  /// A depth-first search over four-connected free cells, trying right, down, left and up. Each
  /// visited cell is removed from LstPath and never put back, so each cell is expanded at most once
  /// and recursion stays within 81 levels. Example: from (0,0) with (1,0) and (2,0) free and the
  /// target at (2,0), the search recurses into (1,0), then (2,0) matches the target.
  /// </summary>
  private static bool SearchPath(int column, int row, int targetColumn, int targetRow, List<BallSlot> LstPath)
  {
    if((column == targetColumn) && (row == targetRow)){ return true; }
    RemoveFromPath(column, row, LstPath);
    if(IsPath(column+1, row, LstPath))
    {
      if(SearchPath(column+1, row, targetColumn, targetRow, LstPath)){ return true; }
      // The recursive call has already removed this cell, so a branch that failed stays marked as
      // visited.
      RemoveFromPath(column+1, row, LstPath);
    }
    if(IsPath(column, row+1, LstPath))
    {
      if(SearchPath(column, row+1, targetColumn, targetRow, LstPath)){ return true; }
      RemoveFromPath(column, row+1, LstPath);
    }
    if(IsPath(column-1, row, LstPath))
    {
      if(SearchPath(column-1, row, targetColumn, targetRow, LstPath)){ return true; }
      RemoveFromPath(column-1, row, LstPath);
    }
    if(IsPath(column, row-1, LstPath))
    {
      if(SearchPath(column, row-1, targetColumn, targetRow, LstPath)){ return true; }
      RemoveFromPath(column, row-1, LstPath);
    }
    return false;
  }

  /// <summary>
  /// True while the cell is still free and not yet visited in this search's copy.
  /// </summary>
  private static bool IsPath(int column, int row, List<BallSlot> LstPath)
  {
    foreach(BallSlot CPath in LstPath)
    {
      if(((int)CPath.n == column) && ((int)CPath.l == row)){ return true; }
    }
    return false;
  }

  private static void RemoveFromPath(int column, int row, List<BallSlot> LstPath)
  {
    foreach(BallSlot CPath in LstPath)
    {
      if(((int)CPath.n == column) && ((int)CPath.l == row))
      {
        LstPath.Remove(CPath);
        return;
      }
    }
  }

  /// <summary>
  /// Random.Range with int arguments excludes its upper bound, so i runs from 1 to 7 and each of
  /// the seven colours has a 1/7 chance; 7 falls through to red.
  /// </summary>
  private static string GetRandomColor()
  {
    int i = UnityEngine.Random.Range(1, 8);
    if(i == 1){return "azure";}
    if(i == 2){return "blue";}
    if(i == 3){return "green";}
    if(i == 4){return "brown";}
    if(i == 5){return "yellow";}
    if(i == 6){return "pink";}
    return "red";
  }

  /// <summary>
  /// Refills the waiting row at x -2, -1 and 0. Starting from an empty list, each check sees the
  /// ball just added, so all three slots get filled.
  /// </summary>
  private static void CreateTitleBalls()
  {
    if(CLstTitleBall.LstC.Count < 1){ CLstTitleBall.C = FromHeapBall(new Vector3(-2f, 2.53f, -1f)); }
    if(CLstTitleBall.LstC.Count < 2){ CLstTitleBall.C = FromHeapBall(new Vector3(-1f, 2.53f, -1f)); }
    if(CLstTitleBall.LstC.Count < 3){ CLstTitleBall.C = FromHeapBall(new Vector3(0f, 2.53f, -1f)); }
  }

  /// <summary>
  /// Checks for a free cell before each drop so TitleBallToPanel always has one to pick. Returns
  /// true only when all three balls are placed and a free cell is still left; on false, any balls
  /// not yet placed stay in the waiting row.
  /// </summary>
  private static bool TitleBallsToPanel()
  {
    if(CLstFreeCoord.LstC.Count == 0){ return false; }
    TitleBallToPanel();
    if(CLstFreeCoord.LstC.Count == 0){ return false; }
    TitleBallToPanel();
    if(CLstFreeCoord.LstC.Count == 0){ return false; }
    TitleBallToPanel();
    if(CLstFreeCoord.LstC.Count == 0){ return false; }
    return true;
  }

  /// <summary>
  /// Needs at least one free cell and one waiting ball. Marks the cell busy with the ball's colour,
  /// not its name.
  /// </summary>
  private static void TitleBallToPanel()
  {
    // Int Range(0, Count) gives an index from 0 to Count-1.
    int i = UnityEngine.Random.Range(0, CLstFreeCoord.LstC.Count);
    int column = (int)(CLstFreeCoord.LstC[i].n);
    int row = (int)(CLstFreeCoord.LstC[i].l);
    BallSlot CBall = CLstTitleBall.LstC[0];
    CBall.n = column;
    CBall.l = row;
    string color = CBall.t;
    Vector3 position = new Vector3(xPanel + column * dPanel, yPanel - row * dPanel, -2f);
    (CBall.k as GameObject).transform.position = position;
    CLstBall.C = CBall;
    CLstTitleBall.LstC.RemoveAt(0);
    FromFreeToBusy(color, column, row);
  }

  /// <summary>
  /// Both bounds are inclusive, so 9 rows of 9 columns give 81 cells, listed row by row.
  /// </summary>
  private static void SetLstFreeCoord()
  {
    CLstFreeCoord.LstC.Clear();
    for(int row=0; row<=maxRow; row++)
    {
      for(int column=0; column<=maxColumn; column++)
      {
        CLstFreeCoord.C = new BallSlot { n=column, l=row };
      }
    }
  }

  private static void ClearLstBusyCoord()
  {
    CLstBusyCoord.LstC.Clear();
  }

  /// <summary>
  /// Also false for any coordinate outside 0 to 8, because only board cells are ever put in the
  /// list.
  /// </summary>
  private static bool IsFreeCoord(int column, int row)
  {
    foreach(BallSlot CFreeCoord in CLstFreeCoord.LstC)
    {
      if(((int)CFreeCoord.n == column) && ((int)CFreeCoord.l == row)){ return true; }
    }
    return false;
  }

  /// <summary>
  /// Does nothing if the cell is not free, and returns right after Remove so the foreach does not
  /// continue.
  /// </summary>
  private static void FromFreeToBusy(string color, int column, int row)
  {
    foreach(BallSlot CFreeCoord in CLstFreeCoord.LstC)
    {
      if(((int)CFreeCoord.n == column) && ((int)CFreeCoord.l == row))
      {
        CLstBusyCoord.C = new BallSlot { text=color, n=column, l=row };
        CLstFreeCoord.LstC.Remove(CFreeCoord);
        return;
      }
    }
  }

  /// <summary>
  /// Takes the target cell out of the free list and the origin out of the busy list, then adds the
  /// origin as free and the target as busy with the colour. The break after each Remove leaves the
  /// loop before its enumerator sees the change.
  /// </summary>
  private static void ChangeFreeBusy(string color, int old_column, int old_row, int new_column, int new_row)
  {
    foreach(BallSlot CFreeCoord in CLstFreeCoord.LstC)
    {
      if(((int)CFreeCoord.n == new_column) && ((int)CFreeCoord.l == new_row))
      {
        CLstFreeCoord.LstC.Remove(CFreeCoord);
        break;
      }
    }
    foreach(BallSlot CBusyCoord in CLstBusyCoord.LstC)
    {
      if(((int)CBusyCoord.n == old_column) && ((int)CBusyCoord.l == old_row))
      {
        CLstBusyCoord.LstC.Remove(CBusyCoord);
        break;
      }
    }
    CLstFreeCoord.C = new BallSlot { n=old_column, l=old_row };
    CLstBusyCoord.C = new BallSlot { text=color, n=new_column, l=new_row };
  }

  /// <summary>
  /// Waiting and parked balls are not in CLstBall, so a lookup for them returns null.
  /// </summary>
  private static BallSlot SearchBallByName(string name)
  {
    foreach(BallSlot CBall in CLstBall.LstC)
    {
      if(CBall.text == name){ return CBall; }
    }
    return null;
  }

  /// <summary>
  /// Called by RemoveBusyBallByCoord so the ball leaves the board together with its cell.
  /// </summary>
  private static void RemoveBallByCoord(int column, int row)
  {
    foreach(BallSlot CBall in CLstBall.LstC)
    {
      if(((int)CBall.n == column) && ((int)CBall.l == row))
      {
        ToHeapBall(CBall);
        CLstBall.LstC.Remove(CBall);
        return;
      }
    }
  }

  /// <summary>
  /// Returns null for an empty cell or one off the board.
  /// </summary>
  private static BallSlot SearchBallByCoord(int column, int row)
  {
    foreach(BallSlot CBall in CLstBall.LstC)
    {
      if(((int)CBall.n == column) && ((int)CBall.l == row)){ return CBall; }
    }
    return null;
  }

  /// <summary>
  /// Finds the camera by object name and throws if it is absent, which Start's catch handles. Then
  /// places it at beginCamera and makes it orthographic with a solid background.
  /// </summary>
  private static void InitCamera()
  {
    GameObject go = GameObject.Find("Main Camera");
    if(go == null){ throw new Exception("Camera is absent"); }
    go.isStatic = true;
    go.transform.position = beginCamera;
    Camera camera = go.GetComponent<Camera>();
    camera.orthographic = true;
    camera.clearFlags = CameraClearFlags.SolidColor;
    camera.backgroundColor = GO.Color_bg;
  }
}
