using UnityEngine;

/// <summary>
/// Shows a star rating of up to five stars in half stars: star i (from 0) is full when the rating
/// rounded to the nearest half is at least i + 1, and half when it is i + 0.5. An average such as
/// 3.3 shows as 3.5 stars.
/// </summary>
public class StarRating : MonoBehaviour
{
    public GameObject[] FullStars;
    public GameObject[] HalfStars;

    public void Set(float rating)
    {
        float halves = Mathf.Round(rating * 2f) / 2f;
        for (int i = 0; i < FullStars.Length; i++)
        {
            ScreenUtil.SafeSetActive(FullStars[i], halves >= i + 1);
        }
        for (int i = 0; i < HalfStars.Length; i++)
        {
            ScreenUtil.SafeSetActive(HalfStars[i], halves == i + 0.5f);
        }
    }
}
