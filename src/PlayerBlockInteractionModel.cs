/*
 * Handles what the player's trigger touches: multiplier pickups, the final pickup and slow-motion
 * zones. It updates the GameManager meter and score, moves the tutorial forward, spawns pooled and
 * instantiated effects, and raises static events. StopPlayerRun ends a run and resets the player.
 */
using UnityEngine;
using PathologicalGames;

public class PlayerBlockInteractionModel : MonoBehaviour
{
    public bool invulnerable;

    public Transform pickupMultiplierEffect1;
    public Transform heatWave;
    public Transform miniHeatWave;
    public Animator _animator;

    [HideInInspector]
    public Transform _transform;

    /// <summary>
    /// Found lazily by searching the scene, and cached after the first lookup.
    /// </summary>
    private static PlayerBlockInteractionModel _instance;
    public static PlayerBlockInteractionModel Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(PlayerBlockInteractionModel)) as PlayerBlockInteractionModel;

            return _instance;
        }
    }

    public delegate void OnDeathHandler();
    /// <summary>
    /// Raised from StopPlayerRun, after the speeds drop to menu values and before the player moves
    /// back to the origin.
    /// </summary>
    public static event OnDeathHandler TriggerOnDeath;


    public delegate void PickUpHandler();
    /// <summary>
    /// Raised at the end of each of the three pickup handlers.
    /// </summary>
    public static event PickUpHandler OnPickUp;

    void OnEnable()
    {
        // Sends a full heat wave each time the multiplier changes. The subscription is removed in
        // OnDisable, so an inactive player gets no calls.
        GameManager.OnMultiplierChange += InstantiateHeatWave;
    }

    void OnDisable()
    {
        GameManager.OnMultiplierChange -= InstantiateHeatWave;
    }

    void Start()
    {
        // Cached here; the pickup handlers and StopPlayerRun read it, so they rely on Start having
        // run.
        _transform = transform;
    }

    void OnTriggerEnter(Collider other)
    {
        //Non-lethal
        if (other.tag == "MultiplierPickUps")
        {
            // Below 9 a pickup counts as an ordinary pickup, and at exactly 9 it is the max-level
            // variant. Above 9, a MultiplierPickUps trigger does nothing.
            if (GameManager.multiplier < 9)
            {
                GetPickUp(other.gameObject);
            }
            else if (GameManager.multiplier == 9)
            {
                GetMaxMultiplierPickUp(other.gameObject);
            }
        }

        if (other.tag == "FinalMultiplierPickUp")
        {
            GetFinalPickUp(other.gameObject);
        }

        if (other.tag == "SlowMo")
        {
            StartSlowMo();
        }
    }

    void GetPickUp(GameObject _pickUp)
    {
        _pickUp.SetActive(false);
        GameManager.Instance.AddMultiplierMeter(1);
        GameManager.Instance.AddScore();
        // The counter goes up on every ordinary pickup. FeedbackTutorial acts only on certain
        // counts, and only while the tutorial listens.
        TutorialManager.tutorialProgressPoints++;
        TutorialManager.Instance.FeedbackTutorial();

        Transform _effect =
            PoolManager.Pools["EffectsPool"].Spawn(pickupMultiplierEffect1,
                _transform.position, pickupMultiplierEffect1.rotation);
        // Parented to the player so that the effect moves with it.
        _effect.parent = _transform;

        InstantiateMiniHeatWave();

        OnPickUp();
    }

    void GetMaxMultiplierPickUp(GameObject _pickUp)
    {
        _pickUp.SetActive(false);
        GameManager.Instance.AddMultiplierMeter(1);
        GameManager.Instance.AddScore();
        Transform _effect =
            PoolManager.Pools["EffectsPool"].Spawn(pickupMultiplierEffect1,
                _transform.position, pickupMultiplierEffect1.rotation);
        _effect.parent = _transform;
        

        FOVManager.Instance.StartQuickWarpSpeed();
        InstantiateHeatWave();

        OnPickUp();
    }

    void GetFinalPickUp(GameObject _pickUp)
    {
        // Restores normal time after the 0.07 scale set by StartSlowMo.
        Time.timeScale = 1f;
        _pickUp.SetActive(false);
        // Adds 10 to the meter in a single step, where the ordinary pickups add 1.
        GameManager.Instance.AddMultiplierMeter(10);
        GameManager.Instance.AddScore();
        Transform _effect =
            PoolManager.Pools["EffectsPool"].Spawn(pickupMultiplierEffect1,
                _transform.position, pickupMultiplierEffect1.rotation);
        _effect.parent = _transform;

        MaxFeedbackController.Instance.EnableMaxFeedback();

        InstantiateHeatWave();

        OnPickUp();
    }

    void StartSlowMo()
    {
        MasterAudio.PlaySoundAndForget("Charge");

        // Slows the whole game, including Invoke delays and Time.deltaTime, until something sets
        // timeScale back, as GetFinalPickUp does.
        Time.timeScale = 0.07f;
        FOVManager.Instance.StartSlowWarp();
    }

    public void InstantiateHeatWave()
    {
        Instantiate(heatWave, transform.position, heatWave.rotation);
    }

    public void InstantiateHeatWaveFromCenter()
    {
        Instantiate(heatWave, transform.position, heatWave.rotation);
    }

    public void InstantiateMiniHeatWave()
    {
        Instantiate(miniHeatWave, transform.position, miniHeatWave.rotation);
    }

    public void StopPlayerRun()
    {

        // The heat wave spawns at the player's current position, before the move to the origin
        // further down.
        InstantiateHeatWaveFromCenter();
        LevelManager.Instance.SetMenuSpeed();
        // The animator is turned back on, while TriggerOnDeath subscribers run before the position
        // resets and controls are disabled.
        _animator.enabled = true;
        TriggerOnDeath();
        _transform.position = Vector3.zero;

        

        PlayerStateManager.Instance.DisablePlayerControls();
    }
}
