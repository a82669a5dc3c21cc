/*
 * Moves two RectTransforms upward by speed units per frame, between one image height below and one
 * above image1's starting y. Each one snaps back to the bottom when it reaches the top, so the
 * pair scrolls in an endless loop.
 */
using UnityEngine;
public class BubbleRepeat : MonoBehaviour
{
    public RectTransform image1;
    public RectTransform image2;

    Vector2 target;
    Vector2 start;
    public float speed = 1;

    void Start()
    {
        start = new Vector2(0, image1.anchoredPosition.y - image1.rect.height);
        target = new Vector2(0, image1.anchoredPosition.y + image1.rect.height);
        // image2 starts one full height below image1, and both reset to the same start point, so
        // they stay stacked end to end.
        image2.anchoredPosition = start;
    }

    void Update()
    {
        if (image1.anchoredPosition.y < target.y)
        {
            image1.anchoredPosition = Vector3.MoveTowards(image1.anchoredPosition, target, speed);
        }
        else
        {
            image1.anchoredPosition = start;
        }

        if (image2.anchoredPosition.y < target.y)
        {
            image2.anchoredPosition = Vector3.MoveTowards(image2.anchoredPosition, target, speed);
        }
        else
        {
            image2.anchoredPosition = start;
        }
    }
}
