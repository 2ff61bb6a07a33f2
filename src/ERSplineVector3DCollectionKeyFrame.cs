using System.Windows;
using System.Windows.Media.Animation;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// KeyFrame3D with <see cref="KeySpline" />.
    /// </summary>
    public class ERSplineVector3DCollectionKeyFrame: ERNonDiscreteVector3DCollectionKeyFrame
    {
        #region Dependency properties definitions

        /// <summary>
        /// Property descriptor for <see cref="KeySpline" />.
        /// </summary>
        public static DependencyProperty KeySplineProperty = DependencyProperty.Register(
            "KeySpline",
            typeof (KeySpline),
            typeof (ERSplineVector3DCollectionKeyFrame),
            new PropertyMetadata(new KeySpline(0.0, 0.0, 1.0, 1.0)));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the key spline.
        /// </summary>
        /// <value>
        /// The key spline.
        /// </value>
        public KeySpline KeySpline
        {
            // Defaults to the straight-line spline (0,0)-(1,1), which behaves like linear
            // interpolation.
            get { return (KeySpline) GetValue(KeySplineProperty); }
            set { SetValue(KeySplineProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// When implemented in a derived class, creates a new freezable instance.
        /// </summary>
        /// <returns></returns>
        protected override Freezable CreateInstanceCore()
        {
            // Returns an empty instance that Freezable cloning then fills in.
            return new ERSplineVector3DCollectionKeyFrame();
        }

        /// <summary>
        /// Gets the progress of the keyframe as a function of the overall progress of the key frame.
        /// </summary>
        /// <param name="keyFrameProgress">Normalized progress.</param>
        /// <returns>
        /// The normalized progress of this keyframe.
        /// </returns>
        protected override double GetProgress(double keyFrameProgress)
        {
            // Maps linear progress through the cubic Bezier before blending.
            return KeySpline.GetSplineProgress(keyFrameProgress);
        }

        #endregion
    }
}
