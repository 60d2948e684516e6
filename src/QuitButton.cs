/*
 * Quits the application when this menu entry is confirmed.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void ConfirmSelection()
    {
        Application.Quit();
    }
}
