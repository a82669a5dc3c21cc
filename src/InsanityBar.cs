/*
 * Drains a meter once a second from its maximum and ends the mission with FUELOUT when it empties.
 * A parallel coroutine flashes the bar's backing red and white once the level is low. IncreaseCure
 * refills the meter over two seconds, and OnInsideGarage pauses draining while inside a garage.
 * Both first stop every coroutine running on the bar. Each instance stores itself in s_instance on
 * Awake, so the last one awakened is the one others reach.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InsanityBar : MonoBehaviour
{
	public static InsanityBar s_instance;
	public Image imgInsanity;
	public Image imgBack;
	public ParticleSystem psHealth;
	private float insanityDepletionTime;
	private float maxInsanity = 100;
	private float currentInsanity = 100;
	private bool insideGarage;
	private bool refilling;


	private void Awake()
	{
		s_instance = this;
	}

	private void Start()
	{
		maxInsanity = GameManager.Instance.m_maxInsanity;
		insanityDepletionTime = GameManager.Instance.m_insanityDepletionTime;
		currentInsanity = maxInsanity;
		StartCoroutine (LoseInsanity ());
	}

	public IEnumerator LoseInsanity()
	{
		// Subtracting max/depletionTime each second empties a full bar in depletionTime seconds.
		// For example, max 100 and time 50 give 2 per tick, so 50 ticks.
		float fStep = maxInsanity/insanityDepletionTime;

		StartCoroutine (FlashingInsanity ());

		while(true)
		{
			currentInsanity -= fStep;
			imgInsanity.fillAmount = Global.GetFillAmount (currentInsanity, maxInsanity, 0.03f);
			// The empty check runs after the scaled one-second wait. The bar therefore holds its
			// last value for a second before the root is hidden and death is reported.
			yield return new WaitForSeconds (1.0f);
			if (currentInsanity <= 0.0f) 
			{
				imgInsanity.fillAmount = 0.0f;
				currentInsanity = 0.0f;
				transform.root.gameObject.SetActive (false);
				GameManager.OnDeath(MISSIONOVER.FUELOUT);
				break;		
			}
		}
	}

	public IEnumerator FlashingInsanity()
	{
		float fTime = 0.0f;
		Color colTo = Color.red;
		Color colFrom = Color.white;
		while (true) 
		{
			// The threshold is a fixed 30 units, not a share of maxInsanity. Above it the backing
			// stays white and is checked again every 0.4 seconds.
			if(currentInsanity > 30.0f)
			{
				colTo = Color.red;
				colFrom = Color.white;
				imgBack.color = Color.white;
				yield return new WaitForSeconds (0.4f);
			}
			else
			{
				// Below it the colour fades over half a second, then to and from swap, so red and
				// white alternate every 0.5 seconds of scaled time.
				fTime +=  (Time.deltaTime)/0.5f;			
				imgBack.color = Color.Lerp(colTo, colFrom, fTime);
				if(fTime > 1.0f)
				{
					Color col = colTo;   //swap them to and from
					colTo = colFrom;
					colFrom = col;
					fTime = 0.0f;//reset time
				}
				yield return new WaitForEndOfFrame ();
			}
		}
	}

	public IEnumerator IncreaseInsanity(float fAmount)
	{
		refilling = true;
		psHealth.Play ();
		float fTime = 0.0f;
		float fTimeColor = 0.0f;
		float fStartInsanity = currentInsanity;
		// The target is clamped to [0, max]: with 40 current, 80 added and max 100, the bar fills
		// to 100.
		float fEndInsanity = Mathf.Clamp (currentInsanity + fAmount, 0.0f, maxInsanity);
		Color colTo = Color.green;
		Color colFrom = Color.white;
		while (fTime < 1.0f) 
		{
			if(GameManager.Instance.isPlayerDead)
			{
				yield break;
			}
			// The level eases to the target over 2 seconds while the backing pulses green and
			// white once a second.
			fTime += Time.deltaTime/2.0f;
			fTimeColor += Time.deltaTime/1.0f;
			currentInsanity = Mathf.Lerp (fStartInsanity, fEndInsanity, fTime);
			imgInsanity.fillAmount =  Global.GetFillAmount (currentInsanity, maxInsanity, 0.03f);
			imgBack.color = Color.Lerp(colTo, colFrom, fTimeColor);
			if(fTimeColor > 1.0f)
			{
				Color col = colTo;   //swap them to and from
				colTo = colFrom;
				colFrom = col;
				fTimeColor = 0.0f;//reset time
			}
			yield return new WaitForEndOfFrame ();
		}

		imgBack.color = Color.white;
		refilling = false;
		// Draining resumes only after the refill finishes, and inside a garage only when the car
		// leaves. Interrupting the refill with StopAllCoroutines leaves draining stopped.
		if (!insideGarage)
			StartCoroutine(LoseInsanity());
		psHealth.Stop ();
	}

	public void StopDecrease()
	{
		StopAllCoroutines ();
	}

	public void IncreaseCure(float fAmount)
	{
		StopAllCoroutines();
		imgBack.color = Color.white;
		StartCoroutine(IncreaseInsanity (fAmount));
	}

	public void OnInsideGarage(bool bInsideGarage)
	{
		insideGarage = bInsideGarage;
		if (bInsideGarage) {
			StopAllCoroutines ();
			refilling = false;
		} else if (!refilling) {
			// Leaving the garage restarts draining, but the flashing also starts again alongside
			// it. A refill still running restarts them when it ends.
			StartCoroutine (LoseInsanity ());
		}
	}
}
