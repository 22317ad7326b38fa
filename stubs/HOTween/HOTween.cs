// Stand-in for the HOTween tweening library: a tween moves its properties or fields, by name, from their start to their end values over its duration (linearly, whatever the ease) on game time, after its delay, and then fires OnComplete; the engine's frame loop moves the tweens on after the Update messages.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public delegate void TweenCallback();

    public abstract class ABSTweenComponent
    {
        internal TweenCallback onComplete;
        internal float duration, delay, elapsed;
        bool complete, paused;

        public bool isComplete { get { return complete; } }

        protected abstract void Apply(float t);

        public void Play() { paused = false; }
        public void Pause() { paused = true; }

        public void Complete()
        {
            if (complete) return;
            Apply(1f);
            complete = true;
            if (onComplete != null) onComplete();
        }

        // 0 rewinds to the start values; any later time completes.
        public bool GoTo(float time)
        {
            if (time > 0f) { Complete(); return true; }
            Apply(0f);
            elapsed = 0f;
            complete = false;
            return false;
        }

        // Game time passes: nothing moves during the delay, then the tween runs to its end.
        internal void Update(float deltaTime)
        {
            if (paused || complete) return;
            elapsed += deltaTime;
            if (elapsed >= delay + duration) Complete();
            else if (elapsed >= delay) Apply((elapsed - delay) / duration);
        }
    }
}

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInExpo, EaseOutExpo, EaseInOutExpo }

    public enum PathType { Linear, Curved }

    public class TweenParms
    {
        internal class PropValue
        {
            public string name;
            public object value;
            public bool relative;
        }

        internal List<PropValue> props = new List<PropValue>();
        internal TweenCallback onComplete;
        internal float delay;

        public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }
        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new PropValue { name = propName, value = endValue, relative = isRelative });
            return this;
        }
        public TweenParms Ease(EaseType easeType) { return this; }
        public TweenParms Delay(float delay) { this.delay = delay; return this; }
        /// <summary>
        /// The loop count is ignored, so each tween plays once; HOTween repeats the tween that many
        /// times.
        /// </summary>
        public TweenParms Loops(int loops) { return this; }
        public TweenParms OnComplete(TweenCallback function) { onComplete = function; return this; }
    }

    public class Tweener : ABSTweenComponent
    {
        class Channel
        {
            public PropertyInfo property;
            public FieldInfo field;
            public object start, end;
        }

        List<Channel> channels = new List<Channel>();
        internal object target;

        internal Tweener(object target, float duration, TweenParms parms, bool from)
        {
            this.target = target;
            this.duration = duration;
            delay = parms.delay;
            onComplete = parms.onComplete;
            foreach (TweenParms.PropValue p in parms.props)
            {
                var c = new Channel();
                c.property = target.GetType().GetProperty(p.name, BindingFlags.Public | BindingFlags.Instance);
                if (c.property == null) c.field = target.GetType().GetField(p.name, BindingFlags.Public | BindingFlags.Instance);
                if (c.property == null && c.field == null) { Debug.LogWarning("HOTween: " + target.GetType().Name + " has no " + p.name); continue; }
                object current = Get(c);
                object given = p.relative ? Add(current, p.value) : Convert(p.value, current);
                c.start = from ? given : current;
                c.end = from ? current : given;
                channels.Add(c);
            }
            if (from) Apply(0f);
        }

        protected override void Apply(float t)
        {
            foreach (Channel c in channels)
            {
                object v = Lerp(c.start, c.end, t);
                if (c.property != null) c.property.SetValue(target, v, null); else c.field.SetValue(target, v);
            }
        }

        object Get(Channel c) { return c.property != null ? c.property.GetValue(target, null) : c.field.GetValue(target); }

        // A rotation given as Euler angles becomes a Quaternion; numbers take the member's type.
        static object Convert(object value, object current)
        {
            if (current is Quaternion && value is Vector3) return Quaternion.Euler((Vector3)value);
            if (current is float && !(value is float)) return System.Convert.ToSingle(value);
            return value;
        }

        static object Lerp(object a, object b, float t)
        {
            if (t >= 1f) return b;
            if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, t);
            if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, t);
            if (a is Color) { Color x = (Color)a, y = (Color)b; return new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t)); }
            // Other types, floats and Vector2 included, keep their start value until the tween
            // ends (t reaches 1). HOTween interpolates those types too.
            return a;
        }

        static object Add(object current, object delta)
        {
            if (current is Quaternion && delta is Vector3) return Quaternion.Euler(((Quaternion)current).eulerAngles + (Vector3)delta);
            if (current is Vector3 && delta is Vector3) return (Vector3)current + (Vector3)delta;
            if (current is Vector2 && delta is Vector2) { Vector2 a = (Vector2)current, b = (Vector2)delta; return new Vector2(a.x + b.x, a.y + b.y); }
            if (current is Color && delta is Color) { Color a = (Color)current, b = (Color)delta; return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
            if (current is float) return (float)current + System.Convert.ToSingle(delta);
            return delta;
        }
    }

    public static class HOTween
    {
        public static Tweener To(object target, float duration, TweenParms parms) { return Start(target, duration, parms, false); }
        public static Tweener From(object target, float duration, TweenParms parms) { return Start(target, duration, parms, true); }

        internal static readonly List<Tweener> running = new List<Tweener>();

        // A killed tween stays where it is and never completes.
        public static int Kill(object target) { return running.RemoveAll(t => t.target == target); }

        static Tweener Start(object target, float duration, TweenParms parms, bool from)
        {
            var t = new Tweener(target, duration, parms, from);
            running.Add(t);
            return t;
        }

        // Each frame: every running tween moves on by the frame's game time; a finished one, or one whose target was destroyed, is dropped.
        internal static void Update()
        {
            running.RemoveAll(t => t.isComplete || (t.target is Object && (Object)t.target == null));
            foreach (Tweener t in running.ToArray()) if (running.Contains(t)) t.Update(Time.deltaTime);
        }
    }
}
