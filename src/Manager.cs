using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the start menu, timer, pause, loss and win screens, switching Time.timeScale alongside
/// the menus.
/// </summary>
public class Manager : MonoBehaviour
{
    public Camera playerCamera;
    public CameraMovement playerCameraScript;
    public GameObject startingMenu, pauseMenu, endMenu, winMenu, timePanel;
    public CauldronManager CauldronManager;

    //texts
    public TMP_Text finalTimeText, finalFailText;


    //slider
    public Slider timerSlider;

    //buttons
    public Button restartButton, endGameButton, startGameButton, restartButtonWin, endGameButtonWin;

    //times
    public float gameTime;
    public float maxGameTime;

    //bools
    bool gameStarted, paused, hasEnded;
    private void Awake()
    {
        //Setting timer max value and starting value
        timerSlider.maxValue = maxGameTime;
        timerSlider.value = 0f;

        //disabling timer game objects
        timePanel.SetActive(false);

        //Enabling menu pages and unable pause menu and end menu
        startingMenu.SetActive(true);
        pauseMenu.SetActive(false);
        endMenu.SetActive(false);
        winMenu.SetActive(false);
        gameStarted = false;
        // The scene opens frozen behind the start menu; startGame sets timeScale back to 1.
        Time.timeScale = 0f;    


        //Adding listeners to buttons
        restartButton.onClick.AddListener(OnClickrestartButton);
        endGameButton.onClick.AddListener(OnClickEnd);
        startGameButton.onClick.AddListener(OnClickStart);
        restartButtonWin.onClick.AddListener(OnClickrestartButton);
        endGameButtonWin.onClick.AddListener(OnClickEnd);

    }

    // Update is called once per frame
    void Update()
    {

        // gameTime advances only after start, and since it uses scaled time, not while paused or
        // ended.
        if (gameStarted)
        {
            gameTime += Time.deltaTime;
            timerSlider.value = gameTime;
        }
        
        // These checks run every frame, even before start; once a loss or win condition holds, its
        // screen is set again each frame.
        PauseGame();
        EndGame();
        WinGame();

    }

    void EndGame()
    {
        // The slider mirrors gameTime, so this is the time limit; CauldronManager.fail ends the
        // game early.
        if(timerSlider.value >= maxGameTime || CauldronManager.fail)
        {
            hasEnded =true;     
            Time.timeScale = 0f;
            timePanel.SetActive(false);  
            endMenu.SetActive(true);

            if (CauldronManager.fail){
                finalFailText.text = "Too many ingredients ;(";
            }

            Cursor.lockState = CursorLockMode.None;
        }
    }

    void WinGame()
    {
        if(CauldronManager.win)
        {
            timePanel.SetActive(false);  
            hasEnded = true;
            Time.timeScale = 0f;

            // Rounded to two places, e.g. 83.4567 shows as 83.46.
            double time = System.Math.Round(gameTime, 2);
            finalTimeText.text = "Completion Time - " + time.ToString() + "s";

            winMenu.SetActive(true);

            Cursor.lockState = CursorLockMode.None;
            
        }
    }

    //start game
    void OnClickStart()
    {
        startGame();
    }

    void OnClickrestartButton()
    {
        // Reloading resets scene state; timeScale is static and carries over, so Awake sets it to
        // 0 again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    //exit application
    void OnClickEnd()
    {
        Application.Quit();
    }

    //pauses the game
    // Pause menu 
    void PauseGame()
    {
        //if key:p is pressed and game is not paused
        if (Input.GetKeyDown(KeyCode.P) && !paused)
        {
            // timeScale 0 stops physics and every deltaTime-based timer until P is pressed again.
            Time.timeScale = 0f;
            paused = !paused;
            Cursor.lockState = CursorLockMode.None;

            //enables pause menu
            pauseMenu.SetActive(true);
        }

        //if key:p is pressed and game IS paused
        else if (Input.GetKeyDown(KeyCode.P) && paused)
        {
            Time.timeScale = 1f;
            paused = !paused;
            Cursor.lockState = CursorLockMode.Locked;

            //disables pause menu
            pauseMenu.SetActive(false);
        }

        //if key:r (reset) is pressed, it resets the scene
        else if(Input.GetKey(KeyCode.R))
        {
            Cursor.lockState = CursorLockMode.None;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    void startGame()
    {
        // The time panel is shown on every call; the rest runs only the first time.
        timePanel.SetActive(true);
        if (!gameStarted)
        {
            Cursor.lockState = CursorLockMode.Locked;
            startingMenu.SetActive(false);
            Time.timeScale = 1f;

            gameStarted = true;
        }

    }
}
