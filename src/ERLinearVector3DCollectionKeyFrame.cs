using System.Windows;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Linear keyframe for animating <see cref="Vector3DCollection"/> values. Value changes linearly from base value to key frame value.
    /// </summary>
    public class ERLinearVector3DCollectionKeyFrame : ERNonDiscreteVector3DCollectionKeyFrame
    {
        /// <summary>
        /// When implemented in a derived class, creates a new freezable instance.
        /// </summary>
        /// <returns></returns>
        protected override Freezable CreateInstanceCore()
        {
            // Returns an empty instance that Freezable cloning then fills in.
            return new ERLinearVector3DCollectionKeyFrame();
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
            // Identity mapping: progress 0.5 gives a vector halfway between base and Value.
            return keyFrameProgress;
        }
    }
}
