using UnityEngine;

public class ViewRotate : MonoBehaviour
{
    public bool worldRotation;
    public bool rotateAround;
    public Transform rotateAroundTarget;
    public Vector3 rotateAroundPoint = Vector3Tool.zero;
    public Vector3 rotateAroundAxis  = Vector3Tool.up;
    public float angle = 10;

    // Use this for initialization
    protected void Start()
    {
        if (rotateAroundTarget != null)
        {
            // The position is read once, so later moves of the target are not followed.
            // RotateAround takes the point in world space.
            rotateAroundPoint = rotateAroundTarget.position;
        }
    }
    
    // Update is called once per frame
    protected void Update()
    {
        if (!rotateAround)
        {
            // The rate is angle in degrees per second about rotateAroundAxis, in local space
            // unless worldRotation is set.
            if (!worldRotation)
                transform.Rotate(rotateAroundAxis * angle * Time.deltaTime);
            else transform.Rotate(rotateAroundAxis * angle * Time.deltaTime, Space.World);
        }
        else transform.RotateAround(rotateAroundPoint, rotateAroundAxis, angle * Time.deltaTime);
    }
}
