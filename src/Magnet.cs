/*
 * Builds a magnet pickup tinted with the current character's colours. While the pickup is enabled,
 * its sprite and an electric overlay flicker in a loop. Touching it marks the player as
 * magnetized, starts the player's magnet particles and hides the pickup.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Collider))]
public class Magnet : ObstacleBlock
{
    Collider localCollider;
    Player player;

    public SpriteRenderer magnet, electric;
    public Sprite[] magnetSprites;

    public override void Setup(ObstacleBlock _block)
    {
        base.Setup(_block);
        localCollider = GetComponent<Collider>();
        localCollider.isTrigger = true;
    }

    private void OnEnable()
    {
        magnet.color = CharacterManager.instance.currentCharacterObject.mainColor;
        electric.color = CharacterManager.instance.currentCharacterObject.secondaryColor;
        StartCoroutine(MagnetAnimationRoutine());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            player = Player.instance;

            player.SpecialPassed();
            AudioManager.instance.PlayAudioClip(SFXType.pb_goodPrize, .5f);

            // Only sets the flag here, and nothing in this class clears it.
            player.isMagnetized = true;

            player.magnetParticles.gameObject.SetActive(true);
            player.magnetParticles.Play();

            // Hidden last, which also stops the animation coroutine running on this object.
            this.gameObject.SetActive(false);
        }
    }

    IEnumerator MagnetAnimationRoutine()
    {
        // One cycle lasts 1.25 s: half a second with the first sprite and no spark, then the
        // second sprite with the spark shown, hidden and shown again at 0.25 s steps.
        while (true)
        {
            magnet.sprite = magnetSprites[0];
            electric.gameObject.SetActive(false);

            yield return new WaitForSeconds(.5f);

            magnet.sprite = magnetSprites[1];
            electric.gameObject.SetActive(true);

            yield return new WaitForSeconds(.25f);

            electric.gameObject.SetActive(false);

            yield return new WaitForSeconds(.25f);

            electric.gameObject.SetActive(true);

            yield return new WaitForSeconds(.25f);
        }
    }
}
