/*
 * Turns the loaded board into objects: StartBoard makes one child per grid token and per placed
 * item, each at its cell and fully transparent, and Fade tweens all of them together. Grid and
 * Items must already be filled when StartBoard runs, as BoardSaveLoad.Load does through
 * Board.board, which Awake sets; each StartBoard call adds new objects to the lists. Skip marks
 * every goal and item count complete.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class BoardInfo
{
    public bool TwoPlayer;
}

[System.Serializable]
public class BoardLevelItems
{
    public List<BoardLevelItem> Items = new List<BoardLevelItem>();
}

/// <summary>
/// A level item as the board file places it on a cell.
/// </summary>
[System.Serializable]
public class BoardItemData
{
    public string Item;
    public int X, Y;
}

public class BoardItem : MonoBehaviour
{
    public SpriteRenderer ItemSprite;
}

/// <summary>
/// The loaded board: its goals, its token grid (one digit per token type, '.' for none) and the placed
/// level items, laid out cell by cell.
/// </summary>
public class Board : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Board's Awake; other code reaches the board through it.
    /// </summary>
    public static Board board;
    public Camera BoardCamera;
    public BoardInfo Info;
    public BoardObjectives Objectives;
    public BoardLevelItems LevelItems;
    public string[] Grid;
    public List<BoardItemData> Items;
    public List<Token> Tokens = new List<Token>();
    public List<BoardItem> LevelItemsList = new List<BoardItem>();
    /// <summary>
    /// Distance between neighbouring cells in the board's local units.
    /// </summary>
    public float CellSize = 80;

    void Awake()
    {
        board = this;
    }

    public void StartBoard()
    {
        for (int y = 0; y < Grid.Length; y++)
            for (int x = 0; x < Grid[y].Length; x++)
                if (Grid[y][x] != '.')
                {
                    Token token = Place("Token" + x + "_" + y, x, y).AddComponent<Token>();
                    token.tokenSprite = token.gameObject.AddComponent<tk2dSprite>();
                    // Tokens and items start transparent so that FadeIn can bring them to full
                    // alpha.
                    token.tokenSprite.color = new Color(1, 1, 1, 0);
                    // '1' gives Token1, the first enum value, and '5' gives Token5; the sprite
                    // name follows from the type.
                    token.Info.Configure((TipoToken)(Grid[y][x] - '1'));
                    token.tokenSprite.SetSprite(token.Info.TokenSprite);
                    Tokens.Add(token);
                }
        foreach (BoardItemData data in Items)
        {
            BoardItem item = Place(data.Item + data.X + "_" + data.Y, data.X, data.Y).AddComponent<BoardItem>();
            item.ItemSprite = item.gameObject.AddComponent<SpriteRenderer>();
            item.ItemSprite.color = new Color(1, 1, 1, 0);
            item.ItemSprite.sprite = LevelItemSprite(data.Item);
            LevelItemsList.Add(item);
        }
    }

    GameObject Place(string name, int x, int y)
    {
        GameObject cell = new GameObject(name);
        cell.transform.SetParent(transform);
        // Rows grow downward: with CellSize 80, the cell at x 3, y 2 sits at (240, -160).
        cell.transform.localPosition = new Vector3(x * CellSize, -y * CellSize, 0);
        return cell;
    }

    public void StartGame()
    {
        FadeIn();
    }

    public Sprite getTokenSprite(string id)
    {
        return Resources.Load<Sprite>("Sprites/" + id);
    }

    public Sprite LevelItemSprite(string item)
    {
        return getTokenSprite(item);
    }

    public void FadeIn()
    {
        Fade(1);
    }

    public void FadeOut()
    {
        Fade(0);
    }

    void Fade(float alpha)
    {
        // All tweens start together and last 0.5 s; calling StartGame before StartBoard fades
        // nothing.
        foreach (Token token in Tokens)
            DOTween.ToAlpha(() => token.tokenSprite.color, x => token.tokenSprite.color = x, alpha, 0.5f);
        foreach (BoardItem item in LevelItemsList)
            DOTween.ToAlpha(() => item.ItemSprite.color, x => item.ItemSprite.color = x, alpha, 0.5f);
    }

    /// <summary>
    /// Completes every goal and level item at once (cheat key).
    /// </summary>
    public void Skip()
    {
        // Covers every public field of BoardObjectives that holds a BoardObjective; null fields
        // fail the pattern and are skipped.
        foreach (var field in typeof(BoardObjectives).GetFields())
            if (field.GetValue(Objectives) is BoardObjective objective)
                objective.QtdeCompleted = objective.Qtde;
        foreach (BoardLevelItem item in LevelItems.Items)
            item.QtdeCompleted = item.Qtde;
    }
}
