using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes as the game does and reads or taps what a player sees.
/// </summary>
static class Game
{
    public static void Start(string scene, params (string key, object value)[] prefs)
    {
        Host.Reset();
        LocalizationText.dictionary1.Clear();
        LocalizationText.Curlanguage = LocalizationText.GameLanguage.Language_ZH;
        CytarenSdk.Instance.CurrentSdkType = AdSdkType.OPPO;
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetString(key, System.Convert.ToString(value, CultureInfo.InvariantCulture));
        Scenes.Register();
        Host.LoadScene(scene);
    }

    public static void Frames(int count = 1, float seconds = 1 / 30f)
    {
        for (int i = 0; i < count; i++) Host.Frame(seconds);
    }

    // The object at path from a root of the loaded scene, active or not.
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in Host.Roots)
            if (root.name == parts[0])
                return parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        return null;
    }

    public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    public static string Text(string path) { return Get<Text>(path).text; }
    public static bool Shown(string path) { return Find(path) != null && Find(path).activeInHierarchy; }
    public static bool On(string path) { return Find(path).activeSelf; }

    // A tap: only an active, interactable button answers.
    public static void Click(string path)
    {
        Assert.True(Shown(path), path + " is not shown");
        Button button = Get<Button>(path);
        Assert.True(button.interactable, path + " is not interactable");
        button.onClick.Invoke();
    }
}
