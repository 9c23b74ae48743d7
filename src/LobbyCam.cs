/*
 * Positions the object vertically at start, based on the previous scene name stored in
 * PlayerPrefs. If it was "Oca", the main camera is placed at heightB at once. Otherwise Update
 * glides this object's y toward heightB each frame and stops within 0.01 units.
 */
using UnityEngine;

public class LobbyCam : MonoBehaviour
{
    public float speed = 10f;
    public float heightA;
    public float heightB;
    private bool isMoving;
    public LoadScene carregamento;

    private void Start()
    {
        CheckPreviousScene();
    }

    private void Update()
    {
        if (isMoving)
        {
            float step = speed * Time.deltaTime;
            // Only y changes, by at most speed times deltaTime per frame; with speed 10 at 0.02
            // seconds per frame, that is 0.2 units.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, heightB, transform.position.z), step);
            
            // Verifica se a câmera chegou na nova posição
            if (Mathf.Abs(transform.position.y - heightB) < 0.01f)
            {
                isMoving = false;
            }
        }
    }

    void MoveCamera(){
        Debug.Log("Posicionando a câmera na nova posição...");
        // This moves Camera.main but takes x and z from this object, so it matches Update only
        // when this object is the main camera.
        Camera.main.transform.position = new Vector3(transform.position.x, heightB, transform.position.z);
    }

    public void StartMovingCamera()
    {
        isMoving = true;
    }

    private void CheckPreviousScene()
    {
        // If the key is missing, the value is an empty string, so the camera glides.
        string previousScene = PlayerPrefs.GetString("PreviousScene", "");
        Debug.Log("Previous scene: " + previousScene);
        if (previousScene == "Oca")
        {
            Debug.Log("Previous scene was Oca, not moving the camera.");
            isMoving = false;
            MoveCamera();
        }
        else
        {
            StartMovingCamera();
        }
    }
}
