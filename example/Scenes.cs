// The start's scenes, built in code as the Unity scenes would hold them: each object with its
// components and the references a scene sets. A reference the scene leaves unset gets a blank
// placeholder named after its field.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Picks a scene by number; any number other than 0 to 4 builds nothing. The splash and loading
    /// scenes hold just one object with its behaviour.
    /// </summary>
    public static void Build(int level)
    {
        switch (level)
        {
            case 0:
                Make("Splash").AddComponent<SplashBehaviour>();
                break;
            case 1:
                MainMenu();
                break;
            case 2:
                LevelSelect();
                break;
            case 3:
                Make("Loading").AddComponent<LoadingBehaviour>();
                break;
            case 4:
                Mission();
                break;
        }
    }

    /// <summary>
    /// The sound button is a child of the menu panel, and the exit panel and loading screen start
    /// inactive. Placeholders runs last to fill the rest.
    /// </summary>
    static void MainMenu()
    {
        GameObject menu = Make("MainMenu");
        MainMenuBehaviour behaviour = menu.AddComponent<MainMenuBehaviour>();
        behaviour.butAudioSource = menu.AddComponent<AudioSource>();
        behaviour.menuPanel = Make("menuPanel");
        GameObject sound = Make("soundImg", behaviour.menuPanel.transform);
        behaviour.soundImg = sound.AddComponent<Button>();
        sound.AddComponent<Image>();
        behaviour.exitPanel = Make("exitPanel", null, false);
        behaviour.loading = Make("loading", null, false);
        Placeholders(behaviour);
    }

    static void LevelSelect()
    {
        GameObject select = Make("LevelSelect");
        LevelSelectBehaviour behaviour = select.AddComponent<LevelSelectBehaviour>();
        behaviour.butSound = select.AddComponent<AudioSource>();
        // Six inactive lock images, lock_Mission1 to lock_Mission6, at indexes 0 to 5. The array
        // has to be filled here because Placeholders skips arrays.
        behaviour.lock_Img = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            behaviour.lock_Img[i] = Make("lock_Mission" + (i + 1), null, false);
        }
        Placeholders(behaviour);
    }

    /// <summary>
    /// The parent is set before SetActive. With the default arguments the object is an active root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>Every public reference still unset gets a blank, inactive object (or asset) named
    /// after its field.</summary>
    static void Placeholders(MonoBehaviour behaviour)
    {
        // DeclaredOnly limits this to public instance fields declared on the behaviour's own
        // class, not those it inherits.
        foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            // Fields already set are kept. Value-type fields box to a non-null value, so they are
            // always skipped.
            if (field.GetValue(behaviour) != null) continue;
            System.Type type = field.FieldType;
            // Clips and sprites are assets, so they are made directly with the field's name rather
            // than as scene objects.
            if (type == typeof(AudioClip)) field.SetValue(behaviour, new AudioClip { name = field.Name });
            else if (type == typeof(Sprite)) field.SetValue(behaviour, new Sprite { name = field.Name });
            else if (type == typeof(GameObject)) field.SetValue(behaviour, Make(field.Name, null, false));
            else if (type == typeof(Transform)) field.SetValue(behaviour, Make(field.Name, null, false).transform);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Make(field.Name, null, false);
                field.SetValue(behaviour, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null));
            }
        }
    }
}
