/*
 * Drives the rate prompt. The button deactivates itself once REVIEWED is set. RequestResultRating,
 * called when ResultPanel opens, counts results and opens RequestRatePanel on every third one
 * while neither REVIEWED nor REVIEW_LATER is set.
 */
using UnityEngine;
using SyreVik;
using SyreVik.Framework;
using SyreVik.UUI;

public class RatingHelper : MonoBehaviour
{
    public Animator Animator;

    private const string RESULT_COUNTER = "RC";
    private const int SHOW_RATE_5_STARS = 3;

    public void SetAnimatorEnable(bool inEnable)
    {
        if (Animator != null)
        {
            Animator.enabled = inEnable;
        }
    }

    public void OnButtonClicked()
    {
        RequestRating();
    }

    void Update()
    {
        int reviewed = PlayerPrefs.GetInt(RequestRatePanel.REVIEWED, 0);
        // A deactivated object stops getting Update, so it stays hidden until something else
        // reactivates it.
        this.gameObject.SetActive(reviewed == 0);
    }

    public static bool RequestResultRating()
    {
        int reviewed = PlayerPrefs.GetInt(RequestRatePanel.REVIEWED, 0);
        int laterReviewed = PlayerPrefs.GetInt(RequestRatePanel.REVIEW_LATER, 0);
        if (reviewed == 0 && laterReviewed == 0)
        {
            int counter = PlayerPrefs.GetInt(RESULT_COUNTER, 0);
            // The counter is saved before the check, so it also advances on results without a
            // prompt: counts 3, 6 and 9 open the panel. The true result lets ResultPanel skip its
            // ad.
            counter++;

            PlayerPrefs.SetInt(RESULT_COUNTER, counter);

            if (counter % SHOW_RATE_5_STARS == 0)
            {
                RequestRating();
                return true;
            }
        }

        return false;
    }

    private static void RequestRating()
    {
        CanvasControl.Instance.ShowPanel<RequestRatePanel>(RequestRatePanel.Name);
    }
}
