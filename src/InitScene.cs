/*
 * Loads the title scene additively on start and yields each frame until that load has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitScene : MonoBehaviour
{
    IEnumerator Start()
    {
        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameManager.SCENE_TITLE, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!async.isDone)
            yield return true;
    }
}
