using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Base class for <see cref="Point3DCollection"/> animations. Provides optimized <see cref="GetCurrentValue(object, object, AnimationClock)"/> that uses typed fields.
    /// </summary>
    public abstract class ERPoint3DCollectionAnimationBase : AnimationTimeline
    {
        #region Methods

        /// <summary>
        /// Gets the current value of the <see cref="AnimationTimeline"/>.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns>
        /// Value as <see cref="Point3DCollection"/>.
        /// </returns>
        public Point3DCollection GetCurrentValue(Point3DCollection defaultOriginValue, Point3DCollection defaultDestinationValue, AnimationClock animationClock)
        {
            // The typed entry point that the object overload forwards to.
            return GetCurrentValueCore(defaultOriginValue, defaultDestinationValue, animationClock);
        }

        /// <summary>
        /// Gets the current value of the <see cref="AnimationTimeline"/>.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns>
        /// Value as <see cref="Point3DCollection"/>.
        /// </returns>
        protected abstract Point3DCollection GetCurrentValueCore(Point3DCollection defaultOriginValue, Point3DCollection defaultDestinationValue, AnimationClock animationClock);

        #endregion

        #region Overrides

        /// <summary>
        /// When implemented in a derived class, gets the <see cref="T:System.Type" /> of value this animation generates.
        /// </summary>
        /// <value></value>
        /// <returns>The <see cref="T:System.Type" /> of value this animation generates.
        /// </returns>
        public override Type TargetPropertyType
        {
            // WPF checks this type against the animated property, so this animation applies only
            // to Point3DCollection properties.
            get { return typeof (Point3DCollection); }
        }


        /// <summary>
        /// Gets the current value of the <see cref="AnimationTimeline"/>.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns>
        /// Value as <see cref="Object"/>.
        /// </returns>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            // The 'as' casts turn an origin or destination of any other type into null instead of
            // throwing. Subclasses then receive null.
            return GetCurrentValue(defaultOriginValue as Point3DCollection, defaultDestinationValue as Point3DCollection, animationClock);
        }

        #endregion
    }
}
