// Stand-in for Unity's camera, sound and animation components: they keep the state that the game's
// scripts set, and nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in SceneRunner.Objects)
                    if (g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>A ray from the camera through a screen point, with a 60 degree vertical view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float scale = 2f * 0.57735f / Screen.height;
            Vector3 dir = transform.forward
                + transform.right * ((position.x - Screen.width * 0.5f) * scale)
                + transform.up * ((position.y - Screen.height * 0.5f) * scale);
            return new Ray(transform.position, dir);
        }
    }
}
