/*
 * Lazily located singleton that switches one feedback sprite object on and off.
 */
using UnityEngine;

public class MaxFeedbackController : MonoBehaviour {
    static MaxFeedbackController _instance = null;
    public static MaxFeedbackController Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(MaxFeedbackController)) as MaxFeedbackController;
            }

            return _instance;
        }
    }

    public GameObject maxFeedbackSprite;

    public void EnableMaxFeedback() {
        maxFeedbackSprite.SetActive(true);
    }

    public void DisableMaxFeedback() {
        maxFeedbackSprite.SetActive(false);
    }
}
