using PathologicalGames;
using UnityEngine;

public class AchievementPromptManager : MonoBehaviour {
    public Animation promptAnimator; //The Animation component of the Panel holding the text "New Lvl Reached"
    public UILabel multiplierLabel; //The Label containing the score multiplier corresponding to the newly reached achievement 
    public Transform multiplierAchievementEffect; //The effects object to be spawned when the multiplier reaches a new level
    public Transform multiplierBoxTransform; //Position of the multiplier box
    
    private static AchievementPromptManager _instance;
    private int curMultiplier = 1;

    public static AchievementPromptManager Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(AchievementPromptManager)) as AchievementPromptManager;
            return _instance;
        }
    }

    /// <summary>
    /// The stored multiplier is also read later by the level voice-over.
    /// </summary>
    public void ShowAchievementPrompt(int multiplier) { //called when the player reaches a multiplier achievement
        curMultiplier = multiplier; //sets a new value to the multiplier	
        multiplierLabel.text = curMultiplier.ToString(); //sets that value to the multiplier		
        
        // Sampling frame zero first resets the prompt so a replay mid-animation starts clean.
        gameObject.SampleAnimation(promptAnimator.GetClip("NewAchievementPrompt") , 0f); //animate the animation components at time 0 so that the player is not shown different animations
        promptAnimator.Play("NewAchievementPrompt"); //animates the animation component
        MasterAudio.PlaySoundAndForget("Achievement1");
        // Needs a pool named EffectsPool registered with PoolManager.
        PoolManager.Pools["EffectsPool"].Spawn(multiplierAchievementEffect,multiplierBoxTransform.position,multiplierAchievementEffect.rotation);
    }

    void PlayLevelAnnouncementVoiceOver() {
        if (!PlayerStateManager.inTutorial) {
            // The clip name is built from the number, e.g. multiplier 3 plays "Level 3".
            MasterAudio.PlaySoundAndForget("Level " + curMultiplier);
        }
    }
}
