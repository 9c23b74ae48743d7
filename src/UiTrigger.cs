/*
 * When a Player-tagged collider enters the trigger, inputImage is shown and talkImage hidden;
 * leaving swaps them back.
 */
using UnityEngine;

public class UiTrigger : MonoBehaviour
{
    public GameObject inputImage;
    public GameObject talkImage;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            inputImage.SetActive(true);
            talkImage.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            inputImage.SetActive(false);
            talkImage.SetActive(true);
        }
    }

}
