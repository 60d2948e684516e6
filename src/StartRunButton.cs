/*
 * Starts the game on Space or Return, then disables itself so Update stops running and the game
 * starts only once.
 */
using UnityEngine;

public class StartRunButton : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            StartRun();
            enabled = false;
        }
    }

    void StartRun()
    {
        GameManager.Instance.StartGame();
    }
}
