/*
 * Shows the player's health as two fill images and runs the garage heal. TakeDamage, reached
 * through the static Damage action set in Start, lowers currentHealth, snaps the front fill and
 * lets ReduceHealth drain the back fill through LerpHealth, which also tracks shownHealth.
 * Entering a garage runs HealEffect: the bar moves and grows, refills, moves back, then raises the
 * garage event with false. Both paths call StopAllCoroutines first, so a new hit or heal cuts off
 * any running drain or blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Healthbar : MonoBehaviour
{
	public static UnityAction<int> Damage;

	static public Healthbar s_instance;
	public static UnityAction<float> DamageTaken;

	[HideInInspector]
	public float maxHealth = 100;
	[HideInInspector]
	public float currentHealth = 100;
	private float shownHealth = 100;
	public GameObject objGarage;
	public float fDest;

	private RectTransform rectTransform;

	public Image imgHealth;
	public Image imgHealthBack;

	private Vector3 originalPos;
	private Vector3 newPos;

	private Vector3 originalScale;
	private Vector3 newScale;

	private bool bHealing = false;

	void Awake() {
		// newPos keeps the bar's x and z but lifts it to 265 anchored units, and newScale doubles
		// its size for the heal display.
		s_instance = this;
		GarageManager.OnInsideGarage += OnInsideGarage;
		rectTransform = GetComponent<RectTransform>();
		originalPos = rectTransform.anchoredPosition;
		newPos = new Vector3(originalPos.x, 265.0f, originalPos.z);

		originalScale = rectTransform.localScale;
		newScale = new Vector3(2.0f, 2.0f, 2.0f);
	}
	void Start () {
		currentHealth = maxHealth;
		shownHealth = currentHealth;
		Damage = TakeDamage;
	}

	public void TakeDamage(int damage) {

		// The garage's heal runs to its end (it lets the car go), so no damage is taken meanwhile.
		if(GameManager.Instance.isPlayerDead || bHealing)
			return;
		
		StopAllCoroutines();
		imgHealthBack.gameObject.SetActive(true);
		imgHealth.gameObject.SetActive(true);

		// Health is clamped to 0..maxHealth whatever the damage. DamageTaken receives the new fill
		// amount, not the damage.
		currentHealth = Mathf.Clamp(currentHealth - damage, 0, maxHealth);
		imgHealth.fillAmount = Global.GetFillAmount(currentHealth, maxHealth, 0.03f);
		StartCoroutine(ReduceHealth(1.0f));

		if(DamageTaken != null) {
			DamageTaken(imgHealth.fillAmount);
		}

		if(currentHealth <= 0.0f) {
			//Apply effect to camera
			transform.root.gameObject.SetActive(false);
		}
	}

	public IEnumerator ReduceHealth(float duration) {
		yield return LerpHealth(shownHealth, currentHealth, duration, imgHealthBack);

		// At or below 0.2 back fill, the bar blinks every 0.2 seconds with no end. The next
		// TakeDamage or garage heal stops it through StopAllCoroutines.
		if(imgHealthBack.fillAmount <= 0.2) {
			while(true) {
				imgHealthBack.gameObject.SetActive(false);
				imgHealth.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.2f);

				imgHealthBack.gameObject.SetActive(true);
				imgHealth.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.2f);
			}
		}

		yield break;
	}

	public void OnInsideGarage(bool bInsideGarage) {
		if(!bInsideGarage)
			return;
		
		if(bHealing)
			return;

		StopAllCoroutines();
		imgHealthBack.gameObject.SetActive(true);
		imgHealth.gameObject.SetActive(true);
		StartCoroutine(HealEffect());
	}

	public IEnumerator HealEffect() {
		if(bHealing)
			yield break;
		
		bHealing = true;

		yield return new WaitForSeconds(1.0f);

		objGarage.SetActive(true);
		yield return new WaitForEndOfFrame();
		yield return MoveHealthBar(originalPos, newPos, originalScale, newScale, 0.5f);
		yield return LerpHealth(currentHealth, maxHealth, 1.0f, imgHealth);

		imgHealthBack.fillAmount = 1.0f;
		imgHealth.fillAmount = 1.0f;
		currentHealth = maxHealth;

		yield return MoveHealthBar(newPos, originalPos, newScale, originalScale, 0.5f);
		yield return new WaitForSeconds(0.1f);

		// This class's own handler returns early on false, so raising the event here does not
		// restart the heal.
		GarageManager.OnInsideGarage(false);

		yield return new WaitForSeconds(0.5f);
		objGarage.SetActive(false);
		bHealing = false;
	}

	public IEnumerator LerpHealth(float startHealth, float endHealth, float duration, Image img) {
		float elapsedTime = 0.0f;
		while (elapsedTime < 1.0f)
		{
			elapsedTime += Time.deltaTime / duration;
			shownHealth = Mathf.Lerp(startHealth, endHealth, elapsedTime);
			img.fillAmount = Global.GetFillAmount(shownHealth, maxHealth, 0.03f);
			yield return null;
		}
	}

	public IEnumerator MoveHealthBar(Vector3 start, Vector3 end, Vector3 startScale, Vector3 endScale, float duration) {
		float elapsedTime = 0.0f;
		while (elapsedTime < 1.0f)
		{
			elapsedTime += Time.deltaTime / duration;
			rectTransform.anchoredPosition = Vector3.Lerp(start, end, elapsedTime);
			rectTransform.localScale = Vector3.Lerp(startScale, endScale, elapsedTime);
			yield return null;
		}
	}

	void OnDestroy()
	{
		// The event is static and outlives the level, so the handler leaves with this object.
		GarageManager.OnInsideGarage -= OnInsideGarage;
	}
}
