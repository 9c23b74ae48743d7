/// <summary>
/// Names the two bosses; SaveData records defeated ones by this value.
/// </summary>
public enum BossType
{
    Plague,
    Fanatic
}
