// Stand-in for the Unity player's host side: builds scenes, runs Unity's message order and frames, and is what
// the example and the tests drive (keys, pointer, clicks) and read (sounds, visible UI).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int building;
        internal static int? loadRequest;

        /// <summary>
        /// Each sound started, as "object: clip", in order.
        /// </summary>
        public static List<string> Sounds { get; } = new List<string>();
        public static List<Exception> Errors { get; } = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static int SceneIndex { get; private set; } = -1;

        public static void Register(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>
        /// Clears every object, time, input and cursor state, then loads the scene at once.
        /// </summary>
        public static void Start(int buildIndex)
        {
            foreach (GameObject go in objects.ToList())
            {
                go.keep = false;
                DestroyNow(go);
            }

            coroutines.Clear();
            EventTrigger.hovered = null;
            Time.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Input.Reset();
            InputSystem.InputSystem.Reset();
            Sounds.Clear();
            Errors.Clear();
            QuitRequested = false;
            Random.Reset();
            Load(buildIndex);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            Time.Advance();
            if (loadRequest.HasValue)
            {
                int index = loadRequest.Value;
                loadRequest = null;
                Load(index);
            }

            InputSystem.InputSystem.Update();
            foreach (MonoBehaviour mb in Live().Where(mb => mb.awoken && !mb.started && mb.isActiveAndEnabled))
            {
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }

            // FixedUpdate is sent once per frame whenever timeScale is above zero, unlike Unity,
            // which sends it as many times as the fixed timestep fits into the time passed,
            // possibly none.
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics.CheckTriggers();
            }

            // No LateUpdate is sent in this stub, while Unity sends it to started, active and
            // enabled behaviours after Update.
            Send("Update");
            RunCoroutines(false);
            Tween.StepAll();
            PlayableDirector.StepAll();
            RunCoroutines(true);
            Canvas.ForceUpdateCanvases();
        }

        private static IEnumerable<MonoBehaviour> Live() => objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());

        private static void Send(string message)
        {
            foreach (MonoBehaviour mb in Live().Where(mb => mb && mb.started && mb.isActiveAndEnabled))
            {
                Call(mb, message);
            }
        }

        internal static object Call(MonoBehaviour mb, string message, params object[] args)
        {
            if (!methods.TryGetValue((mb.GetType(), message), out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }

                methods[(mb.GetType(), message)] = method;
            }

            try
            {
                return method?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static void Load(int index)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.keep && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }

            Tween.StepAll(kill: true);
            PlayableDirector.StepAll(kill: true);
            SceneIndex = index;
            Build(scenes[index]);
        }

        /// <summary>
        /// Runs a build (a scene load or an Instantiate); the objects it makes are awoken once it is done.
        /// </summary>
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }

            if (building == 0)
            {
                List<MonoBehaviour> batch = pending.ToList();
                pending.Clear();
                AwakeAll(batch.Where(mb => mb.gameObject.activeInHierarchy));
            }
        }

        internal static void Created(MonoBehaviour mb)
        {
            if (building > 0)
            {
                pending.Add(mb);
            }
            else if (mb.gameObject.activeInHierarchy && !mb.gameObject.prefab)
            {
                AwakeAll(new[] { mb });
            }
        }

        private static void AwakeAll(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour mb in behaviours.OrderBy(Order).ToList())
            {
                if (mb && !mb.awoken && !mb.gameObject.prefab && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                    if (mb.isActiveAndEnabled)
                    {
                        Call(mb, "OnEnable");
                    }
                }
            }
        }

        private static int Order(MonoBehaviour mb) => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go) =>
            go.prefab ? new List<MonoBehaviour>() : go.transform.GetComponentsInChildren<MonoBehaviour>(false).ToList();

        internal static void ActivationChanged(List<MonoBehaviour> before, List<MonoBehaviour> after)
        {
            foreach (MonoBehaviour mb in before.Except(after).Where(mb => mb.awoken && mb.enabled))
            {
                Call(mb, "OnDisable");
            }

            if (building == 0)
            {
                List<MonoBehaviour> appeared = after.Except(before).ToList();
                foreach (MonoBehaviour mb in appeared.Where(mb => mb.awoken && mb.enabled))
                {
                    Call(mb, "OnEnable");
                }

                AwakeAll(appeared.Where(mb => !mb.awoken));
            }
        }

        /// <summary>
        /// OnDestroy is never called here, while Unity calls OnDisable and then OnDestroy on the
        /// awoken behaviours of a destroyed object.
        /// </summary>
        internal static void DestroyNow(GameObject go)
        {
            if (!go)
            {
                return;
            }

            foreach (MonoBehaviour mb in ActiveBehaviours(go).Where(mb => mb.awoken && mb.enabled))
            {
                Call(mb, "OnDisable");
            }

            go.transform.SetParent(null, false);
            Destroyed(go);
        }

        private static void Destroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
            {
                Destroyed(child.gameObject);
            }

            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }

            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Takes a built object out of the scene, as a prefab asset: it is never found, awoken or updated.
        /// </summary>
        public static T MakePrefab<T>(T root) where T : Component
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }

            return root;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Advance(c);
            if (!c.done)
            {
                coroutines.Add(c);
            }

            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }

                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }

                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }

                c.Wait(top.Current);
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }

                if (!c.done && c.Ready(endOfFrame))
                {
                    Advance(c);
                }
            }

            coroutines.RemoveAll(c => c.done);
        }

        public static void SetKey(string path, bool down)
        {
            InputSystem.InputSystem.SetKey(path, down);
        }

        public static void SetMouseDelta(Vector2 delta)
        {
            InputSystem.InputSystem.SetMouseDelta(delta);
        }

        public static void SetPointer(Vector2 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// The left button goes down in the next frame.
        /// </summary>
        public static void Click()
        {
            Input.Click();
        }

        /// <summary>
        /// Active, and every CanvasGroup above has alpha above 0 and every mask above has a size.
        /// </summary>
        public static bool IsVisible(Component c)
        {
            if (!c || !c.gameObject.activeInHierarchy || c.gameObject.prefab || c is Behaviour b && !b.enabled)
            {
                return false;
            }

            for (Transform t = c.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0 || t.GetComponent<RectMask2D>() != null && t is RectTransform r && (r.sizeDelta.x <= 0 || r.sizeDelta.y <= 0))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A pointer event reaches it: visible, the cursor free, and every CanvasGroup above lets it through.
        /// </summary>
        public static bool Reaches(Component c)
        {
            if (!IsVisible(c) || Cursor.lockState == CursorLockMode.Locked)
            {
                return false;
            }

            for (Transform t = c.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && (!group.interactable || !group.blocksRaycasts))
                {
                    return false;
                }
            }

            return true;
        }

        public static IEnumerable<Button> ClickableButtons() =>
            Object.FindObjectsByType<Button>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(b => Reaches(b) && Label(b) != null);

        public static string Label(Component c) => c.GetComponentsInChildren<TMP_Text>().Where(IsVisible).Select(t => t.text).FirstOrDefault();

        /// <summary>
        /// Clicks the first clickable button whose label holds the text; false when none does.
        /// </summary>
        public static bool ClickButton(string text)
        {
            Button button = ClickableButtons().FirstOrDefault(b => Label(b).Contains(text));
            if (button == null)
            {
                return false;
            }

            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Moves the pointer onto the raycast-target graphic whose visible label holds the text (or off
        /// everything for null), sending exit and enter to the EventTriggers concerned.
        /// </summary>
        public static bool Hover(string text)
        {
            EventTrigger target = text == null ? null : Object.FindObjectsByType<EventTrigger>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
                .FirstOrDefault(e => Reaches(e) && e.GetComponent<Graphic>()?.raycastTarget != false && Label(e)?.Contains(text) == true);
            if (EventTrigger.hovered != target)
            {
                if (EventTrigger.hovered)
                {
                    EventTrigger.hovered.onPointerExit.Invoke();
                }

                EventTrigger.hovered = target;
                target?.onPointerEnter.Invoke();
            }

            return target != null;
        }
    }
}
