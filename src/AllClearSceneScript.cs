/*
 * Shows the all-clear dialog, switches the music, and plays the popup animation by setting the
 * Animator's time by hand each frame from wall-clock milliseconds, so its pace follows real time
 * rather than Time.deltaTime; the share and next buttons play a sound first.
 */
using UnityEngine;
using System;
using UnityEngine.Experimental.Director;

public class AllClearSceneScript : MonoBehaviour {
    public GameObject _allClearDialog;
    public GameObject _allClearDialogAnimPopup;
    public AudioClip _allClearBgm;

    static readonly DateTime jan1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    long _lastMill;
    float _animationTimer;
    
    public void openAllClearDialog() {
        _allClearDialog.SetActive(true);
        // Resetting the clock and the timer here keeps time spent while the dialog was hidden out
        // of the animation, which restarts from zero.
        _lastMill = currentTimeMilliSeconds();
        _animationTimer = 0.0f;
        Animator animator = _allClearDialogAnimPopup.GetComponent<Animator>();
        animator.SetTime(0.0f);
        PotalScript.setBGM(_allClearBgm);
    }
    void Update () {
        if (!_allClearDialog.activeSelf) {
            return;
        }
        long mill = currentTimeMilliSeconds();
        // Elapsed milliseconds become seconds, so 16 ms between frames adds 0.016 to the timer.
        _animationTimer += (mill - _lastMill) / 1000.0f;
        _lastMill = mill;

        Animator animator = _allClearDialogAnimPopup.GetComponent<Animator>();
        animator.SetTime(_animationTimer);
        
    }
    static public long currentTimeMilliSeconds() {
        return (long)((DateTime.UtcNow - jan1970).TotalMilliseconds);
    }

    public void share() {
        PotalScript.share("全ステージクリア！");
        MySoundPlayer.Instance.playSE("se01");
    }
    /// <summary>
    /// 次ボタンなので当然シーンを切り替えます
    /// </summary>
    public void gotoNext() {
        MySoundPlayer.Instance.playSE("se01");
        PotalScript.changeScene("TitleScene");
    }
}
