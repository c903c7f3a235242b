// A small replacement of FairyGUI (not FairyGUI's code): the UI objects that the game's screens use,
// without drawing. Views come from UIPackage; the host fires clicks with EventListener.Call and prints
// what is shown with GRoot.Print.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name = "";
        public bool visible = true;
        public float x, y, height, scaleX = 1, scaleY = 1;
        /// <summary>Views of a higher order stay above the others of their parent.</summary>
        public int sortingOrder;
        public GGroup group;
        public GComponent parent { get; internal set; }
        public readonly EventListener onClick;
        public readonly EventListener onTouchBegin;

        public GObject()
        {
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
        }

        /// <summary>
        /// Here every object stores the text it is given; FairyGUI's base GObject returns null and
        /// ignores a set, leaving text to types such as text fields and buttons.
        /// </summary>
        public virtual string text { get; set; }

        /// <summary>Shown: visible, in a shown group, and on a shown parent up to the root.</summary>
        public bool shown
        {
            get { return visible && (group == null || group.shown) && (this is GRoot || (parent != null && parent.shown)); }
        }

        public GComponent asCom { get { return this as GComponent; } }
        public GList asList { get { return this as GList; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        public void SetXY(float xv, float yv)
        {
            x = xv;
            y = yv;
        }

        public void SetScale(float sx, float sy)
        {
            scaleX = sx;
            scaleY = sy;
        }

        public void Dispose()
        {
            // This stub only takes the object off its parent; FairyGUI's Dispose also removes its
            // event listeners and destroys its display object.
            parent?.RemoveChild(this);
        }

        internal virtual void Print(StringBuilder sb, string indent)
        {
            sb.Append(indent).Append(name);
            if (!string.IsNullOrEmpty(text))
                sb.Append(" \"").Append(text).Append('"');
            if (x != 0 || y != 0)
                sb.Append(" @").Append(x).Append(',').Append(y);
            if (scaleX != 1 || scaleY != 1)
                sb.Append(" x").Append(scaleX);
            sb.AppendLine();
        }
    }

    public class GGroup : GObject { }

    public class GComponent : GObject
    {
        readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren { get { return children.Count; } }

        public GObject GetChildAt(int index)
        {
            return children[index];
        }

        public GObject GetChild(string childName)
        {
            return children.Find(c => c.name == childName);
        }

        public Controller GetController(string controllerName)
        {
            return controllers.Find(c => c.name == controllerName);
        }

        public Transition GetTransition(string transitionName)
        {
            return transitions.Find(t => t.name == transitionName);
        }

        /// <summary>Adds the child above those of the same or a lower sorting order.</summary>
        public GObject AddChild(GObject child)
        {
            child.parent?.children.Remove(child);
            int index = children.FindLastIndex(c => c.sortingOrder <= child.sortingOrder) + 1;
            children.Insert(index, child);
            child.parent = this;
            return child;
        }

        public void RemoveChild(GObject child)
        {
            if (children.Remove(child))
                child.parent = null;
        }

        internal override void Print(StringBuilder sb, string indent)
        {
            base.Print(sb, indent);
            foreach (Controller c in controllers)
                sb.Append(indent).Append("  [").Append(c.name).Append('=').Append(c.selectedIndex).AppendLine("]");
            foreach (Transition t in transitions.Where(t => t.playing))
                sb.Append(indent).Append("  (").Append(t.name).AppendLine(" playing)");
            foreach (GObject child in children.Where(c => c.shown))
                child.Print(sb, indent + "  ");
        }
    }

    public class GButton : GComponent { }

    public delegate void ListItemRenderer(int index, GObject item);

    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        /// <summary>The package and component that each item is made from.</summary>
        internal string itemPackage, itemResource;
        int count;

        /// <summary>Makes that many items, named by their index, and hands each to itemRenderer.</summary>
        public int numItems
        {
            get { return count; }
            set
            {
                // This stub drops every item and builds all of them anew each time numItems is
                // set, whereas FairyGUI keeps the items it has and takes new ones from, or returns
                // old ones to, a pool.
                while (numChildren > 0)
                    RemoveChild(GetChildAt(0));
                count = value;
                for (int i = 0; i < value; i++)
                {
                    GObject item = UIPackage.CreateObject(itemPackage, itemResource);
                    item.name = i.ToString();
                    AddChild(item);
                    itemRenderer?.Invoke(i, item);
                }
            }
        }
    }

    public class GLoader : GObject
    {
        public delegate void BeginLoad(Texture2D texture);

        /// <summary>
        /// The url is only stored and printed here; FairyGUI's GLoader loads the image or component
        /// it names.
        /// </summary>
        public string url;

        internal override void Print(StringBuilder sb, string indent)
        {
            sb.Append(indent).Append(name).Append(" url=").AppendLine(url);
        }
    }

    public class GProgressBar : GComponent
    {
        public double min, max = 100;
        double current, from, target;
        float tweenTime, tweenDuration;

        /// <summary>Kept between min and max; setting it ends a tween.</summary>
        public double value
        {
            get { return current; }
            set
            {
                Timers.inst.Remove(Tween);
                current = Math.Max(min, Math.Min(max, value));
            }
        }

        /// <summary>Moves the value to the new one, evenly over the duration.</summary>
        public void TweenValue(double newValue, float duration)
        {
            from = current;
            target = newValue;
            tweenTime = 0;
            tweenDuration = duration;
            Timers.inst.Add(0, 0, Tween);
        }

        void Tween(object param)
        {
            tweenTime += Time.unscaledDeltaTime;
            current = Math.Max(min, Math.Min(max, from + (target - from) * Math.Min(1, tweenTime / tweenDuration)));
            if (tweenTime >= tweenDuration)
                Timers.inst.Remove(Tween);
        }

        internal override void Print(StringBuilder sb, string indent)
        {
            sb.Append(indent).Append(name).Append(" value=").AppendLine(current.ToString("0.#"));
        }
    }

    public class Controller
    {
        public string name;
        public int selectedIndex;
    }

    public class Transition
    {
        public string name;
        public float duration = 0.5f;
        public bool playing { get; private set; }

        public void Play()
        {
            // Playing here only sets playing for the set duration and changes nothing on the view,
            // unlike FairyGUI, whose transitions animate their items.
            playing = true;
            Timers.inst.Add(duration, 1, Stop);
        }

        void Stop(object param)
        {
            playing = false;
        }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, MatchWidth, MatchHeight }
    }

    public class GRoot : GComponent
    {
        public static GRoot _inst;
        public float contentScaleFactor = 1;
        public int designWidth, designHeight;

        /// <summary>Made with the stage: the kept "Stage Camera" object that draws the UI.</summary>
        public static GRoot inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new GRoot { name = "GRoot" };
                    GameObject stage = new GameObject("Stage Camera");
                    stage.AddComponent<Camera>().depth = 1;
                    UnityEngine.Object.DontDestroyOnLoad(stage);
                }
                return _inst;
            }
        }

        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode = UIContentScaler.ScreenMatchMode.MatchWidthOrHeight)
        {
            designWidth = designResolutionX;
            designHeight = designResolutionY;
            float sx = (float)Screen.width / designResolutionX, sy = (float)Screen.height / designResolutionY;
            contentScaleFactor = screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidth ? sx
                : screenMatchMode == UIContentScaler.ScreenMatchMode.MatchHeight ? sy : Math.Min(sx, sy);
        }

        /// <summary>The shown views with their texts, values and controller pages.</summary>
        public string Print()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GObject view in Enumerable.Range(0, numChildren).Select(GetChildAt).Where(v => v.shown))
                view.Print(sb, "");
            return sb.ToString();
        }
    }
}
