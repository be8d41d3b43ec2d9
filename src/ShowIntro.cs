/*
 * On enable, chooses between the level list and the intro by whether campaign stage 0 is
 * completed. With stage 0 completed, it resumes the menu music if stopped and shows the levels.
 * Otherwise the music stops, the info text clears, the intro shows, and the section sphere fades
 * out at once and then back in through FadeIn(15f).
 */
using UnityEngine;

public partial class ShowIntro : MonoBehaviour
{
    [SerializeField]
    private GameObject levels, intro;

    private void OnEnable()
    {
        if (SinglePlayer_Score.singlePlayer_Score != null && SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[0])
        {
            if (!PhotonNetworkManager.photonNetworkManager.musicSource.isPlaying)
            {
                PhotonNetworkManager.photonNetworkManager.musicSource.Play();
            }
            levels.SetActive(value: true);
            intro.SetActive(value: false);
        }
        else
        {
            Information.information.Info(string.Empty);
            PhotonNetworkManager.photonNetworkManager.musicSource.Stop();
            levels.SetActive(value: false);
            intro.SetActive(intro);
            if (Sphere_Section.sphere_Section != null)
            {
                Sphere_Section.sphere_Section.FadeOut(0f);
            }
            if (Sphere_Section.sphere_Section != null)
            {
                Sphere_Section.sphere_Section.FadeIn(15f);
            }
        }
    }
}
