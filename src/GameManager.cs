/*
 * Runs the game-wide flow: in the main menu it starts the welcome animation, and in other scenes
 * it turns the shared "Stress" value in PlayerPrefs into the stress bar, shows the end menu once
 * the bar is full, and pauses on Q. Pausing and ending both freeze play by setting Time.timeScale
 * to zero, which also stops worker stress from growing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Slider StressLevel;      // Max Value is 1
    public Slider SoundLevel;       // Max Value is 1
    public Canvas PauseMenu;
    public Canvas EndMenu;

    public Animator MainManuAnimator;

    public AudioSource ThemeAudio;

    void Start()
    {
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            // reset stress to zero
            PlayerPrefs.SetFloat("Stress", 0);

            if (StressLevel == null)
                Debug.LogWarning("Stress Level is missing");

            return;
        }
        
        MainManuAnimator.SetTrigger("StartWelcomeAnimation");
    }

    void Update()
    {
     
        // The bar is checked before it is refreshed below, so the end menu opens one frame after
        // stress reaches 100.
        if(StressLevel.value>=1)
        {
            DisplayEndMenu();            
        }
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            // Stored stress runs from 0 to 100, so 45 becomes 0.45 on the bar.
            StressLevel.value = PlayerPrefs.GetFloat("Stress")/100;
            if (Input.GetKeyDown(KeyCode.Q))           
                PauseGame();
        }

        ThemeAudio.volume = SoundLevel.value;
        
    }
    public void PauseGame()
    {
        PauseMenu.gameObject.SetActive(true);
        ThemeAudio.Pause();
        Time.timeScale = 0;
    }
    public void QuitApplication()
    {
        Application.Quit();
    }

    public void ResumeGame()
    {
        // Time has to run again before the theme audio resumes and the menu hides.
        Time.timeScale = 1;
        ThemeAudio.Play();
        PauseMenu.gameObject.SetActive(false);
    }

    public void DisplayEndMenu()
    {
        EndMenu.gameObject.SetActive(true);
        ThemeAudio.Pause();
        Time.timeScale = 0;
    }
    public void StartGame()
    {
        SceneManager.LoadSceneAsync(1);
    }
}
