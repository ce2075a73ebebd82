/*
 * Starts an asynchronous load of the scene at build index 1 as soon as this object starts, and
 * each frame copies the load progress into the fill amount of a UI image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public bool loadScene = false;
    public Image imgLoading;
    private AsyncOperation async;
    // Use this for initialization
    void Start()
    {
        loadScene = true;
        StartCoroutine(LoadNewScene());
    }

    // Update is called once per frame
    void Update()
    {
        if (loadScene == true && async != null)
        {
            // progress runs from 0 toward 1, which matches the 0 to 1 range of fillAmount.
            imgLoading.fillAmount = async.progress;
        }
    }
    IEnumerator LoadNewScene()
    {
        async = SceneManager.LoadSceneAsync(1);
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
