/*
 * Bumper that reacts to objects tagged Player: each contact plays a sound, briefly widens the
 * mesh, counts a hit and fires particles. When maxTimesHit is above zero, a progress image fills
 * with each hit, and the bumper shows its reward screen and destroys itself once the count is
 * reached. SetReward must run before a hit for the reward and icons to be set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bumper : MonoBehaviour
{
    public GameObject mesh;
    public Color color;
    public uint timesHit;
    public uint maxTimesHit;
    public CaseHandler.CaseType type;
    public int index;
    public RewardObject reward;
    public ParticleSystem particles;
    public ParticleSystem finishParticles;
    public Image prizeIcon;
    public Image progressFill;
    /// <summary>
    /// Captured in Start only when a mesh is assigned; otherwise it stays zero.
    /// </summary>
    private Vector3 startingLocalScale;

    void Start()
    {
        if (mesh)
        {
            startingLocalScale = mesh.transform.localScale;
        }
        if (progressFill != null)
        {
            progressFill.fillAmount = 0f;
        }
    }

    public void SetReward(RewardObject _reward)
    {
        reward = _reward;
        prizeIcon.sprite = reward.icon;
        progressFill.sprite = reward.icon;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioManager.instance.PlayAudioClip(SFXType.pb_bumper, 1f);
            // Cancelling first keeps an unfinished shrink tween from fighting the new grow tween.
            LeanTween.cancel(mesh.gameObject);
            // Only x and z are scaled, by 1.5 times the resting scale, while y keeps its current
            // value.
            LeanTween.scale(mesh.gameObject, new Vector3(startingLocalScale.x * 1.5f, mesh.transform.localScale.y, startingLocalScale.z * 1.5f), 0.1f);
            timesHit++;

            if (maxTimesHit > 0)
            {
                if (progressFill != null)
                {
                    // Divides by one less than the limit, so the bar fills a hit early; with
                    // maxTimesHit 3, hit 1 gives 0.5 and hit 2 gives 1.0.
                    progressFill.fillAmount = (float)timesHit / (float)(maxTimesHit - 1);
                }
                if (timesHit >= maxTimesHit)
                {
                    PinballController.instance.pinballUI.ShowRewardScreen(reward);
                    // Unparenting lets the finish effect outlive the bumper destroyed below; its
                    // scale is then reset to one.
                    finishParticles.transform.parent = null;
                    finishParticles.transform.localScale = Vector3.one;
                    finishParticles.Play();

                    Destroy(this.gameObject);

                }
            }

            // Still runs after Destroy, since Unity removes the object only at the end of the
            // frame.
            particles.Play();
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            LeanTween.cancel(mesh.gameObject);
            LeanTween.scale(mesh.gameObject, startingLocalScale, 0.1f);
        }
    }
}
