using UnityEngine;

public class SpinningElectricGate : ElectricGate
{
    public float spinRate;

    /// <summary>
    /// Repeats the ElectricGate setup because the base cast to ElectricGate would fail for this
    /// type's copy.
    /// </summary>
    public override void Setup(ObstacleBlock _block)
    {
        SpinningElectricGate block = (SpinningElectricGate)_block;

        onTime = block.onTime;
        offTime = block.offTime;
        currentTime = startTime = block.startTime;
        totalTime = onTime + offTime;

        spinRate = block.spinRate;
    }

    private void Update()
    {
        // Degrees per frame, so the spin follows the frame rate.
        transform.Rotate(Vector3.forward * spinRate);
    }
}
