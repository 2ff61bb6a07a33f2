using System.Windows;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Linear keyframe for animating <see cref="Point3DCollection"/> values. Value changes linearly from base value to key frame value.
    /// </summary>
    public class ERLinearPoint3DCollectionKeyFrame : ERNonDiscretePoint3DCollectionKeyFrame
    {
        /// <summary>
        /// When implemented in a derived class, creates a new freezable instance.
        /// </summary>
        /// <returns></returns>
        protected override Freezable CreateInstanceCore()
        {
            return new ERLinearPoint3DCollectionKeyFrame();
        }

        /// <summary>
        /// Gets the progress of the keyframe as a function of the overall progress of the key frame.
        /// </summary>
        /// <param name="keyFrameProgress">The normalized progress of the animation overall.</param>
        /// <returns>
        /// The normalized progress of this keyframe.
        /// </returns>
        protected override double GetProgress(double keyFrameProgress)
        {
            // Identity mapping, so blending advances at a constant rate: progress 0.5 gives a
            // point halfway between base and Value.
            return keyFrameProgress;
        }
    }
}
