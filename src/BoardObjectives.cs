/*
 * Holds one BoardObjective counter per board target kind, with separate second-player counters for
 * five kinds: gold tile, Token1, Token2, gate and metal. The constructor creates every counter,
 * Start then writes GoldValue on most of them, and Completed and CompletedPlayer2 each combine one
 * player's counters into a single result.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
[System.Serializable]
public class BoardObjectives
{
    public BoardObjective GoldTile;
	public BoardObjective GoldTilePlayer2;
	
	public BoardObjective Token1;
	public BoardObjective Token1Player2;
	
	public BoardObjective Token2;
	public BoardObjective Token2Player2;
	
	public BoardObjective Token3;
    public BoardObjective Token4;
    public BoardObjective Token5;
	
    public BoardObjective Gate;
	public BoardObjective GatePlayer2;
	
    public BoardObjective Web;
    public BoardObjective Rock;
    public BoardObjective Imp;
	
	public BoardObjective Metal;
	public BoardObjective MetalPlayer2;
	
	
     /// <summary>
     /// Every field is built here, so Start, Completed and CompletedPlayer2 depend on this running
     /// first; only the gold tile pair gets an argument of 2, all others 1.
     /// </summary>
     public BoardObjectives()
	{
		Token1 = new BoardObjective(1);
		Token1Player2 = new BoardObjective(1);
		
		Token2 = new BoardObjective(1);
		Token2Player2 = new BoardObjective(1);
		
		Token3 = new BoardObjective(1);
		Token4 = new BoardObjective(1);
        Token5 = new BoardObjective(1);
		
		GoldTile = new BoardObjective(2);
		GoldTilePlayer2 = new BoardObjective(2);
		
		Gate = new BoardObjective(1);
		GatePlayer2 = new BoardObjective(1);
		
		Web = new BoardObjective(1);
		Rock = new BoardObjective(1);
		Imp = new BoardObjective(1);
		
		Metal = new BoardObjective(1);
		MetalPlayer2 = new BoardObjective(1);
	}
	
	/// <summary>
	/// Overwrites GoldValue on instances made by the constructor, giving the gold tile pair 2 and
	/// each other assigned counter 1.
	/// </summary>
	public void Start ()
	{
		Token1.GoldValue = 1; 
		Token1Player2.GoldValue = 1;
		Token2.GoldValue = 1;
		Token3.GoldValue = 1;
		Token4.GoldValue = 1;
		Token5.GoldValue = 1;
		GoldTile.GoldValue = 2;
		GoldTilePlayer2.GoldValue = 2;
		Gate.GoldValue = 1;
		GatePlayer2.GoldValue = 1;
		Web.GoldValue = 1;
		Rock.GoldValue = 1;
		Imp.GoldValue = 1;
		Metal.GoldValue = 1;
		
	}
	
	public void Clear ()
	{
		
	}

    /// <summary>
    /// The &amp;&amp; chain stops at the first counter not completed, and none of the Player2
    /// counters are checked.
    /// </summary>
    public bool Completed()
    {
        return GoldTile.Completed() &&
		Token1.Completed() && 
		Token2.Completed() &&
		Token3.Completed() && Token4.Completed() && Token5.Completed() &&
		Gate.Completed() &&
		Web.Completed() && Rock.Completed() && Imp.Completed() &&
		Metal.Completed();
    }

	/// <summary>
	/// Checks only the five kinds that have second-player counters; Token3, Token4, Token5, Web,
	/// Rock and Imp do not count.
	/// </summary>
	public bool CompletedPlayer2 ()
	{
		return Token1Player2.Completed() && Token2Player2.Completed() && MetalPlayer2.Completed() && GoldTilePlayer2.Completed() && GatePlayer2.Completed();
	}
}
