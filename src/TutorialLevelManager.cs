/*
 * Holds a single game-over flag that setGameOver raises; its constructor, Start and Update do
 * nothing.
 */
using UnityEngine;

public class TutorialLevelManager
{

    private bool isGameOver;


    public TutorialLevelManager()
    {
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void setGameOver()
    {

        if (!isGameOver)
        {
            isGameOver = true;
        }

    }

}
