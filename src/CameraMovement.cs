/*
 * Drives the main camera and a paired background camera between placed reference cameras, and
 * plays the particle and sound effects for coins and camera switches. The reference cameras only
 * supply poses here: their position, rotation and field of view are copied or tweened onto
 * Camera.main, while the background camera copies only their x and z, at local height 0, plus
 * their rotation. Game camera poses are offsets from the player, so their y is added to the
 * player's height when a move is based on the player. In the Main scene, Awake snaps to a random
 * game camera and Start eases to the start camera. StartGame moves to game camera 0 before the
 * player starts, and MoveWithCharacter follows the player's height each time it is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kino;
using UnityEngine.SceneManagement;

public class CameraMovement : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the instance that woke last, so other scripts reach the camera through it.
    /// </summary>
    public static CameraMovement instance;

    /// <summary>
    /// Ease for the CameraTo and CameraTween tweens; RestartCurrentCamera uses its own sine ease
    /// instead.
    /// </summary>
    public const LeanTweenType CAMERA_EASE = LeanTweenType.easeOutCirc;

    public Camera backgroundCamera;
    public Camera canvasCamera;

    public Camera startCamera;
    public Camera[] boostCameras;
    public Camera[] gameCameras;
    /// <summary>
    /// Index into gameCameras of the active game camera; StartGame resets it to 0 and each switch
    /// replaces it.
    /// </summary>
    public int currentCamIndex { get; private set; }

    public ParticleSystem portalEffect;

    public ParticleSystem coinParticles;
    private ParticleSystemRenderer coinParticlesRenderer;

    public ParticleSystem confettiEffect;
    public GameObject persistentParticleParent;
    public ParticleSystem boostParticles;

    public AnalogGlitch analogEffect;
    public DigitalGlitch digitalEffect;

    [Header("Coin Conversion")]
    public ParticleSystem coinConversionParticles;
    public GameObject[] greenCoins;
    public GameObject[] yellowCoins;
    public GameObject[] redCoins;

    //Main > Boost > Main > Gameplay Cams
    private float cameraDistance;
    private float cameraDistanceMultiplier = 0.5f;

    /// <summary>
    /// How far, in world units, the camera may sit below highestPoint and still follow the player
    /// downward.
    /// </summary>
    private float cameraMovementRange = 3f;

    /// <summary>
    /// Starts far below any play height, so the first follow always raises it.
    /// </summary>
    private float highestPoint = -1000f;

    private void Awake()
    {
        instance = this;
        if (SceneManager.GetActiveScene().name == "Main")
        {
            //Start this script with the correct camera in place
            int randomCam = Random.Range(0, gameCameras.Length);
            // This snaps rather than tweens, so the scene opens on a game camera pose before Start
            // eases to the start camera.
            Camera.main.transform.position = gameCameras[randomCam].transform.position;
            Camera.main.transform.eulerAngles = gameCameras[randomCam].transform.eulerAngles;
            Camera.main.fieldOfView = gameCameras[randomCam].fieldOfView;
        }

        // The renderer is cached only when the coin particle system has one; ShowCoinCollection
        // sets its material through this cache.
        if (coinParticles && coinParticles.GetComponent<ParticleSystemRenderer>())
        {
            coinParticlesRenderer = coinParticles.GetComponent<ParticleSystemRenderer>();
        }
        
    }

    private void Start()
    {
        if(SceneManager.GetActiveScene().name == "Main")
        {
            // An eighth of a second tween to the start pose, without adding the player's height.
            CameraTo(startCamera, .5f / 4f, false);
        }
    }
    
    public void StartGame()
    {
        StartCoroutine(StartGameRoutine());
    }

    IEnumerator StartGameRoutine()
    {
        currentCamIndex = 0;
        CameraTo(CurrentGameCamera(), .5f / 4f, true);
        // The player starts only after the same 0.125 seconds the camera tween takes, so play
        // begins once the camera has arrived.
        yield return new WaitForSeconds(.5f / 4f);
        Player.instance.StartGame();
        yield break;
    }

    public void MoveWithCharacter()
    {
        // The target uses the current game camera's x, its y offset plus the player's height, and
        // this object's own z, so only x and y ever change.
        Vector3 desiredPosition = new Vector3(CurrentGameCamera().transform.position.x, CurrentGameCamera().transform.position.y + Player.instance.transform.position.y, transform.position.z);

        //If the height is higher or we're lower then the range, reset it
        if(desiredPosition.y > highestPoint || desiredPosition.y > transform.position.y)
        {
            // Any upward step resets highestPoint to the new height, even when it is below the old
            // peak, so the drop window is measured from the latest rise.
            highestPoint = desiredPosition.y;
            transform.position = desiredPosition;
        }
        else if(highestPoint - cameraMovementRange < transform.position.y)
        {
            // A downward move is followed only while the camera is still within
            // cameraMovementRange of highestPoint. With highestPoint 10, the camera follows at y 8
            // (7 < 8) but stops once it sits at or below 7, until the player climbs again.
            transform.position = desiredPosition;
        }
    }

    public Camera CurrentGameCamera()
    {
        return gameCameras[currentCamIndex];
    }

    public void RestartCurrentCamera()
    {
        Vector3 targetPos = new Vector3(CurrentGameCamera().transform.position.x, CurrentGameCamera().transform.position.y + Player.instance.transform.position.y, transform.position.z);
        // Eases this object over 0.15 seconds to the same player-based pose MoveWithCharacter
        // computes, without touching highestPoint.
        LeanTween.move(gameObject, targetPos, 0.15f).setEase(LeanTweenType.easeInOutSine);
    }

    public void SwitchGameCamera()
    {
        // Switches are ignored before the player starts moving and after game over.
        if (Player.instance.startedMoving && !Player.instance.gameOver)
        {
            StartCoroutine(SwitchGameCameraRoutine());
        }
    }
    
    IEnumerator SwitchGameCameraRoutine()
    {
        int choice = Random.Range(0, gameCameras.Length);
        if(currentCamIndex == choice)
        {
            // A repeated pick moves on to the next index and wraps at the end: with three cameras,
            // current 2 and pick 2 gives 0. With a single camera the same index is kept.
            choice++;
            choice = choice % gameCameras.Length;
        }

        portalEffect.Play();
        StartCoroutine(PortalSounds());

        // The player is held for the whole switch: 0.175 seconds before the camera moves, 0.175
        // seconds of tween, then one end-of-frame wait before release.
        Player.instance.stopMovement = true;
        yield return new WaitForSeconds(0.175f);

        if (SceneManager.GetActiveScene().name == "Main")
        {
            // In the Main scene, obstacles restart 4.5 units above this object's height while the
            // old view is still showing.
            ObstacleManager.instance.Restart(transform.position.y + 4.5f);
        }

        CameraTo(gameCameras[choice], 0.175f, true);
        currentCamIndex = choice;

        yield return new WaitForSeconds(0.175f);
        yield return new WaitForEndOfFrame();
        Player.instance.stopMovement = false;

        yield break;
    }

    IEnumerator PortalSounds()
    {
        for (int i = 0; i < 4; i++)
        {
            // Four collision clips 0.05 seconds apart, with the second argument rising through
            // 0.25, 0.5, 0.75 and 1.
            AudioManager.instance.PlayAudioClip(SFXType.Collision, 0.25f + 0.25f * i);
            yield return new WaitForSeconds(0.05f);
        }
        yield break;
    }

    public void CameraTo(Camera _targetCam, float _time, bool _baseOnPlayer = false)
    {
        // Cancelling both cameras first stops an earlier move, rotate or field-of-view tween from
        // fighting the new one. The FOV tween below is registered on the main camera, so it is
        // cancelled here too.
        LeanTween.cancel(Camera.main.gameObject);
        LeanTween.cancel(backgroundCamera.gameObject);
        Vector3 targetPosition;
        if (_baseOnPlayer)
        {
            // Only the player's y is added, so a game camera placed 2 units above the origin ends
            // up 2 units above the player.
            targetPosition = new Vector3(0f, Player.instance.transform.position.y, 0f) + _targetCam.transform.position;
        }
        else
        {
            targetPosition = _targetCam.transform.position;
        }

        // A time of zero or less sets every value at once instead of tweening.
        if(_time > 0f)
        {
            float startFieldOfView = Camera.main.fieldOfView;

            LeanTween.move(Camera.main.gameObject, targetPosition, _time).setEase(CAMERA_EASE);
            LeanTween.rotate(Camera.main.gameObject, _targetCam.transform.eulerAngles, _time).setEase(CAMERA_EASE);

            // The background camera takes the target's x and z at local height 0, so it turns and
            // zooms with the main camera but does not rise with the player.
            LeanTween.moveLocal(backgroundCamera.gameObject, new Vector3(targetPosition.x, 0f, targetPosition.z), _time).setEase(CAMERA_EASE);
            LeanTween.rotate(backgroundCamera.gameObject, _targetCam.transform.eulerAngles, _time).setEase(CAMERA_EASE);


            //Set FOV
            LeanTween.value(Camera.main.gameObject, startFieldOfView, _targetCam.fieldOfView, _time).setOnUpdate((float newVal) =>
            {
                Camera.main.fieldOfView = newVal;
                backgroundCamera.fieldOfView = newVal;
            }).setEase(CAMERA_EASE);
        }
        else
        {
            Camera.main.transform.position = targetPosition;
            Camera.main.transform.eulerAngles = _targetCam.transform.eulerAngles;
            Camera.main.fieldOfView = _targetCam.fieldOfView;

            backgroundCamera.transform.localPosition = new Vector3(_targetCam.transform.position.x, 0f, _targetCam.transform.position.z);
            backgroundCamera.transform.eulerAngles = _targetCam.transform.eulerAngles;
            backgroundCamera.fieldOfView = _targetCam.fieldOfView;
        }
    }

    /// <summary>
    /// Static counterpart for any pair of cameras: moves, rotates and zooms camToMove to targetCam
    /// over time, with no player offset and no background camera.
    /// </summary>
    public static void CameraTween(Camera camToMove, Camera targetCam, float time)
    {
        LeanTween.cancel(camToMove.gameObject);

        Vector3 targetPosition = targetCam.transform.position;
        float startFieldOfView = camToMove.fieldOfView;

        LeanTween.move(camToMove.gameObject, targetPosition, time).setEase(CAMERA_EASE);
        LeanTween.rotate(camToMove.gameObject, targetCam.transform.eulerAngles, time).setEase(CAMERA_EASE);

        //Set FOV
        LeanTween.value(camToMove.gameObject, startFieldOfView, targetCam.fieldOfView, time).setOnUpdate((float newVal) =>
        {
            //Update FOV without the update invoke
            camToMove.fieldOfView = newVal;
        }).setEase(CAMERA_EASE);
    }

    public void ShowCoinCollection(Material _material)
    {
        // The trails take the material's colour, so each coin burst matches the material passed
        // in.
        coinParticlesRenderer.material = _material;

        var trailModule = coinParticles.trails;
        trailModule.colorOverLifetime = coinParticlesRenderer.material.color;
        coinParticles.Play();
        StartCoroutine(CoinCollectSounds());
    }

    private IEnumerator CoinCollectSounds()
    {
        // Nine bumper clips, 0.05 to 0.15 seconds apart, for about 0.45 to 1.35 seconds in all.
        for (int i = 0; i < 9; i++)
        {
            AudioManager.instance.PlayAudioClip(SFXType.pb_bumper, 1f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.15f));
        }
        yield break;
    }

    //Automatic conversion when you run out of a balance of a type
    public void ShowCoinConversion(Currency _currentCurrency)
    {
        // Each coin group is shown only while its colour balance is above zero, so only the
        // colours still held appear with the conversion particles.
        if(_currentCurrency.green <= 0)
        {
            foreach(GameObject coin in greenCoins)
            {
                coin.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject coin in greenCoins)
            {
                coin.gameObject.SetActive(true);
            }
        }

        if (_currentCurrency.yellow <= 0)
        {
            foreach (GameObject coin in yellowCoins)
            {
                coin.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject coin in yellowCoins)
            {
                coin.gameObject.SetActive(true);
            }
        }

        if (_currentCurrency.red <= 0)
        {
            foreach (GameObject coin in redCoins)
            {
                coin.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject coin in redCoins)
            {
                coin.gameObject.SetActive(true);
            }
        }

        coinConversionParticles.Play();
        StartCoroutine(CoinConversionSounds());
    }

    private IEnumerator CoinConversionSounds()
    {
        // Five pump clips, then eleven bumper clips, each 0.05 to 0.15 seconds apart.
        for (int i = 0; i < 5; i++)
        {
            AudioManager.instance.PlayAudioClip(SFXType.pb_pump, 1f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.15f));
        }

        for (int i = 0; i < 11; i++)
        {
            AudioManager.instance.PlayAudioClip(SFXType.pb_bumper, 1f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.15f));
        }
        yield break;
    }
}
