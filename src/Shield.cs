/*
 * Builds a shield pickup whose sprite fades between the current character's main and secondary
 * colours over one second in each direction. Touching it hides the pickup, plays a sound and calls
 * GetShield on the player.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Collider))]
public class Shield : ObstacleBlock
{
    Collider localCollider;
    Player player;
    public SpriteRenderer shield;

    Color onColor;
    Color offColor;

    public override void Setup(ObstacleBlock _block)
    {
        base.Setup(_block);
        localCollider = GetComponent<Collider>();
        localCollider.isTrigger = true;
    }

    private void OnEnable()
    {
        // The colours are read on every enable, so a reused pickup takes on the character selected
        // at that time.
        onColor = CharacterManager.instance.currentCharacterObject.mainColor;
        offColor = CharacterManager.instance.currentCharacterObject.secondaryColor;

        shield.color = offColor;
        StartCoroutine(ShieldAnimationRoutine());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Hidden first, which stops the colour loop and prevents the trigger from firing
            // twice.
            this.gameObject.SetActive(false);
            player = Player.instance;

            player.SpecialPassed();
            AudioManager.instance.PlayAudioClip(SFXType.pb_goodPrize, .5f);

            player.GetShield();
        }
    }

    IEnumerator ShieldAnimationRoutine()
    {
        while (true)
        {
            LeanTween.color(shield.gameObject, onColor, 1.0f);
            yield return new WaitForSeconds(1f);

            LeanTween.color(shield.gameObject, offColor, 1.0f);
            yield return new WaitForSeconds(1f);
        }
    }
}
