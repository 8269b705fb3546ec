/*
 * Shows the level's score, a progress bar and up to three stars. Update eases the bar toward score
 * / star3 every frame. FirstSetup sets the two- and three-star thresholds. Setup derives the star
 * count from the score, writes it back to GManager.star, refreshes the text and stars, and plays a
 * short scale bounce on the score text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBar : MonoBehaviour
{
    public List<GameObject> stars;
    public Text textScore;
    public Image progressImage;
    /// <summary>
    /// Score thresholds for one, two and three stars; star3 is also the score at which the bar is
    /// full.
    /// </summary>
    private int star1 = 1, star2 = 15, star3 = 30;
    private float upSpeed = 1f;
    private bool bubbleAnim = false;

    void Update()
    {
        // Cast before dividing, so a score of 15 out of 30 gives 0.5 rather than 0.
        float fill = (float)GManager.Instance.score / star3;
        float speed = 1f;
        if(progressImage.fillAmount>fill)
        {
            // Falling back, for example after the score drops, eases five times faster than
            // rising.
            speed *= 5; 
        }
        float newFill = Mathf.Lerp(progressImage.fillAmount, fill, Time.deltaTime * upSpeed * speed);
        // Scores past star3 would give fills above 1, so the fill is capped.
        if (newFill > 1) newFill = 1f;
        progressImage.fillAmount = newFill;
    }
    public void FirstSetup(int _star2, int _star3)
    {
        star2 = _star2;
        star3 = _star3;

         
    }
    public void Setup()
    {
        int score = GManager.Instance.score;
        int curStar = GManager.Instance.star;

        // Example with star2 at 15 and star3 at 30: a score of 20 gives 2 stars, and a score of 0
        // gives none.
        if (score >= star3)
        {
            curStar = 3;
            GManager.Instance.star = curStar;
        }
        else if (score >= star2)
        {
            curStar = 2;
            GManager.Instance.star = curStar;
        }
        else if (score >= star1)
        {
            curStar = 1;
            GManager.Instance.star = curStar;
        }
        else
        {
            curStar = 0;
            GManager.Instance.star = curStar;
        }
        textScore.text = score.ToString();
        for (int i = 0; i < 3; i++)
        {
            if (i < curStar)
            {
                // A sound plays only when a star is newly shown, so repeated Setup calls at the
                // same count stay silent.
                if (!stars[i].activeInHierarchy)
                {
                    stars[i].SetActive(true);
                    if(i==0)
                    {
                        SoundManager.Instance.PlaySoundFx(SoundName.Star1, 0.5f);
                    }
                    if (i == 1)
                    {
                        SoundManager.Instance.PlaySoundFx(SoundName.Star2, 0.5f);
                    }
                    if (i == 2)
                    {
                        SoundManager.Instance.PlaySoundFx(SoundName.Star3, 0.5f);
                    }
                }
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        TextBubbleAnim();
    }
    public void TextBubbleAnim()
    {
        if (textScore != null && !bubbleAnim)
        {
            // Calls made while a bounce is running are ignored until the second tween completes
            // and clears the flag.
            bubbleAnim = true;
            Vector3[] scales = new Vector3[]
            {
            new Vector3(0.7f, 0.7f, 0.7f), new Vector3(0.5f, 0.5f, 0.5f)
            };
            textScore.transform.localScale = scales[1];
            LeanTween.scale(textScore.gameObject, scales[0], 0.1f).setOnComplete(() =>
            {
                LeanTween.scale(textScore.gameObject, scales[1], 0.1f).setOnComplete(() =>
                {
                    textScore.gameObject.transform.localScale = scales[1];
                    bubbleAnim = false;
                });
            });
        }
    }
}
