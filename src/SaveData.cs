/*
 * Serializable save state: current and unlocked level, per-level records and spells with
 * ingredient counts. LevelInfo finds a level's record or appends a fresh one, so merely asking
 * about a level adds it to the save.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelRecord
{
    public int Level;
    public bool Played, Completed;
}

[System.Serializable]
public class SpellIngredient
{
    public string Name;
    public int Qtde, QtdeFound;
}

[System.Serializable]
public class Spell
{
    public string Name;
    public List<SpellIngredient> Ingredients = new List<SpellIngredient>();
}

[System.Serializable]
public class SaveData
{
    public int Level = 1, UnlockedLevel = 1;
    public List<LevelRecord> Levels = new List<LevelRecord>();
    public List<Spell> Spells = new List<Spell>();

    public LevelRecord LevelInfo(int level)
    {
        // Find returns the first match, so a later duplicate record for the same level is never
        // returned.
        LevelRecord record = Levels.Find(l => l.Level == level);
        if (record == null)
            Levels.Add(record = new LevelRecord { Level = level });
        return record;
    }

    /// <summary>
    /// The first ingredient of that name, in spell order, that is not yet full; null when there is none.
    /// </summary>
    public SpellIngredient GetSpellIngredient(string name)
    {
        foreach (Spell spell in Spells)
            foreach (SpellIngredient ingredient in spell.Ingredients)
                if (ingredient.Name == name && ingredient.QtdeFound < ingredient.Qtde)
                    return ingredient;
        return null;
    }
}
