/*
 * Shows a loading overlay: init activates it, mutes Calibrate and, after a 0.1 second delay, runs
 * the given callback each frame until hide is called; hide then waits 0.5 seconds before unmuting
 * and deactivating the object.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class loadingHandler : MonoBehaviour
{
    private float timer;
    public delegate void CustomFunction();
    private CustomFunction activeFunction;
    private bool isHide = true;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void hide()
    {
        isHide = true;
        timer = 0.5f;
    }

    public void init(CustomFunction _function)
    {
        activeFunction = _function;
        gameObject.SetActive(true);
        Calibrate.mute = true;
        timer = 0.1f;
        isHide = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (timer <= 0)
        {
            if (isHide)
            {
                Calibrate.mute = false;
                gameObject.SetActive(false);
            }
            else
            {
                // Nothing resets the timer here, so this repeats every frame until hide restarts
                // the countdown.
                activeFunction();
            }
        }
        else
            timer -= Time.deltaTime;
    }
}
