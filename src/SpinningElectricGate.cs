using UnityEngine;

public class SpinningElectricGate : ElectricGate
{
    public float spinRate;

    /// <summary>
    /// Copies the ElectricGate settings as ElectricGate.Setup does, then the spin rate, which
    /// needs the template cast to this type.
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
