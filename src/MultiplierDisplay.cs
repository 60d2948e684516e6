/*
 * Shows GameManager.multiplier in the UILabel on the same GameObject, rewriting the text every
 * frame.
 */
using UnityEngine;

public class MultiplierDisplay : MonoBehaviour
{
    UILabel multiplierLabel;

    // Use this for initialization
    void Start()
    {
        multiplierLabel = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        multiplierLabel.text = GameManager.multiplier.ToString();
    }
}
