using UnityEngine;

public class LifeBar : MonoBehaviour
{
     public Player player;
    public GameObject spriteLife;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DesenhaVida()
    {
    }
}
