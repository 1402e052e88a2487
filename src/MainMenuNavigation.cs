/*
 * Shows one of three menu panels at a time, starting on the main menu, and loads a scene or quits
 * the application on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuNavigation : MonoBehaviour
{
    public enum ActiveScreen
    {
        MainMenu,
        Settings,
        Credits,
    }

    public GameObject mainMenu;
    public GameObject settings;
    public GameObject credits;

    private void Start()
    {
        mainMenu.SetActive(true);
        settings.SetActive(false);
        credits.SetActive(false);
    }

    public void SwitchLevel(int index)
    {
        // index is the scene's build index.
        SceneManager.LoadScene(index);
    }

    public void SwitchScreen(int index)
    {
        // By enum order, 0 is MainMenu, 1 is Settings and 2 is Credits; other values match no case
        // and leave the panels as they are.
        ActiveScreen screen = (ActiveScreen) index;

        switch (screen)
        {
            case ActiveScreen.MainMenu:
                mainMenu.SetActive(true);
                settings.SetActive(false);
                credits.SetActive(false);
                break;

            case ActiveScreen.Settings:
                mainMenu.SetActive(false);
                settings.SetActive(true);
                credits.SetActive(false);
                break;

            case ActiveScreen.Credits:
                mainMenu.SetActive(false);
                settings.SetActive(false);
                credits.SetActive(true);
                break;
        }
    }

    public void ExitApplication()
    {
        Application.Quit();
    }
}
