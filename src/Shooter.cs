using UnityEngine;

public class Shooter : MonoBehaviour
{
    [SerializeField] private GameObject arrowPrefab;//FLECHA DO INIMIGO
    [SerializeField] private Transform arrowSpawnPoint;//POSIÇÃO QUE SERA SPAWANDA A FLECHA
    [SerializeField] private float arrowSpeed;//VELOCIDADE DA FLECHA
    [SerializeField] private float arrowRate;//TAXA DE ATWQUE
    float shooterTimer;
    Transform direcao;

    // Update is called once per frame
    void Update()
    {
        shooterTimer -= Time.deltaTime;
        if (shooterTimer <= 0)
        {
            shooterTimer = arrowRate;
            direcao = GameObject.FindGameObjectWithTag("Player").transform;//TRANSFORM DO PLAYER, ALVO DA FLECHA
            GameObject arrow = Instantiate(arrowPrefab, arrowSpawnPoint.position, arrowSpawnPoint.rotation);//SPAWNA A SETA
            arrow.GetComponent<Arrow>().InitializeArrow(direcao,arrowSpeed); //CHAMA O INIT DA FLECHA
        }
    }
}
