/*
 * Shows the score chain in a TextMesh only when it exceeds 1; LateUpdate reads it after this
 * frame's Update calls.
 */
using UnityEngine;

public class ScoreChainDisplayManager : MonoBehaviour
{
    public TextMesh textMesh;

    // Update is called once per frame
    void LateUpdate()
    {
        if (GameManager.scoreChain > 1)
        {
            textMesh.text = GameManager.scoreChain.ToString();
        }
        else
        {
            textMesh.text = string.Empty;
        }
    }
}
