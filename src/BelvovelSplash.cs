/*
 * Plays a timed splash animation when the scene starts, then hands control to the loading manager
 * to open the next scene. Start hides the fade overlay and the loading manager, then runs one
 * coroutine. That coroutine fades an optional publisher canvas in and out, pops in the backgrounds
 * and droplets with staggered scale tweens and sounds, and swaps the droplets for the full
 * droplet. It then springs in the title and tag line, fades the overlay to opaque, re-enables the
 * loading manager and loads either the Tutorial or the Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BelvovelSplash : MonoBehaviour
{
    public CanvasGroup publisherSplash;

    public GameObject[] droplets;
    public GameObject[] backgrounds;
    public GameObject fullDroplet;
    public GameObject title;
    public GameObject tagLine;

    public Image fadeImage;

    int dropletCounter;
    int backgroundCounter;

    float dropletTimer;
    float backgroundTimer;

    void Awake ()
    {
        Application.targetFrameRate = 60;
    }

    void Start ()
    {
        // Starting the overlay fully transparent lets the later CrossFadeAlpha run from 0 to 1.
        fadeImage.canvasRenderer.SetAlpha(0.0f);
        // The loading manager stays inactive for the whole splash and is re-enabled just before
        // LoadScene.
        LoadingManager.instance.gameObject.SetActive(false);
        StartCoroutine(AnimateSplashRoutine());
    }

    public void AnimateObject(GameObject _obj, float _amount, float _speed)
    {
        _obj.SetActive(true);
        LeanTween.scale(_obj, Vector3.one * _amount, _speed).setEase(LeanTweenType.easeShake);
    }

    public void ShowObject(GameObject _obj, float _amount, float _speed)
    {
        _obj.SetActive(true);
    }

    IEnumerator AnimateSplashRoutine()
    {
        // The publisher splash is optional; when it is null the sequence starts at the splash
        // sound.
        if (publisherSplash != null)
        {
            publisherSplash.alpha = 0.0f;
            yield return new WaitForEndOfFrame();
            LeanTween.alphaCanvas(publisherSplash, 1.0f, 0.25f);
            // The 1.5 s wait includes the 0.25 s fade-in, so the splash is fully visible for about
            // 1.25 s. The fade-out is not awaited, so it overlaps the background animation.
            yield return new WaitForSeconds(1.5f);
            LeanTween.alphaCanvas(publisherSplash, 0.0f, 0.25f);
        }
        
        AudioManager.instance.PlayAudioClip(SFXType.Splash_Screen, 0.5f);

        for(int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].SetActive(true);
            LeanTween.scale(backgrounds[i], Vector3.one * 0.4f, 0.125f).setEase(LeanTweenType.punch);
            AudioManager.instance.PlayAudioClip(SFXType.pb_plunger, 0.3f);

            // The backgrounds pop in 0.03125 s apart, so 8 backgrounds take 0.25 s in all, and
            // each 0.125 s punch overlaps the next few.
            yield return new WaitForSeconds(0.03125f);
        }

        for (int i = 0; i < droplets.Length; i++)
        {
            droplets[i].SetActive(true);
            // The punch uses Vector3.up, so only the y scale moves.
            LeanTween.scale(droplets[i], Vector3.up * 0.7f, 0.25f).setEase(LeanTweenType.punch);
            AudioManager.instance.PlayAudioClip(SFXType.pb_pump, 0.3f);

            yield return new WaitForSeconds(0.0625f);
        }

        yield return new WaitForSeconds(0.0125f);

        fullDroplet.SetActive(true);
        LeanTween.scale(fullDroplet, Vector3.one * 1.25f, 0.5f).setEase(LeanTweenType.punch);

        yield return new WaitForSeconds(0.0125f);

        // The droplets are hidden 0.0125 s after the full droplet appears, so it visibly replaces
        // them.
        for (int a = 0; a < droplets.Length; a++)
        {
            droplets[a].SetActive(false);
        }

        title.SetActive(true);
        // Zeroing the scale first makes the spring grow from nothing, whatever scale was set in
        // the editor.
        title.transform.localScale = Vector3.zero;
        LeanTween.scale(title, Vector3.one, 0.25f).setEase(LeanTweenType.easeSpring);

        yield return new WaitForSeconds(0.0625f);

        tagLine.SetActive(true);
        tagLine.transform.localScale = Vector3.zero;
        LeanTween.scale(tagLine, Vector3.one, 0.25f).setEase(LeanTweenType.easeSpring);

        // This wait lets both 0.25 s springs settle before the fade begins.
        yield return new WaitForSeconds(0.65f);

        fadeImage.CrossFadeAlpha(1.0f, 0.5f, true);

        // The wait matches the 0.5 s crossfade, so the load starts once the overlay is opaque.
        yield return new WaitForSeconds(0.5f);

        LoadingManager.instance.gameObject.SetActive(true);

        // Only a save still at the Intro step is sent to the Tutorial scene.
        if(SaveManager.instance.saveData.tutorialStep == TutorialStep.Intro)
        {
            LoadingManager.instance.LoadScene("Tutorial", true, false);
        }

        else
        {
            LoadingManager.instance.LoadScene("Main", true, false);
        }
    }
}
