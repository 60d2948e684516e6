/*
 * Shows progress toward the next multiplier as a fill fraction every frame, and recolours the
 * meter's background and feedback sprites whenever GameManager reports a multiplier change.
 */
using UnityEngine;

public class MultiplierMeterDisplay : MonoBehaviour
{
    public UISprite multiplierMeterSprite;
    public UI2DSprite multiplierBoxSprite;

    public UISprite multiplierMeterBackgroundSprite;
    public UISprite multiplierMeterFeedbackSprite;

    public Color[] meterColour;

    void OnEnable()
    {
        GameManager.OnMultiplierChange += ChangeMultiplierIndicatorColours;
        // Applied once here too, so the colours match the current multiplier before any change
        // event arrives.
        ChangeMultiplierIndicatorColours();
    }

    void OnDisable()
    {
        GameManager.OnMultiplierChange -= ChangeMultiplierIndicatorColours;
    }

    void OnDestroy()
    {
        GameManager.OnMultiplierChange -= ChangeMultiplierIndicatorColours;
    }

    // Update is called once per frame
    void Update()
    {
        multiplierMeterSprite.fillAmount = (GameManager.multiplierMeter / MultiplierMeter.NextRequiredMeter(GameManager.multiplier));
    }

    void ChangeMultiplierIndicatorColours()
    {
        // Multiplier 1 uses meterColour[0] and multiplier 3 uses [2]; zero is clamped to [0], so
        // the array needs an entry for every reachable multiplier.
        multiplierMeterBackgroundSprite.color = meterColour[Mathf.Max(GameManager.multiplier - 1, 0)];
        multiplierMeterFeedbackSprite.color = meterColour[Mathf.Max(GameManager.multiplier - 1, 0)];
    }
}
