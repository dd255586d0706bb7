// Stand-in for Unity's UnityEngine.Animation (engine stand-in, see README): the legacy component, only held in a field by src/.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
    }
}
