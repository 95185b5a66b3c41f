/*
 * Runs in the first scene to tune quality for the device. It picks a texture resolution limit and
 * a target frame rate from graphics memory and CPU core count, then starts loading scene index 1
 * asynchronously after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstLevelScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        SetMipMapLevel();
        StartCoroutine(LoadNextLevel());
    }

    IEnumerator LoadNextLevel()
    {
        // The delay uses scaled time and starts after Start has already applied the quality
        // settings.
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadSceneAsync(1);
    }

    void SetMipMapLevel()
    {
        // graphicsMemorySize is in megabytes, and masterTextureLimit 1 skips the top mipmap. For
        // example, 128 MB or less gets limit 1 at 30 fps, and 200 MB with 4 cores gets limit 0 at
        // 60 fps.
        if (SystemInfo.graphicsMemorySize <= 128)
        {
            QualitySettings.masterTextureLimit = 1;
            Application.targetFrameRate = 30;
        }
        else if (SystemInfo.graphicsMemorySize <= 256)
        {
            if (SystemInfo.processorCount > 2)
            {
                QualitySettings.masterTextureLimit = 0;
                Application.targetFrameRate = 60;
            }
            else
            {
                QualitySettings.masterTextureLimit = 1;
                Application.targetFrameRate = 30;
            }
        }
        else
        {
            QualitySettings.masterTextureLimit = 0;
            Application.targetFrameRate = 60;
        }
    }
}
