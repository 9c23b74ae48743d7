using UnityEngine;

public class Shoot : MonoBehaviour
{
    public Vector3 direcao;
    public float rotacao_angulo;
    public float speed = 10;
    public float dano;
    public Rigidbody2D rb;
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Z is dropped, and a direcao of length 2 doubles the actual speed.
        rb.linearVelocity = direcao * speed;
        // Reapplied every frame, so any rotation from physics is overwritten.
        transform.rotation = Quaternion.Euler(0,0,rotacao_angulo);
    }
}
