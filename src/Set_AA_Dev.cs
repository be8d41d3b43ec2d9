/*
 * Steps the global MSAA sample count through 0, 2, 4 and 8. The index is static, so the choice
 * carries across instances and scene loads.
 */
using UnityEngine;

public class Set_AA_Dev : MonoBehaviour
{
    public static int[] aaLevel = new int[4]
    {
        0,
        2,
        4,
        8
    };

    public static int currentAaLevel;

    private void Start()
    {
        QualitySettings.antiAliasing = aaLevel[currentAaLevel];
    }

    public void Change()
    {
        currentAaLevel++;
        // The index is incremented before the level is applied, so from index 3 the next Change
        // wraps to 0 and turns antialiasing off.
        if (currentAaLevel >= aaLevel.Length)
        {
            currentAaLevel = 0;
        }
        QualitySettings.antiAliasing = aaLevel[currentAaLevel];
        Information.information.Info("Antialiasing set to:" + aaLevel[currentAaLevel]);
    }
}
