/*
 * Tracks the match state and countdown clock: Space starts play and hides the waiting prompt and
 * help text, and R reloads scene index 0. While playing, the elapsed timer advances and the
 * remaining seconds, rounded, are written to both timer labels; once elapsed time passes gameTime
 * the game-over labels are shown.
 */
using UnityEngine.UI;
using UnityEngine;

public class HEALTH : MonoBehaviour
{
    public Text gameOver1;
    public Text gameOver2;

    public Text wait;

    public Text time2D;
    public Text time3D;

    public GameObject helpText;

    public enum GameState
    {
        Setup,
        Playing,
        GameOver
    }

    public GameState gameState;

    public void ReadyUp()
    {
        gameState = GameState.Playing;
        wait.enabled = false;

        helpText.SetActive(false);
    }

    public void GameOver()
    {
        gameState = GameState.GameOver;
        gameOver1.enabled = true;
        gameOver2.enabled = true;
    }

    private float gameTimer = 0.0f;
    public float gameTime = 180.0f;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            ReadyUp();
        }

        if(Input.GetKeyDown(KeyCode.R))
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
             
        }

        if(gameState == GameState.Playing)
        {
            gameTimer += Time.deltaTime;

            time2D.text = Mathf.Round(gameTime - gameTimer).ToString();
            time3D.text = Mathf.Round(gameTime - gameTimer).ToString();
        }

        // Checked every frame regardless of state, so GameOver keeps being called once time has
        // run out.
        if(gameTimer > gameTime)
        {
            GameOver();
        }
    }
}
