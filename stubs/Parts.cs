// A plain stand-in for the Unity parts the scripts drive; not Unity. They record what the scripts set
// and the UI computes its values; nothing renders, sounds, collides or finds a path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, float> parameters = new();
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        /// <summary>
        /// The trigger stays at 1 until something sets it again, unlike Unity, which clears a
        /// trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = 1;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.GetValueOrDefault(name);

        // The damped form eases toward value: the shorter dampTime is beside deltaTime, the faster.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            parameters[name] = current + (value - current) * deltaTime / (dampTime + deltaTime);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new();

        public AnimationClip this[string name]
        {
            get => clips.GetValueOrDefault(name);
            set => clips[name] = value;
        }
    }

    public class AnimationClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Here and in ParticleSystem, isPlaying stays true once set, unlike Unity, where it turns
        /// false when playback ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }

    // Looks straight down: a screen point (x, y) names the ground point (x, 0, y).
    public class Camera : Component
    {
        public Ray ScreenPointToRay(Vector3 pos) => new(new Vector3(pos.x, transform.position.y, pos.y), Vector3.down);
    }

    public class CanvasGroup : Component { }

    public class CanvasRenderer
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.AI
{
    // Keeps its destination and stop flag; it does not move.
    public class NavMeshAgent : Component
    {
        public Vector3 destination;
        public bool isStopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        float fadeFrom, fadeTo, fadeDuration, fadeElapsed;
        bool fading, fadeUnscaled;

        public CanvasRenderer canvasRenderer { get; } = new();

        // The alpha moves evenly from where it is to alpha over duration.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            (fadeFrom, fadeTo, fadeDuration, fadeElapsed) = (canvasRenderer.GetAlpha(), alpha, duration, 0f);
            (fading, fadeUnscaled) = (true, ignoreTimeScale);
        }

        protected void Update()
        {
            if (fading)
            {
                fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float part = fadeDuration > 0 ? Math.Min(1f, fadeElapsed / fadeDuration) : 1f;
                canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * part);
                fading = part < 1f;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1f;
        float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }

        public float normalizedValue => maxValue == minValue ? 0f : (value - minValue) / (maxValue - minValue);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
