/*
 * Each time the object is enabled, shows exactly one pickup chosen at random from pickUps and
 * turns on every object in permanentPickup.
 */
using UnityEngine;

public class PickUpRandomizer : MonoBehaviour
{
    public GameObject[] pickUps;
    public GameObject[] permanentPickup;

    void OnEnable()
    {
        RandomizePickUps();
        ActivatePermanentPickUps();
    }

    void RandomizePickUps()
    {
        if(pickUps.Length > 0)
        {
            foreach(GameObject pickUp in pickUps)
            {
                pickUp.SetActive(false);
            }

            // The integer Random.Range excludes its upper bound, so the index always falls within
            // the array.
            pickUps[Random.Range(0, pickUps.Length)].SetActive(true);
        }
    }

    /// <summary>
    /// This runs after the random choice, so an object listed in both arrays always ends up active.
    /// </summary>
    void ActivatePermanentPickUps()
    {
        if(permanentPickup.Length > 0)
        {
            foreach(GameObject pickUp in permanentPickup)
            {
                pickUp.SetActive(true);
            }
        }
    }
}
