/// <summary>
/// The boss's life bar: a HeartManager under the boss's name.
/// </summary>
public class BossHealthManager : HeartManager
{
}
