/*
 * Handles the player's 2D collisions with objects tagged Boss or ProjetilE. Each hit takes 10 life
 * straight off the player, bypassing Player.Damage. The heart display is then refreshed and a
 * damage sound plays. When life reaches zero, the isDead flag stops any later hits, plays the
 * death sound and turns off movement. Otherwise a three-second hurt window starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    public Player player;
    public AudioPlayer audioPlayer;
    /// <summary>
    /// Becomes true once and is never reset here, so after death every collision is ignored.
    /// </summary>
    private bool isDead = false;
    public HeartManager lifeBar;
    

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Boss" && isDead == false) 
        {
            player.vida_atual-=10;
            lifeBar.SetLife(player.vida_atual);
            // Starting from 100, ten hits bring life to 0, and the tenth hit counts as the death.
            if(player.vida_atual<=0)
            {
                isDead = true;
                audioPlayer.PlayDeath(isDead);
                player.GetComponent<PlayerInputActions>().canMove = false;
               
            }
            else
            {
                StartCoroutine(GetHurt());
            }
            
            audioPlayer.PlayDamage(collision);
        }

        if(collision.transform.tag=="ProjetilE" && isDead == false)
        {
            player.vida_atual-=10;
            lifeBar.SetLife(player.vida_atual);
            // Projectiles are deactivated, not destroyed, when they hit.
            collision.transform.gameObject.SetActive(false);
            if(player.vida_atual<=0)
            {
                isDead = true;
                audioPlayer.PlayDeath(isDead);
                player.GetComponent<PlayerInputActions>().canMove = false;
                
            }
            else
            {
                StartCoroutine(GetHurt());
            }
            
            audioPlayer.PlayDamage(collision);
        }



    }


    //Isso impede que o personagem apanhe exatamente no mesmo momento.
    IEnumerator GetHurt()
    {
        // IgnoreLayerCollision changes the global physics settings, so for 3 seconds no object on
        // layer 9 collides with any object on layer 8.
        Physics2D.IgnoreLayerCollision(9,8);
        GetComponent<Animator>().SetLayerWeight(1,1);
        yield return new WaitForSeconds(3);
        GetComponent<Animator>().SetLayerWeight(1,0);
        Physics2D.IgnoreLayerCollision(9,8,false);
    }


   
    

}
