/*
 * Runs a boost pickup that launches the player 75 units up while the camera follows, then restarts
 * the obstacles above the new height. The pickup's arrows cycle through one highlighted sprite at
 * a time while the block is enabled. When the player touches the trigger, BoostRoutine runs on the
 * player and the static isBoosting flag is set. The routine freezes the player's physics and
 * movement, swaps its layers, tweens the player and the camera up for one second, then restores
 * everything and clears the flag.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Collider))]
public class Boost : ObstacleBlock
{
    Collider localCollider;
    Player player;
    /// <summary>
    /// Shared by every Boost instance, so only one boost can run at a time across all pickups.
    /// </summary>
    public static bool isBoosting;

    public Sprite[] arrowSprites;
    public SpriteRenderer[] arrowRenderers;

    public override void Setup(ObstacleBlock _block)
    {
        base.Setup(_block);
        localCollider = GetComponent<Collider>();
        localCollider.isTrigger = true;
    }

    private void OnEnable()
    {
        for (int i = 0; i < arrowRenderers.Length; i++)
        {
            arrowRenderers[i].color = CharacterManager.instance.currentCharacterObject.mainColor;
        }

        StartCoroutine(ArrowAnimationRoutine());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isBoosting && other.CompareTag("Player"))
        {
            player = Player.instance;

            player.SpecialPassed();
            // Started on the player rather than on this block, so deactivating this block does not
            // stop the routine halfway.
            player.StartCoroutine(BoostRoutine());
            isBoosting = true;
        }
    }

    IEnumerator BoostRoutine()
    {
        player.rigidBody.isKinematic = true;
        player.stopMovement = true;

        foreach (Transform t in player.gameObject.GetComponentsInChildren<Transform>(true))
        {
            // Includes inactive children so the whole player rig is on layer 13 during the launch.
            t.gameObject.layer = 13;
        }

        player.SpecialPassed();

        int camIndex, boostCamIndex;

        camIndex = CameraMovement.instance.currentCamIndex;
        // The int overload excludes the upper bound, so any boost camera index from 0 to Length-1
        // can be picked.
        boostCamIndex = Random.Range(0, CameraMovement.instance.boostCameras.Length);

        CameraMovement.instance.CameraTo(CameraMovement.instance.boostCameras[boostCamIndex], 1f, true);
        AudioManager.instance.PlayAudioClip(SFXType.charge_up);

        yield return new WaitForSeconds(1.0f);
        CameraMovement.instance.boostParticles.Play();

        LeanTween.moveY(player.gameObject, player.transform.position.y + 75f, 1f).setEase(LeanTweenType.linear);
        // The camera's target height is the boost camera's y plus the player's current y plus 75,
        // so it rises the same 75 units as the player over the same second.
        LeanTween.moveY(Camera.main.gameObject, CameraMovement.instance.boostCameras[boostCamIndex].transform.position.y + player.transform.position.y + 75f,
            1f).setEase(LeanTweenType.linear);
        AudioManager.instance.PlayAudioClip(SFXType.charge_blast);

        yield return new WaitForSeconds(1.0f);
        CameraMovement.instance.boostParticles.Stop();
        ObstacleManager.instance.Restart(player.transform.position.y + 4.5f);

        player.rigidBody.isKinematic = false;
        player.stopMovement = false;
        foreach (Transform t in player.gameObject.GetComponentsInChildren<Transform>(true))
        {
            // Every child goes back to layer 9, then the root alone is set to layer 0 on the next
            // line.
            t.gameObject.layer = 9;
        }
        player.gameObject.layer = 0;

        CameraMovement.instance.CameraTo(CameraMovement.instance.gameCameras[camIndex], .15f);
        // Cleared only after the whole restore sequence, so a second boost cannot begin while the
        // player is still kinematic.
        isBoosting = false;
    }

    IEnumerator ArrowAnimationRoutine()
    {
        int arrowIndex = 0;
        for (int i = 0; i < arrowRenderers.Length; i++)
        {
            arrowRenderers[i].sprite = arrowSprites[0];
        }

        SpriteRenderer previousRenderer = arrowRenderers[0];

        WaitForSeconds onDuration = new WaitForSeconds(0.15f);

        // Highlights one arrow every 0.15 s and returns the previous one to arrowSprites[0]. With
        // three renderers the lit arrow goes 0, 1, 2, 0, and so on.
        while (true)
        {
            previousRenderer.sprite = arrowSprites[0];
            arrowRenderers[arrowIndex].sprite = arrowSprites[1];

            yield return onDuration;

            previousRenderer = arrowRenderers[arrowIndex];
            arrowIndex++;

            if (arrowIndex >= arrowRenderers.Length)
            {
                arrowIndex = 0;
            }
        }
    }
}
