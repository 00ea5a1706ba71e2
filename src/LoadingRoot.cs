/*
 * Loading screen that fills the progress bar one step per frame and then tells the UI manager that
 * loading is complete.
 */
using UnityEngine;
using System.Collections;

public class LoadingRoot : BaseRoot {
	public UIProgressBar progressBar;
	// Use this for initialization

	void Start () {
		StartCoroutine(StartLoading());
	}

	void SetScreen () {
		MonoSingleton<GameManager> .Instance.uiManager.CompleteLoading();
	}

    IEnumerator StartLoading()
    {
        // The count starts at 90, so the bar runs from 0.91 to 1.0 over ten frames.
        var displayProgress = 90;
        var toProgress = 100;
        while (displayProgress < toProgress)
        {
            displayProgress++;
            progressBar.value = displayProgress / 100f;
            yield return new WaitForEndOfFrame();
        }
        MonoSingleton<GameManager> .Instance.uiManager.CompleteLoading();
    }

	void Awake () {
	}
}
