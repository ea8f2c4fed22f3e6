// Stand-in for Unity 4's Standard Assets image effects (FastBloom, BlurOptimized, BlurEffect; drawing is absent here): camera
// scripts the game only switches on and off.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
}

public class BlurOptimized : MonoBehaviour
{
}

public class BlurEffect : MonoBehaviour
{
}
