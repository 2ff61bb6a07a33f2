using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Base class for Vector3DCollection keyframes.
    /// Provides value equality support, base implementation of animation interpolation and KeyTime support.
    /// </summary>
    public abstract class ERVector3DCollectionKeyFrame: Freezable, IKeyFrame
    {
        #region Dependency properties definitions

        /// <summary>
        /// Property descriptor for <see cref="KeyTime" />.
        /// </summary>
        public static DependencyProperty KeyTimeProperty = DependencyProperty.Register(
            "KeyTime",
            typeof (KeyTime),
            typeof (ERVector3DCollectionKeyFrame),
            new PropertyMetadata(KeyTime.Uniform));

        /// <summary>
        /// Property descriptor for <see cref="Value" />.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof (Vector3DCollection),
            typeof (ERVector3DCollectionKeyFrame),
            new PropertyMetadata(null));

        #endregion

        /// <summary>
        /// The interpolation methods alternate between these two buffers and return one of them, so
        /// a returned collection stays unchanged only until the next call after that. Callers must
        /// copy it to keep the values.
        /// </summary>
        protected Vector3DCollection ptsDst1 = new Vector3DCollection();
        protected Vector3DCollection ptsDst2 = new Vector3DCollection();

        /// <summary>
        /// Toggled on every interpolation call, so two results in a row never share storage.
        /// </summary>
        protected bool flip;

        /// <summary>
        /// Initializes a new instance of the <see cref="ERVector3DCollectionKeyFrame" /> class.
        /// </summary>
        protected ERVector3DCollectionKeyFrame()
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
            // Defaults to Uniform, which an animation turns into evenly spaced times: keyframe i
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
        public Vector3DCollection InterpolateValue(Vector3DCollection baseValue, double keyFrameProgress)
        {
            // Progress is expected in 0..1 within the span that ends at this keyframe.
            return InterpolateValueCore(baseValue, keyFrameProgress);
        }

        /// <summary>
        /// Gets the current value of the keyframe given the base value of the animation.
        /// </summary>
        /// <param name="baseValue">The animation base value.</param>
        /// <param name="keyFrameProgress">Normalized progress of the animation.</param>
        protected abstract Vector3DCollection InterpolateValueCore(Vector3DCollection baseValue, double keyFrameProgress);

        #endregion

        #region IKeyFrame<T> Members

        /// <summary>
        /// Gets or sets the value of the keyframe.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public Vector3DCollection Value
        {
            // Defaults to null. Interpolation reads Value.Count, so a keyframe that gets used must
            // have its Value set.
            get { return (Vector3DCollection) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion

        #region IKeyFrame Members

        /// <summary>
        /// The untyped interface accessor shares the same dependency property as the typed Value.
        /// </summary>
        object IKeyFrame.Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion
    }
}
