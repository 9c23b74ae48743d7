/*
 * Draws a flat ellipse with a LineRenderer and mirrors the same outline in a trigger
 * PolygonCollider2D. A DOTween sequence started in Awake grows both from a tiny size to full
 * radii. Only when the growth completes does it spawn the visual effect, arm damage and schedule
 * its own removal. While it is armed, the first Player-tagged collider staying inside takes damage
 * and ends the effect at once.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(LineRenderer), typeof(PolygonCollider2D))]
public class EllipseAoE : MonoBehaviour
{
    public float finalXRadius = 2f;   // Raio máximo no eixo X
    private float finalYRadius;      // Raio máximo no eixo Y (75% do X)
    public int segments = 50;         // Número de pontos da elipse
    public int damage = 10;           // Dano ao jogador
    public float growDuration = 0.2f; // Tempo de expansão da elipse
    public float delayBeforeDisappear = 2f; // Tempo antes da elipse desaparecer
    public UnityEngine.VFX.VisualEffect vfx;
    
    private LineRenderer line;
    private PolygonCollider2D polygonCollider;
    private float currentXRadius;
    private float currentYRadius;
    private bool damageApplied;

    void Awake()
    {
        line = GetComponent<LineRenderer>();
        polygonCollider = GetComponent<PolygonCollider2D>();
        polygonCollider.isTrigger = true;

        // The Y radius is derived rather than serialized and is always three quarters of X: the
        // default 2 gives 1.5.
        finalYRadius = 0.75f * finalXRadius;

        currentXRadius = 0.1f;  // Começa pequeno
        currentYRadius = 0.1f;

        // The outline and collider are built once at the starting size, so a small shape exists
        // before the first tween update.
        DrawEllipse();
        UpdateCollider();

        Sequence growSequence = DOTween.Sequence();
        growSequence.Append(DOTween.To(() => currentXRadius, x => currentXRadius = x, finalXRadius, growDuration));  // Expande no eixo X
        // Join runs the Y tween alongside the X tween, so both radii reach full size together
        // after growDuration.
        growSequence.Join(DOTween.To(() => currentYRadius, y => currentYRadius = y, finalYRadius, growDuration)); // Expande no eixo Y
        growSequence.OnUpdate(() => {
            DrawEllipse();
            UpdateCollider();
        });
        growSequence.OnComplete(() => EnableDamage());
    }

    void EnableDamage()
    {
        damageApplied = true;

        Quaternion rotation = Quaternion.Euler(-45, 0, 0);
        vfx.SetFloat("tamanho", finalXRadius);
        UnityEngine.VFX.VisualEffect _vfx = Instantiate(vfx, transform.position, rotation);
        // Faz a elipse desaparecer após um tempo
        Invoke(nameof(Destroy), delayBeforeDisappear);
        // The spawned effect copy is removed on the same delay as the ellipse itself.
        GameObject.Destroy(_vfx.gameObject, delayBeforeDisappear);
        
    }

    public void DrawEllipse()
    {
        line.loop = true;
        line.positionCount = segments + 1;

        // Runs segments + 1 times, so the last point repeats the first one at angle 2π. With 50
        // segments, 51 points close the outline.
        for (int i = 0; i <= segments; i++)
        {
            float angle = i * 2 * Mathf.PI / segments;
            float x = Mathf.Cos(angle) * currentXRadius;
            float y = Mathf.Sin(angle) * currentYRadius;
            line.SetPosition(i, new Vector3(x, y, 0f));
        }
    }

    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }

    private void UpdateCollider()
    {
        Vector2[] points = new Vector2[segments + 1];

        for (int i = 0; i <= segments; i++)
        {
            float angle = i * 2 * Mathf.PI / segments;
            float x = Mathf.Cos(angle) * currentXRadius;
            float y = Mathf.Sin(angle) * currentYRadius;
            points[i] = new Vector2(x, y);
        }

        polygonCollider.pathCount = 1;
        polygonCollider.SetPath(0, points);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Contacts during the growth phase are ignored until EnableDamage sets the flag.
        if (!damageApplied) return;

        if (other.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();
            if (player != null)
            {
                player.Damage(damage);
            }
            // Any Player-tagged contact removes the ellipse, even one without a Player component,
            // so damage lands at most once.
            Destroy();
        }
    }
}
