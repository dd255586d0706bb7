using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// src/SingletonMonoBehaviour.cs on the engine stand-in: one object per type survives, across scene loads.
[Collection("Engine")]
public class EngineTests
{
    class Solo : SingletonMonoBehaviour<Solo> { }
    class Many : SingletonMonoBehaviour<Many> { }

    [Fact]
    public void SingletonMonoBehaviour_keeps_the_first_instance_and_destroys_a_later_copy()
    {
        EngineLoop.Reset();
        SceneManager.SceneTable["Next"] = () => new GameObject("copy").AddComponent<Solo>();
        Solo first = new GameObject("first").AddComponent<Solo>();

        SceneManager.LoadSceneAsync("Next", LoadSceneMode.Single);
        EngineLoop.RunFrames(2);

        Assert.True(first != null);
        Assert.Same(first, SingletonMonoBehaviour<Solo>.Instance);
        Assert.Single(Object.FindObjectsOfType<Solo>());
        Assert.Null(GameObject.Find("copy"));
    }

    [Fact]
    public void SingletonMonoBehaviour_with_IsDontDestroy_off_keeps_every_copy_and_goes_with_its_scene()
    {
        EngineLoop.Reset();
        JsonElement spec = JsonDocument.Parse("{\"name\": \"m\", \"components\": [\"Many\"], \"values\": {\"Many.IsDontDestroy\": false}}").RootElement;
        SceneManager.SceneTable["A"] = () => { ObjectTable.Build(spec); ObjectTable.Build(spec); };
        SceneManager.SceneTable["B"] = () => { };

        SceneManager.LoadScene("A");
        EngineLoop.RunFrames(2);
        Assert.Equal(2, Object.FindObjectsOfType<Many>().Length);

        SceneManager.LoadScene("B");
        EngineLoop.RunFrames(2);
        Assert.Empty(Object.FindObjectsOfType<Many>());
    }
}
