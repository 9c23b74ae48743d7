using UnityEngine;

/// <summary>
/// The boss's life. Its bar follows it, and the boss's defeat is saved when it reaches 0.
/// </summary>
public class BossHealth : MonoBehaviour
{
    public int maxHealth = 100;
    public BossType bossType;
    public BossHealthManager lifeBar;

    public int CurrentLife { get; private set; }

    private void Awake()
    {
        CurrentLife = maxHealth;
    }

    private void Start()
    {
        if (lifeBar != null)
            lifeBar.SetMaxLife(maxHealth);
    }

    public void Damage(int damage)
    {
        // A defeated boss takes no more damage.
        if (CurrentLife <= 0) return;

        CurrentLife -= damage;
        if (lifeBar != null)
            lifeBar.SetLife(CurrentLife);

        if (CurrentLife <= 0)
        {
            SaveData save = SaveSystem.Load();
            save.SetBossDefeated(bossType);
            SaveSystem.Save(save);
        }
    }
}
