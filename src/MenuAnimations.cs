/*
 * Slides the menu and one sub-screen along x between stored slots. Start puts the menu on slot 1
 * and parks every screen on slot 0. ChamaSobre moves the menu to slot 2 and brings the chosen
 * screen to slot 1. DevolveSobre reverses both moves using the saved index. ScreenPositions needs
 * at least three entries.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MenuAnimations : MonoBehaviour
{
    [SerializeField] private Transform Menu;

    /// <summary>
    /// Stored by ChamaSobre so DevolveSobre sends the same screen back to slot 0.
    /// </summary>
    private int currentScene;
    [SerializeField] private float velocidadeAnimacao = 2f;

    public List<Transform> ScreenPositions;
    public List<Transform> Screens;

    private void Start()
    {
        Menu.position = ScreenPositions[1].position;
        foreach (Transform screen in Screens)
        {
            screen.position = ScreenPositions[0].position;
        }
    }

    public void ChamaSobre(int index)
    {
        // Only x is tweened, so y comes from the Start placement.
        Menu.DOMoveX(ScreenPositions[2].position.x, velocidadeAnimacao).SetEase(Ease.InOutSine);
        currentScene = index;
        Screens[currentScene].DOMoveX(ScreenPositions[1].position.x, velocidadeAnimacao).SetEase(Ease.InOutSine);
    }

    public void DevolveSobre()
    {
        Menu.DOMoveX(ScreenPositions[1].position.x, velocidadeAnimacao).SetEase(Ease.InOutSine);
        Screens[currentScene].DOMoveX(ScreenPositions[0].position.x, velocidadeAnimacao).SetEase(Ease.InOutSine);
    }
}
