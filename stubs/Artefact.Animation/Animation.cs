// Stand-in for the WPF animation helper library: fades, offsets and eases of dependency
// properties, built on WPF's own animation classes. See the README.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Artefact.Animation
{
    public delegate void EaseObjectHandler(EaseObject easeObject, double percent);

    /// <summary>The eases the callers name.</summary>
    public static class AnimationTransitions
    {
        public static readonly IEasingFunction QuadEaseOut = new QuadraticEase { EasingMode = EasingMode.EaseOut };
        public static readonly IEasingFunction QuadEaseInOut = new QuadraticEase { EasingMode = EasingMode.EaseInOut };
        public static readonly IEasingFunction CubicEaseOut = new CubicEase { EasingMode = EasingMode.EaseOut };
        public static readonly IEasingFunction BackEaseIn = new BackEase { EasingMode = EasingMode.EaseIn };
        public static readonly IEasingFunction BackEaseOut = new BackEase { EasingMode = EasingMode.EaseOut };
    }

    /// <summary>One running ease; its handlers are called when it completes. Without a clock (a null target) it never runs.</summary>
    public class EaseObject
    {
        private readonly AnimationClock m_Clock;

        internal EaseObject(AnimationClock clock)
        {
            m_Clock = clock;
        }

        public EaseObject OnComplete(EaseObjectHandler handler)
        {
            if (m_Clock != null) m_Clock.Completed += (sender, args) => handler(this, 1.0);
            return this;
        }
    }

    public static class ArtefactAnimator
    {
        /// <summary>
        /// Eases the property of the target (an element or an animatable such as a brush) to the
        /// value: a double, Point, Rect, Thickness, Color or solid-colour Brush. A null target
        /// (an element not yet created or templated) animates nothing.
        /// </summary>
        public static EaseObject AddEase(object target, DependencyProperty property, object value, double duration, IEasingFunction ease, double delay = 0)
        {
            if (target == null) return new EaseObject(null);
            var brush = value as SolidColorBrush;
            if (brush != null)
            {
                var current = ((DependencyObject)target).GetValue(property) as SolidColorBrush;
                var animated = current == null ? new SolidColorBrush(Colors.Transparent) : current.Clone();
                ((DependencyObject)target).SetValue(property, animated);
                return AddEase(animated, SolidColorBrush.ColorProperty, brush.Color, duration, ease, delay);
            }
            AnimationTimeline animation;
            if (value is double) animation = new DoubleAnimation { To = (double)value, EasingFunction = ease };
            else if (value is Point) animation = new PointAnimation { To = (Point)value, EasingFunction = ease };
            else if (value is Rect) animation = new RectAnimation { To = (Rect)value, EasingFunction = ease };
            else if (value is Thickness) animation = new ThicknessAnimation { To = (Thickness)value, EasingFunction = ease };
            else if (value is Color) animation = new ColorAnimation { To = (Color)value, EasingFunction = ease };
            else throw new ArgumentException("Cannot ease a value of type " + value.GetType().Name);
            animation.Duration = TimeSpan.FromSeconds(duration);
            animation.BeginTime = TimeSpan.FromSeconds(delay);
            var clock = animation.CreateClock();
            ((IAnimatable)target).ApplyAnimationClock(property, clock);
            return new EaseObject(clock);
        }
    }

    public static class AnimationExtensions
    {
        public static EaseObject AlphaTo(this FrameworkElement element, double alpha, double duration, IEasingFunction ease, double delay = 0)
        {
            return ArtefactAnimator.AddEase(element, UIElement.OpacityProperty, alpha, duration, ease, delay);
        }

        /// <summary>Fades the element and hides it when it reaches 0; shows it before fading in.</summary>
        public static EaseObject AutoAlphaTo(this FrameworkElement element, double alpha, double duration, IEasingFunction ease, double delay = 0)
        {
            return AutoAlpha(element, alpha, duration, ease, delay, Visibility.Hidden);
        }

        /// <summary>As AutoAlphaTo, but collapses the element at 0.</summary>
        public static EaseObject AutoAlphaCollapsedTo(this FrameworkElement element, double alpha, double duration, IEasingFunction ease, double delay = 0)
        {
            return AutoAlpha(element, alpha, duration, ease, delay, Visibility.Collapsed);
        }

        /// <summary>Moves the element's translation to (x, y); the transform group is normalised first.</summary>
        public static EaseObject OffsetTo(this FrameworkElement element, double x, double y, double duration, IEasingFunction ease, double delay = 0)
        {
            if (element == null) return new EaseObject(null);
            var translate = NormalizeTransformGroup(element);
            ArtefactAnimator.AddEase(translate, TranslateTransform.YProperty, y, duration, ease, delay);
            return ArtefactAnimator.AddEase(translate, TranslateTransform.XProperty, x, duration, ease, delay);
        }

        /// <summary>
        /// Makes the render transform a TransformGroup that holds the former transform and a
        /// TranslateTransform, and returns that translation.
        /// </summary>
        public static TranslateTransform NormalizeTransformGroup(this FrameworkElement element)
        {
            if (element == null) return null;
            var group = element.RenderTransform as TransformGroup;
            if (group == null || group.IsFrozen)
            {
                var former = element.RenderTransform;
                group = new TransformGroup();
                if (former != null && !former.Value.IsIdentity)
                {
                    group.Children.Add(former);
                }
                element.RenderTransform = group;
            }
            foreach (var child in group.Children)
            {
                if (child is TranslateTransform && !child.IsFrozen)
                {
                    return (TranslateTransform)child;
                }
            }
            var translate = new TranslateTransform();
            group.Children.Add(translate);
            return translate;
        }

        private static EaseObject AutoAlpha(FrameworkElement element, double alpha, double duration, IEasingFunction ease, double delay, Visibility hidden)
        {
            if (element == null) return new EaseObject(null);
            if (alpha > 0)
            {
                element.Visibility = Visibility.Visible;
            }
            var easeObject = element.AlphaTo(alpha, duration, ease, delay);
            if (alpha <= 0)
            {
                easeObject.OnComplete((eo, p) => element.Visibility = hidden);
            }
            return easeObject;
        }
    }
}
