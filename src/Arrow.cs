using UnityEngine;

public class Arrow : MonoBehaviour
{
    float distanceToTargetDestroiArrow = 1f;   //DISTANCIA PARA A FLECHA SE AUTO DESTRUIR QUANDO COLIDE COM O PLAYER
    Transform direcao;                          //transform do player
    Transform shooterPos;                       //transform da flecha
    Vector2 directionNormalized;                //direção normalizada p/n haver possibilidade de Nullpointer em caso do vetor2 dar algum impasse
    Vector3 mousePos;
    float speed;                                //velocidade da flecha

    private void Update()
    {
        transform.position += (Vector3)directionNormalized * speed * Time.deltaTime; //A FLECHA ANDA NA DIREÇÃO DO PLAYER

        Vector3 aux = transform.position - mousePos; //DIRECIONAMENTO DA FLECHA SER DE ACORDO COM O MOUSE
        transform.rotation = Quaternion.LookRotation(aux);

        if (Vector3.Distance(transform.position, direcao.position) <= distanceToTargetDestroiArrow)// CASO A FLECHA COLIDA COM O PLAYER SEU GAMEOBJECT SE AUTO DESTROI
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// INICIALIZAÇÃO DA FLECHA COM SUAS POSIÇÕES E SUA VELOCIDADE
    /// </summary>
    public void InitializeArrow(Transform direcao, float speed)
    {
        
        this.direcao = direcao;
        this.speed = speed;
        directionNormalized = ((Vector2)(direcao.position - transform.position)).normalized;
    }
}
