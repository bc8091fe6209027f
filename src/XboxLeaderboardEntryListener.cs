/*
 * Holds a public row index, defaulting to 0; Start and Update do nothing.
 */
using UnityEngine;

public class XboxLeaderboardEntryListener : MonoBehaviour
{
    public int index = 0;

    void Start()
    {

    }

    void Update()
    {
    }
}
