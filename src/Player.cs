/*
 * Keeps the player's life, shows it on a heart display, and opens the game-over screen once life
 * is gone. Damage lowers life, updates the display and starts a three-second hurt window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public int vida_maxima = 100;
    public int vida_atual;

    public float velocidade = 2.0f;

    public HeartManager lifeBar;

    public GameOverScreem gameOverScreen;


    void Start()
    {
       // The display gets its maximum before life is filled, so it starts full.
       lifeBar.SetMaxLife(vida_maxima);
       vida_atual = vida_maxima;
    }

    // Update is called once per frame
    void Update()
    {
        // Setup is called on every frame for as long as life stays at or below zero.
        if(vida_atual <= 0)
        {
            gameOverScreen.Setup(SceneManager.GetActiveScene().buildIndex);
        }
    }

  
    public  void Damage(int i)
    {
        vida_atual -= i;
        lifeBar.SetLife(vida_atual);
        StartCoroutine(GetHurt());
    }

    IEnumerator GetHurt()
    {
        // For 3 seconds, collisions between layers 9 and 8 are ignored and animator layer 1 is
        // fully weighted. Both settings are then put back.
        Physics2D.IgnoreLayerCollision(9,8);
        GetComponent<Animator>().SetLayerWeight(1,1);
        yield return new WaitForSeconds(3);
        GetComponent<Animator>().SetLayerWeight(1,0);
        Physics2D.IgnoreLayerCollision(9,8,false);
    }

}
