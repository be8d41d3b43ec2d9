/*
 * Keeps each player's score in Photon player custom properties under the "score" key, and reads it
 * back as 0 when the key is absent. Adding reads the current value, sums it locally and writes the
 * total back. The reset, bulk-add and leader methods loop over the player list.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public static class ScoreExtensions
{

    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        Hashtable mPlayHash = new Hashtable();  //Hashtable for Photon Networking use
        mPlayHash["score"] = newScore;
        player.SetCustomProperties(mPlayHash);  //Push data into photon server
    }

    public static void ResetScores() //Set all players scores to 0
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            p.SetScore(0);
        }
    }

    /// <summary>
    /// The sum uses the locally held value, so with score 5 and 3 added it writes 8.
    /// </summary>
    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        int mScoreCurrent = player.GetScore();
        mScoreCurrent = mScoreCurrent + scoreToAddToCurrent;

        Hashtable mPlayHash = new Hashtable();
        mPlayHash["score"] = mScoreCurrent;

        player.SetCustomProperties(mPlayHash);
    }

    public static void AddScoreOthers(PhotonPlayer IgnorePlayer, int scoreToAddToCurrent)
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (p != IgnorePlayer)
            {
                p.AddScore(scoreToAddToCurrent);
            }
        }
    }

    public static int GetScore(this PhotonPlayer player)
    {
        object mScoreGot;
        if (player.CustomProperties.TryGetValue("score", out mScoreGot))
            return (int)mScoreGot;

        return 0;
    }

    /// <summary>
    /// Returns null when no score is above zero; on a tie the earlier player stays leader because
    /// the comparison is strict.
    /// </summary>
    public static PhotonPlayer GetLeader()
    {
        PhotonPlayer mLeader = null;
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            //Using Score extension methods to check for scores
            if (p.GetScore() > 0)
            {
                if (mLeader == null)
                    mLeader = p;
                else if (p.GetScore() > mLeader.GetScore())
                    mLeader = p;
            }
        }
        return mLeader;
    }

    /// <summary>
    /// A 12-character name keeps its first 10 characters.
    /// </summary>
    public static string ShortUserName(this string originalName)
    {
        //only printout 10 characters.
        if(originalName.Length > 10)
            return originalName.Substring(0, 10);

        return originalName;
    }
}
