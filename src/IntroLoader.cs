/*
 * Loads the target scene in the background while the intro plays, but allows activation only after
 * duration scaled seconds, so the switch waits for whichever finishes later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroLoader : MonoBehaviour
{
    [SerializeField]
    private float duration;
    [SerializeField]
    private int targetScene = 0;

    private AsyncOperation asyncLoadOperation;

    private IEnumerator Start()
    {
        asyncLoadOperation = SceneManager.LoadSceneAsync(targetScene);
        asyncLoadOperation.allowSceneActivation = false;
        yield return new WaitForSeconds(duration);
        asyncLoadOperation.allowSceneActivation = true;
    }
}
