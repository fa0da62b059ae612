/*
 * Destroys its own game object when OnAnimationEnded is called, ending the effect.
 */
using System;

using UnityEngine;
using com.ethereal.audio.ethAudio;

public class CoinEffect : MonoBehaviour {

    protected void OnAnimationEnded() {

        UnityEngine.Object.Destroy(this.gameObject);
    }
}
