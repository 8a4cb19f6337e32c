using UnityEngine;

public class Spiral : MonoBehaviour
{
    /// <summary>
    /// rotationSpeed in [-1, 1] maps to SPEED_MIN..SPEED_MAX degrees per second, its sign giving
    /// direction: 0.5 gives 1 + 499 * 0.5 = 250.5, -1 gives -500, 0 gives 1.
    /// </summary>
    public static readonly float SPEED_MAX = 500;
    public static readonly float SPEED_MIN = 1;

    public bool activeRotate = true;
    public float rotationSpeed = 2;
    /// <summary>
    /// Start delay in scaled seconds; it is used up, so it applies only once.
    /// </summary>
    public float waitLittle = 2;

    Vector3 curentRadiusPosition;
    float currentRotSpeed;

    public void Start() {
        // Computed only once, so later changes to rotationSpeed have no effect.
        currentRotSpeed = CalculateRotationSpeed();
    }

    public void Update()
    {
        if(activeRotate == false) {
            return;
        }

        if(waitLittle > 0) {
            waitLittle -= Time.deltaTime;
            return;
        }

        float deltaRotAngle = currentRotSpeed * Time.deltaTime;
        // Rotates about the local z axis.
        transform.Rotate(0.0f, 0.0f, deltaRotAngle);
    }

    // Convert a rotation speed value in an absolute rotation angle speed.
    // Thank to this function the speed range is user defined and absolute for all the different levels. 
    float CalculateRotationSpeed()
    {
        // Check if the speed value is in the normal range [-1.0, 1.0].
        if(rotationSpeed > 1.0f)
            rotationSpeed = 1.0f;
        else if(rotationSpeed < -1.0f)
            rotationSpeed = -1.0f;
        // Compute the absolute rotation speed from the normalized speed value.
        float rotSpeedModule = Mathf.Abs(rotationSpeed);
        float spaceRotSpeedModule = (SPEED_MAX - SPEED_MIN) * rotSpeedModule;        
        // Retrieve the direction side from the normalized speed value.
        float rotSpeedSide = rotationSpeed != 0.0f ? rotationSpeed / rotSpeedModule : 1.0f;
        // Return the absolute module for the rotation speed signed with the rotation direction.
        return (SPEED_MIN + spaceRotSpeedModule) * rotSpeedSide;
    }
}
