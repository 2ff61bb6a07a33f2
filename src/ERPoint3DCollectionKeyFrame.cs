using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Base class for Point3DCollection keyframes.
    /// Provides value equality support, base implementation of animation interpolation and KeyTime support.
    /// </summary>
    public abstract class ERPoint3DCollectionKeyFrame: Freezable, IKeyFrame
    {
        #region Dependency properties definitions

        /// <summary>
        /// Property descriptor for <see cref="KeyTime" />.
        /// </summary>
        public static DependencyProperty KeyTimeProperty = DependencyProperty.Register(
            "KeyTime",
            typeof (KeyTime),
            typeof (ERPoint3DCollectionKeyFrame),
            new PropertyMetadata(KeyTime.Uniform));

        /// <summary>
        /// Property descriptor for <see cref="Value" />.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof (Point3DCollection),
            typeof (ERPoint3DCollectionKeyFrame),
            new PropertyMetadata(null));

        #endregion

        /// <summary>
        /// The interpolation methods in derived classes alternate between these two buffers and
        /// return one of them, so a returned collection stays unchanged only until the next call
        /// after that. A caller that needs the values longer must copy them.
        /// </summary>
        protected Point3DCollection ptsDst1 = new Point3DCollection();
        protected Point3DCollection ptsDst2 = new Point3DCollection();

        /// <summary>
        /// Selects which buffer the next call fills. It is toggled on every call, so two results in
        /// a row never share storage.
        /// </summary>
        protected bool flip;

        /// <summary>
        /// Initializes a new instance of the <see cref="ERPoint3DCollectionKeyFrame" /> class.
        /// </summary>
        protected ERPoint3DCollectionKeyFrame()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the key time.
        /// </summary>
        /// <value>
        /// The key time.
        /// </value>
        public KeyTime KeyTime
        {
            // Defaults to Uniform, which the animation turns into evenly spaced times: keyframe i
            // (from 0) of n lands at total duration * (i + 1) / n.
            get { return (KeyTime) GetValue(KeyTimeProperty); }
            set { SetValue(KeyTimeProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the current value of the keyframe given the base value of the animation.
        /// </summary>
        /// <param name="baseValue">The animation base value.</param>
        /// <param name="keyFrameProgress">Normalized progress of the animation.</param>
        /// <returns></returns>
        public Point3DCollection InterpolateValue(Point3DCollection baseValue, double keyFrameProgress)
        {
            // Progress is expected in 0..1, relative to the span between the previous keyframe and
            // this one.
            return InterpolateValueCore(baseValue, keyFrameProgress);
        }

        /// <summary>
        /// Gets the current value of the keyframe given the base value of the animation.
        /// </summary>
        /// <param name="baseValue">The animation base value.</param>
        /// <param name="keyFrameProgress">Normalized progress of the animation.</param>
        protected abstract Point3DCollection InterpolateValueCore(Point3DCollection baseValue, double keyFrameProgress);

        #endregion

        #region IKeyFrame<T> Members

        /// <summary>
        /// Gets or sets the value of the keyframe.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public Point3DCollection Value
        {
            // Defaults to null. Interpolation reads Value.Count, so a keyframe that gets used must
            // have its Value set.
            get { return (Point3DCollection) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion

        #region IKeyFrame Members

        /// <summary>
        /// The untyped interface accessor goes through the same dependency property as the typed
        /// Value, so both always see the same object.
        /// </summary>
        object IKeyFrame.Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion
    }
}
