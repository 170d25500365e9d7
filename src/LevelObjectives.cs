/*
 * Builds and holds the objective counters for one player's panel, with one static instance per
 * player. UpdateObjectives walks the board's objective set and adds a counter for each kind with a
 * positive quantity. Player 2 gets its own objective objects for the gate, metal and first two
 * tokens. It then counts matching level items on the board and adds counters for those. Other code
 * later finds counters through GetSpecialObjective or advances them through LevelItemFound.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelObjectives : MonoBehaviour {

    public static LevelObjectives instancePlayer1;
    public static LevelObjectives instancePlayer2;

    public int Player;
    public GameObject ObjectivesPanel;    
    public List<LevelObjective> Objectives = new List<LevelObjective>();

    // Use this for initialization
    void Awake ()
    {
        // Player 2 registers as instancePlayer2; any other value, including 0, becomes
        // instancePlayer1.
        if (Player == 2)
            instancePlayer2 = this;
        else
            instancePlayer1 = this;
    }

    /// <summary>
    /// Disabling either panel clears both static references.
    /// </summary>
    public void OnDisable()
    {
        instancePlayer1 = null;
        instancePlayer2 = null;
    }

    // Update is called once per frame
    void Update ()
	{
	}

    public void UpdateObjectives()
    {

        // The gold tile objective is shared by both players.
        if (Board.board.Objectives.GoldTile.Qtde > 0)
            AddObjective("golden_tile", Board.board.Objectives.GoldTile);

        // Player 2 counters bind to separate objective objects, which get the shared quantity (and
        // for tokens the sprite id) copied after the AddObjective check, even when that quantity
        // is zero.
        if (Player == 2)
        {

            if (Board.board.Objectives.Gate.Qtde > 0) AddObjective("gate", Board.board.Objectives.GatePlayer2);
            Board.board.Objectives.GatePlayer2.Qtde = Board.board.Objectives.Gate.Qtde;
        }
        else
        {
            if (Board.board.Objectives.Gate.Qtde > 0) AddObjective("gate", Board.board.Objectives.Gate);
        }

        if (Board.board.Objectives.Rock.Qtde > 0) AddObjective("rock_01", Board.board.Objectives.Rock);
        if (Board.board.Objectives.Web.Qtde > 0) AddObjective("web", Board.board.Objectives.Web);
        if (Board.board.Objectives.Imp.Qtde > 0) AddObjective("imp", Board.board.Objectives.Imp);

        if (Player == 2)
        {
            if (Board.board.Objectives.Metal.Qtde > 0) AddObjective("metal", Board.board.Objectives.MetalPlayer2);
            Board.board.Objectives.MetalPlayer2.Qtde = Board.board.Objectives.Metal.Qtde;

            if (Board.board.Objectives.Token1.Qtde > 0) AddObjective(Board.board.Objectives.Token1.spriteId, Board.board.Objectives.Token1Player2);
            Board.board.Objectives.Token1Player2.Qtde = Board.board.Objectives.Token1.Qtde;
            Board.board.Objectives.Token1Player2.spriteId = Board.board.Objectives.Token1.spriteId;


            if (Board.board.Objectives.Token2.Qtde > 0) AddObjective(Board.board.Objectives.Token2.spriteId, Board.board.Objectives.Token2Player2);
            Board.board.Objectives.Token2Player2.Qtde = Board.board.Objectives.Token2.Qtde;
            Board.board.Objectives.Token2Player2.spriteId = Board.board.Objectives.Token2.spriteId;
        }
        else
        {
            if (Board.board.Objectives.Metal.Qtde > 0) AddObjective("metal", Board.board.Objectives.Metal);
            if (Board.board.Objectives.Token1.Qtde > 0) AddObjective(Board.board.Objectives.Token1.spriteId, Board.board.Objectives.Token1);
            if (Board.board.Objectives.Token2.Qtde > 0) AddObjective(Board.board.Objectives.Token2.spriteId, Board.board.Objectives.Token2);
        }

        if (Board.board.Objectives.Token3.Qtde > 0) AddObjective(Board.board.Objectives.Token3.spriteId, Board.board.Objectives.Token3);
        if (Board.board.Objectives.Token4.Qtde > 0) AddObjective(Board.board.Objectives.Token4.spriteId, Board.board.Objectives.Token4);
        if (Board.board.Objectives.Token5.Qtde > 0) AddObjective(Board.board.Objectives.Token5.spriteId, Board.board.Objectives.Token5);

        // Each level item's quantity is raised by one for every board token whose sprite name
        // equals the item name, so three matching tokens add 3. Items left at zero get no counter.
        foreach (BoardLevelItem item in Board.board.LevelItems.Items)
        {
            foreach (var token in Board.board.LevelItemsList)
            {
                if (token.ItemSprite.sprite.name == item.Item)
                    item.Qtde++;
            }

            if(item.Qtde > 0)
                AddObjective(Board.board.LevelItemSprite(item.Item), item);
        }
    }

    void AddObjective(Sprite sprite, BoardLevelItem boardLevelItem)
    {
        GameObject counter;
        // Player 0 uses the single-player prefab; players 1 and 2 use the two-player one.
        if (Player == 0)
            counter = (GameObject)Instantiate(Resources.Load("Prefabs/LevelObjective"));
        else
            counter = (GameObject)Instantiate(Resources.Load("Prefabs/LevelObjective2Players"));

        // Set runs while the counter is parented here; it is then moved into the panel.
        counter.transform.SetParent(transform);
        counter.GetComponent<LevelObjective>().Set(sprite, boardLevelItem);

        counter.transform.SetParent(ObjectivesPanel.transform);

        Objectives.Add(counter.GetComponent<LevelObjective>());
        
        // The counter's player is 2 only for the player-2 panel; 0 and 1 both give 1.
        counter.GetComponent<LevelObjective>().Player = (Player == 2 ? 2 : 1);
    }

    void AddObjective(string spriteId, BoardObjective _objective)
    {
        GameObject counter;
        if (Player == 0)
            counter = (GameObject)Instantiate(Resources.Load("Prefabs/LevelObjective"));
        else
            counter = (GameObject)Instantiate(Resources.Load("Prefabs/LevelObjective2Players"));
        
        counter.transform.SetParent(transform);
        counter.GetComponent<LevelObjective>().Set(spriteId, _objective);

        counter.transform.SetParent(ObjectivesPanel.transform);

        Objectives.Add(counter.GetComponent<LevelObjective>());
        counter.GetComponent<LevelObjective>().Player = (Player == 2 ? 2 : 1);
    }

    /// <summary>
    /// Returns the first counter bound to the given board objective by reference, or null when none
    /// is.
    /// </summary>
    public LevelObjective GetSpecialObjective(BoardObjective _qual)
    {
        for (int i = 0; i < Objectives.Count; i++)
        {
            LevelObjective obj = Objectives[i];
            if (obj.Objective == _qual)
            {
                return obj;
            }
        }
        return null;

    }

    /// <summary>
    /// Bumps QtdeCompleted on the item of every level-item counter whose item name matches.
    /// LevelObjective's FixedUpdate then eases its displayed count down by one.
    /// </summary>
    public void LevelItemFound(string Item)
    {
        for (int i = 0; i < Objectives.Count; i++)
        {
            LevelObjective obj = Objectives[i];
            if (obj.ObjectiveType == ObjectiveType.LevelItem &&  obj.ObjectiveItem.Item == Item)
            {
                obj.ObjectiveItem.QtdeCompleted++;
            }
        }
    }
}
