// Stand-in for the novel engine's Novel.NovelSingleton, GameManager, GameView, StatusManager and GameSetting (plug-in stand-in, see README).
using System.Collections.Generic;
using UnityEngine;

namespace Novel
{
    // The engine's manager object of the story scene.
    public class GameManager : MonoBehaviour
    {
    }

    // The story's view: shakeTarget are the objects that a screen shake moves.
    public class GameView : MonoBehaviour
    {
        public List<GameObject> shakeTarget = new List<GameObject>();
    }

    // The engine's shared objects: the scene's GameManager and GameView, made when the scene has none.
    public static class NovelSingleton
    {
        public static GameManager GameManager => FindOrCreate<GameManager>("GameManager");

        public static GameView GameView => FindOrCreate<GameView>("GameView");

        static T FindOrCreate<T>(string name) where T : Component
        {
            var found = Object.FindObjectOfType<T>();
            return found != null ? found : new GameObject(name).AddComponent<T>();
        }
    }

    public static class StatusManager
    {
        // True while the story shows a message window.
        public static bool isMessageShowing;
    }

    public static class GameSetting
    {
        // Resources path of the character prefab (Canvas/WrapperJump/WrapperMove/Chara1 ...).
        public const string PATH_CHARA_PREFAB = "Prefabs/Novel/Chara";
    }
}
