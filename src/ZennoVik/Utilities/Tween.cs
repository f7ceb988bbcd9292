/*
 * Static helpers that start a tween on an assembly's GameObject. Each helper first checks that the
 * assembly, its GameObject and that object's active-in-hierarchy state are all usable, and returns
 * null if not. It then adds a new tween component of the right kind, sets its target, duration,
 * ease and loop, flags it with destroyOnComplete, and calls Run only after every field is set.
 * Most helpers return that single component. ColorTo returns two chained components, and
 * CircleMove hands a per-frame callback to the assembly's own Tween method.
 */
using UnityEngine;
using ZennoVik.Tweens;

namespace ZennoVik.Utilities
{
    /// <summary>tween transition function.</summary>
    public class Tween
    {
        /*
         * Alpha
         */

        public static global::ZennoVik.Tweens.Base AlphaTo(ZennoVik.Assemblies.Core.Base assembly, float alpha, float duration, EaseType easeType, LoopType loopType)
        {
            // A null assembly, a missing GameObject, or an object that is itself inactive or sits
            // under an inactive parent gets no component, and the caller receives null instead of
            // a tween, so callers must null-check the result before chaining on it.
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // AddComponent attaches a new Alpha each time, so calling this twice on the same
            // object leaves two Alpha components on it rather than replacing the first.
            Alpha tween = assembly.gameObject.AddComponent<Alpha>();
            tween.to = alpha;
            tween.duration = duration;
            // Every component added in this class gets this flag, so a caller holding the returned
            // reference should not assume the component stays attached once it completes.
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            // Run comes last, after target, duration, ease and loop are assigned, so the tween
            // starts with all of its settings already in place.
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base FadeIn(ZennoVik.Assemblies.Core.Base assembly, float duration, EaseType easeType, LoopType loopType)
        {
            // Delegates with a full-opacity target, so FadeIn(a, 0.5f, ease, loop) becomes an
            // Alpha tween to 1 over 0.5 seconds.
            return FadeIn(assembly, 1f, duration, easeType, loopType);
        }

        /// <summary>
        /// The body matches AlphaTo. Nothing checks that 'to' is above the current alpha, so a
        /// lower value makes this "fade in" dim the object.
        /// </summary>
        public static global::ZennoVik.Tweens.Base FadeIn(ZennoVik.Assemblies.Core.Base assembly, float to, float duration, EaseType easeType, LoopType loopType)
        {
            // Same guard as AlphaTo, which also covers the shorter FadeIn overload because that
            // overload passes straight through to this one.
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Alpha tween = assembly.gameObject.AddComponent<Alpha>();
            tween.to = to;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base FadeOut(ZennoVik.Assemblies.Core.Base assembly, float duration, EaseType easeType, LoopType loopType)
        {
            // Delegates with a target of 0, which is fully transparent.
            return FadeOut(assembly, 0f, duration, easeType, loopType);
        }

        /// <summary>
        /// The body matches AlphaTo as well. The target is whatever the caller passes, with no
        /// range check.
        /// </summary>
        public static global::ZennoVik.Tweens.Base FadeOut(ZennoVik.Assemblies.Core.Base assembly, float to, float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Alpha tween = assembly.gameObject.AddComponent<Alpha>();
            tween.to = to;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        /*
         * Scale
         */

        public static global::ZennoVik.Tweens.Base Expand(ZennoVik.Assemblies.Core.Base assembly, float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Scale tween = assembly.gameObject.AddComponent<Scale>();
            // The target is an absolute scale of (1,1,1), whatever the current scale is. An object
            // at scale 3 therefore shrinks down to 1 here.
            tween.to = Vector3.one;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base Shrink(ZennoVik.Assemblies.Core.Base assembly, float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Scale tween = assembly.gameObject.AddComponent<Scale>();
            // The target is an absolute zero scale on all three axes.
            tween.to = Vector3.zero;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        /*
         * Position
         */

        public static global::ZennoVik.Tweens.Base MoveToX(ZennoVik.Assemblies.Core.Base assembly, float x,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // PositionX tweens toward a single float target, so only one axis is given a
            // destination.
            PositionX tween = assembly.gameObject.AddComponent<PositionX>();
            tween.to = x;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base MoveToY(ZennoVik.Assemblies.Core.Base assembly, float y,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            PositionY tween = assembly.gameObject.AddComponent<PositionY>();
            tween.to = y;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base MoveToZ(ZennoVik.Assemblies.Core.Base assembly, float z,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            PositionZ tween = assembly.gameObject.AddComponent<PositionZ>();
            tween.to = z;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base MoveTo(ZennoVik.Assemblies.Core.Base assembly, float x, float y, float z,
                                           float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Position tween = assembly.gameObject.AddComponent<Position>();
            // The three separate floats are packed into one Vector3 target, so all three axes move
            // together in a single component.
            tween.to = new Vector3(x, y, z);
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base CircleMove(ZennoVik.Assemblies.Core.Base assembly, float radiusX, float radiusY,
                                               float duration, bool isClockwise, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // The position is read once, at call time. Tracing the lambda, a value of 0 puts the
            // assembly at (x0 + radiusX, y0) and 0.25 puts it at (x0, y0 + radiusY). So this
            // captured point is the centre of the ellipse, not a point on it, and each unit of
            // value is one full 360-degree turn.
            Vector2 defaultPosition = assembly.position;
            // The caller's ease is not taken here: it is fixed to EaseType.linear, and isClockwise
            // goes to the assembly's Tween method as its fourth argument.
            return assembly.Tween(duration,
                (float value) =>
                {
                    // Unequal radii give an ellipse, for example radiusX 2 and radiusY 1 trace a
                    // circle stretched to twice its height along x.
                    assembly.position = new Vector2(
                        defaultPosition.x + Mathf.Cos(value * 360f * Mathf.Deg2Rad) * radiusX,
                        defaultPosition.y + Mathf.Sin(value * 360f * Mathf.Deg2Rad) * radiusY);
                },
                isClockwise, EaseType.linear, loopType);
        }

        /*
         * Color
         */

        public static global::ZennoVik.Tweens.Base[] ColorTo(ZennoVik.Assemblies.Core.Base assembly, UnityEngine.Color from, UnityEngine.Color to,
            float duration, EaseType easeType, LoopType loopType)
        {
            // This helper returns an array, so on a failed guard callers get a null array rather
            // than an array holding nulls.
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // The first of two components added to the same object. Both are started immediately,
            // one after the other.
            Tweens.ColorTween tween = assembly.gameObject.AddComponent<Tweens.ColorTween>();
            tween.from = from;
            // The midpoint colour is the component-wise sum of from and to. For example, from
            // (1,0,0,1) plus to (0,0,1,1) gives (1,0,1,2). The first leg runs from 'from' to that
            // sum, and the second leg runs from the sum back down to 'to'.
            tween.to = from + to;
            // Each leg gets half of the requested time, so a duration of 2 gives two 1-second
            // legs.
            tween.duration = duration / 2f;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            // The second component is added and run at once as well. Its delay, not its start
            // time, is what places it after the first leg.
            Tweens.ColorTween subTween = assembly.gameObject.AddComponent<ZennoVik.Tweens.ColorTween>();
            subTween.from = from + to;
            subTween.to = to;
            // The delay equals the first leg's duration, so, counted from the same Run moment, the
            // second leg begins when the first one ends. With a duration of 2, it waits 1 second
            // and then runs for 1 second.
            subTween.delay = duration / 2f;
            subTween.duration = duration / 2f;
            subTween.destroyOnComplete = true;
            subTween.easeType = easeType;
            // Both legs receive the same loopType independently. Nothing here ties the two
            // components' loops together.
            subTween.loopType = loopType;
            subTween.Run();

            // Both components are returned so the caller can reach either leg.
            return new ZennoVik.Tweens.Base[] { tween, subTween };
        }

        public static global::ZennoVik.Tweens.Base ColorToDirect(ZennoVik.Assemblies.Core.Base assembly, UnityEngine.Color from, UnityEngine.Color to,
            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // Unlike ColorTo, this is a single component going straight from 'from' to 'to' over
            // the full duration, with no midpoint.
            ZennoVik.Tweens.ColorTween tween = assembly.gameObject.AddComponent<ZennoVik.Tweens.ColorTween>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        /*
         * Scale
         */

        public static global::ZennoVik.Tweens.Base ScaleTo(ZennoVik.Assemblies.Core.Base assembly, float x, float y, float z,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // The target is an absolute scale built from the three arguments. This differs from
            // ScaleBy, which multiplies the current scale.
            Scale tween = assembly.gameObject.AddComponent<Scale>();
            tween.to = new Vector3(x, y, z);
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.loopType = loopType;
            tween.easeType = easeType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleToX(ZennoVik.Assemblies.Core.Base assembly, float x,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // ScaleX receives one float target, so only one axis gets a destination.
            ScaleX tween = assembly.gameObject.AddComponent<ScaleX>();
            tween.to = x;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleToY(ZennoVik.Assemblies.Core.Base assembly, float y,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // This is the Y counterpart of ScaleToX, with a single float target.
            ScaleY tween = assembly.gameObject.AddComponent<ScaleY>();
            tween.to = y;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleToZ(ZennoVik.Assemblies.Core.Base assembly, float z,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // This is the Z counterpart of ScaleToX, with a single float target.
            ScaleZ tween = assembly.gameObject.AddComponent<ScaleZ>();
            tween.to = z;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleBy(ZennoVik.Assemblies.Core.Base assembly, float ratioX, float ratioY, float ratioZ,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Scale tween = assembly.gameObject.AddComponent<Scale>();
            // The target is the current scale multiplied per axis, read at call time. For example,
            // scale (2,1,1) with ratios (0.5,2,1) targets (1,2,1). If another scale tween is still
            // running, the product is based on its mid-animation value.
            tween.to = new Vector3(assembly.scale.x * ratioX, assembly.scale.y * ratioY, assembly.scale.z * ratioZ);
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleByX(ZennoVik.Assemblies.Core.Base assembly, float ratio,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            ScaleX tween = assembly.gameObject.AddComponent<ScaleX>();
            // The target is the current x scale times the ratio, read now. For example, x = 3 with
            // ratio 2 targets 6, and ratio 0 targets 0.
            tween.to = assembly.scale.x * ratio;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleByY(ZennoVik.Assemblies.Core.Base assembly, float ratio,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            ScaleY tween = assembly.gameObject.AddComponent<ScaleY>();
            // The target is the current y scale times the ratio, fixed at call time in the same
            // way as ScaleByX.
            tween.to = assembly.scale.y * ratio;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base ScaleByZ(ZennoVik.Assemblies.Core.Base assembly, float ratio,
                                            float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            ScaleZ tween = assembly.gameObject.AddComponent<ScaleZ>();
            // The target is the current z scale times the ratio, fixed at call time in the same
            // way as ScaleByX.
            tween.to = assembly.scale.z * ratio;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        /*
         * Rotation
         */

        public static global::ZennoVik.Tweens.Base RotateTo(ZennoVik.Assemblies.Core.Base assembly, Vector3 angle,
                                             float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            Rotation tween = assembly.gameObject.AddComponent<Rotation>();
            // The Vector3 is passed through unchanged as an absolute target, not added to the
            // current rotation.
            tween.to = angle;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base RotateToX(ZennoVik.Assemblies.Core.Base assembly, float angle,
                                              float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // RotationX takes a single float target, so only one angle component is given a
            // destination.
            RotationX tween = assembly.gameObject.AddComponent<RotationX>();
            tween.to = angle;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base RotateToY(ZennoVik.Assemblies.Core.Base assembly, float angle,
                                              float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // This is the Y counterpart of RotateToX, with a single float target.
            RotationY tween = assembly.gameObject.AddComponent<RotationY>();
            tween.to = angle;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        public static global::ZennoVik.Tweens.Base RotateToZ(ZennoVik.Assemblies.Core.Base assembly, float angle,
                                              float duration, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // This is the Z counterpart of RotateToX, with a single float target.
            RotationZ tween = assembly.gameObject.AddComponent<RotationZ>();
            tween.to = angle;
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            tween.Run();

            return tween;
        }

        /*
         * OnUpdate
         */

        public static global::ZennoVik.Tweens.Base Value(ZennoVik.Assemblies.Core.Base assembly, float duration, ZennoVik.Tweens.Value.OnUpdateTweenValueDelegate callback,
            bool isReverse, EaseType easeType, LoopType loopType)
        {
            if (null == assembly || null == assembly.gameObject || !assembly.gameObject.activeInHierarchy)
                return null;

            // A Value tween has no target field set here. Its output goes only through the
            // callback, so any visible effect comes from what that callback does with each value.
            ZennoVik.Tweens.Value tween = assembly.gameObject.AddComponent<ZennoVik.Tweens.Value>();
            tween.duration = duration;
            tween.destroyOnComplete = true;
            tween.easeType = easeType;
            tween.loopType = loopType;
            // The callback and the reverse flag are assigned before Run, like the other settings,
            // so the first update already uses them.
            tween.callback = callback;
            tween.isReverse = isReverse;
            tween.Run();

            return tween;
        }
    }
}
