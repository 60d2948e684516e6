/*
 * Ends the run when the player's trigger touches a "Blocks" object, and counts a tutorial failure
 * on a "TutorialBlocks" object. Each late update it also turns the box collider to match the
 * current plane.
 */
using UnityEngine;

public class PlayerBlockCollider : MonoBehaviour
{
    public PlayerBlockInteractionModel playerBlockInteractionModel;
    public BoxCollider boxCollider;

    /// <summary>
    /// Reused each frame so that only x and y change and z stays at 1.
    /// </summary>
    private Vector3 colliderSize = new Vector3(.5f, 1f, 1f);

    void OnTriggerEnter(Collider other)
    {
        // While the player is invulnerable, neither kind of block has any effect.
        if (!playerBlockInteractionModel.invulnerable)
        {
            // Lethal
            if (other.tag == "Blocks")
            {
                // The demo message is set before the run stops.
                if (GameManager.Instance.demo)
                {
                    DemoGameOverMessage.Instance.SetGameOverMessage("GAME OVER");
                }

                playerBlockInteractionModel.StopPlayerRun();
                GameManager.Instance.StopGame();
                
            }

            if (other.tag == "TutorialBlocks")
            {
                BadBlockFeedback.Instance.FeedbackFailure();
                TutorialManager.playerFails++;
            }
        }
    }

    void LateUpdate()
    {
        // The width and height are swapped for the side walls, so the narrow 0.5 side follows the
        // plane's lateral direction. On any other plane, the size keeps its last value.
        if (GameManager.currentPlane == VelociboxPlane.ceiling || GameManager.currentPlane == VelociboxPlane.ground)
        {
            colliderSize.x = .5f;
            colliderSize.y = 1f;
            boxCollider.size = colliderSize;
        }
        else if (GameManager.currentPlane == VelociboxPlane.left || GameManager.currentPlane == VelociboxPlane.right)
        {
            colliderSize.x = 1f;
            colliderSize.y = .5f;
            boxCollider.size = colliderSize;
        }
    }
}
