using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Base class for <see cref="Vector3DCollection" /> animations. Provides optimized <see cref="GetCurrentValue(object, object, AnimationClock)" /> that uses typed fields.
    /// </summary>
    public abstract class ERVector3DCollectionAnimationBase : AnimationTimeline
    {
        #region Methods

        /// <summary>
        /// Gets the current value of the <see cref="AnimationTimeline" />.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns>
        /// Value as <see cref="Vector3DCollection" />.
        /// </returns>
        public Vector3DCollection GetCurrentValue(Vector3DCollection defaultOriginValue, Vector3DCollection defaultDestinationValue, AnimationClock animationClock)
        {
            // The typed entry point that the object overload forwards to.
            return GetCurrentValueCore(defaultOriginValue, defaultDestinationValue, animationClock);
        }

        /// <summary>
        /// Gets the current value of the <see cref="AnimationTimeline" />.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns>
        /// Value as <see cref="Vector3DCollection" />.
        /// </returns>
        protected abstract Vector3DCollection GetCurrentValueCore(Vector3DCollection defaultOriginValue, Vector3DCollection defaultDestinationValue, AnimationClock animationClock);

        #endregion

        #region Overrides

        /// <summary>
        /// When implemented in a derived class, gets the <see cref="Type" /> of value this animation generates.
        /// </summary>
        /// <value></value>
        /// <returns>The <see cref="Type" /> of value this animation generates.
        /// </returns>
        public override Type TargetPropertyType
        {
            // WPF checks this type against the animated property, so this animation applies only
            // to Vector3DCollection properties.
            get { return typeof (Vector3DCollection); }
        }


        /// <summary>
        /// Gets the current value of the <see cref="AnimationTimeline" />.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns>
        /// Value as <see cref="Object" />.
        /// </returns>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            // The 'as' casts pass null on to subclasses when a value is not a Vector3DCollection,
            // instead of throwing.
            return GetCurrentValue(defaultOriginValue as Vector3DCollection, defaultDestinationValue as Vector3DCollection, animationClock);
        }

        #endregion
    }
}
