/*
 * Builds a credits text chunk that gets knocked away with a random force and a paddle sound when
 * the player hits it. Setup copies nothing from the template.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsChunk : ObstacleBlock
{
    public Text text;
    public Gradient colorAnimation;

    public Rigidbody rigidBody;
    public CapsuleCollider capsuleCollider;

    public override void Setup(ObstacleBlock _block)
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Vector3 awayFromPlayer = (this.transform.position - collision.transform.position).normalized;

            // The force points from the player to the chunk, with a magnitude between 50 and 200
            // (10 times a random 5 to 20).
            rigidBody.AddForce(awayFromPlayer * 10f*Random.Range(5f, 20f));
            AudioManager.instance.PlayAudioClip(SFXType.pb_paddle);
        }
    }
}
