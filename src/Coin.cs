/*
 * Builds a spinning coin whose value is fixed in Setup and which is collected when the player
 * touches it. OnEnable gives it a random starting angle and rotates it by spinRate degrees every
 * frame. On pickup the coin hides itself and plays a collection animation, and the currency is
 * added only when that animation's callback runs. A collider tagged Magnet draws the coin toward
 * it while they overlap.
 */
using System.Collections;
using UnityEngine;


public class Coin : ObstacleBlock
{
    private Currency currencyValue;
    float spinRate = 1f;

    private void OnEnable()
    {
        this.transform.localEulerAngles = Vector3.up * Random.Range(0, 360);
        StartCoroutine(SpinRoutine());
    }

    public override void Setup(ObstacleBlock _block)
    {
        int multiplier = 1;

        // Only the first rewardName entry of the equipped accessory is checked. A match doubles
        // the value, so the multiplier is 1 or 2.
        if (Player.instance.CharacterRig.EquippedAccessory.rewardName[0] == "Gentleman")
        {
            multiplier *= 2;
        }

        currencyValue = new Currency();
        currencyValue.SetToState(PersistentUI.instance.GetBatteryState(), multiplier);
    }

    IEnumerator SpinRoutine()
    {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();

        while (true)
        {
            this.transform.Rotate(Vector3.up * spinRate);
            yield return frameWait;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !Player.instance.gameOver)
        {
            // Hidden first so that the trigger cannot fire twice for the same coin.
            gameObject.SetActive(false);

            AudioManager.instance.PlayAudioClip(SFXType.Collect);


            CoinCollectionAnimation.instance.Play(
                Camera.main.WorldToScreenPoint(this.transform.position),
                PersistentUI.instance.GetBatteryState(), () =>
                {
                    // The currencyValue computed in Setup is added here with its own SFX switched
                    // off, because the collect sound has already played.
                    CurrencyManager.instance.AddCurrency(currencyValue, playSFX: false);
                });
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Magnet"))
        {
            // Moves at most 15 units per second toward the magnet's position, and only for as long
            // as the overlap lasts.
            transform.position = Vector3.MoveTowards(transform.position, other.gameObject.transform.position, 15f * Time.deltaTime);
        }
    }
}
