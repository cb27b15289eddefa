/*
 * Shows a Facebook reminder at most once per day, from the second session on, to players not
 * logged in. After one second it fades in its alpha tweens and moves to the centre. Clicking
 * social fades it out and starts a login or score pull, and when the fade ends OnAnimationFinished
 * destroys it.
 */
using System;
using UnityEngine;
using System.Collections;

public class FBReminderBox : MonoBehaviour {
	private bool shown;
	
	public void Start()
	{
		// Compares day-of-year numbers only, so the same number in a later year counts as already
		// shown.
		bool isFirstSessionOfTheDay = (DateTime.Now.DayOfYear != PlayerPrefs.GetInt("lastDayPlayed",0));
		if (Loading.sessionNumber > 1 && isFirstSessionOfTheDay && !FB.IsLoggedIn)
		{
			StartCoroutine(StartTransIn());
			PlayerPrefs.SetInt("lastDayPlayed",DateTime.Now.DayOfYear);
		}
	}

	private IEnumerator StartTransIn()
	{
		yield return new WaitForSeconds(1f);
		foreach (TweenAlpha ta in GetComponentsInChildren<TweenAlpha>())
		{
			ta.enabled = true;
			ta.PlayForward();
		}
		transform.localPosition = Vector3.zero;
	}
	
	public void OnClickSocial()
	{
		StartTransOut();

		if (!TTUNetworkCheck.HasInternetConnection()) {
			Debug.Log ("FBReminderBox.OnClickSocial No Internet Connection!");
			TTUSingleton<TTUOverLayMsg>.Instance.Show("No Internet Connection!", true);
			return;
		}
		if (!FB.IsLoggedIn) 
		{
			TTUSingleton<FBIntegrationMngr>.Instance.FBLogin();
		} 
		else 
		{
			TTUSingleton<FBIntegrationMngr>.Instance.PullScore();
		}
	}
	
	public void StartTransOut()
	{
		foreach (TweenAlpha ta in GetComponentsInChildren<TweenAlpha>())
		{
			ta.PlayReverse();
		}
		shown = true;
	}

    public void OnAnimationFinished()
    {
        if (shown)
        {
            Destroy(gameObject);
        }
    }
}
