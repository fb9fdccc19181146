// Stand-in for Unity's RuntimeAnimatorController: a blank placeholder (the stand-in Animator has no controllers).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
}
