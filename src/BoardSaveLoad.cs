using UnityEngine;

public static class BoardSaveLoad
{
    /// <summary>
    /// Reads the level's board file (Resources/Boards, or Boards2Players for two players) into Board.board.
    /// </summary>
    public static void Load(int level, bool twoPlayers)
    {
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>((twoPlayers ? "Boards2Players/" : "Boards/") + level).text, Board.board);
    }
}
