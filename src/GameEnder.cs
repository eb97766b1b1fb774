/*
 * Ends the game once, as a win or a loss. The first call sets gameEnded, unlocks the cursor,
 * disables player input and passes StartCutScene as a callback to InputManager.InDarkAction; later
 * calls return at once. The cutscene replaces the main camera with the cut-scene camera, hides the
 * listed objects and plays the win or lose timeline and sound. CloseGame quits, and RestartGame
 * reloads the active scene by its build index.
 */
using UnityEngine;
using Zenject;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using TMPro;

public class GameEnder : MonoBehaviour
{
    [Inject] private InputManager inputManager;
    [Inject] private CursorManager cursorManager;

    [SerializeField] private TMP_Text typeText;
    [SerializeField] private string winText;
    [SerializeField] private string loseText;
    [SerializeField] private Camera cutScenCamera;
    [SerializeField] private AnimatedCanvasGroup group;

    [Header("----------CutScene-------------")]
    [SerializeField] private GameObject[] disasbledObjects;
    [SerializeField] private PlayableDirector director;
    [SerializeField] private TimelineAsset win;
    [SerializeField] private TimelineAsset lose;
    [SerializeField] private AudioSource winSource;
    [SerializeField] private AudioSource loseSource;
    
    private bool gameEnded;

    private void Awake()
    {
        // The cut-scene camera stays off until StartCutScene turns it on.
        cutScenCamera.gameObject.SetActive(false);
    }

    public void Lose()
    {
        if(gameEnded) return;
        // typeText is set right away; only the cutscene start goes through the callback.
        inputManager.InDarkAction(() => StartCutScene(false));
        typeText.text = loseText;
        EndGame();
    }

    public void Win()
    {
        if(gameEnded) return;
        inputManager.InDarkAction(() => StartCutScene(true));
        typeText.text = winText;
        EndGame();
    }

    private void EndGame()
    {
        gameEnded = true;
        cursorManager.SetLockMode(false);
        inputManager.SetPlayerEnabled(false);
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void StartCutScene(bool isWinning)
    {
        // Camera.main is read when this runs, so a main camera must still be active at that
        // moment.
        Camera.main.gameObject.SetActive(false);
        cutScenCamera.gameObject.SetActive(true);
        foreach (var obj in disasbledObjects)
        {
            obj.SetActive(false);
        }
        director.playableAsset = isWinning ? win : lose;
        director.Play();

        if (isWinning)
        {
            winSource.Play();
        }
        else
        {
            loseSource.Play();
        }
    }

    public void WakeUp()
    {
        
    }

    public void ShowUI()
    {
        group.Show();
    }
}
