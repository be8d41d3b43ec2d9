/*
 * Fills three text columns with five scoreboard rows each, read from PhotonNetworkManager, and
 * swaps the header sprite. Each call to UpdateScores shows the board opposite to the last one,
 * starting with the single player board, because each fill method flips singlePlayer. The objects
 * in images are restarted on every fill and hidden on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Score_Table : MonoBehaviour
{
    [SerializeField]
    private Text scores1to5;

    [SerializeField]
    private Text scores6to10;

    [SerializeField]
    private Text scores11to15;

    [SerializeField]
    private Image image;

    [SerializeField]
    private GameObject[] images;

    [SerializeField]
    private Sprite campaignSprite;

    [SerializeField]
    private Sprite multiSprite;

    /// <summary>
    /// True means the next UpdateScores call shows the single player board.
    /// </summary>
    private bool singlePlayer = true;

    public void UpdateScores()
    {
        if (singlePlayer)
        {
            SinglePlayerScore();
        }
        else
        {
            MultiPlayerScore();
        }
    }

    private void SinglePlayerScore()
    {
        image.sprite = campaignSprite;
        // Turning each object off and on again makes its enable callbacks run anew on every
        // refresh.
        for (int i = 0; i < images.Length; i++)
        {
            images[i].SetActive(value: false);
            images[i].SetActive(value: true);
        }
        // Rows 0 to 14 are read, so the board array needs at least 15 entries.
        string[] scoreBoardSinglePlayer = PhotonNetworkManager.photonNetworkManager.scoreBoardSinglePlayer;
        scores1to5.text = scoreBoardSinglePlayer[0] + "\n" + scoreBoardSinglePlayer[1] + "\n" + scoreBoardSinglePlayer[2] + "\n" + scoreBoardSinglePlayer[3] + "\n" + scoreBoardSinglePlayer[4];
        scores6to10.text = scoreBoardSinglePlayer[5] + "\n" + scoreBoardSinglePlayer[6] + "\n" + scoreBoardSinglePlayer[7] + "\n" + scoreBoardSinglePlayer[8] + "\n" + scoreBoardSinglePlayer[9];
        scores11to15.text = scoreBoardSinglePlayer[10] + "\n" + scoreBoardSinglePlayer[11] + "\n" + scoreBoardSinglePlayer[12] + "\n" + scoreBoardSinglePlayer[13] + "\n" + scoreBoardSinglePlayer[14];
        // Flipped here, so calls alternate: single, multi, single, and so on.
        singlePlayer = false;
    }

    private void MultiPlayerScore()
    {
        image.sprite = multiSprite;
        for (int i = 0; i < images.Length; i++)
        {
            images[i].SetActive(value: false);
            images[i].SetActive(value: true);
        }
        string[] scoreBoardMultiPlayer = PhotonNetworkManager.photonNetworkManager.scoreBoardMultiPlayer;
        scores1to5.text = scoreBoardMultiPlayer[0] + "\n" + scoreBoardMultiPlayer[1] + "\n" + scoreBoardMultiPlayer[2] + "\n" + scoreBoardMultiPlayer[3] + "\n" + scoreBoardMultiPlayer[4];
        scores6to10.text = scoreBoardMultiPlayer[5] + "\n" + scoreBoardMultiPlayer[6] + "\n" + scoreBoardMultiPlayer[7] + "\n" + scoreBoardMultiPlayer[8] + "\n" + scoreBoardMultiPlayer[9];
        scores11to15.text = scoreBoardMultiPlayer[10] + "\n" + scoreBoardMultiPlayer[11] + "\n" + scoreBoardMultiPlayer[12] + "\n" + scoreBoardMultiPlayer[13] + "\n" + scoreBoardMultiPlayer[14];
        // Flipped back, so the following call returns to the single player board.
        singlePlayer = true;
    }

    private void OnDisable()
    {
        CancelInvoke("SinglePlayerScore");
        CancelInvoke("MultiPlayerScore");
        for (int i = 0; i < images.Length; i++)
        {
            images[i].SetActive(value: false);
        }
    }
}
