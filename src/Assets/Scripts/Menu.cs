/*
 * Swaps which panel is shown: each action hides the current panel and shows the next one.
 * StartGame loads build index 1 and QuitTheGame exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject MenuPanel;
    public GameObject OptionsPanel;
    public GameObject LevelPanel;
    void Start()
    {
        // Start leaves the menu panel as the scene sets it and hides the other two.
        LevelPanel.SetActive(false);
        OptionsPanel.SetActive(false);
    }
    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }
    public void SelectLevel(){
        MenuPanel.SetActive(false);
        LevelPanel.SetActive(true);
    }
    public void BackToMenu(){
        OptionsPanel.SetActive(false);
        LevelPanel.SetActive(false);
        MenuPanel.SetActive(true);
    }
    public void SelectOptions()
    {
        MenuPanel.SetActive(false);
        OptionsPanel.SetActive(true);
    }
    public void QuitTheGame()
    {
        Application.Quit();
    }
}
