// Stand-in for the engine's scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    // The build settings' list, registered by the host: each scene's name and what builds it.
    public static List<(string name, Action build)> Scenes = new();
    private static Scene _active;
    private static int? _pending;

    public static Scene GetActiveScene() => _active;
    public static void LoadSceneAsync(int index) => _pending = index;
    public static void LoadScene(int index)
    {
        _pending = null;
        GameObject.All.Clear();
        _active.name = Scenes[index].name;
        Scenes[index].build();
    }
    internal static void LoadPending()
    {
        if (_pending is int index)
            LoadScene(index);
    }
}
