/*
 * Drives a leaderboard button for Game Center or Google Play. On Start it dims itself, hides the
 * icon of the other platform or deactivates itself on any other platform, and starts
 * authentication; a successful login brightens it. Presses dim it and releases restore it and open
 * the leaderboard UI, both only when logged in. saveScore and checkScore translate the names
 * "king" and "lover" (any other name counts as devil) into leaderboard IDs before reporting or
 * loading scores.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterBoardScript : MonoBehaviour {
    
    void Start () {
        // The dim color marks the button as unusable until authentication succeeds.
        GetComponent<SpriteRenderer>().color = new Color (0.7f, 0.7f, 0.7f);

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            transform.Find ("googleplay").GetComponent<Renderer>().enabled = false;
        }
        else if (Application.platform == RuntimePlatform.Android) {
            transform.Find ("gamecenter").GetComponent<Renderer>().enabled = false;
        }
        else {
            // Deactivating does not end this method, so authentication below still starts.
            this.gameObject.SetActive (false);
        }

        Social.localUser.Authenticate(ProcessAuthentication);
    }
    
    void Update () {
    }
    
    void OnMouseDown () {
        if (!IsUserAuthenticated ()) {
            return;
        }

        GetComponent<SpriteRenderer>().color = new Color (0.7f, 0.7f, 0.7f);
    }
    
    void OnMouseUp () {
        if (!IsUserAuthenticated ()) {
            return;
        }

        GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f);

        Social.ShowLeaderboardUI ();
    }

    /// <summary>
    /// Caps values above 1 at 1; anything at or below 1, negatives included, is returned unchanged.
    /// </summary>
    private double gerPercentage(float percentage) {
        return (percentage > 1) ? 1 : percentage;
    }

    /// <summary>
    /// On iPhone the name is used as the leaderboard ID directly. Elsewhere the name is matched
    /// case-sensitively, and any name other than "king" or "lover" goes to the devil board with the
    /// score multiplied by 1000, so 42 is reported as 42000.
    /// </summary>
    public void saveScore (string leaderboard, int score) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            if (IsUserAuthenticated ())
                Social.ReportScore (score, leaderboard, OnScoreSaved);
        } else {
            string leaderboardId;
            
            if (leaderboard.Equals ("king")) {
                leaderboardId = "KING_LEADERBOARD_ID";
            } else if (leaderboard.Equals ("lover")) {
                leaderboardId = "LOVER_LEADERBOARD_ID";
            } else {
                leaderboardId = "DEVIL_LEADERBOARD_ID";
                score = (score * 1000);
            }
            
            if (IsUserAuthenticated ())
                Social.ReportScore (score, leaderboardId, OnScoreSaved);
        }
    }

    /// <summary>
    /// Only Android remaps the name; the loaded scores are only written to the log.
    /// </summary>
    public void checkScore (string leaderBoard, int localScore) {
        if (!IsUserAuthenticated ())
            return;

        if (Application.platform == RuntimePlatform.Android) {
            if (leaderBoard.Equals ("king")) {
                leaderBoard = "KING_LEADERBOARD_ID";
            } else if (leaderBoard.Equals ("lover")) {
                leaderBoard = "LOVER_LEADERBOARD_ID";
            } else {
                leaderBoard = "DEVIL_LEADERBOARD_ID";
            }
        }

        // LoadScores is asynchronous, so the callback runs later and after this method has
        // returned.
        Social.LoadScores(leaderBoard, scores => {
            if (scores.Length > 0) {
                Debug.Log("Got " + scores.Length + " scores");
                
                string myScores = "Leaderboard: " + leaderBoard + "\n";
                
                foreach (IScore score in scores) {
                    myScores += "\t" +
                        "user: " + score.userID + ", " +
                            "leaderboard: " + score.leaderboardID + ", " +
                            "score: " + score.formattedValue + ", " +
                            "date: " + score.date + "\n";
                }
                
                Debug.Log(myScores);
            }
            else
                Debug.Log("No scores loaded from: " + scores.Length);
        });
    }
    
    /// <summary>
    /// Report results are not acted on.
    /// </summary>
    private void OnScoreSaved(bool success) {
    }
    
    /// <summary>
    /// On failure the button keeps the dim color from Start.
    /// </summary>
    private void ProcessAuthentication(bool success) {
        if (success) {
            GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f);
        }
    }

    private bool IsUserAuthenticated () {
        if (Social.localUser.authenticated) {
            return true;
        }

        return false;
    }
}
