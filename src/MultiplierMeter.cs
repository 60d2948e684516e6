/*
 * Maps the current multiplier level to the meter amount needed to reach the next level, with
 * values that grow from 4 at level 0 to 7 at level 8.
 */
using UnityEngine;



public class MultiplierMeter : MonoBehaviour
{
    public static float NextRequiredMeter(int currentMultiplier)
    {
        // This fallback applies to any level outside 0 to 8. For example, level 9 or -1 gives 3,
        // while level 2 gives 5.2.
        float nextMeter = 3f;


        switch (currentMultiplier)
        {
            case 0:
                nextMeter = 4;
            break;
            case 1:
                nextMeter = 5f;
            break;
            case 2:
                nextMeter = 5.2f;
            break;
            case 3:
                nextMeter = 5.4f;
            break;
            case 4:
                nextMeter = 5.6f;
            break;
            case 5:
                nextMeter = 5.8f;
            break;
            case 6:
                nextMeter = 6f;
            break;
            case 7:
                nextMeter = 6.5f;
            break;
            case 8:
                nextMeter = 7f;
            break;
        }


        return nextMeter;
    }
}
