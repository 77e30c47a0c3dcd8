/*
 * Keeps two counts that start at 3 and persist in PlayerPrefs, showing each as text and as a row
 * of symbols. Awake loads or seeds them and shows one symbol per point left. Each AddScore call
 * lowers one count, pops the symbol at the new count with ScaleUpEffect, and hands it to a
 * coroutine that shakes, fades and grows it for 1.5 real seconds with particles following, then
 * hides it. ResetScores rewrites the counts without refreshing texts or symbols.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour {

    public Text ScoreTextP1;
    public Text ScoreTextP2;

    int ScoreP1;
    int ScoreP2;

    public GameObject[] P2ScoreSymbolsInOrder;
    public GameObject[] P1ScoreSymbolsInOrder;

    public ParticleSystem HeadIconParticles;

    void Awake() {

        // Particles stay off until a symbol starts disappearing.
        HeadIconParticles.enableEmission = false;
        HeadIconParticles.Stop();

        // A missing key means no saved count yet, so it starts at 3 and is saved.
        if (!PlayerPrefs.HasKey("ScoreP1")) {
            ScoreP1 = 3;
            PlayerPrefs.SetInt("ScoreP1", ScoreP1);
        } else {
            ScoreP1 = PlayerPrefs.GetInt("ScoreP1");
        }

        if (!PlayerPrefs.HasKey("ScoreP2")) {
            ScoreP2 = 3;
            PlayerPrefs.SetInt("ScoreP2", ScoreP2);
        } else {
            ScoreP2 = PlayerPrefs.GetInt("ScoreP2");
        }

        UpdateScoreTexts();

        // Symbol i is shown while the count exceeds i; e.g. a count of 2 shows symbols 0 and 1.
        for (int i = 0; i < P2ScoreSymbolsInOrder.Length; i++) {
            if (ScoreP2 > i) {
                P2ScoreSymbolsInOrder[i].SetActive(true);
            } else {
                P2ScoreSymbolsInOrder[i].SetActive(false);
            }
        }

        for (int i = 0; i < P1ScoreSymbolsInOrder.Length; i++) {
            if (ScoreP1 > i) {
                P1ScoreSymbolsInOrder[i].SetActive(true);
            } else {
                P1ScoreSymbolsInOrder[i].SetActive(false);
            }
        }

        if (ScoreP1 == 1) {
            P1ScoreSymbolsInOrder[0].GetComponent<PingPongScaleWithRealTime>().enabled = true;
        }

        if (ScoreP2 == 1) {
            P2ScoreSymbolsInOrder[0].GetComponent<PingPongScaleWithRealTime>().enabled = true;
        }

    }

    public void ResetScores() {
        ScoreP1 = 3;
        PlayerPrefs.SetInt("ScoreP1", ScoreP1);

        ScoreP2 = 3;
        PlayerPrefs.SetInt("ScoreP2", ScoreP2);
    }

    public void AddScoreP1() {
        // The count drops before indexing, so the symbol at the new count is removed; e.g. 3
        // becomes 2 and symbol 2 goes.
        ScoreP1--;
        PlayerPrefs.SetInt("ScoreP1", ScoreP1);
        UpdateScoreTexts();

        P1ScoreSymbolsInOrder[ScoreP1].GetComponent<ScaleUpEffect>().StartScaleEffect();
        GameObject disappearingObject = P1ScoreSymbolsInOrder[ScoreP1];

        // Each coroutine gets its own symbol, so a second loss within 1.5 seconds leaves the first alone.
        StartCoroutine(StartToRemoveScore(disappearingObject));
        
    }

    public void AddScoreP2() {
        ScoreP2--;
        PlayerPrefs.SetInt("ScoreP2", ScoreP2);
        UpdateScoreTexts();

        P2ScoreSymbolsInOrder[ScoreP2].GetComponent<ScaleUpEffect>().StartScaleEffect();
        GameObject disappearingObject = P2ScoreSymbolsInOrder[ScoreP2];

        StartCoroutine(StartToRemoveScore(disappearingObject));
    }

    IEnumerator StartToRemoveScore(GameObject disappearingObject) {

        // Disables any pulsing on the symbol before it is removed.
        if (disappearingObject.GetComponent<PingPongScaleWithRealTime>()) {
            disappearingObject.GetComponent<PingPongScaleWithRealTime>().enabled = false;
        }

        if (disappearingObject.GetComponent<ShakeObject>()) {
            disappearingObject.GetComponent<ShakeObject>().StartShaking();

            HeadIconParticles.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(disappearingObject.transform.position.x, disappearingObject.transform.position.y, .0f));
            HeadIconParticles.enableEmission = true;
            HeadIconParticles.Play();
        }

        float StartTime = Time.realtimeSinceStartup;

        // Real time lets the removal finish even when timeScale is zero; the loop body runs once
        // per frame.
        while (Time.realtimeSinceStartup < StartTime + 1.5f) {

            // The particles follow the symbol, with z cleared and lifted 1.5 world units above it.
            HeadIconParticles.transform.position = Camera.main.ScreenToWorldPoint(disappearingObject.transform.position);
            HeadIconParticles.transform.position -= new Vector3(.0f,.0f, HeadIconParticles.transform.position.z);
            HeadIconParticles.transform.position += new Vector3(0f, 1.5f, .0f);

            // Each frame removes 0.0075 from every channel, alpha included, and adds 0.02 to x and
            // y scale, so the total depends on frame rate.
            disappearingObject.GetComponent<Image>().color -= new Color(.0075f, .0075f, .0075f, .0075f);
            disappearingObject.transform.localScale += new Vector3(.02f, .02f, .0f);

            yield return null;
        }

        // HeadIconParticles is shared by every running removal, so stopping it here affects them
        // all.
        AudioController.AC.PlayLifePopSound();
        disappearingObject.SetActive(false);

        HeadIconParticles.enableEmission = false;
        HeadIconParticles.Stop();
    }

    public int GetScoreP1() {
        return ScoreP1;
    }

    public int GetScoreP2() {
        return ScoreP2;
    }

    void UpdateScoreTexts() {
        ScoreTextP1.text = ScoreP1.ToString();
        ScoreTextP2.text = ScoreP2.ToString();
    }


}
