/*
 * The defeated bosses, kept as a list without duplicates: SetBossDefeated adds a boss only if it
 * is missing.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    public List<BossType> defeatedBosses = new List<BossType>();

    public bool IsBossDefeated(BossType boss)
    {
        return defeatedBosses.Contains(boss);
    }

    public void SetBossDefeated(BossType boss)
    {
        if (!defeatedBosses.Contains(boss))
            defeatedBosses.Add(boss);
    }
}
