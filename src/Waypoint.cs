/*
 * This trigger checkpoint plays its sound and fades its tint from the current colour to fadeColor
 * on the first entry only. When the fade ends it calls OnFadeComplete if set. Show resets the
 * trigger flag and tint so it can fire again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Waypoint : MonoBehaviour
{
	[Header("Visual")]
	public Color normalColor;         
	public Color fadeColor;
	public Color finishColor;

	protected UnityAction OnFadeComplete; 
	public UnityAction OnReached;

	protected Material material;
	protected AudioSource audioSource;

	protected bool triggered = false;
	
	void Awake()
	{
		material = GetComponentInChildren<MeshRenderer> ().material;
		audioSource = GetComponentInChildren<AudioSource> ();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (! triggered) {
			triggered = true;

			StartCoroutine(FadeOut());
		}
	}

	public virtual void Show() {
		triggered = false;
		material.SetColor ("_TintColor", normalColor);
	}
	
	IEnumerator FadeOut()
	{
				audioSource.Play ();
		    
				Color startColor = material.GetColor ("_TintColor");

				float elapsed = 0.0f;
		        while (elapsed < 1.0f) {
					
						// A 2 s clip at 0.02 s frames adds 0.01 per frame, so the fade lasts about
						// 100 frames.
						elapsed += Time.deltaTime / audioSource.clip.length;  //Make it linear (dependant on audio length)

						Color color = Color.Lerp (startColor, fadeColor, elapsed);
						material.SetColor ("_TintColor", color);

						yield return null;
				}

				if (OnFadeComplete != null) {
						OnFadeComplete.Invoke ();
				}
	}
}
