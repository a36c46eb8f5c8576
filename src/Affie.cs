/*
 * Shows a floating score popup. show writes the score text and, for a streak of two or more, a
 * combo label and animation. Update then slides the popup upward while fading it, and hands it to
 * the stored callback when it arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Affie : MonoBehaviour {
    private RectTransform rectTm;
    private Animation anima;
    private Text scoreText;
    private Text consecutive;
    private Vector2 targetPos;
    private float distance;
    private bool isMove;

    private Action<Affie> affieCallBack;

    /// <summary>
    /// The first call caches the RectTransform, the Animation and the Text components of children 0
    /// and 1, so the object needs that child layout. A num below 2 hides the combo label; 2 to 4
    /// plays Affiche_1 with "great", and above 4 plays Affiche_2 with "perfect".
    /// </summary>
    public void show (int score, int num, Action<Affie> affieCallBack) {
        if (rectTm == null) {
            rectTm = transform as RectTransform;
            anima = transform.GetComponent<Animation> ();
            scoreText = transform.GetChild (0).GetComponent<Text> ();
            consecutive = transform.GetChild (1).GetComponent<Text> ();
            this.affieCallBack = affieCallBack;
        }
        scoreText.text = "+" + score;
        consecutive.gameObject.SetActive(num >= 2);

        if (num >= 2 && num <= 4) {
            anima.Play ("Affiche_1");
            consecutive.text = "great";
        } else if (num > 4) {
            anima.Play ("Affiche_2");
            consecutive.text = "perfect";
        }
        rectTm.anchoredPosition = new Vector2 (0f, 220f);
        targetPos = new Vector2 (0f, 350f);
        // The trip from y 220 to 350 is 130 units, and moving at distance/0.5 per second makes
        // every trip last about half a second.
        distance = Vector2.Distance(rectTm.anchoredPosition, targetPos);
        isMove = true;
    }

    private void Update () {
        if (isMove) {
            // Exact comparison ends the motion, because MoveTowards returns the target itself once
            // the remaining gap fits in one step.
            if (rectTm.anchoredPosition.Equals (targetPos)) {
                if (affieCallBack != null) {
                    affieCallBack.Invoke (this);
                }
                isMove = false;
            }
            else {
                rectTm.anchoredPosition = Vector2.MoveTowards(rectTm.anchoredPosition, targetPos, (distance/0.5f) * Time.deltaTime);
                // Alpha is the remaining fraction of the trip, so the text fades from 1 to 0; with
                // 65 of 130 units left it is 0.5.
                float vFloat = Vector2.Distance (rectTm.anchoredPosition, targetPos) / distance;
                scoreText.color = new Color (1, 1, 1, vFloat);
                consecutive.color = new Color (consecutive.color.r, consecutive.color.g, consecutive.color.b, vFloat);
            }
        }
    }
}
