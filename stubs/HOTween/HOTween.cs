// Stand-in for the HOTween tweening library: a tween sets its end values, by property or field name, and fires OnComplete when the frame it started in ends (after the code that started it).
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public delegate void TweenCallback();

    public abstract class ABSTweenComponent
    {
        internal TweenCallback onComplete;
        bool complete;

        public bool isComplete { get { return complete; } }

        protected abstract void Apply(bool atEnd);

        public void Play() { Complete(); }
        public void Pause() { }

        public void Complete()
        {
            if (complete) return;
            Apply(true);
            complete = true;
            if (onComplete != null) onComplete();
        }

        // 0 rewinds to the start values; any later time completes.
        public bool GoTo(float time)
        {
            if (time > 0f) { Complete(); return true; }
            Apply(false);
            complete = false;
            return false;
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

        public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }
        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new PropValue { name = propName, value = endValue, relative = isRelative });
            return this;
        }
        public TweenParms Ease(EaseType easeType) { return this; }
        public TweenParms Delay(float delay) { return this; }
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

        internal Tweener(object target, TweenParms parms, bool from)
        {
            this.target = target;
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
        }

        protected override void Apply(bool atEnd)
        {
            foreach (Channel c in channels)
            {
                object v = atEnd ? c.end : c.start;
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
        public static Tweener To(object target, float duration, TweenParms parms) { return Start(target, parms, false); }
        public static Tweener From(object target, float duration, TweenParms parms) { return Start(target, parms, true); }

        static readonly List<Tweener> running = new List<Tweener>();

        // A killed tween stays where it is and never completes.
        public static int Kill(object target) { return running.RemoveAll(t => t.target == target); }

        static Tweener Start(object target, TweenParms parms, bool from)
        {
            var t = new Tweener(target, parms, from);
            if (TaskScheduler.Current == TaskScheduler.Default) { t.Complete(); return t; }
            running.Add(t);
            Task.Factory.StartNew(() => { if (running.Remove(t)) t.Complete(); }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Current);
            return t;
        }
    }
}
