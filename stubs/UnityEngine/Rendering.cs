// Stand-in for Unity (UnityEngine rendering: Camera, Canvas, CanvasGroup, Renderer, SpriteRenderer, Material, Texture,
// RenderTexture, Sprite, SpriteAtlas (holds the sprites the host adds), RectTransformUtility): state only, nothing is drawn; camera maths is plain projection.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight;

        Vector2 HalfExtent(float depth) => orthographic
            ? new Vector2(orthographicSize * aspect, orthographicSize)
            : new Vector2(Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * aspect * depth, Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth);

        Vector3 ToView(Vector3 screen, float depth)
        {
            Vector2 h = HalfExtent(depth);
            return new Vector3((2 * screen.x / pixelWidth - 1) * h.x, (2 * screen.y / pixelHeight - 1) * h.y, depth);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 v = ToView(position, 1);
            return orthographic
                ? new Ray(transform.position + r * new Vector3(v.x, v.y, 0), r * Vector3.forward)
                : new Ray(transform.position, r * v);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * ToView(position, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = HalfExtent(v.z);
            return new Vector3((v.x / h.x + 1) / 2 * pixelWidth, (v.y / h.y + 1) / 2 * pixelHeight, v.z);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Material : Object { }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.WorldToScreenPoint(rect.position).z));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public void Add(Sprite sprite) => sprites[sprite.name] = sprite;
        public Sprite GetSprite(string name) => sprites.TryGetValue(name, out Sprite s) ? s : null;
    }
}
