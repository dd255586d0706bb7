// Stand-in for the novel engine's Novel.NovelSingleton, GameManager, GameView, StatusManager and GameSetting (plug-in stand-in, see README).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Novel
{
    // The engine's manager object of the story scene. It plays the story that the game's StoryService names, in its
    // plainest form (the scenario files are not here): the scenario's name as the one message, NovelNext goes on,
    // and at the end it hands back to the game.
    public class GameManager : MonoBehaviour
    {
        public Text message;
        public Button NovelNext;

        void Start()
        {
            string story = SVC.Story.GetStoryFile();
            if (string.IsNullOrEmpty(story)) return;
            message.text = story;
            StatusManager.isMessageShowing = true;
            NovelNext.onClick.AddListener(End);
        }

        void End()
        {
            NovelNext.onClick.RemoveListener(End);
            StatusManager.isMessageShowing = false;
            SVC.Story.BackToPrevScene();
        }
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
