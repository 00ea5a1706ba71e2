/*
 * Plays an intro animation, shows the title, then loads scene 1 asynchronously while a bar counts
 * up, and activates the scene once loading is done.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {
	public UIProgressBar progressBar;

	private AsyncOperation op = null;
	private bool isReady = false;

	public UITexture titleTexture;
	public UISpriteAnimation animation;
	public UITweener tweener;

	void Start ()
    {
		Invoke("HideFake",0.1f);
	}
	
	void Update () {
		// After the animation's object is deactivated here, the check fails, so StartLoad is
		// scheduled only once.
		if(animation.isActiveAndEnabled && !animation.isPlaying){
			titleTexture.gameObject.SetActive(true);
			animation.gameObject.SetActive(false);
			Invoke("StartLoad",0.1f);
		}
	}

	void HideFake(){
		Platform.HideFakeLoading();
		animation.enabled = true;
		animation.Play();
	}

	IEnumerator StartLoading(){
		int displayProgress = 0;
		int toProgress = 0;

		op = Application.LoadLevelAsync(1);
		op.allowSceneActivation = false;

		// With activation held, progress stops at 0.9. The bar climbs one percent per frame toward
		// the real value, so 0.45 steps it up to 45.
		while(op.progress < 0.9f){
			toProgress = (int)(op.progress * 100);
			while(displayProgress < toProgress){
				++displayProgress;
				progressBar.value = displayProgress / 100f;
				yield return new WaitForEndOfFrame();
			}
			yield return null;
		}
		op.allowSceneActivation = true;
	}

	void StartLoad(){
		StartCoroutine(StartLoading());
		tweener.PlayForward();
	}

	void Awake(){
		AdsManager.Instance.clearLogoRequest();
		AdsManager.Instance.requestCPIndex();
	}
}
