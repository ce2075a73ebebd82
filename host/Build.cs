// Host: helpers to build scene objects in code as the Unity editor would: objects, components, UI widgets,
// colliders, and placeholder art (blank sprites, silent clips). No game behaviour.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host {
    /// <summary>
    /// Every helper creates its object active and with identity rotation. Without a parent the
    /// object becomes a scene root.
    /// </summary>
    static class B {
        public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
            var go = new GameObject(name);
            // worldPositionStays is false, so the x, y and z given are local to the parent.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        // A prefab template: kept under the engine's inactive prefab root, never woken.
        public static GameObject Prefab(string name) {
            // No position arguments: the template sits at the prefab root's origin.
            var go = new GameObject(name);
            go.transform.SetParent(Engine.PrefabRoot.transform, false);
            return go;
        }

        /// <summary>
        /// Returns the same object so it can be chained, as in Go(...).Off().
        /// </summary>
        public static GameObject Off(this GameObject go) { go.SetActive(false); return go; }

        public static Sprite Spr(string name) => Sprite.Create(name);

        public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, seconds);

        /// <summary>
        /// The renderer sits on a new child named after its sprite. Callers that want the parent
        /// back use .transform.parent.gameObject.
        /// </summary>
        public static SpriteRenderer Sr(string name, GameObject parent, float x = 0, float y = 0, float z = 0) {
            var r = Go(name, parent, x, y, z).AddComponent<SpriteRenderer>();
            r.sprite = Spr(name);
            return r;
        }

        public static Text Txt(string name, GameObject parent, string value = "") {
            var t = Go(name, parent).AddComponent<Text>();
            t.text = value;
            return t;
        }

        public static Image Img(string name, GameObject parent) {
            var i = Go(name, parent).AddComponent<Image>();
            i.sprite = Spr(name);
            return i;
        }

        // A button wired as the inspector would: each action is a persistent call to a script method.
        public static Button Btn(string name, GameObject parent, params UnityAction[] onClick) {
            var go = Go(name, parent);
            go.AddComponent<Image>().sprite = Spr(name);
            var b = go.AddComponent<Button>();
            // Listeners are added in argument order, so a click runs them in that order.
            foreach (var a in onClick) b.onClick.AddListener(a);
            return b;
        }

        public static HoldButton Hold(string name, GameObject parent, UnityAction down, UnityAction up) {
            var go = Go(name, parent);
            go.AddComponent<Image>().sprite = Spr(name);
            var h = go.AddComponent<HoldButton>();
            h.onDown.AddListener(down);
            h.onUp.AddListener(up);
            return h;
        }

        /// <summary>
        /// The offset is vertical only, so the box is always centred on the object's x.
        /// </summary>
        public static BoxCollider2D Box(GameObject go, float w, float h, float offsetY, bool trigger) {
            var c = go.AddComponent<BoxCollider2D>();
            c.size = new Vector2(w, h);
            c.offset = new Vector2(0, offsetY);
            c.isTrigger = trigger;
            return c;
        }

        public static Rigidbody2D Body(GameObject go, bool kinematic) {
            var rb = go.AddComponent<Rigidbody2D>();
            rb.isKinematic = kinematic;
            // A kinematic body also gets gravity 0; a dynamic one keeps the default gravity.
            if (kinematic) rb.gravityScale = 0;
            return rb;
        }

        /// <summary>
        /// L() with no items gives an empty list, which the levels use for floors without spawns.
        /// </summary>
        public static List<T> L<T>(params T[] items) => new List<T>(items);

        /// <summary>
        /// Alpha is always 1.
        /// </summary>
        public static Color C(float r, float g, float b) => new Color(r, g, b, 1f);
    }
}
