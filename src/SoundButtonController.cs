/*
 * Keeps the sound button's sprite in line with GlobalGameManager's mute flag, setting it on Start
 * and again whenever the update notification arrives. Clicking only posts the music toggle
 * notification, so the sprite changes only when the update notification later arrives.
 */
using UnityEngine;

public class SoundButtonController : MonoBehaviour {
    public static string UPDATE_SOUND_BUTTON_NOTIFICATION = "UpdateButtonStateHandler";

    // Use this for initialization
    void Start() {
        UpdateButtonState();

        NotificationCenter.DefaultCenter.AddObserver(this, UPDATE_SOUND_BUTTON_NOTIFICATION);
    }

    void UpdateButtonState() {
        UISprite us = gameObject.GetComponent<UISprite>();
        UIButton b = gameObject.GetComponent<UIButton>();

        if (!GlobalGameManager.Instance.IsMuteMode) {
            b.normalSprite = "Sound_On";
        }
        else {
            b.normalSprite = "Sound_Off";
        }
    }

    public void TurnSound() {
        NotificationCenter.DefaultCenter.PostNotification(this, BgMusicController.TURN_MUSIC_NOTIFICATION);
    }

    public void UpdateButtonStateHandler() {
        UpdateButtonState();
    }
}
