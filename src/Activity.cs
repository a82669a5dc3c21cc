/*
 * Loops a fill animation on the attached Image forever: it fills from 0 to 1, flips the fill
 * direction, empties back to 0, then flips again. It uses unscaled time, so it keeps moving while
 * Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Activity : MonoBehaviour
{
    private Image image;
    public float speed = 1.0f;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void OnEnable()
    {
        // Each enable starts a new Spin, which resets the fill to 0 and clockwise.
        StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        image.fillClockwise = true;
        image.fillAmount = 0;
        float elapsedTime = 0.0f;

        while (true)
        {
            elapsedTime = 0.0f;
            while (elapsedTime < 1.0f)
            {
                // At speed 1 each half-cycle lasts one real second, and speed 2 halves it. Lerp
                // clamps, so overshooting 1 still gives a fillAmount of 1.
                elapsedTime += Time.unscaledDeltaTime * speed;
                image.fillAmount = Mathf.Lerp(0, 1, elapsedTime);
                yield return null;
            }

            image.fillClockwise = !image.fillClockwise;

            elapsedTime = 0.0f;
            while (elapsedTime < 1.0f)
            {
                elapsedTime += Time.unscaledDeltaTime * speed;
                image.fillAmount = Mathf.Lerp(1, 0, elapsedTime);
                yield return null;
            }

            image.fillClockwise = !image.fillClockwise;
        }
    }
}
