using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading bar: fills its child image as progress goes from 0 to the range, and is done once
/// progress reaches the range.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public Image imgFill;
	float range = 1f;
	float progress;

	public bool isDone
	{
		get { return range <= progress; }
	}

	void Awake()
	{
		if(imgFill == null) { Debug.LogWarningFormat("GameObject {0} has variable 'imgFill' unassigned.", gameObject.name); imgFill = transform.Find("imgFill").GetComponent<Image>(); }
	}

	public void SetRange(float range)
	{
		this.range = range;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateProgress(0f);
	}

	public void UpdateProgress(float progress)
	{
		this.progress = progress;
		imgFill.fillAmount = Mathf.Clamp01(progress / range);
	}
}
