// Stand-in for the EZCameraShake package, which the scripts name in a using and never call.
namespace EZCameraShake
{
    public class CameraShaker : UnityEngine.MonoBehaviour { }
}
