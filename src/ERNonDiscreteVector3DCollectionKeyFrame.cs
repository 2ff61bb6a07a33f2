using System;
using System.Windows;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Implements basic KeyFrame3D functionality for non-discrete keyframes.
    /// </summary>
    public abstract class ERNonDiscreteVector3DCollectionKeyFrame: ERVector3DCollectionKeyFrame
    {
        /// <summary>
        /// Gets the progress of the keyframe from the current key frame progress.
        /// <para />
        /// For example, if the keyframe progress was represented by a linear function,
        /// this would return keyFrameProgress (the identity)
        /// </summary>
        /// <param name="keyFrameProgress"></param>
        /// <returns></returns>
        protected abstract double GetProgress(double keyFrameProgress);

        /// <summary>
        /// Blends each vector as (1 - d) * base + d * Value. With base Y = 2, Value Y = 6 and d =
        /// 0.5, the result Y is 4.
        /// </summary>
        protected override Vector3DCollection InterpolateValueCore(Vector3DCollection baseValue, double keyFrameProgress)
        {
            Vector3DCollection ptsDst = flip ? ptsDst1 : ptsDst2;
            flip = !flip;
            ptsDst.Clear();

            // Only indices present in both collections are blended. The result has as many vectors
            // as the shorter collection.
            int count = Math.Min(baseValue.Count, Value.Count);
            double d = GetProgress(keyFrameProgress);
            for (int i = 0; i < count; i++)
                ptsDst.Add(new Vector3D((1 - d)*baseValue[i].X + d*Value[i].X, (1 - d)*baseValue[i].Y + d*Value[i].Y, (1 - d)*baseValue[i].Z + d*Value[i].Z));

            return ptsDst;
        }
    }
}
