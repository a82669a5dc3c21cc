/*
 * Shows a CanvasGroup for duration seconds, fades its alpha to zero over fadeoutDuration, then
 * destroys the object. Both timings use scaled time, so a pause holds it.
 */
using UnityEngine;
using System.Collections;

public class Instructions : MonoBehaviour 
{
	public float duration = 2.0f;
	public float fadeoutDuration = 1.0f;
	
	//INITIALIZATION
	IEnumerator Start() 
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		yield return new WaitForSeconds(duration);
		
		//FADE OUT
		float elapsed = 0.0f;
		while (elapsed < 1.0f)
		{
			elapsed += Time.deltaTime / fadeoutDuration;
			group.alpha = Mathf.Lerp(1f, 0f, elapsed);
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
