// Stand-in of the Unity engine, which is not rebuilt: textures and sprites as plain pixel arrays,
// the orthographic camera, renderer visibility and the animator's states.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
        /// <summary>
        /// Does nothing here; in Unity, Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is dropped here; Unity's Sprite.Create keeps it as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    // Orthographic, one pixel a unit, looking along z.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first active object that has any Camera; Unity's Camera.main takes the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// A plain offset by the camera's position; in Unity, the result depends on the projection
        /// and the screen size.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 local = cam.ScreenToWorldPoint(screenPoint) - rect.position;
            return rect.rect.Contains(local);
        }
    }

    public class Renderer : Component
    {
        public bool isVisible { get; private set; }

        // Host side: the renderer comes on or goes off the screen, and the object's scripts are told.
        public void SetVisible(bool visible)
        {
            if (visible == isVisible)
                return;
            isVisible = visible;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                behaviour.Send(visible ? "OnBecameVisible" : "OnBecameInvisible");
        }
    }

    public class SpriteRenderer : Renderer { }

    public class Animator : Behaviour
    {
        string state = "";
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        // Host side: the controller's state machine behaviours, told of every state entered.
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        /// <summary>
        /// Switches the state and calls OnStateEnter at once; in Unity, Play takes effect at the
        /// animator's next update.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
            foreach (StateMachineBehaviour behaviour in behaviours)
                behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        /// <summary>
        /// Parameters are only stored here; unlike Unity's controller, no transition ever follows
        /// from them.
        /// </summary>
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => name == state;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
