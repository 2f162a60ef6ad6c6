// Stand-in for the ootii character controller and camera rig: plain behaviours, only switched on
// and off by the mission.
namespace com.ootii.AI.Controllers
{
    public class AdventureController : UnityEngine.MonoBehaviour { }
}

namespace com.ootii.Cameras
{
    public class AdventureRig : UnityEngine.MonoBehaviour { }
}
