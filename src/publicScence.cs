/*
 * On start, loads the scene named in Globe.loadName asynchronously. The coroutine waits until
 * loading completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class publicScence : MonoBehaviour {

    private AsyncOperation async;

    private void Start ()
    {
        StartCoroutine(loadScene());
	}

    IEnumerator loadScene()
    {
        #region 同步异步加载界面
        async =SceneManager.LoadSceneAsync(Globe.loadName);
        yield return async;
        #endregion
    }

}
