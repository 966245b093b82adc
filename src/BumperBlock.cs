/*
 * Builds a bumper that pushes the player away on contact, punches its own scale up and plays a
 * child particle system. The original scale is recorded in Start so that Setup can restore it when
 * the block is reused.
 */
using UnityEngine;

public class BumperBlock : ObstacleBlock
{
    ParticleSystem particles;
    Vector3 startScale;

    private void Start()
    {
        transform.tag = "Obstacle";
        particles = transform.GetChild(0).GetComponent<ParticleSystem>();
        startScale = transform.localScale;
    }

    public override void Setup(ObstacleBlock _block)
    {
        // startScale is still zero if Setup runs before Start, and in that case the scale is left
        // alone.
        if(startScale != Vector3.zero)
        {
            this.transform.localScale = startScale;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Vector3 awayFromBlocker = (collision.transform.position - this.transform.position).normalized;

            // The push runs along the line from the bumper's centre to the player and is scaled by
            // a very small factor of 3e-5.
            collision.gameObject.GetComponent<Rigidbody>().AddForce(awayFromBlocker*3e-5f);
            LeanTween.scale(this.gameObject, startScale * 1.2f, 0.8f).setEase(LeanTweenType.punch);

            particles.Play();
        }
    }
}
