// Stand-in for DOTween's enums and delegates (DG.Tweening; the plug-in is not available here).
namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    /// <summary>A custom ease: elapsed time and duration in, eased progress (0 to 1) out.</summary>
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    /// <summary>The standard Penner eases, in DOTween's order.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom }

    /// <summary>Only changes how a path tween orients its target, which no caller asks for here.</summary>
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    /// <summary>Normal: in Update; Late: in LateUpdate; Fixed: in each fixed step.</summary>
    public enum UpdateType { Normal, Late, Fixed }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
