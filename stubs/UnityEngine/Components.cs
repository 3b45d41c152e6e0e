// Stand-in of Unity (UnityEngine, TMPro): the components and assets that the game's scripts use,
// the orthographic camera, the 2D point raycast and JsonUtility (handed on to Newtonsoft.Json).
// Art is blank: a sprite or clip carries a name (and a clip its length) and nothing else.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// A source plays silently; a non-looping one stops once its clip's length has passed.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private double startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Engine.now < startTime + clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Engine.now;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// The size in world units, with the object's scale.
        /// </summary>
        internal Vector3 ScaledSize
        {
            get { return new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0f); }
        }

        internal bool Holds(Vector2 p)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= ScaledSize.x / 2f && Math.Abs(p.y - c.y) <= ScaledSize.y / 2f;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    /// <summary>
    /// An orthographic camera looking along +z, on a screen of 800 by 600 pixels.
    /// </summary>
    public class Camera : Component
    {
        public const int Width = 800;
        public const int Height = 600;

        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Engine.components.OfType<Camera>().FirstOrDefault(); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = 2f * orthographicSize / Height;
            Vector3 c = transform.position;
            return new Ray { origin = new Vector3(c.x + (pos.x - Width / 2f) * unit, c.y + (pos.y - Height / 2f) * unit, c.z), direction = new Vector3(0f, 0f, 1f) };
        }

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            float unit = 2f * orthographicSize / Height;
            Vector3 c = transform.position;
            return new Vector3(Width / 2f + (pos.x - c.x) / unit, Height / 2f + (pos.y - c.y) / unit, pos.z - c.z);
        }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// A point cast (the direction of an orthographic camera's ray is zero here): the collider of
        /// an active object that holds the point, nearest the camera first.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D
            {
                collider = Engine.components.OfType<BoxCollider2D>()
                    .Where(b => b.gameObject.activeInHierarchy && b.Holds(origin))
                    .OrderBy(b => b.transform.position.z).FirstOrDefault()
            };
        }
    }

    /// <summary>
    /// Public fields, enums as numbers, missing fields keep their defaults, and no constructor runs.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new NoConstructorResolver() };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        private class NoConstructorResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
        public float alpha = 1f;
    }
}
