using UnityEngine;

/// <summary>
/// The campaign map in the additively loaded Island scene. It stays loaded, so only its map is
/// shown and hidden.
/// </summary>
public class Island : MonoBehaviour
{
    public static Island instance;

    /// <summary>
    /// Number of completed campaign stages.
    /// </summary>
    public static int currentUnlockedStage;

    [SerializeField]
    private GameObject map;

    /// <summary>
    /// One highlight per stage, the first for stage 1.
    /// </summary>
    [SerializeField]
    private GameObject[] stageHighlights;

    private void Awake()
    {
        instance = this;
    }

    public void Enable()
    {
        map.SetActive(true);
    }

    public void Disable()
    {
        map.SetActive(false);
    }

    /// <summary>
    /// Shows only that stage's highlight; stage 0 shows none.
    /// </summary>
    public void HighlightStage(int stage)
    {
        for (int i = 0; i < stageHighlights.Length; i++)
        {
            stageHighlights[i].SetActive(i + 1 == stage);
        }
    }
}
