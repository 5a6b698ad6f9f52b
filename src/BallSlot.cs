using System.Collections.Generic;

/// <summary>
/// The record behind every ball, cell, timer and the bounce in Init. For a ball, n and l are its
/// column and row (-1 waiting in the title row, -2 parked in the heap), k its GameObject, t its
/// colour and text its name. For a cell, text is the colour. For a timer, n is the seconds left and
/// l a saved Vector3; for the bounce, t is the phase. Setting C appends to LstC.
/// </summary>
public class BallSlot
{
  public List<BallSlot> LstC = new List<BallSlot>();
  public object k = null;
  public object n = null;
  public object l = null;
  public string t = null;
  public string text = null;

  public BallSlot C
  {
    set { LstC.Add(value); }
  }
}
