// Stand-in for Unity's Post Processing Stack v1 (UnityEngine.PostProcessing): the behaviour keeps its profile, nothing is drawn (engine stand-in, see README).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject { }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
