/*
 * Steps through the tutorials array one panel at a time, with tutorialIndexer holding the index of
 * the next panel to show. ShowNextTutorial hides the previous panel and shows the next one. At
 * index 5 it hides the background and raises the game scene camera's depth so the scene shows
 * behind that step. EndTutorial hides the current panel and resets the index to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTest;
using Gameplay;
using gameDataManager;

public class FurtherTutorialManager : MonoBehaviour
{
    public GameObject[] tutorials;
    public GameObject TutorialBackground;
    private int tutorialIndexer;
    public GameObject SkipButton;
    public void ShowNextTutorial()
    {
        // The previous panel is hidden only when the index is between 1 and 7. For example, at
        // index 3 it hides tutorials[2].
        if (tutorialIndexer < 8 && (tutorialIndexer-1) >= 0)
        {
            tutorials[(tutorialIndexer-1)].SetActive(false);
        }
        if (tutorialIndexer == 5) 
        {
            TutorialBackground.SetActive(false);
            GameObject.Find("GameScene").GetComponent<GameSceneManager>().CameraToDisable.GetComponentInChildren<Camera>().depth = 1;
        }
        else
        {
            TutorialBackground.SetActive(true);
        }

        // The post-increment shows the current panel and advances the index for the next call.
        tutorials[tutorialIndexer++].SetActive(true);
        SkipButton.SetActive(true);
    }

    public void LoadTutorialGame()
    {
        gameObject.SetActive(false);
        GameObject.Find("GameScene").GetComponent<GameSceneManager>().CameraToDisable.GetComponentInChildren<Camera>().depth = 1;
    }
    public void EndTutorial()
    {
        SkipButton.SetActive(false);
        gameObject.SetActive(true);
        // ShowNextTutorial must have run at least once before this; at index 0 this line would
        // read tutorials[-1].
        tutorials[(tutorialIndexer - 1)].SetActive(false);
        // Shows the step after the last one shown, if there is one, then resets the index so the
        // next run starts at step 0.
        if (tutorialIndexer < tutorials.Length)
            tutorials[tutorialIndexer].SetActive(true);
        tutorialIndexer = 0;
    }
}
