/*
 * Handles a share button: a click on a visible button either swaps the share button for a restart
 * button after one second or pauses the game, depending on bigShare. Either way it tells
 * GameControlScript a share happened, and in a WebGL build it calls a page script with the best
 * score. getShareMessage builds a share sentence in the device language from the current game mode
 * and best score, and getGameType gives a short mode label that follows the same mode rules.
 */
using UnityEngine;
using System.Collections;

public class FlowerShareScript : MonoBehaviour {

    /// <summary>
    /// Set in the inspector: true takes the delayed button-swap path, false pauses the game
    /// instead.
    /// </summary>
    public bool bigShare;
    private GameObject _restartButton;
    private GameObject _shareButton;
    
    void Start () {
        // GameObject.Find only returns active objects, so both named buttons must exist and be
        // active when Start runs.
        _shareButton = GameObject.Find ("share_to_play").gameObject;
        _restartButton = GameObject.Find ("big_restart").gameObject;
    }
    
    void Update () {
    }
    
    void OnMouseDown () {
        // A hidden button still has its collider, so clicks on it are ignored here.
        if (GetComponent<Renderer>().enabled == false) {
            return;
        }

        if (bigShare) {
            // Runs as a coroutine so the swap can wait without blocking this frame.
            StartCoroutine (changeButtons ());
        } else {
            PauseScript.pauseGame (true);
        }

        GameControlScript.shared ();

        // ExternalCall invokes a JavaScript function of the hosting page, so this step happens
        // only in WebGL builds.
        if (Application.platform == RuntimePlatform.WebGLPlayer) {
            Application.ExternalCall ("shareOnFacebook", GameControlScript.getBestScore ());
        }
    }

    private string getShareMessage () {
        string gameMode;
        string scoreAction;
        // Lives and Timing get their own names; any other value is treated as the King mode.
        switch (GameControlScript.gameMode) {
            case GameMode.LIVES:
                if (Application.systemLanguage == SystemLanguage.Portuguese) {
                    gameMode = "Toupeira Amorosa";
                    scoreAction = "fiz";
                } else if (Application.systemLanguage == SystemLanguage.Spanish) {
                    gameMode = "Apasionado Mole";
                    scoreAction = "Hice";
                } else if (Application.systemLanguage == SystemLanguage.Chinese) {
                    gameMode = "恋爱鼹鼠类型取得了";
                    scoreAction = "分";
                } else {
                    gameMode = "Lover Mole";
                    scoreAction = "scored";
                }
                break;
            case GameMode.TIMING:
                if (Application.systemLanguage == SystemLanguage.Portuguese) {
                    gameMode = "Toupeira Demônio";
                    scoreAction = "durei";
                } else if (Application.systemLanguage == SystemLanguage.Spanish) {
                    gameMode = "Demonio Mole";
                    scoreAction = "Duré";
                } else if (Application.systemLanguage == SystemLanguage.Chinese) {
                    gameMode = "魔鬼类型玩了";
                    // With an empty verb, the Chinese sentence ends with the score, a space, then
                    // the exclamation mark.
                    scoreAction = "";
                } else {
                    gameMode = "Devil Mole";
                    scoreAction = "lasted";
                }
                break;
            default:
                if (Application.systemLanguage == SystemLanguage.Portuguese) {
                    gameMode = "Rei Toupeira";
                    scoreAction = "fiz";
                } else if (Application.systemLanguage == SystemLanguage.Spanish) {
                    gameMode = "Mole Rey";
                    scoreAction = "Hice";
                } else if (Application.systemLanguage == SystemLanguage.Chinese) {
                    gameMode = "国王鼹鼠类型取得了";
                    scoreAction = "分";
                } else {
                    gameMode = "King Mole";
                    scoreAction = "scored";
                }
                break;
        }

        // The score arrives as a string and is inserted as it is.
        string scoreText = GameControlScript.getBestScore ();
        
        if (Application.systemLanguage == SystemLanguage.Portuguese) {
            return "Eu " + scoreAction + " " + scoreText + " no modo " + gameMode + " no jogo Mole! Jogue de graça o jogo Mole para iOS ou Android!";
        } else if (Application.systemLanguage == SystemLanguage.Spanish) {
            return scoreAction + " " + scoreText + " para la " + gameMode + " en el juego Mole! Juega gratis al juego del Mole para iOS o Android!";
        } else if (Application.systemLanguage == SystemLanguage.Chinese) {
            return "我在" + gameMode + " " + scoreText + " " + scoreAction + "！鼹鼠游戏是免费的！你也来玩一玩吧！";
        } else {
            return "I " + scoreAction + " " + scoreText + " in game mode " + gameMode + " in Mole! Play fore free the Mole game! For iOS or Android!";
        }
    }

    /// <summary>
    /// Any mode other than Lives or Timing maps to "King", matching the default in the share message.
    /// </summary>
    private string getGameType () {
        switch (GameControlScript.gameMode) {
            case GameMode.LIVES:
                return "Lover";
            case GameMode.TIMING:
                return "Demon";
            default:
                return "King";
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the swap stays pending while Time.timeScale is zero.
    /// </summary>
    private IEnumerator changeButtons () {
        yield return new WaitForSeconds (1f);

        _shareButton.SetActive (false);
        _restartButton.SetActive (true);
    }
}
