/// <summary>
/// Counts for a board goal and for a level item; a goal is completed once its completed count
/// reaches or passes the target, so a target of zero counts as done.
/// </summary>
[System.Serializable]
public class BoardObjective
{
    public int Qtde, QtdeCompleted, GoldValue;
    public string spriteId;
    public LevelObjective LevelObjective;

    public BoardObjective(int goldValue)
    {
        GoldValue = goldValue;
    }

    public bool Completed()
    {
        return QtdeCompleted >= Qtde;
    }
}

[System.Serializable]
public class BoardLevelItem
{
    public string Item;
    public int Qtde, QtdeCompleted;
    public LevelObjective LevelObjective;
}
