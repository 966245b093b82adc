/*
 * Trigger gate that closes behind the ball. When a Player-tagged collider enters while it is open,
 * Close reports the pass to the controller and slides the wall to targetPosition as a solid
 * collider. Open slides it back and makes it a trigger again.
 */
using UnityEngine;

public class ClosingWall : MonoBehaviour
{

    Vector3 startingPosition;
    public Vector3 targetPosition;
    bool closed;
    BoxCollider boxCollider;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    void Start()
    {
        startingPosition = transform.localPosition;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Player"))
        {
            // The closed flag keeps BallPassed from firing again while the wall is shut.
            if (!closed)
            {
                Close();
            }
        }
    }

    public void Close()
    {
        PinballController.instance.BallPassed();

        LeanTween.moveLocal(this.gameObject, targetPosition, 0.55f);
        closed = true;
        boxCollider.isTrigger = false;
        boxCollider.center = Vector3.zero;
    }

    public void Open()
    {
        LeanTween.moveLocal(this.gameObject, startingPosition, 0.55f);
        closed = false;
        boxCollider.isTrigger = true;
        // The trigger centre is offset while open and recentred at zero while closed.
        boxCollider.center = new Vector3(-1f, 0f, 1f);
    }
}
