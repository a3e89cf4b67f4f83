using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading overlay. It loads a scene asynchronously and removes itself when the load is done.
/// </summary>
public class Loading : MonoBehaviour {
    public void LoadScene(string sceneName)
    {
        StartCoroutine(Load(SceneManager.LoadSceneAsync(sceneName)));
    }

    public void LoadScene(int sceneIndex)
    {
        StartCoroutine(Load(SceneManager.LoadSceneAsync(sceneIndex)));
    }

    IEnumerator Load(AsyncOperation operation)
    {
        yield return operation;
        Destroy(gameObject);
    }
}
